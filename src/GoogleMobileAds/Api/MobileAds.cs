using GoogleMobileAds.Common;
using System.Reflection;

namespace GoogleMobileAds.Api {
    /// <summary>
    /// Entry point for all AdMob APIs.
    /// </summary>
    public class MobileAds {
        private static readonly IMobileAdsClient client = GetMobileAdsClient();

        /// <summary>
        /// Initialize the Google Mobile Ads SDK along with any mediation networks.
        /// </summary>
        /// <param name="appId">This value corresponds to the<c>APPLICATION_ID_META_DATA_NAME</c>
        /// value in the Android manifest and <c>GADApplicationIdentifier</c> value in the iOS
        /// plist.</param>
        public static void Initialize(string appId)
        {
            client.Initialize(appId);
        }

        private static IMobileAdsClient GetMobileAdsClient() {
#if UNITY_EDITOR
            System.Type clientFactory =
                    System.Type.GetType("GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharpEditor");
#else
            System.Type clientFactory =
                System.Type.GetType("GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharp");
#endif
            MethodInfo GetInstanceMethod = clientFactory.GetMethod("MobileAdsInstance",
                    BindingFlags.Static | BindingFlags.Public);
            return (IMobileAdsClient)GetInstanceMethod.Invoke(null, null);
        }
    }
}
