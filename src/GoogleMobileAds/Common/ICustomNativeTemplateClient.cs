/*
 * Contract for reading a loaded custom native ad by asset key, as text or image bytes, and for
 * reporting clicks and impressions back to it.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Interface for Custom Native Templates.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
