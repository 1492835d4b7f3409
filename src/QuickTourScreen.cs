/*
 * Shows the quick tour at startup at most once per session, and only until it has been closed
 * three times outside Settings. ShowQuickTour reopens it on demand without touching the session
 * flag. Awake sets the static Instance, initializes the scroller and decides visibility. It then
 * hides the "show again" popup and subscribes OnPopupClosed, so that popup's close hides the whole
 * screen.
 */
using UnityEngine;

public class QuickTourScreen : MonoBehaviour {

    public const int MAX_TIMES_TO_SHOW_QUICK_TOUR = 3;

    [SerializeField]
    private ImageScroller m_quickTourScroller;

    [SerializeField]
    private PopupMessage m_popupMessageToShowQuicKTourAgain;

    #region Private Variable

    static QuickTourScreen _instance;

    #endregion

    #region Properties

    public static QuickTourScreen Instance {
        get {
            return _instance;
        }
    }

    #endregion

    void Awake() {

        _instance = this;

        m_quickTourScroller.InitializeScroller();

        CheckAndShowQuickTour();

        m_popupMessageToShowQuicKTourAgain.HidePopup();
        m_popupMessageToShowQuicKTourAgain.CloseCallbackFunction += OnPopupClosed;
    }

    void CheckAndShowQuickTour() {

        if ( GameConfig.Instance.QuickTourCompletedCounter < MAX_TIMES_TO_SHOW_QUICK_TOUR ) {

            if ( !GameConfig.Instance.HasShownQuickTourThisSession ) {

                DFAnalyticsManager.CustomEvent("Screen_QuickTour");

                gameObject.SetActive( true );

                m_quickTourScroller.SnapToCounter( 0 );

                // Setting this flag keeps any later Awake in the same session from showing the
                // tour again.
                GameConfig.Instance.HasShownQuickTourThisSession = true;
            }
            else {

                gameObject.SetActive( false );
            }
        }
        else {

            gameObject.SetActive( false );
        }
    }

    public void ShowQuickTour() {

        DFAnalyticsManager.CustomEvent("Screen_QuickTour");

        gameObject.SetActive( true );

        m_quickTourScroller.SnapToCounter( 0 );
    }

    /// <summary>
    /// Closing outside Settings counts a completion, saves it, and shows the popup, and the screen
    /// hides only when that popup closes. From Settings the screen hides at once, with the counter
    /// unchanged.
    /// </summary>
    public void OnCloseClicked() {

        if ( Mainmenu.Instance.CurrentState != Mainmenu.states.Settings ) {

            GameConfig.Instance.QuickTourCompletedCounter++;
            GameConfig.Instance.RequestToSaveFile();

            m_popupMessageToShowQuicKTourAgain.ShowPopup();
        }
        else {

            gameObject.SetActive( false );
        }
    }

    void OnPopupClosed() {

        m_popupMessageToShowQuicKTourAgain.HidePopup();
        gameObject.SetActive( false );
    }
}
