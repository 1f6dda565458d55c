// Stand-in for Google's mobile ads SDK (GoogleMobileAds.Api). No ad network: LoadAd makes the video ready and raises
// OnAdLoaded; Show of a ready video plays it as a viewer who watches to the end (OnAdOpening, OnAdStarted,
// OnAdRewarded, OnAdClosed).
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause) { }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; } = "reward";
        public double Amount { get; set; } = 1;
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        /// <summary>How many videos were played to the end.</summary>
        public int Shown { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!loaded)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No video loaded" });
                return;
            }
            loaded = false;
            Shown++;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        internal static void Reset() => instance = null;
    }
}
