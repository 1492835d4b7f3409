// Stand-in for the Chartboost ads SDK (ChartboostSDK): only the members the game calls.
// An ad network that always has an ad: the first call initialises it (its kept object "Chartboost"), and every answer
// comes on a later frame: a cache succeeds, a shown rewarded video displays, then completes with a reward and closes,
// an interstitial displays and then closes. Tests can make every load fail.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIns;
using UnityEngine;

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
        NoAdFound,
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
        /// <summary>Set by tests only: every cache and show then fails to load with NoAdFound.</summary>
        public static bool FailToLoad;
        /// <summary>Every ad shown since the start, as "RewardedVideo@location" or "Interstitial@location".</summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>What a completed rewarded video reports as its reward.</summary>
        public const int Reward = 10;

        static GameObject s_sdk;
        static bool s_autoCache = true;

#pragma warning disable CS0067 // events the game listens to but this network never raises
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

        /// <summary>True from the first call of this launch on: the SDK's object lives until the engine boots again.</summary>
        public static bool isInitialized()
        {
            return s_sdk != null;
        }

        /// <summary>Runs the answer on a later frame, initialising the SDK (and announcing it) on the first call.</summary>
        static void Later(Action answer)
        {
            if (!isInitialized())
            {
                // A launch starts with no listeners, as a new process would (those of a previous boot are dropped).
                foreach (var e in typeof(Chartboost).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    e.SetValue(null, null);
                s_sdk = new GameObject("Chartboost");
                UnityEngine.Object.DontDestroyOnLoad(s_sdk);
                Deferred.Call(() => didInitialize?.Invoke(true));
            }
            Deferred.Call(answer);
        }

        /// <summary>Whether every shouldDisplay handler lets the ad show; with none it shows.</summary>
        static bool Allowed(Func<CBLocation, bool> ask, CBLocation location)
        {
            return ask == null || ask.GetInvocationList().All(f => ((Func<CBLocation, bool>)f)(location));
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Later(() =>
            {
                if (FailToLoad) didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
                else didCacheRewardedVideo?.Invoke(location);
            });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Later(() =>
            {
                if (FailToLoad) { didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound); return; }
                if (!Allowed(shouldDisplayRewardedVideo, location)) return;
                Shown.Add("RewardedVideo@" + location);
                didDisplayRewardedVideo?.Invoke(location);
                Later(() =>
                {
                    didCompleteRewardedVideo?.Invoke(location, Reward);
                    didCloseRewardedVideo?.Invoke(location);
                    didDismissRewardedVideo?.Invoke(location);
                    if (s_autoCache) cacheRewardedVideo(location);
                });
            });
        }

        public static void cacheInterstitial(CBLocation location)
        {
            Later(() =>
            {
                if (FailToLoad) didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                else didCacheInterstitial?.Invoke(location);
            });
        }

        public static void showInterstitial(CBLocation location)
        {
            Later(() =>
            {
                if (FailToLoad) { didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound); return; }
                if (!Allowed(shouldDisplayInterstitial, location)) return;
                Shown.Add("Interstitial@" + location);
                didDisplayInterstitial?.Invoke(location);
                Later(() =>
                {
                    didCloseInterstitial?.Invoke(location);
                    didDismissInterstitial?.Invoke(location);
                    if (s_autoCache) cacheInterstitial(location);
                });
            });
        }

        public static void setShouldPauseClickForConfirmation(bool shouldPause)
        {
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            s_autoCache = autoCacheAds;
        }

        public static void setMediation(CBMediation mediator, string version)
        {
        }
    }
}
