using UnityEngine;
using UnityEngine.UI;

public class ValueImageFillers : MonoBehaviour
{
	[SerializeField]
	private Text _middleText;
	[SerializeField]
	private Image _primaryImage; // Fill Image
	[SerializeField]
	private Image _secondaryImage; // Primary is the "real" reference.  This will animate to show the difference.
	[SerializeField]
	private Image _glowImage; // This is a seperate "layer" that turns on when you are hovering over an item to buy.

	private float _minValue;
	private float _maxValue;
	private float _currentValue;

	private bool _bShouldAnimate;
	private bool _startAnimating;
	private float _valueToAnimateTo;
	float _animateStep = 0.5f;

	private bool _bShouldGlow;
	private bool _startGlowing;
	private float _glowStep = 2.0f;
	private float _currentGlowValue;
	private bool _glowDown;

	private float _previousPrimaryValue;
	private float _previousSecondaryValue;

	// Use this for initialization
	void Awake ()
	{

		_secondaryImage.fillAmount = 0.0f;
		_animateStep = 0.5f;

		if (_glowImage)
		{
			_glowImage.fillAmount = 0.0f;
		}

		_bShouldAnimate = false;
		_startAnimating = false;
		_valueToAnimateTo = 0.0f;

		_bShouldGlow = false;
		_startGlowing = false;
		_glowDown = true;
		_previousSecondaryValue = 0.0f;

		// Only set this up on Awake if it hasn't been setup from above
		if (!m_bHasBeenSet)
		{
			_primaryImage.fillAmount = 0.0f;
			_middleText.text = "0%";
			_minValue = 0.0f;
			_maxValue = 0.0f;
			_currentValue = 0.0f;
			_previousPrimaryValue = 0.0f;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_startAnimating)
		{
			// Keep animating the secondary bar to show the progression ahead
			if (_secondaryImage.fillAmount < _valueToAnimateTo)
			{
				_secondaryImage.fillAmount += _animateStep * Time.deltaTime;
				// The text follows the secondary bar while it grows, so it shows the previewed
				// percentage, floored.
				_currentValue = Mathf.Floor(_secondaryImage.fillAmount * 100.0f);
				UpdateMiddleText(_currentValue);
				if (_bShouldGlow)
				{
					if (_glowImage)
					{
						_glowImage.fillAmount += _animateStep * Time.deltaTime;
					}
				}


			}
			// Clean-up
			else
			{
				// Reached once fill meets or passes the target; snapping to it removes the
				// overshoot from the last frame's step.
				_startAnimating = false;
				_secondaryImage.fillAmount = _valueToAnimateTo;

				if(_secondaryImage.fillAmount > 0.0f)
				{
					UpdateMiddleText(Mathf.Floor(_secondaryImage.fillAmount * 100.0f));
				}
				else
				{
					// A target of zero means no preview, so the text falls back to the saved
					// primary percentage.
					UpdateMiddleText(_previousPrimaryValue);
				}
			}

		}

		if (_startGlowing)
		{
			if (_glowDown)
			{
				// Fade Glow out
				_currentGlowValue -= _glowStep * Time.deltaTime;

				// The glow alpha swings between about 0.2 and 0.9 and is never driven to zero
				// while glowing.
				if (_currentGlowValue <= 0.2f)
				{
					_glowDown = false;
				}
			}
			else if (!_glowDown)
			{
				// Fade Glow in
				_currentGlowValue += _glowStep * Time.deltaTime;

				if(_currentGlowValue >= 0.9)
				{
					_glowDown = true;
				}
			}

			// _startGlowing is only set when a glow image exists, so this is not reached without
			// one.
			_glowImage.color = new Color(_glowImage.color.r, _glowImage.color.g, _glowImage.color.b, _currentGlowValue);
		}
	}

	public void setPrimaryInitialValue(float a_fMinimumValue, float a_fMaximumValue, float a_fCurrentValue)
	{
		m_bHasBeenSet = true;
		_minValue = a_fMinimumValue;
		_maxValue = a_fMaximumValue;

		// Fill is the current value's offset from the minimum divided by the span: min 10, max
		// 110, current 50 gives 0.4, shown as "40%". Equal min and max divide by zero.
		float fillValue = (a_fCurrentValue - _minValue) / (_maxValue - _minValue);

		_primaryImage.fillAmount = fillValue;
		_currentValue = Mathf.Floor(fillValue * 100.0f);
		UpdateMiddleText(_currentValue);
		_previousPrimaryValue = Mathf.Floor(_currentValue);
	}

	private void UpdateMiddleText(float value)
	{
		_middleText.text = value.ToString() + "%";
	}

	public void IncreaseSecondaryValueTo(float a_fSecondaryValue, bool a_bShouldAnimate, bool a_bShouldGlow, bool a_bSaveSecondaryValue)
	{
		if (a_bSaveSecondaryValue)
		{
			_previousSecondaryValue = a_fSecondaryValue;
		}
		// A target below the primary fill never animates; Update goes straight to clean-up and
		// snaps down to it.
		_valueToAnimateTo = (a_fSecondaryValue - _minValue) / (_maxValue - _minValue);

		// Always copy the base and snap the glow (will set invisible later) to the correct value
		_secondaryImage.fillAmount = _primaryImage.fillAmount;
		if (_glowImage)
		{
			if(a_bShouldGlow)
				_glowImage.fillAmount = _primaryImage.fillAmount;
		}

		_bShouldAnimate = a_bShouldAnimate;
		_bShouldGlow = a_bShouldGlow;

		if (_bShouldAnimate) // Should animate increase of money
		{
			StartAnimatingSecondaryArea();
		}
		else // Just set fill value to maximum - jump to desired value
		{
			_secondaryImage.fillAmount = _valueToAnimateTo;
			_currentValue = Mathf.Floor(_secondaryImage.fillAmount * 100.0f);
			UpdateMiddleText(_currentValue);

		}

		if (_bShouldGlow)
		{
			if (_glowImage)
			{
				StartGlowingSecondaryArea();
			}
			else
			{
				Debug.LogWarning(gameObject.name + " :: IncreaseSecondaryValueTo :: Asking to glow this object, but no glowImage attached");
			}
		}

	}


	private void StartAnimatingSecondaryArea()
	{
		_startAnimating = true;

	}

	private void StartGlowingSecondaryArea()
	{
		_glowImage.enabled = true;
		_startGlowing = true;
	}

	public void setPrimaryToMax()
	{
		_primaryImage.fillAmount = 1.0f;
	}

	public void setSecondaryToMax(bool a_bShouldAnimate, bool a_bShouldGlow)
	{
		// Passing the maximum gives a fill of 1.
		IncreaseSecondaryValueTo(_maxValue, a_bShouldAnimate, a_bShouldGlow, false);
	}

	public void StopGlow()
	{
		if (_bShouldGlow)
		{
			if (_glowImage)
			{
				_bShouldGlow = false;
				_startGlowing = false;
				_glowDown = true;
				_glowImage.enabled = false;
			}
			else
			{
				Debug.LogWarning(gameObject.name + " :: StopGlow :: Stopping glow without attaching glow object");
			}
			
		}
	}

	public void ResetSecondaryToZero()
	{
		// Only the saved values are cleared; the bars and text keep what they show until the next
		// reset or update.
		_previousPrimaryValue = 0.0f;
		_previousSecondaryValue = 0.0f;
	}

	public void ResetToPrevious()
	{
		// Reset Secondary to Normal Val
		_bShouldAnimate = false;
		_startAnimating = false;

		_secondaryImage.fillAmount = 0.0f;

		// StopGlow clears _bShouldGlow when a glow image exists, so the call below restarts
		// without glow.
		StopGlow();

		Debug.Log(gameObject.name + " :: ValueImageFiller :: ResetToPrevious :: Previous Primary Value : " + _previousPrimaryValue);
		UpdateMiddleText(_previousPrimaryValue);
		// The previous secondary value is replayed from the primary fill with animation.
		IncreaseSecondaryValueTo(_previousSecondaryValue, true, _bShouldGlow, false);
	}

	public void ResetSecondaryFillToZero()
	{
		// Reset Secondary to Normal Val
		_bShouldAnimate = false;
		_startAnimating = false;

		_secondaryImage.fillAmount = 0.0f;

		StopGlow();
		UpdateMiddleText(0);
		// With no animation this snaps the secondary fill to zero and rewrites the text as "0%".
		IncreaseSecondaryValueTo(0.0f, false, _bShouldGlow, false);
	}

	private bool m_bHasBeenSet = false;
}
