using UnityEngine;
using UnityEngine.UI;

public class ToggleManager : MonoBehaviour
{
    /// <summary>
    /// Holder of the Panels
    /// </summary>
    public GameObject[] panels;

    /// <summary>
    /// holder of toggles
    /// </summary>
    public Toggle[] toggles;
    
	void Start () {
	    
	}

    /// <summary>
    /// panels and toggles pair by index, so id must be valid in both arrays.
    /// </summary>
    public void SelectCategory(int id)
    {
        panels[id].SetActive(toggles[id].isOn);
    }
}
