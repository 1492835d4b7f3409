using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Controlls all functionalities in SignUp/Login Screen
/// Facebook, Google, Signup and Login functions
/// </summary>
public class LoginHandler : MonoBehaviour
{
    #region EXPOSED_VARIABLES

    [SerializeField]
    Text m_debugText;

    [SerializeField]
    InputField m_tEmailText;

    [SerializeField]
    InputField m_tPasswordText;

    #endregion //EXPOSED_VARIABLES

    /// <summary>
    /// Login Variables
    /// </summary>
    string m_strEmailEntered;

    string m_strPasswordEntered;

    string m_strUserName;

    #region SINGLETON

    /// <summary>
    /// Singleton initialization
    /// </summary>
    private static LoginHandler _instance;

    /// <summary>
    /// Singleton for accesssing public methods in this class
    /// </summary>
    public static LoginHandler Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion //SINGLETON

    #region PROPERTIES

    /// <summary>
    /// Returns the entered email
    /// </summary>
    public string Email
    {
        get
        {
            return m_strEmailEntered;
        }
    }

    /// <summary>
    /// Returns the password entered
    /// </summary>
    public string Password
    {
        get
        {
            return m_strPasswordEntered;
        }
    }

    /// <summary>
    /// Returns UserName
    /// </summary>
    public string UserName
    {
        get { return m_strUserName; }
    }
    #endregion //PROPERTIES

    #region AWAKE_AND_ENABLE

    /// <summary>
    /// This will be called when the script is instatiated
    /// We will initialize our sngleton here first
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Called everytime the game object is set active
    /// We will start logging an event inorder to record the screen name in analytics
    /// </summary>
    void OnEnable()
    {
        DFAnalyticsManager.CustomEvent("Screen_SignIn");

        //Reset the Input field
        m_tEmailText.text = string.Empty;
        m_tPasswordText.text = string.Empty;
    }
    #endregion //AWAKE_AND_ENABLE

    #region FACEBOOK

    /// <summary>
    /// This will be called when facebook login/signup button is triggered
    /// We will initiate facebook authentication from here
    /// </summary>
    public void OnFacebookButtonClicked()
    {
        //Setup loading screen
        Mainmenu.Instance.SetLoggingInScreenState(true);

        //Request for facebook sign in
        FBManager.Instance.RequestLoginToFacebook(LoginSource.LoginHandler);
    }

    /// <summary>
    /// Called when fb login succeeds
    /// If successfull, we will get the fb login token
    /// We will immediately request for playfab login using this token
    /// </summary>
    public void OnFacebookLoginComplete()
    {
        AppendText("LoginHandler :: OnFacebookLoginComplete :: Facebook Login Complete");

        //Facebook login complete, retrieved the FB AccessToken, using the token to log into Playfab
        PlayFabManager.Instance.RequestLoginWithFacebook(LoginSource.LoginHandler, FBManager.Instance.FBAccessToken);
    }

    /// <summary>
    /// Called when the user presses cancel button in facebook popup window
    /// </summary>
    public void OnFacebookLoginCanceled()
    {
        //Disable loading screen
        Mainmenu.Instance.SetLoggingInScreenState(false);

        //Show Facebook login cancelled message
        SignUpLoginProfileHandler.Instance.ShowPopupMessage("FACEBOOK LOGIN CANCELED", "Please log in via Facebook or other options to enjoy this game in the best way");
    }

    /// <summary>
    /// Called when Facebook login fails
    /// </summary>
    public void OnFacebookLoginError()
    {
        //Disable loading screen
        Mainmenu.Instance.SetLoggingInScreenState(false);

        //Show facebook login error message
        SignUpLoginProfileHandler.Instance.ShowPopupMessage("FACEBOOK LOGIN ERROR", "Error while logging in. Please try again in sometime");
    }

    /// <summary>
    /// Callback when Playfab login is successfull using Facebook token
    /// </summary>
    /// <param name="a_strUserName"></param>
    public void OnPlayFabLoginWithFacebookSuccessful(string a_strUserName)
    {
        AppendText("LoginHandler :: OnPlayFabLoginWithFacebookSuccessful :: Successfully logged into PlayFab using Facebook");

        m_strUserName = a_strUserName;

        SignUpLoginProfileHandler.Instance.LoginMethodUsed = LoginMethod.Facebook;

        // Username and login method are set before OnLoginComplete, so the profile handler can
        // read them there.
        SignUpLoginProfileHandler.Instance.OnLoginComplete();
    }
    #endregion

    #region GOOGLE

    /// <summary>
    /// Google Login button clicked
    /// We will start the google login from here
    /// </summary>
    public void OnGooglePlusButtonClicked()
    {
        //Setup loading UI
        Mainmenu.Instance.SetLoggingInScreenState(true);

        //Request for google login
        GoogleHandler.Instance.RequestLoginToGoogle(LoginSource.LoginHandler);
    }

    /// <summary>
    /// Callback when google login complete
    /// We will retrieve the google access token
    /// We will request for playfab login using google token
    /// </summary>
    public void OnGoogleLoginComplete()
    {
        // Runs only after GoogleHandler has stored its access token; the loading screen stays up
        // until PlayFab replies.
        PlayFabManager.Instance.RequestLoginWithGoogle(LoginSource.LoginHandler, GoogleHandler.Instance.GoogleAccessToken);
    }

    /// <summary>
    /// Callback when playfab login is succesfull using google token
    /// </summary>
    public void OnPlayFabLoginWithGoogleSuccessful()
    {
        AppendText("LoginHandler :: OnPlayFabLoginWithGoogleSuccessful :: Login with Google finished");

        // The username is read from GoogleHandler in OnLoginComplete.
        SignUpLoginProfileHandler.Instance.LoginMethodUsed = LoginMethod.Google;
        SignUpLoginProfileHandler.Instance.OnLoginComplete();
    }
    #endregion

    #region EMAIL_SIGNUP

    public void OnSignUpClicked()
    {
        //Open signup page
        SignUpLoginProfileHandler.Instance.OnSignupClicked();
    }
    #endregion

    #region EMAIL_LOGIN

    /// <summary>
    /// Called when Email login button clicked
    /// We will retrieve the email and password entered and initiate PlayFab login with email call
    /// </summary>
    public void OnSignInButtonClicked()
    {
        //Retrieve the email and password entered
        string strEmail = m_tEmailText.text;
        // The values are sent to PlayFab as typed, with no local format check; format errors come
        // back as InvalidParams.
        string strPassword = m_tPasswordText.text;

        //Setup loading screen UI
        Mainmenu.Instance.SetLoggingInScreenState(true);

        //Request for Playfab login using email and password
        PlayFabManager.Instance.RequestLoginUsingEmailID(LoginSource.LoginHandler, strEmail, strPassword);
    }

    /// <summary>
    /// Callback when playfab login using email is successful
    /// We will store the username, email and password entered
    /// </summary>
    /// <param name="a_strUserName"></param>
    public void OnPlayFabLoginWithEmailSuccessful(string a_strUserName)
    {
        AppendText("LoginHandler :: OnPlayFabLoginWithEmailSuccessful :: Log in Complete");
        SignUpLoginProfileHandler.Instance.LoginMethodUsed = LoginMethod.Email;
        // Email and password are read from the fields again at success time, so editing them while
        // the request is in flight changes what gets stored.
        m_strEmailEntered = m_tEmailText.text;
        m_strPasswordEntered = m_tPasswordText.text;
        m_strUserName = a_strUserName;
        SignUpLoginProfileHandler.Instance.OnLoginComplete();
    }

    /// <summary>
    /// Callback when playfab login using email fails
    /// We will show appropriate error message
    /// </summary>
    /// <param name="a_loginErrorCode">Error Code param</param>
    public void OnPlayFabLoginWithEmailFailed(LoginErrorCode a_loginErrorCode)
    {
        //Setup loading UI
        Mainmenu.Instance.SetLoggingInScreenState(false);

        // Any error code not listed here only hides the loader and shows no message.
        switch(a_loginErrorCode)
        {
            //Invalid Params, show appropriate msg
            case LoginErrorCode.InvalidParams:
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("INVALID FORMAT", "Please enter Email and Password in the correct format");
                break;

            //Network error, show appropriate msg
            case LoginErrorCode.ConnectionError:
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("CONNECTION ERROR", "Please check your internet connection or try again in sometime");
                break;

            //Email not registered, show appropriate msg
            case LoginErrorCode.EmailNotRegistered:
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("EMAIL", "The email address entered is not registered");
                break;

            //Wrong password entered, show appropriate msg
            case LoginErrorCode.WrongPassword:
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("PASSWORD", "The password entered does not match the Email entered");
                break;
        }
    }
    #endregion

    #region RECOVER_PASSWORD

    /// <summary>
    /// Called when Forgot password button clicked
    /// We will retrieve the email entered and run basic formatting validation
    /// We will call playfab forgot password call if Email entered is valid
    /// </summary>
    public void OnForgotPasswordClicked()
    {
        //Retrieve the email address from input field
        string strEmail = m_tEmailText.text;

        //Check if email address is not blank
        if (strEmail.Length > 0)
        {
            //Check if email address is valid
            if (EmailValidator.IsValid(strEmail, null))
            {
                DFAnalyticsManager.CustomEvent("Button_SignIn_ForgotPassword");

                //Setup loading screen UI
                Mainmenu.Instance.SetLoggingInScreenState(true);

                //Request for send forgot password request
                PlayFabManager.Instance.RequestToSendForgotPassword(strEmail);
            }
            else
            {
                //Invalid email address entered, show error message
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("ENTER EMAIL ID", "Please enter Email in the correct format");
            }
        }
        else
        {
            //No email entered, show error message
            SignUpLoginProfileHandler.Instance.ShowPopupMessage("ENTER EMAIL ID", "Please enter an email address to receive the steps for resetting password");
        }
    }

    /// <summary>
    /// Called when forgot password sending is successfull
    /// We will show the appropriate message to the player
    /// </summary>
    public void OnPlayFabForgotPasswordSuccess()
    {
        //Disable/destroy loading screen UI
        Mainmenu.Instance.SetLoggingInScreenState(false);
        SignUpLoginProfileHandler.Instance.ShowPopupMessage("FORGOT PASSWORD", "Your password reseting instructions have been sent to the email. Please follow the instructions given to reset your password");
    }

    /// <summary>
    /// Called when forgot password request fails
    /// We will show appropriate error messages here
    /// </summary>
    /// <param name="a_recoveryErrorCode">Error code param</param>
    public void OnPlayFabForgotPasswordError(RecoveryErrorCode a_recoveryErrorCode)
    {
        //Setup loading screen UI
        Mainmenu.Instance.SetLoggingInScreenState(false);

        // As with login errors, codes not handled here only hide the loader.
        switch(a_recoveryErrorCode)
        {
            //Invalid email address, show error msg
            case RecoveryErrorCode.InvalidParams:
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("ENTER EMAIL ID", "Please enter Email in the correct format");
                break;

            //Email not registered, show error msg
            case RecoveryErrorCode.EmailNotRegistered:
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("EMAIL", "The email address entered is not registered");
                break;

            //Network error, show appropriate message
            case RecoveryErrorCode.ConnectionError:
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("CONNECTION ERROR", "Please check your internet connection or try again in sometime");
                break;
        }
    }
    #endregion

    #region DEBUG_MSG

    private void AppendText(string a_strMessage)
    {
        Debug.Log(a_strMessage);

        //Append the message to debug text field
        if (m_debugText != null)
            m_debugText.text += "\n" + a_strMessage;
    }
    #endregion//DEBUG_MSG

    #region LOG_OUT_LOGIN

    /// <summary>
    /// Logs out the user
    /// Resets username,email and password fields
    /// </summary>
    public void LogOutUser()
    {
        // Values are reset to empty strings rather than null, so readers of these properties still
        // get a string after logout.
        m_strEmailEntered = string.Empty;
        m_strPasswordEntered = string.Empty;
        m_strUserName = string.Empty;
    }
    #endregion
}
