// Plain stand-in for the AdMob network (GoogleMobileAds.Api): only the members the scripts call.
// An ad loads at once when MobileAds was initialized and its ad unit id is not empty; a banner
// shown or hidden and an interstitial shown are each one line of Debug.Log.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        internal static bool initialized;

        public static void Initialize(string appId)
        {
            initialized = true;
            Debug.Log("AdMob initialized with " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public readonly int width, height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum AdPosition
    {
        Bottom,
        BottomLeft
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        bool loaded, destroyed;
        public bool visible { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
        }

        public void LoadAd(AdRequest request)
        {
            if (MobileAds.initialized && !string.IsNullOrEmpty(adUnitId) && !destroyed)
            {
                loaded = true;
                // As AdMob does, a banner shows once it has loaded.
                Show();
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Show() => SetVisible(true);

        public void Hide() => SetVisible(false);

        public void Destroy()
        {
            SetVisible(false);
            destroyed = true;
        }

        void SetVisible(bool show)
        {
            visible = show && loaded && !destroyed;
            Debug.Log($"AdMob banner {adUnitId} ({size.width}x{size.height}) {(visible ? "shown" : "hidden")}");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = MobileAds.initialized && !string.IsNullOrEmpty(adUnitId);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Debug.Log("AdMob interstitial " + adUnitId + " shown");
            }
        }
    }
}
