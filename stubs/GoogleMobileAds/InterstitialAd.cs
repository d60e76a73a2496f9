// Plain stand-in for the Google Mobile Ads plug-in's InterstitialAd: a request loads at once; showing closes at once.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string mAdUnitId;
        private bool mIsLoaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            mAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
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
        /// A loaded ad is used up by showing it: it closes at once. Without a loaded ad nothing happens.
        /// </summary>
        public void Show()
        {
            if (!mIsLoaded)
                return;

            mIsLoaded = false;
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Drops the loaded ad; a later LoadAd loads a new one.
        /// </summary>
        public void Destroy()
        {
            mIsLoaded = false;
        }
    }
}
