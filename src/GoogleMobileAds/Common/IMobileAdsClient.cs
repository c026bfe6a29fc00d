namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using UnityEngine;

    /// <summary>
    /// Implemented per platform; takes the app identifier, not an ad unit.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initialize the Google Mobile Ads SDK.
        /// </summary>
        void Initialize(string appId);
    }
}
