/*
 * Swings a gauge needle back and forth while sliding is on, and reads its current angle as a serve
 * timing label. StartSliding begins moving downward, and FixedUpdate reverses direction each time
 * the rotation's quaternion z passes about -0.6 or 0.6. StopAndHideServiceSlider freezes the
 * needle and hides the gauge one second later. Awake hides the object at load, so
 * ShowServiceSlider must be called before it is seen.
 */
using UnityEngine;

public class ServiceSlider : MonoBehaviour 
{
	[SerializeField]private GameObject _rotateTransform;
	private bool _bStartSliding;
	private bool _bSlideDown;
	private float _fRotationAmount;
	private float _fRotationStep = 400;
	private RectTransform _rectTransform;

	void Awake () 
	{
		// FixedUpdate overwrites this value before it is ever used.
		_fRotationAmount = _rotateTransform.GetComponent<RectTransform>().rotation.z;
		HideServiceSlider ();
		_rectTransform = _rotateTransform.GetComponent<RectTransform>();
	}

	void Start () 
	{

	}
	
	void FixedUpdate () 
	{
		if(_bStartSliding == true)
		{
			if(_bSlideDown == true)
			{
				// In FixedUpdate, Time.deltaTime is the fixed step, so a 0.02 second step turns
				// the needle 8 degrees per call.
				_fRotationAmount = -_fRotationStep * Time.deltaTime;
				if(_rectTransform.rotation.z <= -0.6)
				{
					_bSlideDown = false;
				}
			}
			else
			{
				_fRotationAmount = _fRotationStep * Time.deltaTime;
				if(_rectTransform.rotation.z >= 0.6)
				{
					_bSlideDown = true;
				}
			}
			_rectTransform.Rotate(new Vector3(0, 0, _fRotationAmount));
		}
	}

	public void StartSliding()
	{
		_bStartSliding = true;
		_bSlideDown = true;
	}

	public void StopSliding()
	{
		_bStartSliding = false;
	}

	public void ShowServiceSlider()
	{
		gameObject.SetActive (true);
	}

	public void HideServiceSlider()
	{
		gameObject.SetActive (false);
	}

	public void StopAndHideServiceSlider()
	{
		StopSliding ();
		// The delay keeps the stopped needle on screen for a second before the gauge hides.
		Invoke ("HideServiceSlider", 1.0f);
	}

	public string GetServeTiming()
	{
		string serveTiming = string.Empty;

		// Reads the quaternion z component, not degrees; the gauge turns between about -0.6 and 0.6
		// (a frame's step can carry it past either), split into five bands with "Good Timing" in
		// the middle from -0.2 to 0.2.
		serveTiming = (_rectTransform.rotation.z <= -0.4) ? "Very Early" 
			: (_rectTransform.rotation.z > -0.4 && _rectTransform.rotation.z <= -0.2) ? "Early" 
				: (_rectTransform.rotation.z > -0.2 && _rectTransform.rotation.z <= 0.2) ? "Good Timing" 
					: (_rectTransform.rotation.z > 0.2 && _rectTransform.rotation.z <= 0.4) ? "Late" : "Very Late";
		return serveTiming;
	}
}
