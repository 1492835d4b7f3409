using UnityEngine;

/// <summary>
/// Only one instance survives scene loads. A later copy destroys its whole GameObject.
/// </summary>
public class AppsFlyerManager : MonoBehaviour {

    private static AppsFlyerManager _instance;


	// Use this for initialization
	void Awake ()
	{
        if(_instance==null)
        {
            _instance = this;
        }
        else if(_instance!=this)
        {
            Destroy(this.gameObject);
            // Returning here keeps the GameObject that is being destroyed from being marked
            // DontDestroyOnLoad.
            return;
        }

        DontDestroyOnLoad(this.gameObject);
	}

    void Start()
    {
        //Set your unique AppsFlyer’s Developer Hash Key
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");

        //Set iTunes ID for iOS Tracking (NOTE: If AppID (iTunesID as string) is not set in iOS, events will not be sent).
        AppsFlyer.setAppID("com.example.sportsgame");

        // If you do not intend to use deferred deeplinks, use this method to start Session. Starting with iOS9 use the relevant methods AppDelegate.
        AppsFlyer.loadConversionData("AppsFlyerManager");

        // The argument names the GameObject that receives the callbacks below, so this object must
        // keep that name.
        AppsFlyer.setGCMProjectNumber("YOUR_GCM_PROJECT_NUMBER");
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    // Mark: AppsFlyer Delegates
    public void didReceiveConversionData(string conversionData)
    {
        print("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);

        // This is a case-sensitive substring test on the raw payload. The result is only logged.
        if(conversionData.Contains("Non"))
        {
            Debug.Log("Non-Organic Install");
        }
        else
        {
            Debug.Log("Organic Install");
        }
    }

    public void didReceiveConversionDataWithError(string error)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data error = " + error);
    }

    public void onAppOpenAttribution(string validateResult)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got onAppOpenAttribution  = " + validateResult);
    }

    public void onAppOpenAttributionFailure(string error)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got onAppOpenAttributionFailure error = " + error);
    }
}
