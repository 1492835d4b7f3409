/*
 * Drives the account profile form. It fills the form from the JSON saved under the PlayerPrefs key
 * "ProfileData" or, for Facebook logins, from FBManager, and sends edits through
 * GameConfig.Instance.RequestPostProfileData. It also handles Facebook linking.
 * OnFacebookButtonClicked asks FBManager to log in, and the login-complete callback passes the
 * access token to PlayFabManager.LinkFacebookAccount. The link success and failure callbacks then
 * clear the logging-in screen and show popups through SignUpLoginProfileHandler. The static
 * Instance, set in Awake, lets those managers call back into this handler. m_profileOldData keeps
 * the profile loaded on enable so that OnSubmitClicked can spot an unchanged resubmission.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ProfileHandler : MonoBehaviour {

    /// <summary>
    /// Holds whichever instance ran Awake last, since a later one overwrites it.
    /// </summary>
    private static ProfileHandler _instance;

    #region Serialized Variables

    [Header( "Back Buttons" )]
    [SerializeField]
    private Button m_btnBack;

    [SerializeField]
    private Button m_btnSkipForNow;

    [Header( "Social Buttons" )]
    [SerializeField]
    private Button m_btnFacebook;

    [SerializeField]
    private Button m_btnGoogle;

    [Header( "Input Fields" )]
    [SerializeField]
    private InputField m_tNameField;

    [SerializeField]
    private Dropdown m_dGenderSelection;

    [SerializeField]
    private InputField m_tAgeField;

    [SerializeField]
    private InputField m_tCountryField;

    [SerializeField]
    private InputField m_tPinCodeField;

    [SerializeField]
    private InputField m_tMobileField;

    [SerializeField]
    private Text m_earnCoinsText;

    #endregion

    #region Private Variables

    /// <summary>
    /// This is null when no saved profile existed at the last enable. OnSubmitClicked compares each
    /// form field against it.
    /// </summary>
    GameConfig.ProfileData m_profileOldData;

    #endregion

    #region Properties

    public static ProfileHandler Instance {
        get {
            return _instance;
        }
    } 

    #endregion

    #region Awake, Start, Update

    void Awake() {

        _instance = this;
    }

    void Start() {

    }

    #endregion

    /// <summary>
    /// Button layout follows Mainmenu.LastState. Coming from MainMenu, skip shows, and back shows
    /// only when a saved profile exists (which also hides the earn-coins text). Coming from
    /// EarnMoreCoins, back shows and skip hides. Any other state leaves these buttons as they were.
    /// </summary>
    private void OnEnable() {

        DFAnalyticsManager.CustomEvent("Screen_MyAccount");

        string strProfileData = PlayerPrefs.GetString( "ProfileData" );

        if ( Mainmenu.Instance.LastState == Mainmenu.states.MainMenu ) {

            m_btnSkipForNow.gameObject.SetActive( true );
            m_btnBack.gameObject.SetActive( false );

            if ( !string.IsNullOrEmpty( strProfileData ) ) {

                m_btnBack.gameObject.SetActive( true );
                m_earnCoinsText.gameObject.SetActive( false );
            }
            else {
                m_btnBack.gameObject.SetActive( false );
            }
        }
        else if ( Mainmenu.Instance.LastState == Mainmenu.states.EarnMoreCoins ) {

            m_btnSkipForNow.gameObject.SetActive( false );
            m_btnBack.gameObject.SetActive( true );
        }

        // The Facebook button is hidden when the player logged in through Facebook or has already
        // linked it. In every other case it is visible.
        if ( GameConfig.Instance.LoginMethodUsed == LoginMethod.Facebook || GameConfig.Instance.IsFacebookLinked ) {

            m_btnFacebook.gameObject.SetActive( false );
        }
        else if ( GameConfig.Instance.LoginMethodUsed == LoginMethod.Google || GameConfig.Instance.IsGoogleLinked ) {

            m_btnFacebook.gameObject.SetActive( true );
        }
        else {

            m_btnFacebook.gameObject.SetActive( true );
        }

        if ( !string.IsNullOrEmpty( strProfileData ) ) {

            m_profileOldData = JsonUtility.FromJson<GameConfig.ProfileData>( strProfileData );

            m_tNameField.text = m_profileOldData.profileData.UserName;
            m_tAgeField.text = m_profileOldData.profileData.Age;
            m_tCountryField.text = m_profileOldData.profileData.Country;
            m_tMobileField.text = m_profileOldData.profileData.Mobile;
            m_tPinCodeField.text = m_profileOldData.profileData.Pincode;

            // The dropdown index is 0 when the saved gender equals "male" ignoring case, and 1 for
            // any other value, including empty. OnSubmitClicked maps it back as 0 to "Male" and
            // anything else to "Female".
            m_dGenderSelection.value = string.Compare( m_profileOldData.profileData.Gender, "male", true ) == 0 ? 0 : 1;
        }
        else {

            // Clearing the old profile keeps OnSubmitClicked's unchanged check from matching a
            // profile loaded on an earlier enable.
            m_profileOldData = null;
            m_tNameField.text = string.Empty;
            m_tAgeField.text = string.Empty;
            m_tCountryField.text = string.Empty;
            m_tMobileField.text = string.Empty;
            m_tPinCodeField.text = string.Empty;

            m_dGenderSelection.value = 0;

            // A Facebook login pre-fills only the name and gender. Age, country, PIN and mobile
            // stay empty and must be typed in.
            if ( GameConfig.Instance.LoginMethodUsed == LoginMethod.Facebook ) {

                m_tNameField.text = FBManager.Instance.UserName;
                m_dGenderSelection.value = string.Compare( FBManager.Instance.Gender, "male", true ) == 0 ? 0 : 1;
            }
        }
    }

    #region Facebook Methods

    public void OnFacebookButtonClicked() {

        // The logging-in screen stays up until a cancel, error or linking callback turns it off.
        // OnFacebookLoginComplete leaves it on because linking is still pending.
        Mainmenu.Instance.SetLoggingInScreenState( true );

        Debug.Log( "ProfileHandler :: OnFacebookButtonClicked :: Requesting login to Facebook" );
        FBManager.Instance.RequestLoginToFacebook( LoginSource.ProfileHandler );
    }

    public void OnFacebookLoginComplete() {

        Debug.Log( "ProfileHandler :: OnFacebookLoginComplete :: Facebook Login Complete" );
        PlayFabManager.Instance.LinkFacebookAccount( FBManager.Instance.FBAccessToken );
    }

    public void OnFacebookLoginCanceled() {

        Mainmenu.Instance.SetLoggingInScreenState( false );
        SignUpLoginProfileHandler.Instance.ShowPopupMessage( "FACEBOOK LOGIN CANCELED", "Please log in via Facebook or other options to enjoy this game in the best way" );
    }

    public void OnFacebookLoginError() {

        Mainmenu.Instance.SetLoggingInScreenState( false );
        SignUpLoginProfileHandler.Instance.ShowPopupMessage( "FACEBOOK LOGIN ERROR", "Error while logging in. Please try again in sometime" );
    }

    public void OnLinkingFacebookAccountSuccess() {

        Debug.Log( "ProfileHandler :: OnLinkingFacebookAccountSuccess :: Successfully linked Facebook account to the id" );

        Mainmenu.Instance.SetLoggingInScreenState( false );

        SignUpLoginProfileHandler.Instance.ShowPopupMessage( "FACEBOOK ACCOUNT LINKED", "Your accounts have been linked" );

        // After a successful link, the name field is rebuilt from first name, a space and last
        // name. This can differ from the UserName used to pre-fill a Facebook login in OnEnable.
        GameConfig.Instance.OnFacebookLinkedSuccessfully();

        m_btnFacebook.gameObject.SetActive( false );
        m_tNameField.text = FBManager.Instance.FirstName + " " + FBManager.Instance.LastName;
        m_dGenderSelection.value = string.Compare( FBManager.Instance.Gender, "male", true ) == 0 ? 0 : 1;

    }

    /// <summary>
    /// Every failure removes the logging-in screen. AccountLinked also clears
    /// GameConfig.Instance.FacebookPicture. Error codes without a case here show no popup.
    /// </summary>
    public void OnLinkingFacebookAccountFailed( FacebookLinkingErrorCode a_fbLinkErrorCode ) {

        Mainmenu.Instance.SetLoggingInScreenState( false );

        switch ( a_fbLinkErrorCode ) {

            case FacebookLinkingErrorCode.InvalidParams:
            case FacebookLinkingErrorCode.InvalidToken: {

                    SignUpLoginProfileHandler.Instance.ShowPopupMessage( "FACEBOOK LINKING ERROR", "Error while linking accounts. Please try again in sometime" );
                    break;
                }

            case FacebookLinkingErrorCode.AccountRegistered: {

                    SignUpLoginProfileHandler.Instance.ShowPopupMessage( "FACEBOOK LINKING ERROR", "This account is already registered with us. Please login using that account or link another account" );
                    break;
                }

            case FacebookLinkingErrorCode.AccountLinked: {

                    SignUpLoginProfileHandler.Instance.ShowPopupMessage( "FACEBOOK LINKING ERROR", "This account is already linked to another account" );

                    GameConfig.Instance.FacebookPicture = null;
                    break;
                }
        }
    }

    #endregion

    #region Profile Form Methods

    /// <summary>
    /// Has three outcomes. If the profile was submitted before and all six values equal the saved
    /// ones, it shows the updated popup without posting. Otherwise, if the five text fields are
    /// non-empty (the dropdown always has a value), it builds and posts a new profile. Otherwise it
    /// asks for the missing fields. For example, changing only the mobile number fails the first
    /// test and posts.
    /// </summary>
    public void OnSubmitClicked() {

        string strName = m_tNameField.text;
        string strGender = m_dGenderSelection.value == 0 ? "Male" : "Female";
        string strAge = m_tAgeField.text;
        string strCountry = m_tCountryField.text;
        string strPin = m_tPinCodeField.text;
        string strMobileNumber = m_tMobileField.text;

        // The == comparisons are case-sensitive, so a saved gender of "male" never equals the
        // form's "Male" and counts as a change.
        if ( PlayerPrefs.GetInt( "ProfileData_HasSubmitted" ) == 1
            && m_profileOldData != null
            && strName == m_profileOldData.profileData.UserName
            && strAge == m_profileOldData.profileData.Age
            && strGender == m_profileOldData.profileData.Gender
            && strPin == m_profileOldData.profileData.Pincode
            && strCountry == m_profileOldData.profileData.Country
            && strMobileNumber == m_profileOldData.profileData.Mobile ) {

            SignUpLoginProfileHandler.Instance.ShowPopupMessage( "PROFILE UPDATED", "You have successfully updated your account details." );
        }
        else if ( strName.Length > 0 && strAge.Length > 0 && strCountry.Length > 0 && strPin.Length > 0 && strMobileNumber.Length > 0 ) {

            // The loading screen is turned off again by OnPostProfileDataSuccess or
            // OnPostProfileDataFailed.
            Mainmenu.Instance.SetLoadingScreenState( true );

            GameConfig.ProfileData profileData = new GameConfig.ProfileData();

            profileData.PlayFabId = PlayFabManager.Instance.PlayFabID;

            profileData.profileData = new GameConfig.SubProfileData();
            profileData.profileData.Age = strAge;
            profileData.profileData.Country = strCountry;
            profileData.profileData.Email = GameConfig.Instance.EmailAddress;
            profileData.profileData.UserName = strName;
            profileData.profileData.Gender = strGender;
            profileData.profileData.Mobile = strMobileNumber;
            profileData.profileData.Pincode = strPin;

            string strSignUpPlatform = string.Empty;

            // A LoginMethod value without a case leaves the sign-up platform as an empty string.
            switch ( GameConfig.Instance.LoginMethodUsed ) {

                case LoginMethod.None: {

                        strSignUpPlatform = "ERROR";
                        break;
                    }

                case LoginMethod.Email: {

                        strSignUpPlatform = "Email";
                        break;
                    }

                case LoginMethod.Facebook: {

                        strSignUpPlatform = "Facebook";
                        break;
                    }

                case LoginMethod.Google: {

                        strSignUpPlatform = "Google";
                        break;
                    }
            }

            profileData.profileData.SignUP = strSignUpPlatform;
            // DateTime.ToString without arguments formats the UTC time in the device's current
            // culture, so the stored text varies between devices.
            profileData.profileData.Date = System.DateTime.UtcNow.ToString();

            Gender genderToSet = strGender == "Male" ? Gender.Male : Gender.Female;
            DFAnalyticsManager.SetUserGender( genderToSet );

            DFAnalyticsManager.CustomEvent( "Event_Profile_Updated" );

            PostProfileData( profileData );
        }
        else {
            Debug.Log( "ProfileHandler :: OnSubmitClicked :: Please Enter all the details before submitting" );
            SignUpLoginProfileHandler.Instance.ShowPopupMessage( "PROFILE", "Please fill out all the fields to submit your data forfree coins" );
        }

    }

    void PostProfileData( GameConfig.ProfileData a_profileData ) {

        GameConfig.Instance.RequestPostProfileData( a_profileData );
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when the key is absent. So a first submission gets the
    /// ProfileShowCoins popup type, and later ones get the plain updated message.
    /// </summary>
    public void OnPostProfileDataSuccess() {

        Mainmenu.Instance.SetLoadingScreenState( false );

        if ( PlayerPrefs.GetInt( "ProfileData_HasSubmitted" ) == 0 ) {

            SignUpLoginProfileHandler.Instance.ShowPopupMessage( SignUpLoginProfileHandler.PopupMessageType.ProfileShowCoins, "PROFILE UPDATED", "You have successfully submitted your account details." );
        }
        else {

            SignUpLoginProfileHandler.Instance.ShowPopupMessage( "PROFILE UPDATED", "You have successfully updated your account details." );
        }

        m_earnCoinsText.gameObject.SetActive( false );
        m_btnBack.gameObject.SetActive( true );
    }

    /// <summary>
    /// Failure only removes the loading screen, and this handler shows no message.
    /// </summary>
    public void OnPostProfileDataFailed() {

        Mainmenu.Instance.SetLoadingScreenState( false );
    }

    public void OnBackButtonClicked() {

        SignUpLoginProfileHandler.Instance.OnBackInProfileClicked();
    }

    public void OnLogOutClicked() {

        SignUpLoginProfileHandler.Instance.LogOutUser();
    }

    #endregion
}
