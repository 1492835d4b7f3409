/*
 * Slides a confirmation panel up from below its anchor, then back down when the player answers yes
 * or no. Awake places the start position one panel height below 0, ShowPopup resets the panel to
 * it, and Update moves the panel 16 units per frame toward its target. When the slide-down ends,
 * CloseCallbackFunction runs, and subscribers read IsYesClicked to learn the answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationPopup : MonoBehaviour {
	[SerializeField] GameObject m_gPanel;

	Vector2 m_vecInitialPos;

	private float m_fPopupSpeed = 16f;

	bool m_bStartUpAnim;
	bool m_bStartDownAnim;

	bool m_bUpAnimFinished;

	RectTransform m_rtPanelTransform;

	bool m_bYesClicked;

	[SerializeField] Text m_middleText;

	public event System.Action CloseCallbackFunction;

	void Awake() {
		m_rtPanelTransform = m_gPanel.GetComponent<RectTransform>();

		m_vecInitialPos = new Vector2(0f, -m_rtPanelTransform.sizeDelta.y);

		gameObject.SetActive(true);

		m_bStartDownAnim = false;
		m_bStartUpAnim = false;
	}

	/// <summary>
	/// Steps are per frame and not scaled by time: a 400-unit panel goes -400, -384 … 0, overshoots
	/// to 16, and is clamped back to 0 on the next frame.
	/// </summary>
	void Update() {
		if(m_bStartUpAnim) {
			float yCoord = m_rtPanelTransform.anchoredPosition.y;

			if(yCoord <= 0f) {
				yCoord += m_fPopupSpeed;
			}else {
				yCoord = 0f;
				m_bStartUpAnim = false;
			}
				
			m_rtPanelTransform.anchoredPosition = new Vector2(0f, yCoord);
		}

		if(m_bStartDownAnim) {
			float yCoord = m_rtPanelTransform.anchoredPosition.y;

			if(yCoord >= m_vecInitialPos.y) {
				yCoord -= m_fPopupSpeed;
			}else {
				yCoord = m_vecInitialPos.y;
				m_bStartDownAnim = false;
				// This is invoked without a null check, so at least one handler must be subscribed
				// before a slide-down completes.
				CloseCallbackFunction();
			}

			m_rtPanelTransform.anchoredPosition = new Vector2(0f, yCoord);
		}
	}

	public void SetMiddleText(string a_strMessage) {
		m_middleText.text = a_strMessage;
	}

	public void ShowPopup() {
		gameObject.SetActive(true);
		m_rtPanelTransform.anchoredPosition = m_vecInitialPos;
		m_bStartUpAnim = true;
	}

	public void HidePopup() {
		gameObject.SetActive(false);
	}

	public void OnYesClicked() {
		if(AudioManager.Instance) {
			AudioManager.Instance.StopAudio(GameSounds.BackgroundSound);
		}
		m_bStartUpAnim = false;
		m_bStartDownAnim = true;
		m_bYesClicked = true;
	}

	public void OnNoClicked() {
		m_bStartUpAnim = false;
		m_bStartDownAnim = true;
		m_bYesClicked = false;
	}

	public bool IsYesClicked {
		get {
			return m_bYesClicked;
		}
	}
}
