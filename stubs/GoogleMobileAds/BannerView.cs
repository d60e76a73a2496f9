// Plain stand-in for the Google Mobile Ads plug-in's BannerView: loads at once; a banner shows nothing here.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly AdSize mSize;
        private readonly AdPosition mPosition;

        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            mSize = size;
            mPosition = position;
        }

        public void LoadAd(AdRequest request)
        {
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            // There is no screen to draw a banner on: showing one has no effect and raises no event.
        }
    }
}
