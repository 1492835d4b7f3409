/*
 * Shows or hides its own GameObject by activating or deactivating it.
 */
using UnityEngine;

public class LineImageScript : MonoBehaviour
{
	public void ShowLine()
	{
		this.gameObject.SetActive(true);
	}
	
	public void HideLine()
	{
		this.gameObject.SetActive(false);
	}
}
