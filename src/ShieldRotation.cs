using UnityEngine;

public class ShieldRotation : MonoBehaviour 
{
	public void setShieldVisibility(bool isOnOff)
	{
		
		gameObject.SetActive (isOnOff) ;
	}

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Spins about the Y axis at 200 degrees per second, independent of frame rate.
		transform.Rotate (0, Time.deltaTime * 200, 0);
	}
}
