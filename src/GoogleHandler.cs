/*
 * Keeps one persistent instance that signs the player into Google Play Games, fetches a server
 * auth code and hands control back to whichever screen asked. RequestLoginToGoogle records the
 * LoginSource and authenticates through Social.localUser. cbOnLoginComplete then either requests
 * the auth code or reports the failure to that source. cbOnServerAuthReceived stores the code and
 * notifies LoginHandler or SignUpHandler, or for any other source logs into PlayFab itself.
 * m_loginSource routes both callbacks, so it is set before authentication starts.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;

public class GoogleHandler : MonoBehaviour 
{
	[SerializeField]
	private Text m_debugText;

	private static GoogleHandler _instance;
	public static GoogleHandler Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// Overwritten by each request, so a second request made before the first one's callbacks
	/// return changes where the first result is routed.
	/// </summary>
	public LoginSource m_loginSource;

	private UnityEngine.SocialPlatforms.Impl.LocalUser _localUser;

	private string m_strGoogleAccessToken;
	public string GoogleAccessToken
	{
		get { return m_strGoogleAccessToken; }
	}

	private string m_strUserName;
	public string UserName
	{
		get { return m_strUserName; }
	}

	/// <summary>
	/// The first instance becomes the shared one and survives scene loads; any later copy destroys
	/// its own object.
	/// </summary>
	void Awake()
	{
		if (_instance == null) 
		{
			_instance = this;
		} 
		else if (_instance != this)
		{
			Destroy (this.gameObject);
		}

		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start () 
	{
		//Initialize PlayGamesPlatform.
		PlayGamesPlatform.Activate ();
	}

	public void RequestLoginToGoogle(LoginSource a_loginSource)
	{
		m_loginSource = a_loginSource;
		_localUser = new UnityEngine.SocialPlatforms.Impl.LocalUser();
		AppendText ("GoogleHandler :: RequestLoginToGoogle :: PlayGamesPlatform.Instance.IsAuthenticated () : " + PlayGamesPlatform.Instance.IsAuthenticated ());
		Social.localUser.Authenticate( cbOnLoginComplete);
	}
	
	private void cbOnLoginComplete( bool a_bSuccess )
	{
		AppendText ("GoogleHandler :: RequestLoginToGoogle :: PlayGamesPlatform.Instance.IsAuthenticated () : " + PlayGamesPlatform.Instance.IsAuthenticated ());
		AppendText("GoogleHandler :: cbOnLoginComplete :: Google Login Finished : " + a_bSuccess);
		if (a_bSuccess) 
		{
			// The server auth code is requested only after a successful sign-in
			m_strUserName = PlayGamesPlatform.Instance.GetUserDisplayName ();
			PlayGamesPlatform.Instance.GetServerAuthCode(cbOnServerAuthReceived);
		}
		else if (m_loginSource == LoginSource.LoginHandler)
		{
			// A failed sign-in only closes the logging-in screen of the screen that asked
			LoginHandler.Instance.OnPlayFabLoginWithEmailFailed (LoginErrorCode.None);
		}
		else if (m_loginSource == LoginSource.SignUpHandler)
		{
			SignUpHandler.Instance.OnRegistrationFailed (RegistrationErrorCode.None);
		}
		else
		{
			Mainmenu.Instance.OnFacebookLoginSilentlyError ();
		}
	}

	private void cbOnServerAuthReceived(CommonStatusCodes a_statusCodes, string a_strAccessToken)
	{
		AppendText ("GoogleHandler :: cbOnServerAuthReceived :: a_codes : " + a_statusCodes);
		AppendText ("GoogleHandler :: cbOnServerAuthReceived :: a_string received : " + !string.IsNullOrEmpty (a_strAccessToken));
		// Stored before notifying, so GoogleAccessToken already returns it when the asking screen
		// is called.
		m_strGoogleAccessToken = a_strAccessToken;

		// The screen that asked logs into PlayFab with the token; a silent login does so here
		if (m_loginSource == LoginSource.LoginHandler) 
		{
			LoginHandler.Instance.OnGoogleLoginComplete ();
		}
		else if (m_loginSource == LoginSource.SignUpHandler)
		{
			SignUpHandler.Instance.OnGoogleLoginComplete ();
		}
		else
		{
			PlayFabManager.Instance.RequestLoginWithGoogle (LoginSource.Silent, m_strGoogleAccessToken);
		}
	}

	/// <summary>
	/// Always logs, and also appends to the on-screen Text on a new line when one is assigned in
	/// the inspector.
	/// </summary>
	private void AppendText(string a_strMessage)
	{
		Debug.Log (a_strMessage);
		if (m_debugText != null) 
		{
			m_debugText.text += "\n" + a_strMessage;
		}
	}
}
