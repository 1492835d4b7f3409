/*
 * Wraps the PlayFab client API for a Unity game: logging in with Facebook, Google or e-mail,
 * registering e-mail accounts, sending password recovery mail, linking Facebook to an account, and
 * reading and writing the "score" statistic that the leaderboards use. Every call is asynchronous.
 * Each login or registration request first stores the caller's LoginSource in m_loginSource, and
 * its callbacks later read that field to choose which screen (LoginHandler, SignUpHandler or
 * Mainmenu) to notify. Facebook and e-mail logins then chain extra requests before reporting
 * success: an existing account syncs local experience with its server score, and a new Facebook
 * account first saves a display name and an initial score row. The PlayFab id, the logged-in name
 * and the last fetched leaderboard rows stay on the one persistent instance between calls, and
 * failures are reduced to the small error enums and logged through AppendText.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;

//Enum to control flow based on where the request for Login has come from
public enum LoginSource
{
    LoginHandler,
    SignUpHandler,
    /// <summary>
    /// Routes results to Mainmenu instead of a login or sign-up screen.
    /// </summary>
    Silent,
    ProfileHandler
}

//Enum for the method the player last logged in with. Saved in GameConfig's LoginData, so None must stay first
[System.Serializable]
public enum LoginMethod
{
    None,
    Email,
    Facebook,
    Google
}

//Enum for the reasons an e-mail login can fail
public enum LoginErrorCode
{
    /// <summary>
    /// None is also what callers receive for any PlayFab error that the e-mail login mapping does
    /// not list.
    /// </summary>
    None,
    InvalidParams,
    EmailNotRegistered,
    WrongPassword,
    ConnectionError
}

//Enum for the reasons a forgot password request can fail
public enum RecoveryErrorCode
{
    None,
    InvalidParams,
    EmailNotRegistered,
    ConnectionError
}

//Enum for the reasons a registration can fail
public enum RegistrationErrorCode
{
    /// <summary>
    /// None is also what the sign-up screen receives for any PlayFab error that RegisterUser does
    /// not map.
    /// </summary>
    None,
    EmailAddressNotAvailable,
    UsernameNotAvailable,
    InvalidEmailAddress,
    ConnectionError
}

//Enum for the reasons linking a Facebook account can fail
public enum FacebookLinkingErrorCode
{
    None,
    InvalidParams,
    InvalidToken,
    AccountRegistered,
    AccountLinked
}

//Enum for the reasons a leaderboard request can fail
public enum LeaderboardErrorCode
{
    None,
    ConnectionError
}

/// <summary>
/// Lives on a GameObject kept across scene loads, and other scripts reach it through Instance.
/// </summary>
public class PlayFabManager : MonoBehaviour {

    /// <summary>
    /// Start copies this into PlayFabSettings.TitleId, and the login, registration and recovery
    /// requests read it back from there.
    /// </summary>
    public const string TitleId = "YOUR_PLAYFAB_TITLE_ID";

    /// <summary>
    /// Set by the first instance to run Awake, so Instance returns null if it is read before any
    /// Awake has run.
    /// </summary>
    static PlayFabManager _instance = null;
    /// <summary>
    /// Set from each successful login or registration result. It is the player looked up in the
    /// around-player leaderboard requests and the id used to pick out the player's own row.
    /// </summary>
    string m_strPlayFabID = null;
    /// <summary>
    /// Written at the start of each login or registration request and read later by its callbacks.
    /// A second request started before the first answers overwrites it, so both callbacks route by
    /// the newer value.
    /// </summary>
    public LoginSource m_loginSource;
    /// <summary>
    /// Username from a completed e-mail registration, passed on as the display name of the first
    /// score entry.
    /// </summary>
    string m_strUserName;

    //Debug
    [SerializeField] Text m_debugText;

    /// <summary>
    /// The player's own row from the last around-player lookup. It is a fresh entry with default
    /// values when the result did not contain the player.
    /// </summary>
    private PlayerLeaderboardEntry m_userLeaderboardEntry;
    /// <summary>
    /// Rows from the last global request, handed to LeaderboardHandler together with the player's
    /// own row.
    /// </summary>
    private List<PlayerLeaderboardEntry> m_globalLeaderboardEntries;

    /// <summary>
    /// Name reported to the screens after a Facebook or e-mail login: the account username or, for
    /// a Facebook account without one, the Facebook user name.
    /// </summary>
    string m_strLoggedInUsername = null;

    private void Awake()
    {
        // The first instance claims the singleton, and a later copy destroys its own GameObject.
        if(_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public static PlayFabManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public string PlayFabID
    {
        get
        {
            return m_strPlayFabID;
        }
    }

    public void Start()
    {
        // Has to run before any login request, because those requests take their title id from
        // PlayFabSettings.
        PlayFabSettings.TitleId = TitleId;

        if (string.IsNullOrEmpty(PlayFabSettings.TitleId))
        {
            AppendText("PlayFabManager :: Start :: Title Id was not set. To continue, enter your title id in the inspector.");
        }
    }

#region Facebook Login
    /// <summary>
    /// CreateAccount makes PlayFab create an account when the token matches none, and account info
    /// is requested so the stored username can be read. The caller hears of success only after a
    /// further chain: display name, then first score entry for a new account, or score sync for an
    /// existing one.
    /// </summary>
    public void RequestLoginWithFacebook(LoginSource a_loginSource, string a_strFBAccessToken)
    {
        m_loginSource = a_loginSource;
        var request = new LoginWithFacebookRequest
        {
            TitleId = PlayFabSettings.TitleId,
            AccessToken = a_strFBAccessToken,
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
            {
                GetUserAccountInfo = true
            }
        };
        PlayFabClientAPI.LoginWithFacebook(request, (LoginResult result) =>
        {
            m_strPlayFabID = result.PlayFabId;
            AppendText("PlayFabManager :: RequestLoginWithFacebook :: result :: New Account : " + result.NewlyCreated);

            // For a new account the Facebook name becomes the display name. The chain then
            // continues through UpdatePlayerDisplayName and CreateLeaderboardEntryForFirstTimeUser
            // to OnLoginWithFacebookSuccess.
            if (result.NewlyCreated == true)
            {
                //When the user is logging in for the first time
                UpdatePlayerDisplayName(FBManager.Instance.UserName);
            }
            else
            {
                // Prefers the PlayFab username. A Facebook-only account may have none, and then
                // the Facebook user name is reported instead.
                if (string.IsNullOrEmpty(result.InfoResultPayload.AccountInfo.Username) == false)
                {
                    m_strLoggedInUsername = result.InfoResultPayload.AccountInfo.Username;
                }
                else
                {
                    m_strLoggedInUsername = FBManager.Instance.UserName;
                }

                GetUsersLeaderboardEntryForLoggedInUser(LoginMethod.Facebook);
            }
        }, (PlayFabError error) =>
        {
            // Tells the requesting screen first, then writes the error details to the log.
            OnLoginFailed(LoginMethod.Facebook);
            AppendText("PlayFabManager :: RequestLoginWithFacebook :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: RequestLoginWithFacebook :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: RequestLoginWithFacebook :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: RequestLoginWithFacebook :: Error :: Error Message" + error.ErrorMessage);
            OnApiCallError(error);
        }
        );
    }

    /// <summary>
    /// Called only for new Facebook accounts, so a successful update goes on down the Facebook
    /// first-score path.
    /// </summary>
    void UpdatePlayerDisplayName(string a_strUserName)
    {
        var request = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = a_strUserName
        };
        AppendText("PlayFabManager :: UpdatePlayerDisplayName :: Updating Display name to : " + a_strUserName);
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, (UpdateUserTitleDisplayNameResult result) =>
        {
            AppendText("PlayFabManager :: UpdatePlayerDisplayName :: Display Name saved : " + result.DisplayName);
            // Passes the name the server returned in its result, not the argument.
            CreateLeaderboardEntryForFirstTimeUser("Facebook", result.DisplayName);
        }, (PlayFabError error) =>
        {
            // If the display name update fails, the chain stops, so the first score entry is never
            // created and the failure is reported instead.
            OnLoginFailed(LoginMethod.Facebook);
            Debug.Log("ERROR");
        }
        );
    }

    /// <summary>
    /// Final step of both Facebook login paths. It picks the screen from the LoginSource stored
    /// when the request started.
    /// </summary>
    void OnLoginWithFacebookSuccess(string a_strUserName)
    {
        AppendText("PlayFabManager :: OnLoginWithFacebookSuccess :: PlayFab Login using Facebook Successful");

        switch (m_loginSource)
        {
            case LoginSource.LoginHandler:
                LoginHandler.Instance.OnPlayFabLoginWithFacebookSuccessful(a_strUserName);
                break;
            case LoginSource.SignUpHandler:
                SignUpHandler.Instance.OnPlayFabLoginWithFacebookSuccessful(a_strUserName);
                break;
            case LoginSource.Silent:
                Mainmenu.Instance.OnPlayFabLoginWithFacebookSilentlySuccessful(a_strUserName);
                break;
        }
    }
#endregion

#region Google Login
    /// <summary>
    /// Unlike the Facebook and e-mail logins, this path reports success straight from the login
    /// result, with no score sync and no first score entry.
    /// </summary>
    public void RequestLoginWithGoogle(LoginSource a_loginSource, string a_strGoogleAccessToken)
    {
        m_loginSource = a_loginSource;
        // Logs only whether a token was passed: a null or empty token prints "**" and any other
        // prints "*****", so the token itself never reaches the log.
        AppendText("*" + (string.IsNullOrEmpty(a_strGoogleAccessToken) ? "" : "***") + "*");
        var request = new LoginWithGoogleAccountRequest()
        {
            TitleId = PlayFabSettings.TitleId,
            AccessToken = a_strGoogleAccessToken,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithGoogleAccount(request, (LoginResult result) =>
        {
            m_strPlayFabID = result.PlayFabId;
            OnLoginWithGoogleSuccess();
            AppendText("PlayFabManager :: RequestLoginWithGoogle :: result :: New Account : " + result.NewlyCreated);
        }, (PlayFabError error) =>
        {
            // Logs the error in full before the requesting screen is told.
            AppendText("PlayFabManager :: RequestLoginWithGoogle :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: RequestLoginWithGoogle :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: RequestLoginWithGoogle :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: RequestLoginWithGoogle :: Error :: Error Message" + error.ErrorMessage);
            OnApiCallError(error);
            OnLoginFailed(LoginMethod.Google);
        }
        );
    }

    void OnLoginWithGoogleSuccess()
    {
        AppendText("PlayFabManager :: OnLoginWithGoogleSuccess :: PlayFab Login using Google Successful");

        switch (m_loginSource)
        {
            case LoginSource.LoginHandler:
                LoginHandler.Instance.OnPlayFabLoginWithGoogleSuccessful();
                break;
            case LoginSource.SignUpHandler:
                SignUpHandler.Instance.OnPlayFabLoginWithGoogleSuccessful();
                break;
            case LoginSource.Silent:
                Mainmenu.Instance.OnPlayFabLoginWithEmailSilentlySuccessful(GoogleHandler.Instance.UserName);
                break;
        }
    }
#endregion

#region Email Registration
    /// <summary>
    /// RequireBothUsernameAndEmail makes PlayFab reject a request that lacks either field, and the
    /// username is also saved as the display name.
    /// </summary>
    public void RegisterUser(LoginSource a_loginSource, string a_strEmail, string a_strUsername, string a_strPassword)
    {
        m_loginSource = a_loginSource;
        var request = new RegisterPlayFabUserRequest
        {
            TitleId = PlayFabSettings.TitleId,
            Email = a_strEmail,
            Password = a_strPassword,
            Username = a_strUsername,
            RequireBothUsernameAndEmail = true
            ,
            DisplayName = a_strUsername
        };

        PlayFabClientAPI.RegisterPlayFabUser(request, (RegisterPlayFabUserResult result) =>
        {
            m_strPlayFabID = result.PlayFabId;
            m_strUserName = result.Username;

            // Only a registration from the sign-up screen goes on to the first score entry, whose
            // success calls SignUpHandler.OnRegistrationSuccessful. Other sources receive nothing
            // after success.
            if (m_loginSource == LoginSource.SignUpHandler)
            {
                CreateLeaderboardEntryForFirstTimeUser("Email", m_strUserName);
            }
        }, (PlayFabError error) =>
        {
            AppendText("PlayFabManager :: RegisterUser :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: RegisterUser :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: RegisterUser :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: RegisterUser :: Error :: Error Message" + error.ErrorMessage);

            // Several PlayFab codes fold into one screen code: both name errors mean the username
            // is taken, and InvalidParams is treated as a badly formed e-mail. Any other error
            // stays None.
            RegistrationErrorCode errorCode = RegistrationErrorCode.None;
            switch (error.Error)
            {
                case PlayFabErrorCode.EmailAddressNotAvailable:
                    errorCode = RegistrationErrorCode.EmailAddressNotAvailable;
                    AppendText("This email already exists");
                    break;
                case PlayFabErrorCode.UsernameNotAvailable:
                case PlayFabErrorCode.NameNotAvailable:
                    errorCode = RegistrationErrorCode.UsernameNotAvailable;
                    AppendText("This username already exists");
                    break;
                case PlayFabErrorCode.InvalidEmailAddress:
                case PlayFabErrorCode.InvalidParams:
                    errorCode = RegistrationErrorCode.InvalidEmailAddress;
                    AppendText("Email address entered is not in the correct format");
                    break;
                case PlayFabErrorCode.ConnectionError:
                    errorCode = RegistrationErrorCode.ConnectionError;
                    AppendText("Cannot connect to PlayFab currently");
                    break;
                default:
                    break;
            }


            // Failures, like successes, are reported only to the sign-up screen.
            if (m_loginSource == LoginSource.SignUpHandler)
            {
                SignUpHandler.Instance.OnRegistrationFailed(errorCode);
            }
        }
        );
    }
#endregion

#region Email Login
    /// <summary>
    /// Success does not reach the caller here. GetUsersLeaderboardEntryForLoggedInUser first syncs
    /// the score and then notifies LoginHandler or Mainmenu according to m_loginSource.
    /// </summary>
    public void RequestLoginUsingEmailID(LoginSource a_loginSource, string a_strEmail, string a_strPassword)
    {
        m_loginSource = a_loginSource;
        var request = new LoginWithEmailAddressRequest
        {
            TitleId = PlayFabSettings.TitleId,
            Email = a_strEmail,
            Password = a_strPassword,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
            {
                GetUserAccountInfo = true
            }
        };
        PlayFabClientAPI.LoginWithEmailAddress(request, (LoginResult result) =>
        {
            m_strPlayFabID = result.PlayFabId;
            // AccountInfo is filled because the request asked for GetUserAccountInfo.
            m_strLoggedInUsername = result.InfoResultPayload.AccountInfo.Username;
            GetUsersLeaderboardEntryForLoggedInUser(LoginMethod.Email);
        }, (PlayFabError error) =>
        {
            AppendText("PlayFabManager :: RegisterUser :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: RegisterUser :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: RegisterUser :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: RegisterUser :: Error :: Error Message" + error.ErrorMessage);

            // For example, InvalidEmailOrPassword becomes WrongPassword, and AccountNotFound
            // becomes EmailNotRegistered. Any unlisted code stays None.
            LoginErrorCode errorCode = LoginErrorCode.None;
            switch (error.Error)
            {
                case PlayFabErrorCode.InvalidParams:
                    errorCode = LoginErrorCode.InvalidParams;
                    AppendText("Please enter correct Email and Password");
                    break;
                case PlayFabErrorCode.AccountNotFound:
                    errorCode = LoginErrorCode.EmailNotRegistered;
                    AppendText("Email Address is not registered with us");
                    break;
                case PlayFabErrorCode.InvalidEmailOrPassword:
                    errorCode = LoginErrorCode.WrongPassword;
                    AppendText("Password entered is wrong");
                    break;
                case PlayFabErrorCode.ConnectionError:
                    errorCode = LoginErrorCode.ConnectionError;
                    AppendText("Cannot connect to PlayFab currently");
                    break;
                default:
                    break;
            }

            // Only the login screen and silent login are told of a failure. Other sources receive
            // no callback.
            if (m_loginSource == LoginSource.LoginHandler)
            {
                LoginHandler.Instance.OnPlayFabLoginWithEmailFailed(errorCode);
            }
            else if(m_loginSource == LoginSource.Silent)
            {
                Mainmenu.Instance.OnPlayFabLoginWithEmailSilentlyFailed(errorCode);
            }
        }
        );
    }

    /// <summary>
    /// Both outcomes go to LoginHandler whatever m_loginSource holds, since this request neither
    /// reads nor sets it.
    /// </summary>
    public void RequestToSendForgotPassword(string a_strEmail)
    {
        var request = new SendAccountRecoveryEmailRequest
        {
            TitleId = PlayFabSettings.TitleId,
            Email = a_strEmail
        };
        PlayFabClientAPI.SendAccountRecoveryEmail(request, (SendAccountRecoveryEmailResult result) =>
        {
            LoginHandler.Instance.OnPlayFabForgotPasswordSuccess();
        }, (PlayFabError error) =>
        {
            AppendText("PlayFabManager :: RegisterUser :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: RegisterUser :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: RegisterUser :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: RegisterUser :: Error :: Error Message" + error.ErrorMessage);

            // Unlisted PlayFab codes reach LoginHandler as None.
            RecoveryErrorCode errorCode = RecoveryErrorCode.None;
            switch (error.Error)
            {
                case PlayFabErrorCode.InvalidParams:
                    errorCode = RecoveryErrorCode.InvalidParams;
                    break;
                case PlayFabErrorCode.AccountNotFound:
                    errorCode = RecoveryErrorCode.EmailNotRegistered;
                    break;
                case PlayFabErrorCode.ConnectionError:
                    errorCode = RecoveryErrorCode.ConnectionError;
                    break;
                default:
                    break;
            }
            LoginHandler.Instance.OnPlayFabForgotPasswordError(errorCode);
        }
        );
    }
    #endregion

#region Link Facebook Account
    /// <summary>
    /// Links to the account of the current PlayFab session, so a login must have completed first.
    /// With ForceLink false, a Facebook account already tied to another player is not moved, and
    /// the call fails with LinkedAccountAlreadyClaimed.
    /// </summary>
    public void LinkFacebookAccount(string a_strFBAccessToken)
    {
        var request = new LinkFacebookAccountRequest()
        {
            AccessToken = a_strFBAccessToken,
            ForceLink = false
        };

        PlayFabClientAPI.LinkFacebookAccount(request, (LinkFacebookAccountResult result) =>
        {
            Debug.Log("PlayFabManager :: LinkFacebookAccount :: Linked Facebook Account Success");
            ProfileHandler.Instance.OnLinkingFacebookAccountSuccess();
        }, (PlayFabError error) =>
        {
            AppendText("PlayFabManager :: RegisterUser :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: RegisterUser :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: RegisterUser :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: RegisterUser :: Error :: Error Message" + error.ErrorMessage);

            // Unlisted PlayFab codes reach ProfileHandler as None.
            FacebookLinkingErrorCode errorCode = FacebookLinkingErrorCode.None;
            switch (error.Error)
            {
                case PlayFabErrorCode.InvalidParams:
                    errorCode = FacebookLinkingErrorCode.InvalidParams;
                    break;
                case PlayFabErrorCode.InvalidFacebookToken:
                    errorCode = FacebookLinkingErrorCode.InvalidToken;
                    break;
                case PlayFabErrorCode.LinkedAccountAlreadyClaimed:
                    errorCode = FacebookLinkingErrorCode.AccountRegistered;
                    break;
                case PlayFabErrorCode.AccountAlreadyLinked:
                    errorCode = FacebookLinkingErrorCode.AccountLinked;
                    break;
                default:
                    break;
            }

            ProfileHandler.Instance.OnLinkingFacebookAccountFailed(errorCode);
        }
        );
    }
#endregion

#region LEADERBOARD

    /// <summary>
    /// Writes the current local experience as the player's "score" statistic, so a new account has
    /// a leaderboard row from the start. The method string decides what finishes: "Facebook"
    /// completes the Facebook login, "Email" completes sign-up, and any other text completes
    /// nothing.
    /// </summary>
    void CreateLeaderboardEntryForFirstTimeUser(string a_strRegistrationMethod, string a_strDisplayName)
    {
        List<StatisticUpdate> UpdatedStats = new List<StatisticUpdate>
        {
            new StatisticUpdate()
            {
                // Must match the statistic name used by every leaderboard read and by SubmitScore.
                StatisticName = "score",
                Value = GameConfig.Instance.CurrentExperiencePoints
            }
        };
        var request = new UpdatePlayerStatisticsRequest() { Statistics = UpdatedStats };
        PlayFabClientAPI.UpdatePlayerStatistics(request, (UpdatePlayerStatisticsResult result) =>
        {
            AppendText("Created a empty leaderboard entry for the user");
            switch (a_strRegistrationMethod)
            {
                case "Facebook":
                    OnLoginWithFacebookSuccess(a_strDisplayName);
                    break;
                case "Email":
                    SignUpHandler.Instance.OnRegistrationSuccessful(a_strDisplayName);
                    break;
                default:
                    break;
            }
        }, (PlayFabError error) =>
        {
            // "Email" maps to an e-mail failure and any other string to a Facebook failure. For
            // example, "Facebook" reaches LoginHandler.OnFacebookLoginError when the source is
            // LoginHandler.
            OnLoginFailed(a_strRegistrationMethod == "Email" ? LoginMethod.Email : LoginMethod.Facebook);
        }
        );
    }

    /// <summary>
    /// Last step of Facebook and e-mail logins for existing accounts. It reads m_strPlayFabID, so
    /// it runs only after the login result has set that field.
    /// </summary>
    void GetUsersLeaderboardEntryForLoggedInUser(LoginMethod a_loginMethod)
    {
        var request = new GetLeaderboardAroundPlayerRequest { StatisticName = "score", PlayFabId = m_strPlayFabID, MaxResultsCount = 1};
        // Asks for a single row around this player; that row is the one whose PlayFabId matches
        // m_strPlayFabID. The experience is synced only with that row, but the login completes
        // with or without it, so a player with no score row is logged in too.
        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, (GetLeaderboardAroundPlayerResult result) =>
        {
            // Starts from a fresh entry each time, so a result without the player's row leaves
            // zero score and a null id instead of data from an earlier lookup.
            m_userLeaderboardEntry = new PlayerLeaderboardEntry();
            for(int i = 0; i < result.Leaderboard.Count; i++)
            {
                if(m_strPlayFabID == result.Leaderboard[i].PlayFabId)
                {
                    m_userLeaderboardEntry.StatValue = result.Leaderboard[i].StatValue;
                    m_userLeaderboardEntry.Position = result.Leaderboard[i].Position;
                    m_userLeaderboardEntry.DisplayName = result.Leaderboard[i].DisplayName;
                    m_userLeaderboardEntry.PlayFabId = result.Leaderboard[i].PlayFabId;
                    // Any mismatch between local experience and the server's score is handled
                    // here: local experience is raised or lowered to the server value, the file is
                    // saved, and the resulting local total is submitted back so both sides end equal.
                    if(GameConfig.Instance.CurrentExperiencePoints != m_userLeaderboardEntry.StatValue)
                    {
                        // Passes server minus local. With local 120 and server 150 the argument is
                        // 30, and with local 200 and server 150 it is -50.
                        GameConfig.Instance.IncreaseCurrentExperience(m_userLeaderboardEntry.StatValue - GameConfig.Instance.CurrentExperiencePoints);
                        GameConfig.Instance.RequestToSaveFile();
                        // Submits the local total as it stands after the change and the save.
                        SubmitScore(GameConfig.Instance.CurrentExperiencePoints);
                    }
                }
            }

            // Facebook and email logins both end here; Google login never goes through this
            // method.
            if(a_loginMethod == LoginMethod.Facebook)
            {
                OnLoginWithFacebookSuccess(m_strLoggedInUsername);
            }
            else if(a_loginMethod == LoginMethod.Email)
            {
                
                // For e-mail, only the login screen and silent login are notified of success.
                if(m_loginSource == LoginSource.LoginHandler)
                {
                    LoginHandler.Instance.OnPlayFabLoginWithEmailSuccessful(m_strLoggedInUsername);
                }
                else if(m_loginSource == LoginSource.Silent)
                {
                    Mainmenu.Instance.OnPlayFabLoginWithEmailSilentlySuccessful(m_strLoggedInUsername);
                }
            }
        }, (PlayFabError error) =>
        {
            // A failed score read fails the whole login, even though the PlayFab login itself
            // succeeded and m_strPlayFabID is already set.
            OnLoginFailed(a_loginMethod);
            AppendText("PlayFabManager :: GetUsersLeaderboardEntry :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: GetUsersLeaderboardEntry :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: GetUsersLeaderboardEntry :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: GetUsersLeaderboardEntry :: Error :: Error Message" + error.ErrorMessage);
        }
        );
    }

    /// <summary>
    /// Makes two requests in sequence: the player's own row, then the top rows. The handler is
    /// notified once, after both have answered, and any failure in either step reaches it as
    /// ConnectionError.
    /// </summary>
    public void RequestToGetGlobalLeaderboard()
    {
        var request = new GetLeaderboardAroundPlayerRequest { StatisticName = "score", PlayFabId = m_strPlayFabID, MaxResultsCount = 1};
        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, (GetLeaderboardAroundPlayerResult result) =>
        {
            m_userLeaderboardEntry = new PlayerLeaderboardEntry();
            for (int i = 0; i < result.Leaderboard.Count; i++)
            {
                if (m_strPlayFabID == result.Leaderboard[i].PlayFabId)
                {
                    m_userLeaderboardEntry.StatValue = result.Leaderboard[i].StatValue;
                    m_userLeaderboardEntry.Position = result.Leaderboard[i].Position;
                    m_userLeaderboardEntry.DisplayName = result.Leaderboard[i].DisplayName;
                    m_userLeaderboardEntry.PlayFabId = result.Leaderboard[i].PlayFabId;
                }
            }
            // Starts only after the player's row is stored, so OnGlobalLeaderboardSuccess hands
            // over the row from this same request.
            GetGlobalLeaderboard();
        }, (PlayFabError error) => 
        {
            AppendText("PlayFabManager :: GetLeaderboardAroundPlayer :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: GetLeaderboardAroundPlayer :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: GetLeaderboardAroundPlayer :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: GetLeaderboardAroundPlayer :: Error :: Error Message" + error.ErrorMessage);
            LeaderboardHandler.Instance.OnGlobalLeaderboardFailed(LeaderboardErrorCode.ConnectionError);
        }
        );
    }

    void GetGlobalLeaderboard()
    {
        // Asks for at most 30 rows, starting from the top position 0.
        var request = new GetLeaderboardRequest { StartPosition = 0, MaxResultsCount = 30, StatisticName = "score" };
        PlayFabClientAPI.GetLeaderboard(request, (GetLeaderboardResult result) =>
        {
            // Keeps the result list itself for OnGlobalLeaderboardSuccess to pass on.
            m_globalLeaderboardEntries = result.Leaderboard;
            OnGlobalLeaderboardSuccess();
        }, (PlayFabError error) =>
        {
            AppendText("PlayFabManager :: GetGlobalLeaderboard :: Error :: HTTP: " + error.HttpCode);
            AppendText("PlayFabManager :: GetGlobalLeaderboard :: Error :: HTTP Status: " + error.HttpStatus);
            AppendText("PlayFabManager :: GetGlobalLeaderboard :: Error :: Error Detail: " + error.ErrorDetails);
            AppendText("PlayFabManager :: GetGlobalLeaderboard :: Error :: Error Message" + error.ErrorMessage);
            LeaderboardHandler.Instance.OnGlobalLeaderboardFailed(LeaderboardErrorCode.ConnectionError);
        }
        );
    }

    void OnGlobalLeaderboardSuccess()
    {
        LeaderboardHandler.Instance.OnGlobalLeaderboardSuccess(m_globalLeaderboardEntries, m_userLeaderboardEntry);
    }

    public void GetFacebookLeaderboard()
    {
        // Friends are matched through linked Facebook accounts; errors are not logged and the
        // handler gets no error code. Up to 100 rows come back, so the player's own row with its
        // rank among friends is there even below the 30 the board draws.
        var request = new GetFriendLeaderboardRequest { StatisticName = "score", MaxResultsCount = 100, IncludeFacebookFriends = true };
        PlayFabClientAPI.GetFriendLeaderboard(request, (GetLeaderboardResult result) =>
        {
            OnFacebookLeaderboardSuccess(result.Leaderboard);
        }, (PlayFabError error) =>
        {
            LeaderboardHandler.Instance.OnFBLeaderboardFailed();
        }
        );
    }
    void OnFacebookLeaderboardSuccess(List<PlayerLeaderboardEntry> a_leaderboardEntries)
    {
        LeaderboardHandler.Instance.OnFBLeaderboardSuccess(a_leaderboardEntries);
    }

    /// <summary>
    /// Sends the value as the player's "score" statistic. Success and failure are only logged, so
    /// callers are never told the outcome.
    /// </summary>
    public void SubmitScore(int a_iScoreValue)
    {
        List<StatisticUpdate> UpdatedStats = new List<StatisticUpdate>
        {
            new StatisticUpdate()
            {
                StatisticName = "score",
                Value = a_iScoreValue
            }
        };
        var request = new UpdatePlayerStatisticsRequest() { Statistics = UpdatedStats };
        PlayFabClientAPI.UpdatePlayerStatistics(request, (UpdatePlayerStatisticsResult result) =>
        {
            AppendText("PlayFabManager :: SubmitScore :: Updated Users score");
        }, (PlayFabError error) =>
        {
            AppendText("PlayFabManager :: SubmitScore :: Error in Updating User's score");
        }
        );
    }
#endregion

    /// <summary>
    /// A failed step of a login closes the logging-in screen of the screen that asked: Facebook
    /// failures show its Facebook error, other ones a connection error; a silent login reports to the
    /// menu through the Facebook silent error handler for every login method.
    /// </summary>
    void OnLoginFailed(LoginMethod a_loginMethod)
    {
        if (m_loginSource == LoginSource.Silent)
        {
            Mainmenu.Instance.OnFacebookLoginSilentlyError();
        }
        else if (a_loginMethod == LoginMethod.Facebook && m_loginSource == LoginSource.LoginHandler)
        {
            LoginHandler.Instance.OnFacebookLoginError();
        }
        else if (a_loginMethod == LoginMethod.Facebook)
        {
            SignUpHandler.Instance.OnFacebookLoginError();
        }
        else if (m_loginSource == LoginSource.LoginHandler)
        {
            LoginHandler.Instance.OnPlayFabLoginWithEmailFailed(LoginErrorCode.ConnectionError);
        }
        else
        {
            SignUpHandler.Instance.OnRegistrationFailed(RegistrationErrorCode.ConnectionError);
        }
    }

    /// <summary>
    /// Builds one multi-line log entry: the HTTP code, then the PlayFab error code and message,
    /// then one line per ErrorDetails pair. A null ErrorDetails leaves the detail part empty.
    /// </summary>
    void OnApiCallError(PlayFabError err)
    {
        string httpCodeMsg = string.Format("HTTP:{0}", err.HttpCode);
        string errMsg = string.Format("ERROR:{0} -- {1}", err.Error, err.ErrorMessage);
        string errDetailMsg = string.Empty;
        if (null != err.ErrorDetails)
        {
            foreach (var kvp in err.ErrorDetails)
            {
                errDetailMsg += string.Format("{0} \n", kvp.ToString());
            }
        }
        AppendText("PlayFabManager :: OnApiCallError :: ERROR :: " + string.Format("{0}\n {1}\n {2}\n", httpCodeMsg, errMsg, errDetailMsg));
    }

    /// <summary>
    /// Writes to the Unity console and, when a debug Text is assigned in the inspector, appends the
    /// message on a new line, so the on-screen text keeps growing with every message.
    /// </summary>
    void AppendText(string a_strMessage)
    {
        Debug.Log(a_strMessage);
        if(m_debugText != null)
        {
            m_debugText.text += "\n" + a_strMessage;
        }
    }
}
