/*
 * Slides a UI panel up from below its resting place and back down, and raises
 * CloseCallbackFunction when the downward slide ends. Awake records the start position as the
 * panel's height below zero. ShowPopup snaps the panel there and sets the up flag, and
 * OnCloseClicked swaps it for the down flag. Update moves the panel a fixed 16 units per frame
 * along y while a flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class PopupMessage : MonoBehaviour
{
    #region PUBLIC_MEMBER_VARIABLES
    /// <summary>
    /// Raised each time the down slide reaches the start position.
    /// </summary>
    public event Action CloseCallbackFunction;
    #endregion PUBLIC_MEMBER_VARIABLES

    #region PRIVATE_MEMBER_VARIABLES
    [SerializeField]
    private GameObject m_gPanel;
    private Vector2 m_vecInitialPos;
    private bool m_bStartUpAnim;
    private bool m_bStartDownAnim;
    private bool m_bUpAnimFinished;
    private RectTransform m_rtPanelTransform;
    [SerializeField]
    private Text m_tTitleText;
    [SerializeField]
    private Text m_tMiddleText;
    private float m_fPopupSpeed = 16f;
    #endregion PRIVATE_MEMBER_VARIABLES

    #region PUBLIC_METHODS
    #endregion PUBLIC_METHODS

    #region PRIVATE_METHODS
    #endregion PRIVATE_METHODS

    #region CALLBACK_FUNCTIONS
    private void Awake()
    {
        m_rtPanelTransform = m_gPanel.GetComponent<RectTransform>();
        // For a panel 300 tall the start y is -300, just below its resting anchored y of 0.
        m_vecInitialPos = new Vector2(0f, -m_rtPanelTransform.sizeDelta.y);
        gameObject.SetActive(true);
        m_bStartDownAnim = false;
        m_bStartUpAnim = false;
    }
    private void Update()
    {
        if (m_bStartUpAnim)
        {
            float _yPos = m_rtPanelTransform.anchoredPosition.y;
            // Steps until y passes 0, then clamps to 0 next frame; from -300 in steps of 16 it
            // reaches 4, then snaps to 0.
            if (_yPos <= 0)
            {
                _yPos = _yPos + m_fPopupSpeed;
            }
            else
            {
                _yPos = 0f;
                m_bStartUpAnim = false;
            }
            m_rtPanelTransform.anchoredPosition = new Vector2(0f, _yPos);
        }
        if (m_bStartDownAnim)
        {
            float _yPos = m_rtPanelTransform.anchoredPosition.y;
            // Mirrors the up slide: steps down past the start, then snaps to it, clears the flag
            // and raises the close event.
            if (_yPos >= m_vecInitialPos.y)
            {
                _yPos = _yPos - m_fPopupSpeed;
            }
            else
            {
                _yPos = m_vecInitialPos.y;
                m_bStartDownAnim = false;
                CloseCallbackFunction();
            }
            m_rtPanelTransform.anchoredPosition = new Vector2(0f, _yPos);
        }
    }
    public void SetText(string a_strTitleText, string a_strMiddleText)
    {
        m_tTitleText.text = a_strTitleText;
        m_tMiddleText.text = a_strMiddleText;
    }
    #endregion CALLBACK_FUNCTIONS

    #region PUBLIC_CALLBACK_FUNCTIONS
    public void ShowPopup()
    {
        gameObject.SetActive(true);
        // Resetting the position first makes each show begin from the bottom.
        m_rtPanelTransform.anchoredPosition = m_vecInitialPos;
        m_bStartUpAnim = true;
    }
    public void HidePopup()
    {
        // Deactivates at once, with no slide and no close event.
        gameObject.SetActive(false);
    }
    public void OnCloseClicked()
    {
        // Clearing the up flag stops a rise still in progress so both slides never move the panel
        // in one frame.
        m_bStartUpAnim = false;
        m_bStartDownAnim = true;
    }

    #endregion PUBLIC_CALLBACK_FUNCTIONS  


}
