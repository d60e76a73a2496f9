// Plain stand-in for the Google Mobile Ads plug-in's AdRequest: the request an ad loads with.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private readonly List<string> mTestDevices;

        private AdRequest(List<string> testDevices)
        {
            mTestDevices = testDevices;
        }

        public class Builder
        {
            private readonly List<string> mTestDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                mTestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(mTestDevices));
            }
        }
    }
}
