namespace GoogleMobileAds.Common
{
    // Represents a client capable of talking to native code.
    public interface IMobileAdsClient
    {
        // Initalizes the Google Mobile Ads SDK.
        void Initialize(string appId);

        // For configuration before MobileAds is initialized.
        void SetApplicationVolume(float volume);
        void SetApplicationMuted(bool muted);
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
