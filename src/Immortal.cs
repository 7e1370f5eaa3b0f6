/*
 * Keeps one persistent object that sets up ads and the Facebook SDK. Awake removes duplicate
 * copies, turns off multitouch and initialises or activates the Facebook SDK. Start keeps the
 * object across scenes, initialises Unity Ads and attaches the Google Mobile Ads rewarded video
 * handlers. The first Update then requests a banner (unless ads were removed), an interstitial and
 * a rewarded video. Callers use ShowUnityInterstitialAd, whose callback is stored and run once
 * when the ad ends, leaves the app or cannot be shown, and ShowUnityRewardedAd, which pays 5 coins
 * for a finished view when AdsType is 0.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using Facebook.Unity;
using GoogleMobileAds.Common;

public class Immortal : MonoBehaviour
{
    [HideInInspector] public bool ShowInterstitialAds = false;
    [Range(0f, 1f)] public float timeScale = 1.0f;
    /// <summary>
    /// A value of 0 makes both rewarded handlers pay 5 coins; any other value pays nothing.
    /// </summary>
    [HideInInspector] public int AdsType;


    [HideInInspector] public bool FacebookShared = false;

    public static string appId = "unexpected_platform";
    public static string adBannerUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
    public static string adInterstitialUnitId = "unused";
    public static string adVideoUnitId = "unused";


    //Unity's ads Id
    string androidGameId = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    string iosGameId = "YOUR_UNITY_ADS_IOS_GAME_ID";

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Ad requests wait for the first frame, by which point Start has already subscribed the
    /// rewarded video handlers.
    /// </summary>
    bool bFirstUpdate = true;

    float fTimer = 0.0f;

    /// <summary>
    /// Continuation of the current interstitial; it is cleared after it runs, so a single ad fires
    /// it at most once.
    /// </summary>
    System.Action interstitialCallback;

    private static Immortal instance;
    public static Immortal Instance
    {
        get
        {
            // Finds the scene copy on first use and caches it; while no copy exists, each call
            // searches again.
            return instance ?? (instance = GameObject.FindObjectOfType<Immortal>());
        }
    }

    void Awake()
    {
        // A newer copy, such as one in a reloaded scene, destroys itself and skips all setup,
        // leaving the copy kept by DontDestroyOnLoad.
        if (FindObjectsOfType<Immortal>().Length > 1)
        {
            Destroy(gameObject);

            return;
        }
        // Only single touches are reported across the app.
        Input.multiTouchEnabled = false;

        // Initialises the SDK if needed, passing InitCallback to signal activation once it is
        // ready; if it is already initialised, activation is signalled directly.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        // Unity Ads is initialised once, only where it is supported, with test mode off.
        string gameId = androidGameId;
        if (Advertisement.isSupported)
        {
            if (!Advertisement.isInitialized)
            {
                Advertisement.Initialize(gameId, false);
            }
        }

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    // Update is called once per frame
    void Update()
    {
        if (bFirstUpdate)
        {
            // A player who removed ads gets no banner, but the interstitial and rewarded video are
            // still requested.
            if (PlayerPrefs.GetInt(GameManager.ADSREMOVED, 0) == 0)
            {
                RequestBanner();
            }
                
            RequestInterstitial();
            RequestRewardBasedVideo();
            bFirstUpdate = false;
        }
    }

    private void InitCallback()
    {
        // Activation is signalled only when initialisation succeeded; otherwise nothing happens.
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }


    public void HideBanner()
    {
        if (bannerView != null)
            bannerView.Hide();
    }

    /// <summary>
    /// Request Banner
    /// </summary>
    public void RequestBanner()
    {
        // Any existing banner is destroyed first, so only one stays alive and new handlers are not
        // stacked on it.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(adBannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Load a banner ad.
        AdRequest request = new AdRequest.Builder()
                                    .Build();

        // Register for ad events.
        bannerView.OnAdLoaded += this.HandleAdLoaded;
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        bannerView.OnAdOpening += this.HandleAdOpened;
        bannerView.OnAdClosed += this.HandleAdClosed;
        bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Request Interstitial
    /// </summary>
    public void RequestInterstitial()
    {
        // Initialize an InterstitialAd.
        if (interstitial != null)
            interstitial.Destroy();
        // Each call replaces the interstitial and registers the handlers on the new object.
        interstitial = new InterstitialAd(adInterstitialUnitId);

        AdRequest request = new AdRequest.Builder()
                                    .Build();

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;

        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;

        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;

        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;

        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(request);
    }

    /// <summary>
    /// Request Video
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder()
                                    .Build();
       // Loads into the shared rewarded video object whose handlers Start attached, so no new
       // subscriptions are needed here.
       rewardBasedVideo.LoadAd(request, adVideoUnitId);
    }

    /// <summary>
    /// Show interstitial
    /// </summary>
    public void ShowInterstitial()
    {
        // Does nothing when no interstitial has loaded yet.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            
        }
    }

    /// <summary>
    /// Show reward based video
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        // Does nothing when no rewarded video has loaded yet.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            
        }
    }

    #region Banner callback handlers

    /// <summary>
    /// Banner events are received but have no effect.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Closing the interstitial runs the pending continuation once.
        if (interstitialCallback != null)
        {
            interstitialCallback();
            interstitialCallback = null;
        }
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        // Leaving the app from the ad counts the same as closing it.
        if (interstitialCallback != null)
        {
            interstitialCallback();
            interstitialCallback = null;
        }
    }

    #endregion

    #region NativeExpress callback handlers

    public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion

    #region RewardBasedVideoAd callback handlers

    /// <summary>
    /// Rewarded video load and playback events have no effect; only OnAdRewarded pays.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Pays 5 coins through GameManager, and the home screen animates the coins once AddCoin
        // calls back.
        if(Instance.AdsType == 0)
        {
            GameManager.Instance.AddCoin(5, () =>
            {
                StartCoroutine(HomeManager.Instance.ShowCoinFx());
            });
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion

    /// <summary>
    /// Unity Ads 
    /// </summary>

    public void ShowUnityRewardedAd()
    {
        // Does nothing unless the rewardedVideo placement is ready.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleRewardedShowResult };
            // Results go to HandleRewardedShowResult, which pays only for a finished view.
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void ShowUnityInterstitialAd(System.Action callback = null)
    {
        
        // A new call replaces any pending continuation.
        if (callback != null)
            interstitialCallback = callback;
        else
            interstitialCallback = null;

        // Shows the default placement, and the result goes to HandleShowResult.
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(options);
        }
        else
        {
            // When no ad is ready, the continuation runs at once so the caller still proceeds.
            if (interstitialCallback != null)
            {
                interstitialCallback();
                interstitialCallback = null;
            }
        }

    }

    private void HandleRewardedShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Only a finished view pays; skipped and failed views give nothing.
                if (Instance.AdsType == 0)
                {
                    GameManager.Instance.AddCoin(5, () =>
                    {
                        StartCoroutine(HomeManager.Instance.ShowCoinFx());
                    });
                }

                break;
            case ShowResult.Skipped:

                break;
            case ShowResult.Failed:

                break;
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                
                break;
            case ShowResult.Skipped:
                
                break;
            case ShowResult.Failed:
                
                break;
        }

        // Every result, whether finished, skipped or failed, runs the continuation and clears it.
        if (interstitialCallback != null)
        {
            interstitialCallback();
            interstitialCallback = null;
        }
    }

}
