using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance { get; set; }

    public string AdbuddizIdANDROID = "YOUR_ADBUDDIZ_ANDROID_PUBLISHER_KEY";
    public string AdbuddizIdIOS = "YOUR_ADBUDDIZ_IOS_PUBLISHER_KEY";
    public string AdMobBannerIdANDROID = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID";
    public string AdMobInterstitialIdANDROID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
    public string AdMobBannerIdIOS = "YOUR_ADMOB_IOS_BANNER_UNIT_ID";
    public string AdMobInterstitialIdIOS = "YOUR_ADMOB_IOS_INTERSTITIAL_UNIT_ID";
    public string UnityAdsIdANDROID = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    public string UnityAdsIdIOS = "YOUR_UNITY_ADS_IOS_GAME_ID";

    public bool showAds = true;

    public delegate void RewardedVideoDelegate();

    BannerView bannerView;
    InterstitialAd interstitial;

    private float delay = 2f;
    private float maxDelay = 2.0f;

    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            if (Application.isEditor)
            {
                showAds = false;
                enabled = false;
            }
        }
        else
            Destroy(this);
    }

    // Use this for initialization
    void Start()
    {
        showAds = true;
        enabled = true;

        AppLovin.InitializeSdk();

        AppLovin.SetUnityAdListener("Main Camera");
        AppLovin.PreloadInterstitial();

        AppLovin.LoadRewardedInterstitial();

        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();

        RequestAdMobBanner();
        RequestAdmobInter();

        AdBuddizBinding.SetAndroidPublisherKey(AdbuddizIdANDROID);
        AdBuddizBinding.SetIOSPublisherKey(AdbuddizIdIOS);
        AdBuddizManager.didHideAd += DidHideAd;
        AdBuddizBinding.RewardedVideo.Fetch();
        AdBuddizBinding.CacheAds();

#if UNITY_IOS
        string unityAdsId = UnityAdsIdIOS;
#else
        string unityAdsId = UnityAdsIdANDROID;
#endif
        Advertisement.Initialize(unityAdsId, false);
    }

    bool admobInterShown = false;
    bool unityadsInterShown = false;
    bool adbuddizInterShown = false;
    bool applovingInterShown = false;
    bool startappShown = false;

    [HideInInspector]
    public bool exitAds = false;

    public void ShowInterstitial()
    {
        if (showAds == false) return;

        if (delay < maxDelay) return;
        delay = 0;

        if (!applovingInterShown)
        {
            applovingInterShown = true;
            if (AppLovin.HasPreloadedInterstitial())
            {
                AppLovin.ShowInterstitial();
                return;
            }
        }

        if (!unityadsInterShown)
        {
            unityadsInterShown = true;
            if (Advertisement.IsReady(null))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = UnityAdsComplete;
                Advertisement.Show(null, options);
                return;
            }
        }

        if (!admobInterShown)
        {
            admobInterShown = true;
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                RequestAdmobInter();
                return;
            }
            RequestAdmobInter();
        }

        if (!startappShown)
        {
            startappShown = true;
            StartApp.StartAppWrapper.showAd();
            StartApp.StartAppWrapper.loadAd();
            return;
        }

        if (!adbuddizInterShown)
        {
            adbuddizInterShown = true;
            if (AdBuddizBinding.IsReadyToShowAd())
            {
                AdBuddizBinding.ShowAd();
            }
        }

        admobInterShown = false;
        unityadsInterShown = false;
        adbuddizInterShown = false;
        applovingInterShown = false;
        startappShown = false;
    }

    public void ShowRewardedVideo(RewardedVideoDelegate complete)
    {
        rewarededVideoComplete = complete;

        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
        else if (Advertisement.IsReady(null))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = UnityAdsRewardedComplete;
            Advertisement.Show("rewardedVideoZone", options);
        }
        else if (AdBuddizBinding.RewardedVideo.IsReadyToShow())
        {
            AdBuddizBinding.RewardedVideo.Show();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!showAds) return;

        delay += Time.deltaTime;
    }

    private void RequestAdMobBanner()
    {
#if UNITY_IOS
        string adUnitId = AdMobBannerIdIOS;
#else
        string adUnitId = AdMobBannerIdANDROID;
#endif
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(createAdRequest());
    }

    private void RequestAdmobInter()
    {
#if UNITY_IOS
        string adUnitId = AdMobInterstitialIdIOS;
#else
        string adUnitId = AdMobInterstitialIdANDROID;
#endif
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(createAdRequest());
    }

    AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    void OnEnable()
    {
        AdBuddizManager.didHideAd += DidHideAd;
        AdBuddizRewardedVideoManager.didComplete += DidComplete;
        AdBuddizRewardedVideoManager.didFetch += DidFetch;
        AdBuddizRewardedVideoManager.didFail += DidFail;
        AdBuddizRewardedVideoManager.didNotComplete += DidNotComplete;
    }

    void OnDisable()
    {
        AdBuddizManager.didHideAd -= DidHideAd;
        AdBuddizRewardedVideoManager.didComplete -= DidComplete;
        AdBuddizRewardedVideoManager.didFetch -= DidFetch;
        AdBuddizRewardedVideoManager.didFail -= DidFail;
        AdBuddizRewardedVideoManager.didNotComplete -= DidNotComplete;
    }

    void onAdStartedEvent()
    {
        Debug.Log("onAdStartedEvent");
    }

    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("DISPLAYEDINTER"))
        {
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            AppLovin.PreloadInterstitial();
        }
        else if (ev.Contains("LOADEDINTER") || ev.Equals("LOADINTERFAILED"))
        {
        }
        else if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            DidComplete();
        }
        else if (ev.Contains("LOADEDREWARDED") || ev.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Rewarded video was closed.  Preload the next rewarded video.
            AppLovin.LoadRewardedInterstitial();
        }
    }

    void onAdEndedEvent()
    {
        Debug.Log("onAdEndedEvent");

        if (exitAds)
        {
            Application.Quit();
        }
    }

    void onAdViewedEvent(double watched, double length)
    {
        Debug.Log("onAdViewedEvent. watched: " + watched + ", length: " + length);
    }

    void onCachedAdAvailableEvent()
    {
        Debug.Log("onCachedAdAvailableEvent");
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }

    void DidHideAd()
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }

    void DidFetch()
    {
    }

    void DidFail(string adBuddizRewardedVideo)
    {
        rewarededVideoComplete = null;
    }

    void DidNotComplete()
    {
        rewarededVideoComplete = null;
    }

    RewardedVideoDelegate rewarededVideoComplete;

    void DidComplete()
    {
        if (rewarededVideoComplete != null)
        {
            RewardedVideoDelegate del = rewarededVideoComplete;
            rewarededVideoComplete = null;
            del();
        }
    }

    void UnityAdsRewardedComplete(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            DidComplete();
        }
    }

    void UnityAdsComplete(ShowResult result)
    {
        if (exitAds)
        {
            Application.Quit();
        }
    }
}
