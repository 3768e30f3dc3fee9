// Stand-in for the Google Mobile Ads SDK (AdMob): banners and rewarded ads that load at once and never reach a network.
#pragma warning disable CS0067 // the game subscribes to failure and navigation events that never happen here
using System;

namespace GoogleMobileAds.Common
{
    static class AdsLog
    {
        public static void Print(string message) => Console.WriteLine("[Ads] " + message);
    }
}

namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, int x, int y) { }

        // Loads at once and reports it; a loaded banner is on screen, as the real one is.
        public void LoadAd(AdRequest request)
        {
            AdsLog.Print("banner loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show() { }

        public void Destroy() { }
    }

    public class RewardedAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        bool loaded;

        public RewardedAd(string adUnitId) { }

        // Loaded at once. The game subscribes its handlers only after LoadAd, so they miss this event.
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        // The whole view happens at once: opening, reward earned, closed. The ad is used up.
        public void Show()
        {
            if (!loaded)
            {
                OnAdFailedToShow?.Invoke(this, new AdErrorEventArgs { Message = "Ad not loaded" });
                return;
            }
            loaded = false;
            AdsLog.Print("rewarded ad shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnUserEarnedReward?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
