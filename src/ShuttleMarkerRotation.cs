using UnityEngine;

public class ShuttleMarkerRotation : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Spins about the Z axis at 200 degrees per second, independent of frame rate.
		transform.Rotate (0, 0, Time.deltaTime * 200);
	}
}
