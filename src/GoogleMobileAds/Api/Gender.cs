namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies an advertiser-provided value of gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female
        /// </summary>
        Female = 2
    }
}
