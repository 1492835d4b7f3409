/*
 * Wraps the Facebook SDK login as a persistent singleton. RequestLoginToFacebook initializes the
 * SDK if needed and logs in with read permissions unless a session exists. It then fetches the
 * profile fields and the large profile picture, each callback starting the next step. Name, email
 * and gender are kept on this object and the picture on GameConfig. The final success or any
 * failure goes back to the login, sign-up or profile handler or to Mainmenu, chosen by
 * m_loginSource; a newer request overwrites it, so results go to whoever asked last.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class FBManager : MonoBehaviour
{
    /// <summary>
    /// Set on each login request and read by every callback in the chain to choose who is notified.
    /// </summary>
    public LoginSource m_loginSource;
	
    private static FBManager _instance;
    public static FBManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private string m_strFBUserName;
    private string m_strFBFirstName;
    private string m_strFBLastName;
    private string m_strFBEmail;
    /// <summary>
    /// Filled only after the whole chain succeeds, from the SDK's current access token.
    /// </summary>
    private string m_strFBAccessToken;

    private string m_strGender;

    public string FBAccessToken
    {
        get
        {
            return m_strFBAccessToken;
        }
    }

    public string UserName
    {
        get
        {
            return m_strFBUserName;
        }
    }

    public string FirstName
    {
        get
        {
            return m_strFBFirstName;
        }
    }

    public string LastName
    {
        get
        {
            return m_strFBLastName;
        }
    }

    public string Email
    {
        get
        {
            return m_strFBEmail;
        }
    }

    public string Gender
    {
        get
        {
            return m_strGender;
        }
    }

    [SerializeField]
    private Text m_debugText;

    /// <summary>
    /// Keeps this instance from calling FB.Init again while the SDK is still initializing.
    /// </summary>
    private bool m_bHasRequestedInit;

    /// <summary>
    /// The first instance becomes the shared one and later duplicates destroy their object. Init is
    /// requested here so the SDK can be ready before any login is asked for.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
        if(!m_bHasRequestedInit && !FB.IsInitialized)
        {
            FB.Init(cbOnFBInitComplete, cbOnHideUnity);
            m_bHasRequestedInit = true;
        }
    }

    private void cbOnFBInitComplete()
    {
        AppendText("FBManager :: cbOnFBInitComplete :: Facebook Initialized");
        // Logs the app activation with Facebook once the SDK is up.
        FB.ActivateApp();
    }

    private void cbOnHideUnity(bool isGameShown)
    {

    }

    /// <summary>
    /// Invoke target that retries the last request with the stored source.
    /// </summary>
    private void RequestLoginToFacebookRepeat()
    {
        RequestLoginToFacebook(m_loginSource);
    }

    public void RequestLoginToFacebook( LoginSource a_loginSource )
    {
        m_loginSource = a_loginSource;
        // Until init completes, the request is retried after 3 seconds, and each retry that still
        // finds the SDK uninitialized schedules another one.
        if (!FB.IsInitialized)
        {
            if (!m_bHasRequestedInit)
            {
                FB.Init(cbOnFBInitComplete, cbOnHideUnity);
                m_bHasRequestedInit = true;
            }

            Invoke("RequestLoginToFacebookRepeat", 3.0f);
        }
        else
        {
            // Drops any retry still queued so the login chain starts only once.
            CancelInvoke("RequestLoginToFacebookRepeat");

            // An existing session skips the login dialog and goes straight to the profile request.
            if (FB.IsLoggedIn)
            {
                AppendText("FacebookManager :: RequestLoginToFacebook :: Facebook already logged in");
                FB.API("/me?fields=first_name,last_name,email,gender", HttpMethod.GET, cbOnFacebookUserNameComplete);
            }
            else
            {
                LoginToFacebook();
            }
        }
    }

    private void LoginToFacebook()
    {
        // The email permission is what lets the later profile request return an email.
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, cbOnFacebookLoginComplete);
    }

    private void cbOnFacebookLoginComplete(IResult result)
    {
        // Checks run in order: null result, error text, cancellation, then a non-empty raw result
        // as success; anything left is a plain error. An error counts as a cancel only when the
        // SDK also flags it as cancelled.
        if(result == null)
        {
            OnFacebookLoginError( false );
            return;
        }

        if(!string.IsNullOrEmpty(result.Error))
        {
            OnFacebookLoginError( result.Cancelled, result.Error );
        }
        else if(result.Cancelled)
        {
            OnFacebookLoginError( result.Cancelled, string.Empty );
        }
        else if(!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log(string.Empty + result.ResultDictionary);

            AppendText("FacebookManager :: cbOnFacebookLoginComplete :: Succcess");
            FB.API("/me?fields=first_name,last_name,email,gender", HttpMethod.GET, cbOnFacebookUserNameComplete);
        }
        else
        {
            OnFacebookLoginError( false, result.Error );
        }
    }

    /// <summary>
    /// Cancels and other failures for a Silent source go to Mainmenu.
    /// </summary>
    private void OnFacebookLoginError(bool a_bIsCanceled, string a_strErrorString = "")
    {
        // The three handler sources have separate canceled and error callbacks, so a handler can
        // tell a user cancel from a failure.
        if(a_bIsCanceled)
        {
            if (m_loginSource == LoginSource.LoginHandler)
            {
                LoginHandler.Instance.OnFacebookLoginCanceled();
            }
            else if (m_loginSource == LoginSource.SignUpHandler)
            {
                SignUpHandler.Instance.OnFacebookLoginCanceled();
            }
            else if (m_loginSource == LoginSource.ProfileHandler)
            {
                ProfileHandler.Instance.OnFacebookLoginCanceled();
            }
            else
            {
                Mainmenu.Instance.OnFacebookLoginSilentlyError();
            }
        }
        else
        {
            if (m_loginSource == LoginSource.LoginHandler)
            {
                LoginHandler.Instance.OnFacebookLoginError();
            }
            else if (m_loginSource == LoginSource.SignUpHandler)
            {
                SignUpHandler.Instance.OnFacebookLoginError();
            }
            else if (m_loginSource == LoginSource.ProfileHandler)
            {
                ProfileHandler.Instance.OnFacebookLoginError();
            }
            else
            {
                Mainmenu.Instance.OnFacebookLoginSilentlyError();
            }
        }
    }

    private void cbOnFacebookUserNameComplete(IResult result)
    {
        // Only a null Error counts as success here, unlike the picture callback, which also treats
        // an empty Error as success; email and gender are absent from the response when the user
        // declined the email permission or has no gender, and are then left empty.
        if(result.Error == null)
        {
            object l_email, l_gender;
            result.ResultDictionary.TryGetValue("email", out l_email);
            result.ResultDictionary.TryGetValue("gender", out l_gender);
            // first_name and last_name are read by key directly, so the response is expected to
            // contain both; the display name joins them with one space.
            m_strFBFirstName = string.Empty + result.ResultDictionary["first_name"];
            m_strFBLastName = string.Empty + result.ResultDictionary["last_name"];
            m_strFBUserName = m_strFBFirstName + " " + m_strFBLastName;
            m_strFBEmail = string.Empty + l_email;
            m_strGender = string.Empty + l_gender;
            // Any value other than "male" in any case, including an empty one, is reported as Female.
            UnityEngine.Analytics.Gender gender = string.Compare( m_strGender, "male", true ) == 0 ? UnityEngine.Analytics.Gender.Male : UnityEngine.Analytics.Gender.Female;
            DFAnalyticsManager.SetUserGender(gender);
            AppendText("FacebookManager :: cbOnFacebookUserNameComplete :: m_strFBUserName : " + m_strFBUserName);
            AppendText("FacebookManager :: cbOnFacebookUserNameComplete :: m_strFBEmail : " + m_strFBEmail);
            // The picture request is the last step, and only its success completes the login.
            FB.API("/me/picture?type=large", HttpMethod.GET, cbOnFacebookProfilePictureComplete);
        }
        else
        {
            AppendText("FacebookManager :: cbOnFacebookUserNameComplete :: ERROR : " + result.Error);
            OnFacebookLoginError( false, result.Error );
        }
    }

    private void cbOnFacebookProfilePictureComplete(IGraphResult result)
    {
        // Success needs both an empty error and a texture; a response without a texture fails even
        // with no error text.
        if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
        {
            // The sprite covers the whole texture and has its pivot at the bottom-left corner.
            Sprite pictureSprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2());
            GameConfig.Instance.FacebookPicture = pictureSprite;
            OnFacebookLoginComplete();
        }
        else
        {
            OnFacebookLoginError( false, result.Error );
        }
    }

    /// <summary>
    /// Reached only after the picture arrives, when the SDK holds a current access token. A
    /// LoginSource value not listed in the switch ends the chain without notifying anyone.
    /// </summary>
    private void OnFacebookLoginComplete()
    {
        // Save this access token
        m_strFBAccessToken = AccessToken.CurrentAccessToken.TokenString;

        // This part will run OnFacebookLoginComplete method in LoginHandler/SignUpHandler/ProfileHandler based on m_loginSource
        switch( m_loginSource )
        {
            case LoginSource.LoginHandler:
                LoginHandler.Instance.OnFacebookLoginComplete();
                break;
            case LoginSource.SignUpHandler:
                SignUpHandler.Instance.OnFacebookLoginComplete();
                break;
            case LoginSource.ProfileHandler:
                ProfileHandler.Instance.OnFacebookLoginComplete();
                break;
            case LoginSource.Silent:
                Mainmenu.Instance.OnFacebookLoginSilentlyComplete();
                break;
        }
    }

    /// <summary>
    /// Writes to the Unity log and, when a debug Text is assigned, also appends the message on
    /// screen as a new line.
    /// </summary>
    private void AppendText(string a_strMessage)
    {
        Debug.Log(a_strMessage);

        if (m_debugText != null)
        {
            m_debugText.text += "\n" + a_strMessage;
        }
    }
}
