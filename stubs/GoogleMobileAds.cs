// Stand-in for the Google Mobile Ads (AdMob) SDK: ad networks are not on this machine and there is no network,
// so a load fills at once. Only the members AdsManager calls.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        public class Builder {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public enum AdSize { Banner }

    public enum AdPosition { Bottom }

    public class BannerView {
        readonly AdSize size;
        readonly AdPosition position;

        /// <summary>
        /// The ad unit id is ignored; the SDK loads ads for that unit.
        /// </summary>
        public BannerView(string adUnitId, AdSize size, AdPosition position) {
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request) { Debug.Log("AdMob: banner " + size + " at " + position); }
    }

    public class InterstitialAd {
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show() {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: interstitial");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
