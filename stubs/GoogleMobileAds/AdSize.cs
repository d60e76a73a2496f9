// Plain stand-in for the Google Mobile Ads plug-in's AdSize: the banner sizes the code names.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }
}
