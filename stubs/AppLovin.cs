// Stand-in for the AppLovin SDK: ad networks are not on this machine and there is no network, so a preload fills
// at once. Its events go to the listener object's onAppLovinEventReceived through SendMessage, as the SDK does.
using UnityEngine;

public static class AppLovin {
    static string listener;
    static bool interstitial, rewarded;

    public static void InitializeSdk() { }
    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }
    public static void PreloadInterstitial() { interstitial = true; }
    public static void LoadRewardedInterstitial() { rewarded = true; }
    public static bool HasPreloadedInterstitial() { return interstitial; }
    public static bool IsIncentInterstitialReady() { return rewarded; }

    public static void ShowInterstitial() {
        if (!interstitial) return;
        interstitial = false;
        Debug.Log("AppLovin: interstitial");
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void ShowRewardedInterstitial() {
        if (!rewarded) return;
        rewarded = false;
        Debug.Log("AppLovin: rewarded video");
        Send("REWARDAPPROVEDINFO");
        Send("HIDDENREWARDED");
    }

    static void Send(string ev) {
        GameObject target = GameObject.Find(listener);
        if (target) target.SendMessage("onAppLovinEventReceived", ev);
    }
}
