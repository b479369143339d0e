// Stand-in for the StartApp SDK: ad networks are not on this machine; showing an ad logs it.
using UnityEngine;

namespace StartApp {
    public static class StartAppWrapper {
        public static void init() { }
        public static void loadAd() { }
        public static void showAd() { Debug.Log("StartApp: interstitial"); }
    }
}
