using System;

namespace GoogleMobileAds.Api {
    /// <summary>
    /// This class represents a reward the user will receive after watching the video ad.
    /// </summary>
    public class Reward : EventArgs {
        /// <summary>
        /// Type of the reward.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Amount of the reward.
        /// </summary>
        public double Amount { get; set; }
    }
}
