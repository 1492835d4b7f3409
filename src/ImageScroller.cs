/*
 * Slides this RectTransform sideways so that one item of a strip shows at a time. ChangeCounter,
 * which OnSideButtonsPressed also calls, sets a target x and turns on a per-frame move in Update.
 * SnapToCounter jumps to the target at once. InitializeScroller must run first, because it records
 * the width and the start position that both paths use. CounterChanged fires when a move lands or
 * a snap ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageScroller : MonoBehaviour
{
	[SerializeField] List<RectTransform> _rtItems;

	int iCurrentCounter;
	float _fXToGoTo;
	float _fWidth;
	bool _bStartAnimating;
	/// <summary>
	/// Working copy of the anchored position that Update moves and writes back. It is read from the
	/// RectTransform only in InitializeScroller, so later outside moves are overwritten.
	/// </summary>
	Vector3 newRectTransformPosition;
	[SerializeField] float _fXSpeed;
	float _xMoveSpeed;

	bool _bGoLeft;

	[SerializeField] Button _leftButton;
	[SerializeField] Button _rightButton;

	public event System.Action CounterChanged;

	void Awake()
	{
		
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		if (_bStartAnimating) {
			if (_bGoLeft) {
				_xMoveSpeed = -_fXSpeed;
				if (newRectTransformPosition.x <= _fXToGoTo) {
					_bStartAnimating = false;
				}
			} else {
				_xMoveSpeed = _fXSpeed;
				if (newRectTransformPosition.x >= _fXToGoTo) {
					_bStartAnimating = false;
				}
			}
			newRectTransformPosition += Vector3.right * _xMoveSpeed * Time.deltaTime;
			gameObject.GetComponent<RectTransform> ().anchoredPosition = newRectTransformPosition;

			if (!_bStartAnimating) {
				newRectTransformPosition.x = _fXToGoTo;
				gameObject.GetComponent<RectTransform> ().anchoredPosition = newRectTransformPosition;
				if (CounterChanged != null) {
					CounterChanged ();
				}
			}
		}
	}

	public void InitializeScroller()
	{
		_fWidth = gameObject.GetComponent<RectTransform>().rect.width;

		_bStartAnimating = false;
		newRectTransformPosition = GetComponent<RectTransform> ().anchoredPosition;
	}

	public void ChangeCounter(int counter)
	{
		iCurrentCounter = counter;
		// Each counter step shifts the strip by its width divided by the item count; for example,
		// width 300 with 3 items and counter 2 gives x = -300 * 2 / 3 = -200.
		_fXToGoTo = -_fWidth * iCurrentCounter / _rtItems.Count;

		// A single item has no next page, so its right button stays disabled.
		if (iCurrentCounter <= 0) {
			_leftButton.interactable = false;
			_rightButton.interactable = _rtItems.Count > 1;
		} else if (iCurrentCounter >= _rtItems.Count - 1) {
			_rightButton.interactable = false;
			_leftButton.interactable = true;
		} else {
			_leftButton.interactable = true;
			_rightButton.interactable = true;
		}

		// When the position already equals the target, the left branch is taken, and the move ends
		// on the next frame.
		if (newRectTransformPosition.x < _fXToGoTo) {
			_bGoLeft = false;
		} else {
			_bGoLeft = true;
		}
		_bStartAnimating = true;
	}

	public void SnapToCounter(int counter)
	{
		iCurrentCounter = counter;
		_fXToGoTo = -_fWidth * iCurrentCounter / _rtItems.Count;

		newRectTransformPosition.x = _fXToGoTo;
		gameObject.GetComponent<RectTransform> ().anchoredPosition = newRectTransformPosition;

		if (iCurrentCounter <= 0) {
			_leftButton.interactable = false;
			_rightButton.interactable = _rtItems.Count > 1;
		} else if (iCurrentCounter >= _rtItems.Count - 1) {
			_rightButton.interactable = false;
			_leftButton.interactable = true;
		} else {
			_leftButton.interactable = true;
			_rightButton.interactable = true;
		}

		if (newRectTransformPosition.x < _fXToGoTo) {
			_bGoLeft = false;
		} else {
			_bGoLeft = true;
		}
		if (CounterChanged != null) {
			CounterChanged ();
		}
	}

	public void OnSideButtonsPressed(int side)
	{
		// Side 0 steps back and side 1 steps forward, kept within 0 through Count - 1; any other
		// value does nothing.
		if (side == 0) {
			if (iCurrentCounter > 0) {
				ChangeCounter (iCurrentCounter - 1);
			}
		} else if (side == 1) {
			if (iCurrentCounter < _rtItems.Count - 1) {
				ChangeCounter (iCurrentCounter + 1);
			}
		}
	}

	public int GetCurrentCounter()
	{
		return iCurrentCounter;
	}
}
