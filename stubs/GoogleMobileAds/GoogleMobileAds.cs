// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service these machines lack:
// a load succeeds while the network is reachable and fails when not; showing a loaded reward
// video reports the reward.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        bool loaded, shown, destroyed;

        public BannerView(string adUnitId)
        {
        }

        public bool visible { get { return loaded && shown && !destroyed; } }

        public void LoadAd() { loaded = Application.internetReachability != NetworkReachability.NotReachable; }
        public void Show() { shown = true; }
        public void Destroy() { destroyed = true; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler OnAdLoaded, OnAdFailedToLoad, OnAdRewarded;
        bool loaded;

        public bool IsLoaded() { return loaded; }

        public void LoadAd(string adUnitId)
        {
            loaded = Application.internetReachability != NetworkReachability.NotReachable;
            EventHandler done = loaded ? OnAdLoaded : OnAdFailedToLoad;
            if (done != null) done(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Google Mobile Ads: reward video watched");
            if (OnAdRewarded != null) OnAdRewarded(this, EventArgs.Empty);
        }
    }
}
