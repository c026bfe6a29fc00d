namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Position for the BannerView on the screen (by design this class does not use flags).
    /// </summary>
    public enum AdPosition
    {
        Top,

        /// <summary>
        /// SingletonGlobal places its banner here.
        /// </summary>
        Bottom,

        TopLeft,

        TopRight,

        BottomLeft,

        BottomRight,

        Center
    }
}
