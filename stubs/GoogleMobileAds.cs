// Stand-in for the Google Mobile Ads (AdMob) plug-in. There is no ad network here: a rewarded video
// loads when hasFill is true (a test may set it false), and showing it prints and rewards.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class RewardBasedVideoAd
    {
        public static bool hasFill;
        public static RewardBasedVideoAd Instance { get; private set; }
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        static RewardBasedVideoAd() => Reset();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = hasFill;
            if (!loaded) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            UnityEngine.Debug.Log("AdMob: rewarded video");
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        }

        internal static void Reset()
        {
            hasFill = true;
            Instance = new RewardBasedVideoAd();
        }
    }
}
