namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies ad's possible position on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top of the screen in center
        /// </summary>
        Top = 0,

        /// <summary>
        /// Bottom of the screen in center
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Top of the screen left side
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Top of the screen right side
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Bottom of the screen left side
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Bottom of the screen right side
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// middle of the screen
        /// </summary>
        Center = 6
    }
}
