/*
 * Drives the earn-free-coins screen. Each tile handler logs an analytics event, then credits coins
 * through GameConfig, opens a web page, starts a rewarded video or asks Mainmenu to switch
 * screens. The social and rating rewards are paid once each, guarded by completion flags on
 * GameConfig. Every credit is followed by a save request and a toast. OnEnable relabels the
 * sign-in tile whenever the screen is shown, according to whether the player is logged in for this
 * session.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnFreeCoinsHandler : MonoBehaviour
{
    [SerializeField]
    private Image m_imgSignInMyAccount;
    [SerializeField]
    private Sprite m_spriteSignIn;
    [SerializeField]
    private Sprite m_spriteMyAccount;
    [SerializeField]
    private Text m_tSignInMyAccountText;
    [SerializeField]
    private Text m_tSignInMyAccountCoinsText;

    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    /// <summary>
    /// Runs each time the screen is enabled, so the tile follows a login made while the screen was
    /// hidden. If GameConfig has no instance yet, the tile keeps its previous look.
    /// </summary>
    private void OnEnable()
    {
        DFAnalyticsManager.CustomEvent("Screen_EarnFreeCoins");

        if(GameConfig.Instance)
        {
            if(GameConfig.Instance.IsLoggedInForCurrentSession)
            {
                // Display My Account
                m_imgSignInMyAccount.sprite = m_spriteMyAccount;
                m_tSignInMyAccountText.text = "My Account";
                // These coin figures are label text only; nothing in this handler credits them.
                m_tSignInMyAccountCoinsText.text = "3000 Coins";
            }
            else
            {
                // Display Sign In
                m_imgSignInMyAccount.sprite = m_spriteSignIn;
                m_tSignInMyAccountText.text = "Sign In";
                m_tSignInMyAccountCoinsText.text = "500 Coins";
            }
        }
    }

    /// <summary>
    /// Both tile states lead to the same login screen; only the analytics event name differs.
    /// </summary>
    public void OnSignInMyAccountTileClicked()
    {
        if(GameConfig.Instance.IsLoggedInForCurrentSession)
        {
            DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_MyAccount");
        }
        else
        {
            DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_SignIn");
        }

        Mainmenu.Instance.SelectAction("LoginScreen");
    }

    public void OnWatchVideosClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_WatchVideos");
        RewardedAds.instance.ShowVideoAd(VideoAdSource.EarnFreeCoins);
    }

    public void OnLikeUsFacebookClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_FacebookLike");
        
        // The flag is set right after crediting, so later clicks pay nothing. The page opens
        // whether or not coins were paid.
        if(!GameConfig.Instance.OnFBLikeComplete)
        {
            GameConfig.Instance.IncreaseCurrentCoins(1000);
            GameConfig.Instance.RequestToSaveFile();
            GameConfig.Instance.OnFBLikeComplete = true;
            DFToastMessage.Instance.ShowMessage(string.Format("Congrats! 1000 coins credited"));
        }

        Application.OpenURL(GameConfig.Instance.FacebookUrl);
    }

    public void OnFollowUsTwitterClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_TwitterFollow");

        if (!GameConfig.Instance.OnTwitterFollowComplete)
        {
            GameConfig.Instance.IncreaseCurrentCoins(1000);
            GameConfig.Instance.RequestToSaveFile();
            GameConfig.Instance.OnTwitterFollowComplete = true;

            DFToastMessage.Instance.ShowMessage(string.Format("Congrats! 1000 coins credited"));
        }

        Application.OpenURL(GameConfig.Instance.TwitterUrl);
    }

    public void OnRateUsClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_RateUs");
        // Pays 2000 coins once, guarded by its own completion flag.
        if (!GameConfig.Instance.OnRateUsComplete)
        {
            GameConfig.Instance.IncreaseCurrentCoins(2000);
            GameConfig.Instance.RequestToSaveFile();
            GameConfig.Instance.OnRateUsComplete = true;

            DFToastMessage.Instance.ShowMessage(string.Format("Congrats! 2000 coins credited"));
        }
    }

    public void OnFollowUsGooglePlusClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_GoogleFollow");
        if (!GameConfig.Instance.OnGooglePlusOneComplete)
        {
            GameConfig.Instance.IncreaseCurrentCoins(1000);
            GameConfig.Instance.RequestToSaveFile();
            GameConfig.Instance.OnGooglePlusOneComplete = true;

            DFToastMessage.Instance.ShowMessage(string.Format("Congrats! 1000 coins credited"));
        }

        Application.OpenURL(GameConfig.Instance.GooglePlusUrl);
    }

    public void OnYouTubeClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_YouTube");
        // There is no completion flag here, so 200 coins are credited on each click before
        // Mainmenu handles the action.
        GameConfig.Instance.IncreaseCurrentCoins(200);
        GameConfig.Instance.RequestToSaveFile();
        Mainmenu.Instance.OnYoutubeClicked();
        DFToastMessage.Instance.ShowMessage(string.Format("Congrats! 200 coins credited"));
    }

    public void OnTriviaClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_Trivia");
        Mainmenu.Instance.OnTriviaClicked(false);
    }

    public void OnPlanYourGoalClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_PlanYourGoal");
        Mainmenu.Instance.OnPlanYourGoalClicked(false);
    }

    public void OnDailyBonusClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_EarnFreeCoins_DailyBonus");
        // Opens the same screen that DailyBonus opens automatically on the first launch.
        Mainmenu.Instance.SelectAction("DailyBonus");
    }
}
