// Stand-in for the Google Mobile Ads plug-in's client factory, which MobileAds finds by name in
// Assembly-CSharp. Its client keeps the app id; no ad service is reached.
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds
{
    public class GoogleMobileAdsClientFactory
    {
        public static IMobileAdsClient MobileAdsInstance () => new MobileAdsClient ();

        class MobileAdsClient : IMobileAdsClient
        {
            public string AppId { get; private set; }

            public void Initialize (string appId)
            {
                AppId = appId;
                Debug.Log ("ads initialized: " + appId);
            }
        }
    }
}
