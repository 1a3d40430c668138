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

        internal static bool Load(string kind, string adUnitId, Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            if (TestLoadFailure)
            {
                Engine.Print("[ads] " + kind + " " + adUnitId + " failed to load: no fill");
                failed(new AdFailedToLoadEventArgs { Message = "No fill" });
                return false;
            }
            Engine.Print("[ads] " + kind + " " + adUnitId + " loaded");
            loaded();
            return true;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) =>
            loaded = MobileAds.Load("interstitial", adUnitId, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Print("[ads] interstitial " + adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Engine.Defer(() =>
            {
                Engine.Print("[ads] interstitial " + adUnitId + " closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        string adUnitId;
        bool loaded;

        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = MobileAds.Load("rewarded video", adUnitId, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Print("[ads] rewarded video " + adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Engine.Defer(() =>
            {
                Engine.Print("[ads] rewarded video " + adUnitId + " watched to the end, reward given");
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
