using UnityEngine;
using GoogleMobileAds.Api;
using System;
using Firebase.Analytics;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    private InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    bool rewarded_flag = false;

    int count = 0;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else 
            instance = this;

    }

    public void Start()
    {
        string appId = "unused";

        MobileAds.Initialize(appId);
        RequestInterstitial();
        RequestRewardBasedVideo();
    }


    private void RequestInterstitial()
    {
#if UNITY_EDITOR
        string adUnitId = "unused";
#elif UNITY_ANDROID
        string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif

        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        this.interstitial.LoadAd(createAdRequest());
    }

    public void RequestRewardBasedVideo()
    {
#if UNITY_EDITOR
        string adUnitId = "unused";
#elif UNITY_ANDROID

        string adUnitId = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";

#elif UNITY_IPHONE
        string adUnitId = "YOUR_IOS_REWARDED_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        if (!rewarded_flag)
        {
            this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
            rewarded_flag = true;
        }
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }


    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void ShowRewardedVideo()
    {
        FirebaseAnalytics.LogEvent("Rewarded Video", "Clicked", 1);

        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            FirebaseAnalytics.LogEvent("Rewarded Video", "Not ready yet", 1);
            print("Video is not ready yet.");
        }
    }

    public void ShowInterstitial()
    {

        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }



    // Ad event fired when the interstitial ad has been loaded.
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    // Ad event fired when the interstitial ad has failed to load.
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleInterstitialFailedToLoad event received with message: "
                             + args.Message);
    }

    // Ad event fired when the interstitial ad is opened.
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    // Ad event fired when the interstitial ad is closing.
    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    // Ad event fired when the interstitial ad is closed.
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        this.interstitial.Destroy();
        instance.RequestInterstitial();
        print("HandleInterstitialClosed event received");
    }

    // Ad event fired when the interstitial ad is leaving the application.
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    // Ad event fired when the reward based video ad has loaded.
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        count = 0;
        print("HandleRewardBasedVideoLoaded event received");
    }

    // Ad event fired when the reward based video ad has failed to load.
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        count++;

        if (count <= 3)
        {
            instance.RequestRewardBasedVideo();
        }
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    // Ad event fired when the reward based video ad is opened.
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    // Ad event fired when the reward based video ad has started.
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    // Ad event fired when the reward based video ad is closed.
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        instance.RequestRewardBasedVideo();
        print("HandleRewardBasedVideoClosed event received");
    }

    // Ad event fired when the user should be rewarded for watching a video.
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        GameManager.instance.continue_again();
        FirebaseAnalytics.LogEvent("Rewarded Video", "Rewarded", 1);
        
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
    }

    // Ad event fired when the reward based video ad is leaving the application.
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        FirebaseAnalytics.LogEvent("Rewarded Video", "Left", 1);
        print("HandleRewardBasedVideoLeftApplication event received");
    }
}
