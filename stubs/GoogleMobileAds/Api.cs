// Stand-in for the Google Mobile Ads plug-in's API, with the members that the game uses. No ad
// service is reached: the banner and the rewarded video say what a player would see through
// Debug.Log.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build () => new AdRequest ();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize ();
    }

    public class CustomNativeTemplateAd
    {
    }

    public class BannerView
    {
        readonly string unit;
        bool loaded, shown;

        public BannerView (string adUnitId, AdSize adSize, AdPosition position)
        {
            unit = adUnitId;
        }

        public void LoadAd (AdRequest request) => loaded = true;

        public void Show ()
        {
            if (loaded && !shown)
            {
                shown = true;
                Debug.Log ("banner shown: " + unit);
            }
        }

        public void Hide ()
        {
            if (shown)
            {
                shown = false;
                Debug.Log ("banner hidden: " + unit);
            }
        }
    }

    // Loads for any non-empty unit; Show plays the video to the end.
    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd ();

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd (AdRequest request, string adUnitId)
        {
            loaded = !string.IsNullOrEmpty (adUnitId);
            if (!loaded)
            {
                OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "No ad unit" });
            }
        }

        public bool IsLoaded () => loaded;

        public void Show ()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log ("video rewarded");
            OnAdRewarded?.Invoke (this, new Reward { Type = "continue", Amount = 1 });
            Debug.Log ("video closed");
            OnAdClosed?.Invoke (this, EventArgs.Empty);
        }
    }
}
