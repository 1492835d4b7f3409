using UnityEngine;

/// <summary>
/// Follows the target sideways and tilts the camera with the target's depth.
/// </summary>
public class MGCameraFollower : MonoBehaviour {

	//the target to follow
	public Transform mTarget;
	private Vector3 origPosition;
	private Vector3 followPosition;
	//degree that camera should rotate
	private float angle;
	//camera move speed
	private float camSpeed = 3;

	// Use this for initialization
	void Start ()
	{
		//set camera position at start
		origPosition = transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		//camera should not got out of left or right boundary, so clamp
		float followX = Mathf.Clamp(mTarget.position.x, -.5f, .5f);
		// Only x follows the target; the starting height and depth stay fixed.
		followPosition = new Vector3(followX, origPosition.y, origPosition.z);
		
		//setting follow rotation angle between 16(min) and 20(max)
		angle = - mTarget.position.z + 17;
		// With z of 0 the angle is 17; z at -3 or lower gives 20, and z at 1 or higher gives 16.
		angle = Mathf.Clamp(angle, 16f, 20f);

		transform.position = Vector3.MoveTowards (transform.position, followPosition, camSpeed * Time.deltaTime);
		transform.localEulerAngles = Vector3.Slerp (transform.localEulerAngles, new Vector3(angle, transform.localEulerAngles.y, transform.localEulerAngles.z), camSpeed * Time.deltaTime);
	}
}
