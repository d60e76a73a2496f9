// Plain stand-in for the Google Mobile Ads plug-in's Reward: what a watched reward video grants.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }
}
