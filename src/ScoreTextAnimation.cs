/*
 * Shows a message that grows from zero to full size and then fades out and hides itself.
 * StartAnimation resets the state, activates the object, sets the text and starts the growth.
 * Update raises the scale each frame and, once it reaches 1, starts lowering alpha. When alpha
 * drops below zero, ResetValues deactivates the object, so Update stops running until the next
 * StartAnimation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreTextAnimation : MonoBehaviour 
{
    Text _text;
	bool _bStartIncreasingScale;
	Vector2 _vecScale;
	[SerializeField]float _fScaleIncreaseStep;
	float _fScale;
	bool _bStartAlpha;
	float _fAlpha;
	[SerializeField]float _fAlphaDecreaseStep;

	void Start () 
	{
		gameObject.SetActive (false);
		_text = GetComponent<Text> ();
		_bStartIncreasingScale = false;
		_vecScale = Vector2.zero;
		_fScale = 0;
		_bStartAlpha = false;
		_fAlpha = 1.0f;
	}

	void Update () 
	{
		if(_bStartIncreasingScale == true)
		{
			if(_fScale < 1.0f)
			{
				_fScale += _fScaleIncreaseStep * Time.deltaTime;
                _text.rectTransform.localScale = new Vector2(_fScale, _fScale);
				// The last step can carry the scale a little past 1; fading starts that same
				// frame, and growth stops because the scale is no longer below 1.
				if((_bStartAlpha == false) && ((_fScale >= 1.0f)))
				{
					_bStartAlpha = true;
				}
			}
		}
		if(_bStartAlpha == true)
		{
			// With a step of 2 at 0.02 seconds per frame, alpha falls by 0.04 per frame and goes
			// below zero on about the 26th frame; the next frame resets.
			if(_fAlpha >= 0.0f)
			{
				_fAlpha -= _fAlphaDecreaseStep * Time.deltaTime;
				_text.color = new Color(_text.color.r, _text.color.g, _text.color.b, _fAlpha);
			}
			else 
			{
				ResetValues();
			}		
		}
	}

	public void StartAnimation(string message)
	{
		// A message started while the previous one still grows or fades resets it first, so
		// restarting always begins from zero scale and full alpha.
		ResetValues();
		gameObject.SetActive (true);
		_text.text = message;
        _text.rectTransform.localScale = _vecScale;
        _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, _fAlpha);
		_bStartIncreasingScale = true;
	}

	void ResetValues()
	{
		gameObject.SetActive (false);
		_bStartIncreasingScale = false;
		_vecScale = Vector2.zero;
		_fScale = 0;
		_bStartAlpha = false;
		_fAlpha = 1.0f;
	}
}
