// Stand-in for the Chartboost ads SDK (ChartboostSDK): only the members the game calls.
// For now no ad is cached or shown and no event is raised (a later change makes it record calls
// and raise the events an ad network would).
using System;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        readonly string m_name;

        CBLocation(string name)
        {
            m_name = name;
        }

        public override string ToString()
        {
            return m_name;
        }
    }

    // The game only formats these values.
    public enum CBImpressionError
    {
    }

    public enum CBClickError
    {
    }

    public enum CBMediation
    {
        AdMob,
    }

    public static class Chartboost
    {
#pragma warning disable CS0067 // raised once the stand-in gets behaviour
        public static event Action<bool> didInitialize;

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;

        public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
        public static event Action<CBLocation> didDismissMoreApps;
        public static event Action<CBLocation> didCloseMoreApps;
        public static event Action<CBLocation> didClickMoreApps;
        public static event Action<CBLocation> didCacheMoreApps;
        public static event Func<CBLocation, bool> shouldDisplayMoreApps;
        public static event Action<CBLocation> didDisplayMoreApps;

        public static event Action<CBLocation, CBClickError> didFailToRecordClick;

        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;

        public static event Action<CBLocation> didCacheInPlay;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;

        public static event Action didPauseClickForConfirmation;
        public static event Action<CBLocation> willDisplayVideo;
#pragma warning restore CS0067

        public static bool isInitialized()
        {
            return false;
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
        }

        public static void showRewardedVideo(CBLocation location)
        {
        }

        public static void cacheInterstitial(CBLocation location)
        {
        }

        public static void showInterstitial(CBLocation location)
        {
        }

        public static void setShouldPauseClickForConfirmation(bool shouldPause)
        {
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
        }

        public static void setMediation(CBMediation mediator, string version)
        {
        }
    }
}
