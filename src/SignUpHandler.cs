/*
 * Drives the sign-up screen. When the screen is enabled it clears its five input fields. On the
 * sign-up button it validates the input and then asks PlayFabManager to register the user; it also
 * starts Facebook and Google logins. The public On… methods handle each later stage of those flows
 * and pass the outcome to SignUpLoginProfileHandler, which shows popups and finishes the login.
 * The entered credentials are kept only after a successful registration or Facebook login, are
 * read back through Email, Password and UserName, and are cleared by LogOutUser.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.ServerModels;
using UnityEngine.UI;

public class SignUpHandler : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it stays null until this component has awoken; if several exist, the last
	/// to wake wins.
	/// </summary>
	private static SignUpHandler _instance = null;

	[SerializeField] private Text m_debugText = null;
	[SerializeField] private InputField m_tEmailText = null;
	[SerializeField] private InputField m_tEmail2Text = null;
	[SerializeField] private InputField m_tPasswordText = null;
	[SerializeField] private InputField m_tPassword2Text = null;
	[SerializeField] private InputField m_tUserNameText = null;

    /// <summary>
    /// These stay empty until a success handler fills them; SignUpLoginProfileHandler reads them
    /// through the properties below.
    /// </summary>
    private string m_strEmailEntered = "";
    private string m_strPasswordEntered = "";
	private string m_strUserNameEntered = "";

	public static SignUpHandler Instance {
		get {
			return _instance;
		}
	}

    public string Email {
        get {
            return m_strEmailEntered;
        }
    }

    public string Password{
        get {
            return m_strPasswordEntered;
        }
    }

	public string UserName{
		get {
			return m_strUserNameEntered;
		}
	}

	/*================================================================================================*/
	private void Awake () {
		_instance = this;
	}

	/*================================================================================================*/
	private void OnEnable () {
        // Every time the screen is shown, the analytics event is sent again and the fields are
        // wiped, so earlier input never carries over.
        DFAnalyticsManager.CustomEvent("Screen_SignUp");
		m_tEmailText.text = "";
		m_tEmail2Text.text = "";
		m_tPasswordText.text = "";
		m_tPassword2Text.text = "";
		m_tUserNameText.text = "";
	}

	public void OnFacebookButtonClicked () {
        // The logging-in state is turned on before handing off to FBManager; the cancel and error
        // handlers below turn it off again.
        Mainmenu.Instance.SetLoggingInScreenState( true );
		FBManager.Instance.RequestLoginToFacebook(LoginSource.SignUpHandler);
	}

	public void OnFacebookLoginComplete () {
		AppendText ("SignUpHandler :: OnFacebookLoginComplete :: Facebook Login Complete");
		// The Facebook access token is exchanged for a PlayFab login; the matching success handler
		// here is OnPlayFabLoginWithFacebookSuccessful.
		PlayFabManager.Instance.RequestLoginWithFacebook (LoginSource.SignUpHandler, FBManager.Instance.FBAccessToken);
	}

	public void OnFacebookLoginCanceled () {
        Mainmenu.Instance.SetLoggingInScreenState( false );
        SignUpLoginProfileHandler.Instance.ShowPopupMessage("FACEBOOK LOGIN CANCELED" , "Please log in via Facebook or other options to enjoy this game in the best way");
	}

	public void OnFacebookLoginError(){
        Mainmenu.Instance.SetLoggingInScreenState( false );
        SignUpLoginProfileHandler.Instance.ShowPopupMessage("FACEBOOK LOGIN ERROR" , "Error while logging in. Please try again in sometime");
	}
    
    public void OnPlayFabLoginWithFacebookSuccessful (string a_strUserName) {
        AppendText("SignUpHandler :: OnPlayFabLoginWithFacebookSuccessful :: PlayFab Login with Facebook Complete");
        // The username comes from the PlayFab result, not from the input field. The login method
        // must be set before OnLoginComplete, because that method switches on it to decide where
        // it reads the credentials.
        m_strUserNameEntered = a_strUserName;
        SignUpLoginProfileHandler.Instance.LoginMethodUsed = LoginMethod.Facebook;
        SignUpLoginProfileHandler.Instance.OnLoginComplete();
    }

	public void OnGooglePlusButtonClicked () {
        Mainmenu.Instance.SetLoggingInScreenState( true );
		GoogleHandler.Instance.RequestLoginToGoogle(LoginSource.SignUpHandler);
	}

	public void OnGoogleLoginComplete () {
		// Unlike the Facebook path, nothing is logged here, and the Google success handler takes
		// no username; OnLoginComplete reads it from GoogleHandler instead.
		PlayFabManager.Instance.RequestLoginWithGoogle (LoginSource.SignUpHandler, GoogleHandler.Instance.GoogleAccessToken);
	}

	public void OnPlayFabLoginWithGoogleSuccessful () {
		AppendText ("SignUpHandler :: OnPlayFabLoginWithGoogleSuccessful :: Login with Google finished");
        SignUpLoginProfileHandler.Instance.LoginMethodUsed = LoginMethod.Google;
        SignUpLoginProfileHandler.Instance.OnLoginComplete();
	}

	/*================================================================================================*/
	private void AppendText (string a_strMessage)
	{
		// Always writes to the console; the on-screen text is appended on a new line only when a
		// debug Text is assigned.
		Debug.Log (a_strMessage);
		if(m_debugText != null){
			m_debugText.text += "\n" + a_strMessage;
		}
	}

	/*================================================================================================*/
	public void OnSignUpButtonClicked () {
		string l_strEmail = m_tEmailText.text;
		string l_strEmail2 = m_tEmail2Text.text;
		string l_strPassword1 = m_tPasswordText.text;
		string l_strPassword2 = m_tPassword2Text.text;
		string l_strUserName = m_tUserNameText.text;

		if (l_strEmail.Length > 0 && l_strEmail2.Length > 0 && l_strPassword1.Length > 0 && l_strPassword2.Length > 0 && l_strUserName.Length > 0) {
			if(string.Compare(l_strEmail , l_strEmail2) == 0){
				if(EmailValidator.IsValid(l_strEmail, null)){
					if(string.Compare(l_strPassword1 , l_strPassword2) == 0){
						// Greater than 5 means at least 6 characters, which matches the popup
						// text.
						if(l_strPassword1.Length > 5){
							// Lengths 6 to 20 inclusive are accepted, so a 21-character name is
							// rejected.
							if(l_strUserName.Length > 5 && l_strUserName.Length <= 20){
                                // The loading state is shown only once a request is actually sent;
                                // OnRegistrationFailed turns it off again.
                                Mainmenu.Instance.SetLoggingInScreenState(true);
								PlayFabManager.Instance.RegisterUser(LoginSource.SignUpHandler , l_strEmail, l_strUserName, l_strPassword1);
							}else {
                                SignUpLoginProfileHandler.Instance.ShowPopupMessage("USERNAME" , "The username should be 6 to 20 characters long");
							}
						}else {
                            SignUpLoginProfileHandler.Instance.ShowPopupMessage("PASSWORD" , "The password should be at least 6 characters long");
						}
					}else {
                        SignUpLoginProfileHandler.Instance.ShowPopupMessage("PASSWORD" , "The passwords entered do not match");
					}
				}else {
                    SignUpLoginProfileHandler.Instance.ShowPopupMessage("EMAIL" , "The email entered is not in correct format");
				}
			} else {
                SignUpLoginProfileHandler.Instance.ShowPopupMessage("EMAIL" , "The emails entered do not match");
			}
		} else {
            SignUpLoginProfileHandler.Instance.ShowPopupMessage("SIGN UP" , "Please fill out all the fields to Sign Up");
		}
	}

    public void OnRegistrationSuccessful (string a_strUsername) {
        AppendText("SignUpHandler :: OnRegistrationSuccessful :: Sign up Complete");
        SignUpLoginProfileHandler.Instance.LoginMethodUsed = LoginMethod.Email;
        // The field texts are copied before OnRegistrationComplete is called, because that method
        // reads them back through Email, Password and UserName.
        m_strEmailEntered = m_tEmailText.text;
        m_strPasswordEntered = m_tPasswordText.text;
        m_strUserNameEntered = m_tUserNameText.text;
        SignUpLoginProfileHandler.Instance.OnRegistrationComplete();
    }

    public void OnRegistrationFailed(RegistrationErrorCode a_registrationErrorCode) {
        // The loading state is cleared first for every failure; an error code not listed below
        // shows no popup at all.
        Mainmenu.Instance.SetLoggingInScreenState(false);
        switch (a_registrationErrorCode) {
            case RegistrationErrorCode.ConnectionError:
            SignUpLoginProfileHandler.Instance.ShowPopupMessage("CONNECTION ERROR" , "Please check your internet connection or try again in sometime");                        
            break;
            case RegistrationErrorCode.EmailAddressNotAvailable:
            SignUpLoginProfileHandler.Instance.ShowPopupMessage("EMAIL" , "The email address entered is already registered");                        
            break;
            case RegistrationErrorCode.InvalidEmailAddress:
            SignUpLoginProfileHandler.Instance.ShowPopupMessage("EMAIL" , "The email entered is not in correct format");                        
            break;
            case RegistrationErrorCode.UsernameNotAvailable:
            SignUpLoginProfileHandler.Instance.ShowPopupMessage("USERNAME" , "The username entered is already being used");                        
            break;            
        }
    }
	/*================================================================================================*/
	public void OnBackButtonClicked () {
        SignUpLoginProfileHandler.Instance.OnBackInSignUpClicked();
    }

	public void LogOutUser () {
        // Only the stored values are cleared here; the input fields are wiped the next time
        // OnEnable runs.
        m_strEmailEntered = string.Empty;
        m_strPasswordEntered = string.Empty;
		m_strUserNameEntered = string.Empty;
	}
}
