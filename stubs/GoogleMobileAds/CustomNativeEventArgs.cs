// Plain stand-in for the Google Mobile Ads plug-in's CustomNativeEventArgs: named by src's IAdLoaderClient only.
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
