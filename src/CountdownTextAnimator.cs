/*
 * Shows a countdown of "3", "2", "1", "GO!" on a UI Text, each entry growing from zero scale while
 * fading out, then tells the manager the countdown is done. StartAnimation moves to the next entry
 * and starts the growth; Update grows the scale, starts the fade at half scale, and once alpha is
 * below zero resets the state and calls StartAnimation again. With growth at 1 per second and fade
 * at 2 per second, fading starts after about 0.5 s and ends after about 1 s, so each entry lasts
 * roughly one second. SetParent must be called before the last entry ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CountdownTextAnimator : MonoBehaviour {

    private Text _text;

    private bool _bStartIncreasingScale;
    private Vector2 _vecScale;
    private float _fScaleIncreaseStep;
    private float _fScale;

    private bool _bStartAlpha;
    private float _fAlpha;
    private float _fAlphaDecreaseStep;

    private List<string> values;
    private int _currentValue;

    MinigameManager _gameManager;

    void Awake() {
        // The object stays hidden, with no Update running, until StartAnimation activates it.
        this.gameObject.SetActive (false);

        _text = this.GetComponent<Text> ();

        _bStartIncreasingScale = false;
        _vecScale = new Vector2 (0, 0);
        _fScale = 0;
        _fScaleIncreaseStep = 1;

        _bStartAlpha = false;
        _fAlpha = 1;
        _fAlphaDecreaseStep = 2;

        // Starts at -1 so the first StartAnimation increments it to 0 and shows "3".
        _currentValue = -1;

        values = new List<string> ();
        values.Add ("3");
        values.Add ("2");
        values.Add ("1");
        values.Add ("GO!");
    }

    // Use this for initialization
    void Start () {

    }

    public void SetParent (MinigameManager manager) {
        _gameManager = manager;
    }
	
	// Update is called once per frame
	void Update () {
        // Growth stops once the scale reaches 1, though the last frame's step can overshoot
        // slightly.
        if (_bStartIncreasingScale && _fScale < 1f) {
            _fScale += _fScaleIncreaseStep * Time.deltaTime;
            _text.rectTransform.localScale = new Vector2(_fScale, _fScale);

            if (!_bStartAlpha && _fScale >= .5f) {
                _bStartAlpha = true;
            }
        }

        if (_bStartAlpha) {
            if (_fAlpha >= 0) {
                _fAlpha -= _fAlphaDecreaseStep * Time.deltaTime;
                _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, _fAlpha);
            }
            else {
                ResetValuesAndStartAnimation ();
            }
        }
	}

    public void StartAnimation() {
        _currentValue += 1;

        // After "GO!" (index 3), the next call reaches index 4, hides the text and reports
        // completion.
        if (_currentValue < values.Count) {
            this.gameObject.SetActive(true);
            _text.text = values[_currentValue];
            _text.rectTransform.localScale = _vecScale;
            _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, _fAlpha);
            _bStartIncreasingScale = true;
        } else {
            this.gameObject.SetActive(false);
            _gameManager.OnCountdownFinished();
        }
    }

    /// <summary>
    /// Restores every value set in Awake except _currentValue, so the countdown keeps advancing.
    /// </summary>
    void ResetValuesAndStartAnimation() {
        _bStartIncreasingScale = false;
        _vecScale = new Vector2 (0, 0);
        _fScale = 0;
        _fScaleIncreaseStep = 1;

        _bStartAlpha = false;
        _fAlpha = 1;
        _fAlphaDecreaseStep = 2;

        StartAnimation ();
    }
}
