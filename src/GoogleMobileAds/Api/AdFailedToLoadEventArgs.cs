using System;

namespace GoogleMobileAds.Api {
    /// <summary>
    /// Event args for an ad that failed to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs {
        /// <summary>
        /// Null unless set when the event is raised.
        /// </summary>
        public string Message { get; set; }
    }
}
