// Plain stand-in for the Google Mobile Ads plug-in's InterstitialAd: a request loads at once; showing closes at
// once; a destroyed ad is done with (one ad object serves until it is destroyed).
#pragma warning disable 0067 // OnAdFailedToLoad: a local ad never fails
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool mIsLoaded;
        private bool mIsDestroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            // The unit id names the ad on the ads service; there is no service to ask here.
        }

        /// <summary>
        /// Loads at once and raises OnAdLoaded; a destroyed ad loads nothing and raises nothing.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (mIsDestroyed)
                return;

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
        /// Frees the ad: it is not loaded and cannot load again, so the next ad needs a new InterstitialAd.
        /// </summary>
        public void Destroy()
        {
            mIsLoaded = false;
            mIsDestroyed = true;
        }
    }
}
