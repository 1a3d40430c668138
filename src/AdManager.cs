using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps one interstitial and one rewarded video loaded through Google Mobile Ads. Showing an ad
/// answers through the callback that fits what the ad reported, then the next ad is requested.
/// The game is muted while an ad is on screen.
/// </summary>
public class AdManager : Singleton<AdManager>
{
    public string appId = "YOUR_ADMOB_APP_ID";
    public string interstitialId = "YOUR_INTERSTITIAL_ID";
    public string rewardedVideoId = "YOUR_REWARDED_VIDEO_ID";

    private InterstitialAd _interstitial;
    private RewardBasedVideoAd _rewardBasedVideo;

    private UnityAction _onInterstitialClosed;
    private UnityAction _onRewarded;
    private UnityAction _onRewardSkipped;
    private bool _rewarded;

    public void Init()
    {
        MobileAds.Initialize(appId);

        _rewardBasedVideo = RewardBasedVideoAd.Instance;
        _rewardBasedVideo.OnAdRewarded += HandleRewarded;
        _rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        RequestInterstitial();
        RequestRewardBasedVideo();
    }

    private void RequestInterstitial()
    {
        if (_interstitial != null)
            _interstitial.Destroy();

        _interstitial = new InterstitialAd(interstitialId);
        _interstitial.OnAdClosed += HandleInterstitialClosed;
        _interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void RequestRewardBasedVideo()
    {
        _rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoId);
    }

    /// <summary>
    /// An interstitial that is not loaded answers onFailed at once and a new one is requested.
    /// </summary>
    public void ShowInterstitial(UnityAction onClosed, UnityAction onFailed)
    {
        if (_interstitial == null || !_interstitial.IsLoaded())
        {
            if (_interstitial != null)
                RequestInterstitial();
            onFailed();
            return;
        }

        _onInterstitialClosed = onClosed;
        Singleton<AudioManager>.Instance.MuteAllSoundsAndMusic(true);
        _interstitial.Show();
    }

    private void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        Singleton<AudioManager>.Instance.MuteAllSoundsAndMusic(false);
        _onInterstitialClosed();
        RequestInterstitial();
    }

    /// <summary>
    /// onRewarded runs when the video was watched to its reward, onSkipped when it was closed before
    /// and onFailed when no video was loaded.
    /// </summary>
    public void ShowRewardBasedVideo(UnityAction onRewarded, UnityAction onFailed, UnityAction onSkipped)
    {
        if (_rewardBasedVideo == null || !_rewardBasedVideo.IsLoaded())
        {
            if (_rewardBasedVideo != null)
                RequestRewardBasedVideo();
            onFailed();
            return;
        }

        _onRewarded = onRewarded;
        _onRewardSkipped = onSkipped;
        _rewarded = false;
        Singleton<AudioManager>.Instance.MuteAllSoundsAndMusic(true);
        _rewardBasedVideo.Show();
    }

    private void HandleRewarded(object sender, Reward args)
    {
        _rewarded = true;
    }

    private void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        Singleton<AudioManager>.Instance.MuteAllSoundsAndMusic(false);
        if (_rewarded)
            _onRewarded();
        else
            _onRewardSkipped();
        RequestRewardBasedVideo();
    }
}
