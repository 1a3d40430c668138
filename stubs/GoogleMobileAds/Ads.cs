// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): ads load at once, an interstitial opens and closes on the next frame, a rewarded video ends with its reward; a test may make loading fail.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Set by a test to make every ad fail to load, as when there is no fill.</summary>
        public static bool TestLoadFailure { get; set; }

        internal static void Reset()
        {
            TestLoadFailure = false;
            RewardBasedVideoAd.instance = null;
        }

        public static void Initialize(string appId) => Engine.Print("[ads] initialised, app " + appId);

        /// <summary>Loads an ad at once; false when loading fails.</summary>
        internal static bool Load(string ad)
        {
            Engine.Print("[ads] " + ad + (TestLoadFailure ? " failed to load: no fill" : " loaded"));
            return !TestLoadFailure;
        }

        /// <summary>Shows a loaded ad: it opens now and closes on the next frame.</summary>
        internal static void Show(string ad, string ending, Action closed)
        {
            Engine.Print("[ads] " + ad + " shown");
            Engine.Defer(() =>
            {
                Engine.Print("[ads] " + ad + " " + ending);
                closed();
            });
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => loaded = MobileAds.Load("interstitial " + adUnitId);

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            MobileAds.Show("interstitial " + adUnitId, "closed", () => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        string adUnitId;
        bool loaded;

        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = MobileAds.Load("rewarded video " + adUnitId);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            MobileAds.Show("rewarded video " + adUnitId, "watched to the end, reward given", () =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
