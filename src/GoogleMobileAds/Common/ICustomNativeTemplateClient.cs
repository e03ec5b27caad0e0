using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform-side access to one loaded custom native template ad. Asset values are looked up by
    /// key, and the valid keys come from GetAvailableAssetNames.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template id for the ad.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets the requested custom template image for an ad in C#'s byte array format.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the available assets loaded with the native ad.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the string value of the given asset.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Indicates to the SDK that the publisher app has performed the clickable action for the asset
        /// value.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records the impression with the backend.
        /// </summary>
        void RecordImpression();
    }
}
