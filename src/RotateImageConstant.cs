/*
 * Spins a UI element clockwise at a fixed speed while shown. Awake hides it and overrides the
 * serialized speed with 100 degrees per second, and the start and stop calls toggle visibility and
 * spinning together.
 */
using UnityEngine;

public class RotateImageConstant : MonoBehaviour
{
	private bool m_bStartRotation;
	[SerializeField]
	private float m_fSpeed;

	
	// Use this for initialization
	void Awake () 
	{
		gameObject.SetActive(false);
		m_fSpeed = 100.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_bStartRotation) 
		{
			// A negative angle about the forward axis turns the element clockwise on screen; at
			// 100 degrees per second one full turn takes 3.6 seconds.
			gameObject.GetComponent<RectTransform>().Rotate(Vector3.forward, -m_fSpeed * Time.deltaTime);
		}
	}

	public void StartRotation()
	{
		gameObject.SetActive(true);
		m_bStartRotation = true;
	}

	public void StopRotation()
	{
		gameObject.SetActive(false);
		m_bStartRotation = false;
	}
}
