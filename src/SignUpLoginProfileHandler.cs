/*
 * Switches between the login, sign-up and profile panels, shows the shared popup, and finishes
 * login and registration. The logged-in flag is read from GameConfig in Awake and again in Start;
 * OnEnable uses it to open either the login panel or the profile panel. The popup type recorded
 * when a popup is shown decides, when it is closed, whether coins are credited. Callers must set
 * LoginMethodUsed before OnLoginComplete or OnRegistrationComplete, since both switch on it to
 * collect the email, username and password they pass to GameConfig.OnPlayFabLoginSuccess.
 * LogOutUser resets this handler, the login and sign-up handlers, and GameConfig, then returns to
 * the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignUpLoginProfileHandler : MonoBehaviour {

    /// <summary>
    /// Records which coin reward, if any, closing the current popup grants; None grants nothing.
    /// </summary>
    public enum PopupMessageType {
        None , LoginShowCoins , SignUpShowCoins , ProfileShowCoins
    }

    private static SignUpLoginProfileHandler _instance = null;

    [SerializeField] private GameObject m_gLoginScreen = null;
    [SerializeField] private GameObject m_gSignUpScreen = null;
    [SerializeField] private GameObject m_gProfileScreen = null;
    [SerializeField] private PopupMessage m_popUpMessage = null;

    /// <summary>
    /// Decides in OnEnable and in OnClosePopupClicked whether the profile panel is shown.
    /// </summary>
    private bool m_bIsLoggedIn = false;
    /// <summary>
    /// Can only be written from outside and stays as set until LogOutUser resets it to None.
    /// </summary>
    private LoginMethod m_loginMethodUsed = LoginMethod.None;

    private PopupMessageType m_popupMessageType = PopupMessageType.None;

    public static SignUpLoginProfileHandler Instance {
        get {
            return _instance;
        }
    }

    public LoginMethod LoginMethodUsed {
        set {
            m_loginMethodUsed = value;
        }
    }

    private void Awake () {
        _instance = this;
        m_gLoginScreen.SetActive(false);
        m_gSignUpScreen.SetActive(false);
        m_gProfileScreen.SetActive(false);
        // Unity runs Awake before OnEnable, so the value read here is the one the first OnEnable
        // sees; Start reads it again afterwards.
        if (GameConfig.Instance) {
            m_bIsLoggedIn = GameConfig.Instance.IsLoggedInForCurrentSession;
        }
    }

    private void Start () {
        if (GameConfig.Instance) {
            m_bIsLoggedIn = GameConfig.Instance.IsLoggedInForCurrentSession;
        }
        // Start runs once, so the close handler is subscribed only once; hiding the popup here
        // makes it start closed.
        m_popUpMessage.CloseCallbackFunction += OnClosePopupClicked;
        m_popUpMessage.HidePopup();
    }

    void Update () {
    }

    private void OnEnable () {
        if (!m_bIsLoggedIn) {
            m_gLoginScreen.SetActive(true);
        }else {
            ShowProfileScreen();
        }
    }

    public void OnSignupClicked () {
        m_gLoginScreen.SetActive(false);
        m_gSignUpScreen.SetActive(true);
        m_gProfileScreen.SetActive(false);
    }

    public void OnBackInSignUpClicked () {
        m_gLoginScreen.SetActive(true);
        m_gSignUpScreen.SetActive(false);
        m_gProfileScreen.SetActive(false);
    }

    public void ShowPopupMessage (string a_strTitleText , string a_strMiddleText) {
        ShowPopupMessage(PopupMessageType.None , a_strTitleText , a_strMiddleText);
    }

    public void ShowPopupMessage (PopupMessageType a_type , string a_strTitleText , string a_strMiddleText) {
        m_popupMessageType = a_type;
        // Both texts are shown in upper case, whatever case the callers pass.
        m_popUpMessage.SetText(a_strTitleText.ToUpper() , a_strMiddleText.ToUpper()); 
        m_popUpMessage.ShowPopup();
    }

    private void OnClosePopupClicked () {
        m_popUpMessage.HidePopup();
        // Closing any popup while logged in moves to the profile panel, so the success popups lead
        // straight to the profile.
        if (m_bIsLoggedIn) {
            ShowProfileScreen();
        }

        if(m_popupMessageType == PopupMessageType.LoginShowCoins){
            // Example: the first close of a LoginShowCoins popup with SignedUpOnce false credits
            // 500 coins, saves, shows a toast and sets the flag; any later login popup credits
            // nothing.
            if(!GameConfig.Instance.SignedUpOnce){
                GameConfig.Instance.IncreaseCurrentCoins(500);
                GameConfig.Instance.RequestToSaveFile();
                DFToastMessage.Instance.ShowMessage("Congrats! 500 coins credited");
                GameConfig.Instance.SignedUpOnce = true;
            }
        }else if(m_popupMessageType == PopupMessageType.SignUpShowCoins){
            if(!GameConfig.Instance.SignedUpOnce){
                GameConfig.Instance.IncreaseCurrentCoins(1500);
                GameConfig.Instance.RequestToSaveFile();
                DFToastMessage.Instance.ShowMessage("Congrats! 1500 coins credited");
                GameConfig.Instance.SignedUpOnce = true;
            }
        }else if(m_popupMessageType == PopupMessageType.ProfileShowCoins){
            // This branch does not check SignedUpOnce, so each close of a ProfileShowCoins popup
            // credits 3000 coins.
            GameConfig.Instance.IncreaseCurrentCoins(3000);
            GameConfig.Instance.RequestToSaveFile();
            DFToastMessage.Instance.ShowMessage("Congrats! 3000 coins credited");
            GameConfig.Instance.SignedUpOnce = true;
        }else {
            
        }
    }

    public void OnRegistrationComplete () {
        Mainmenu.Instance.SetLoggingInScreenState(false);
        m_bIsLoggedIn = true;
        // Any method not listed in the switch, such as Google, leaves all three strings empty.
        string l_strPassword = string.Empty, l_strUserName = string.Empty, l_strEmail = string.Empty;
        switch (m_loginMethodUsed) {
            case LoginMethod.Email:
            l_strEmail = SignUpHandler.Instance.Email;
            l_strPassword = SignUpHandler.Instance.Password;
            l_strUserName = SignUpHandler.Instance.UserName;
            break;
            case LoginMethod.Facebook:
            l_strEmail = FBManager.Instance.Email;
            l_strUserName = FBManager.Instance.UserName;
            // For Facebook, the password is taken from GameConfig rather than from a login form.
            l_strPassword = GameConfig.Instance.Password;
            break;
        }
        // The SignUpShowCoins type makes closing this popup grant the one-time 1500 sign-up
        // reward.
        ShowPopupMessage(PopupMessageType.SignUpShowCoins , "SIGN UP SUCCESSFUL" , "Thank you for signing up! Have fun playing and becoming The World Badminton Champion");             
        Dictionary<string , object> dictionarySignUp = new Dictionary<string , object> ();
        // The enum value is stored boxed as the LoginMethod entry of the analytics event.
        dictionarySignUp.Add("LoginMethod" , m_loginMethodUsed);
        DFAnalyticsManager.CustomEvent("Event_Login" , dictionarySignUp);
        // GameConfig is told about the login last, after the popup and analytics event.
        GameConfig.Instance.OnPlayFabLoginSuccess(m_loginMethodUsed , l_strEmail , l_strUserName , l_strPassword);
    }

    public void OnLoginComplete () {
        Mainmenu.Instance.SetLoggingInScreenState(false);
        m_bIsLoggedIn = true;
        string l_strPassword = string.Empty, l_strUserName = string.Empty, l_strEmail = string.Empty;
        switch (m_loginMethodUsed) {
            case LoginMethod.Email:
            l_strEmail = LoginHandler.Instance.Email;
            l_strUserName = LoginHandler.Instance.UserName;
            l_strPassword = LoginHandler.Instance.Password;
            break;
            case LoginMethod.Facebook:
            l_strEmail = FBManager.Instance.Email;
            // For Facebook, the username is read from the screen the login started on.
            l_strUserName = m_gSignUpScreen.activeSelf ? SignUpHandler.Instance.UserName : LoginHandler.Instance.UserName;
            l_strPassword = GameConfig.Instance.Password;
            break;
            case LoginMethod.Google:
            // Google supplies only a username here, so the email and password reach GameConfig
            // empty.
            l_strUserName = GoogleHandler.Instance.UserName;
            break;
        }
        ShowPopupMessage(PopupMessageType.LoginShowCoins , "LOGIN SUCCESSFUL" , "Thank you for Logging in! Have fun playing and becoming The World Badminton Champion");
        Dictionary<string , object> dictionaryLogin = new Dictionary<string , object> ();
        dictionaryLogin.Add("LoginMethod" , m_loginMethodUsed);
        DFAnalyticsManager.CustomEvent("Event_Login" , dictionaryLogin);
        GameConfig.Instance.OnPlayFabLoginSuccess(m_loginMethodUsed , l_strEmail , l_strUserName , l_strPassword);
    }

    private void ShowProfileScreen () {
        m_gLoginScreen.SetActive(false);
        m_gSignUpScreen.SetActive(false);
        m_gProfileScreen.SetActive(true);
    }

    public void OnBackInProfileClicked () {
        Mainmenu.Instance.CloseProfileScreen();
    }

    public void LogOutUser () {
        // State is cleared here first, then in the login and sign-up handlers if they exist, then
        // in GameConfig, before all panels are hidden and the main menu is selected.
        m_loginMethodUsed = LoginMethod.None;
        m_bIsLoggedIn = false;
        if (LoginHandler.Instance) {
            LoginHandler.Instance.LogOutUser();
        }
        if (SignUpHandler.Instance) {
            SignUpHandler.Instance.LogOutUser();
        }
        GameConfig.Instance.LogOutUser();
        DFToastMessage.Instance.ShowMessage("SUCCESSFULLY LOGGED OUT");
        m_gLoginScreen.SetActive(false);
        m_gSignUpScreen.SetActive(false);
        m_gProfileScreen.SetActive(false);
        Mainmenu.Instance.SelectAction("MainMenu");
    }
}
