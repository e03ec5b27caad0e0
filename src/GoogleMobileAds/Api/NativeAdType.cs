namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The type of native ad that has been requested.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom native template ad.
        /// </summary>
        CustomTemplate
    }
}
