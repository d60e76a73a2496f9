// Plain stand-in for the Google Mobile Ads plug-in's AdFailedToLoadEventArgs: why an ad did not load.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
