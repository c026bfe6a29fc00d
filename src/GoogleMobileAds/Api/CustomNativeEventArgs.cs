using System;

namespace GoogleMobileAds.Api {
    /// <summary>
    /// Custom native event args.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs {
        /// <summary>
        /// Null unless the raiser assigns the ad.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
