// Stand-in for the AdBuddiz SDK (AdBuddizBinding, AdBuddizManager, AdBuddizRewardedVideoManager): ad networks are
// not on this machine and there is no network, so caching and fetching fill at once; its events fire as the SDK's do.
using System;
using UnityEngine;

public static class AdBuddizBinding {
    static bool cached;

    public static void SetAndroidPublisherKey(string key) { }
    public static void SetIOSPublisherKey(string key) { }
    public static void CacheAds() { cached = true; }
    public static bool IsReadyToShowAd() { return cached; }

    public static void ShowAd() {
        Debug.Log("AdBuddiz: interstitial");
        AdBuddizManager.Hide();
    }

    public static class RewardedVideo {
        static bool fetched;

        public static void Fetch() {
            fetched = true;
            AdBuddizRewardedVideoManager.didFetch?.Invoke();
        }

        public static bool IsReadyToShow() { return fetched; }

        public static void Show() {
            if (!fetched) return;
            fetched = false;
            Debug.Log("AdBuddiz: rewarded video");
            AdBuddizRewardedVideoManager.didComplete?.Invoke();
        }
    }
}

public static class AdBuddizManager {
    public static event Action didHideAd;
    internal static void Hide() { didHideAd?.Invoke(); }
}

public static class AdBuddizRewardedVideoManager {
    public static Action didComplete;
    public static Action didFetch;
    public static Action<string> didFail;
    public static Action didNotComplete;
}
