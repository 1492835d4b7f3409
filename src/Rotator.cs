/*
 * Spins one of two avatar models on its vertical axis every frame. Models[0] is used when Gender
 * is "Male" and Models[1] when it is "Female". Start and OnEnable set Gender from the quick-match
 * attributes when the menu is in QuickMatch and from the player's own attributes otherwise.
 * OnEnable also resets every model's rotation to identity first. A toggle can later override
 * Gender through ChangeToggle, and currentRotationType picks the spin direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotator : MonoBehaviour 
{
	public GameObject [] Models;
	public string Gender;
	public enum RotationType
	{
		Left,
		Right,
	}

	public RotationType currentRotationType;

	// Use this for initialization
	void Start () 
	{
		if (Mainmenu.Instance.CurrentState == Mainmenu.states.QuickMatch)
		{
			if(GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
			{
				Gender = "Male";
			}
			else
			{
				Gender = "Female";
			}
		}
		else
		{
			if(GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
			{
				Gender = "Male";
			}
			else
			{
				Gender = "Female";
			}
		}

	}

	void OnEnable()
	{
		foreach(GameObject o in Models)
		{
			o.transform.localRotation = Quaternion.identity;
		}

		Debug.Log("Rotator :: OnEnable :: CurrentState : " + Mainmenu.Instance.CurrentState);

		if (Mainmenu.Instance.CurrentState == Mainmenu.states.QuickMatch)
		{
			if(GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
			{
				Gender = "Male";
			}
			else
			{
				Gender = "Female";
			}
		}
		else
		{
			if(GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
			{
				Gender = "Male";
			}
			else
			{
				Gender = "Female";
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (Gender == "Male") 
		{
			if (currentRotationType == RotationType.Left) 
			{
				// Left uses an angle of -1 and Right uses +1, so the two types turn the model in
				// opposite directions about Y.
				Models [0].transform.Rotate(new Vector3(0f, 1f * Time.deltaTime, 0f), -1f);
			} 
			else 
			{
				Models [0].transform.Rotate(new Vector3(0f, 1f * Time.deltaTime, 0f), 1f);
			}
		} 
		else if(Gender == "Female")
		{
			if (currentRotationType == RotationType.Left) 
			{
				Models [1].transform.Rotate(new Vector3(0f, 1f * Time.deltaTime, 0f), -1f);
			} 
			else 
			{
				Models [1].transform.Rotate(new Vector3(0f, 1f * Time.deltaTime, 0f), 1f);
			}
		}
	}

	/// <summary>
	/// Gender takes the toggle object's name, so the toggles must be named exactly "Male" or
	/// "Female"; any other name matches neither branch in Update and no model turns.
	/// </summary>
	public void ChangeToggle(Toggle toggle)
	{
		if (toggle.isOn)
		{
			Gender = toggle.gameObject.name;
		}
	}
}
