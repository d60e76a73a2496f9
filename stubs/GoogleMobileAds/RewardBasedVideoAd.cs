// Plain stand-in for the Google Mobile Ads plug-in's RewardBasedVideoAd: a request loads at once; showing
// opens, starts, rewards and closes at once.
#pragma warning disable 0067 // OnAdFailedToLoad and OnAdLeavingApplication: a local ad never fails nor leaves the app
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private const string REWARD_TYPE = "reward";
        private const double REWARD_AMOUNT = 1;

        private static RewardBasedVideoAd sInstance = new RewardBasedVideoAd();

        private bool mIsLoaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        static RewardBasedVideoAd()
        {
            // A reset starts the program over: a new instance with no subscribers and nothing loaded.
            EngineHost.ResetDone += () => sInstance = new RewardBasedVideoAd();
        }

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return sInstance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            mIsLoaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return mIsLoaded;
        }

        /// <summary>
        /// A loaded video plays through at once and is used up. Without a loaded video nothing happens.
        /// </summary>
        public void Show()
        {
            if (!mIsLoaded)
                return;

            mIsLoaded = false;
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null)
                OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = REWARD_TYPE, Amount = REWARD_AMOUNT });
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
