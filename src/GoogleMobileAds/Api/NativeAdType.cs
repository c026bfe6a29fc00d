namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Native ad types (by design this class does not use flags).
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Only member, so it is also the default.
        /// </summary>
        CustomTemplate
    }
}
