namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Gender associated with the <c>AdRequest</c> (by design this class does not use flags).
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// First member, so it is the default value.
        /// </summary>
        Unknown,

        Male,

        Female
    }
}
