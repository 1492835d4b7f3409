/*
 * Wraps the Chartboost ad SDK as a scene-persistent singleton. It caches and shows one rewarded
 * video at the default location and one interstitial at the home-screen location. Awake requests
 * both ads, keeps the first instance across scene loads and destroys later copies. OnEnable and
 * OnDisable attach and detach its handlers on the SDK's static events. Callers pass a
 * VideoAdSource to ShowVideoAd, which stores it so the later completion callback knows which
 * reward to grant. Most handlers only log; display, dismiss, close and click events switch the
 * main menu's state.
 */
using UnityEngine;
using ChartboostSDK;

//Enum for the screen that asked for a rewarded video. QuickMatch and Challenge grant no reward, so
//QuickMatch comes first and the unset default rewards nothing
public enum VideoAdSource
{
    QuickMatch,
    Challenge,
    EarnFreeCoins,
    PowerUpsScreen,
    LostChallenge
}

public class RewardedAds : MonoBehaviour
{
    private bool hasInterstitial;
    private bool hasMoreApps;
    private bool hasRewardedVideo;
    private bool hasInPlay;
    private bool autocache = true;
    /// <summary>
    /// Returned by the matching shouldDisplay handlers; nothing in this class changes them, so the
    /// SDK is always told to go ahead and show.
    /// </summary>
    private bool showInterstitial = true;
    private bool showMoreApps = true;
    private bool showRewardedVideo = true;
    /// <summary>
    /// Passed to setShouldPauseClickForConfirmation in Start; it stays false here, so clicks are
    /// not paused for confirmation.
    /// </summary>
    private bool ageGate;
    private bool activeAgeGate = false;
    /// <summary>
    /// Holds only the text of the latest log line; each handler overwrites it.
    /// </summary>
    private string message;
    public static RewardedAds instance;

    /// <summary>
    /// Written by ShowVideoAd and read by didCompleteRewardedVideo. It is not cleared after a
    /// reward, so it keeps the most recently requested source.
    /// </summary>
    private VideoAdSource m_videoAdSource;


    void Awake()
    {
        // Caching runs before the duplicate check, so every copy of this component issues cache
        // requests, including a copy that is about to be destroyed.
        CacheVideoAd();
        CacheStaticInterstitialAd();

        // The first instance claims the static slot. A later copy destroys its own game object,
        // which Unity removes at the end of the frame.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy (gameObject);

        // Keeps the object, and with it the SDK event subscriptions, alive across scene loads.
        DontDestroyOnLoad (gameObject);
    }

    #region Ad delegates

    void OnEnable()
    {
        SetupDelegates();
    }

    /// <summary>
    /// These are static SDK events, so a handler stays attached until OnDisable removes it. This
    /// list and the one in OnDisable must name the same handlers, or a handler on a dead object
    /// would still be called.
    /// </summary>
    void SetupDelegates()
    {
        // Listen to all impression-related events
        Chartboost.didInitialize += didInitialize;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps += didDismissMoreApps;
        Chartboost.didCloseMoreApps += didCloseMoreApps;
        Chartboost.didClickMoreApps += didClickMoreApps;
        Chartboost.didCacheMoreApps += didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
        Chartboost.didDisplayMoreApps += didDisplayMoreApps;
        Chartboost.didFailToRecordClick += didFailToRecordClick;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
        Chartboost.didCacheInPlay += didCacheInPlay;
        Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
        Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
        Chartboost.willDisplayVideo += willDisplayVideo;
    }

    /// <summary>
    /// Also runs when the object is destroyed, so a destroyed duplicate leaves no handlers behind.
    /// </summary>
    void OnDisable()
    {
        Chartboost.didInitialize -= didInitialize;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps -= didDismissMoreApps;
        Chartboost.didCloseMoreApps -= didCloseMoreApps;
        Chartboost.didClickMoreApps -= didClickMoreApps;
        Chartboost.didCacheMoreApps -= didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
        Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
        Chartboost.didFailToRecordClick -= didFailToRecordClick;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
        Chartboost.didCacheInPlay -= didCacheInPlay;
        Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
        Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
        Chartboost.willDisplayVideo -= willDisplayVideo;
    }

    void didInitialize(bool status)
    {
        message = string.Format("didInitialize: {0}", status);
        Debug.Log(message);  
    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        message = string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location);
        Debug.Log(message);  
    }

    void didDismissInterstitial(CBLocation location)
    {
        message = "didDismissInterstitial: " + location;
        Debug.Log(message);  

        // Leaving an interstitial, by dismiss, close or click, returns the menu to EarnMoreCoins.
        Mainmenu.Instance.CurrentState = Mainmenu.states.EarnMoreCoins;
    }

    void didCloseInterstitial(CBLocation location)
    {
        message = "didCloseInterstitial: " + location;
        Debug.Log(message);  

        Mainmenu.Instance.CurrentState = Mainmenu.states.EarnMoreCoins;
    }

    void didClickInterstitial(CBLocation location)
    {
        message = "didClickInterstitial: " + location;
        Debug.Log(message);  

        Mainmenu.Instance.CurrentState = Mainmenu.states.EarnMoreCoins;
    }

    void didCacheInterstitial(CBLocation location)
    {
        message = "didCacheInterstitial: " + location;
        Debug.Log(message);  
    }

    /// <summary>
    /// The SDK asks this just before showing; a false return would stop the interstitial from
    /// appearing.
    /// </summary>
    bool shouldDisplayInterstitial(CBLocation location)
    {
        message = "shouldDisplayInterstitial @" + location + " : " + showInterstitial;
        Debug.Log(message);
        return showInterstitial;
    }

    void didDisplayInterstitial(CBLocation location)
    {
        message = "didDisplayInterstitial: " + location;
        Debug.Log(message);  

        // Displaying an interstitial moves the menu to ShowStaticInterstitialAd; the dismiss,
        // close and click handlers above move it back.
        Mainmenu.Instance.CurrentState = Mainmenu.states.ShowStaticInterstitialAd;
    }

    void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
    {
        message = string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location);
        Debug.Log(message);  
    }

    void didDismissMoreApps(CBLocation location)
    {
        message = string.Format("didDismissMoreApps at location: {0}", location);
        Debug.Log(message);  
    }

    void didCloseMoreApps(CBLocation location)
    {
        message = string.Format("didCloseMoreApps at location: {0}", location);
        Debug.Log(message);  
    }

    void didClickMoreApps(CBLocation location)
    {
        message = string.Format("didClickMoreApps at location: {0}", location);
        Debug.Log(message);  
    }

    void didCacheMoreApps(CBLocation location)
    {
        message = string.Format("didCacheMoreApps at location: {0}", location);
        Debug.Log(message);  
    }

    bool shouldDisplayMoreApps(CBLocation location)
    {
        message = string.Format("shouldDisplayMoreApps at location: {0}: {1}", location, showMoreApps);
        Debug.Log(message);  
        return showMoreApps;
    }

    void didDisplayMoreApps(CBLocation location)
    {
        Debug.Log("didDisplayMoreApps: " + location);  
    }

    void didFailToRecordClick(CBLocation location, CBClickError error)
    {
        Debug.Log(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));  
    }

    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        message = string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location);
        Debug.Log(message);  
    }

    void didDismissRewardedVideo(CBLocation location)
    {
        message = "didDismissRewardedVideo: " + location;
        Debug.Log(message);  

        Mainmenu.Instance.CurrentState = Mainmenu.states.EarnMoreCoins;
    }

    void didCloseRewardedVideo(CBLocation location)
    {
        message = "didCloseRewardedVideo: " + location;
        Debug.Log(message);  

        Mainmenu.Instance.CurrentState = Mainmenu.states.EarnMoreCoins;
    }

    void didClickRewardedVideo(CBLocation location)
    {
        message = "didClickRewardedVideo: " + location;
        Debug.Log(message);  
    }

    void didCacheRewardedVideo(CBLocation location)
    {
        message = "didCacheRewardedVideo: " + location;
        Debug.Log(message);
    }

    bool shouldDisplayRewardedVideo(CBLocation location)
    {
        message = "shouldDisplayRewardedVideo @" + location + " : " + showRewardedVideo;
        Debug.Log(message);
        return showRewardedVideo;
    }

    /// <summary>
    /// Caching and showing both use CBLocation.Default, so ShowVideoAd plays the ad cached here.
    /// </summary>
    public void CacheVideoAd()
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    public void ShowVideoAd(VideoAdSource source)
    {
        Debug.Log("RewardAds :: ShowVideoAd :: Source : " + source);

        // Stored before the show call, because the reward arrives later through
        // didCompleteRewardedVideo, which reads this field to choose the reward.
        m_videoAdSource = source;

        Chartboost.showRewardedVideo(CBLocation.Default);
    }

    /// <summary>
    /// The SDK's reward value is only logged; the amounts granted are the fixed values in the
    /// switch below.
    /// </summary>
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        message = string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location);
        Debug.Log(message);

        // Sources without a case only log. For example, ShowVideoAd(VideoAdSource.EarnFreeCoins)
        // followed by completion credits 150 coins, saves, shows a toast and sets the menu state.
        switch (m_videoAdSource) 
        {
            case VideoAdSource.EarnFreeCoins:
            {
                Mainmenu.Instance.CurrentState = Mainmenu.states.EarnMoreCoins;
                // Saving straight after the credit writes the new coin total to the save file.
                GameConfig.Instance.IncreaseCurrentCoins(150);
                GameConfig.Instance.RequestToSaveFile();

                DFToastMessage.Instance.ShowMessage("Congrats! 150 coins credited");
            }
                break;

            case VideoAdSource.PowerUpsScreen:
            {
                GameConfig.Instance.IncreaseCurrentCoins(150);
                GameConfig.Instance.RequestToSaveFile();

                DFToastMessage.Instance.ShowMessage("Congrats! 150 coins credited");

                // An active object tagged PowerupScreen that carries a PowerupsScreen component
                // must exist when the video completes; otherwise the lookup gives null and the
                // next call throws.
                GameObject powerupScreen = GameObject.FindGameObjectWithTag("PowerupScreen");
                powerupScreen.GetComponent<PowerupsScreen>().OnCoinsCredited();
            }
                break;

            // Grants no coins and shows no toast. It raises the unlock counter of the currently
            // selected challenge and saves it.
            case VideoAdSource.LostChallenge:
            {
                GameConfig.Instance.IncrementChallengeUnlockedCounterByChallengeID(GameConfig.Instance.CurrentChallengeSelected);
                GameConfig.Instance.RequestToSaveFile();
            }
                break;
                
        }
    }

    void didDisplayRewardedVideo(CBLocation location)
    {
        message = "didDisplayRewardedVideo: " + location;
        Debug.Log(message);  

        // Playing a rewarded video moves the menu to ShowVideoAds; dismiss and close move it back
        // to EarnMoreCoins.
        Mainmenu.Instance.CurrentState = Mainmenu.states.ShowVideoAds;
    }

    void didCacheInPlay(CBLocation location)
    {
        Debug.Log("didCacheInPlay called: " + location);  
    }

    void didFailToLoadInPlay(CBLocation location, CBImpressionError error) 
    {
        Debug.Log(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location));  
    }

    void didPauseClickForConfirmation() 
    {
        Debug.Log("didPauseClickForConfirmation called");  
    }

    void willDisplayVideo(CBLocation location) 
    {
        Debug.Log("willDisplayVideo: " + location);  
    }

    #endregion
    void Start()
    {
        Chartboost.setShouldPauseClickForConfirmation(ageGate);
        
        // autocache is true, so the SDK is allowed to cache ads on its own.
        Chartboost.setAutoCacheAds( autocache );
        
        Chartboost.setMediation(CBMediation.AdMob, "1.0");
        
        // Logs whether the SDK reports itself initialized at this point.
        message = "isInitalized" + Chartboost.isInitialized();
        Debug.Log(message);
    }
    
    public void CacheStaticInterstitialAd()
    {
        // Uses the same HomeScreen location as ShowStaticInterstitialAd, so that method shows the
        // ad cached here.
        Chartboost.cacheInterstitial(CBLocation.HomeScreen);
    }
    
    public void ShowStaticInterstitialAd()
    {
        Debug.Log("RewardAds :: ShowStaticInterstitialAd :: Showing Image Ad");
        Chartboost.showInterstitial(CBLocation.HomeScreen);
    }
}
