// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): ad networks are not on this machine and there is
// no network; once initialized, an ad is always cached, as the SDK caches the next one itself.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }
        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions options) {
            Debug.Log("Unity Ads: " + (placementId ?? "interstitial"));
            // Always Finished; the SDK may report Skipped too.
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
