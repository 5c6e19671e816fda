/*
 * Keeps one persistent ad manager alive across scenes and drives AdMob banners and interstitials
 * plus Unity Ads videos through it. Start checks connectivity and, when online, InitializeAds
 * starts both SDKs and requests a bottom banner, a hidden medium-rectangle banner and an
 * interstitial. Banners become showable only after their load handlers set the loaded flags. Every
 * AdMob request, show, hide and destroy method returns early when the PlayerPrefs key "remove_ads"
 * is nonzero, and most SDK calls sit in try blocks whose exceptions are discarded, so a failed
 * call simply does nothing.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class TorreLia : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject in Awake, so
    /// other scripts reach the ad manager through this field after scene loads.
    /// </summary>
    public static TorreLia Instance;
    public string admob_AppID;//For Real Admob
    public string admob_InterID;// Real Admob
    public string admob_BannerID;// Real Admob
    public string admob_LargeBannerID;// Real Admob
    public string unityID;// Unity Ads ID
    private bool isInternetAvailable;//Ads
    /// <summary>
    /// Becomes true only when InitializeAds gets through every step without throwing;
    /// CheckInitialization reads it to decide whether to retry.
    /// </summary>
    private bool isAdsInitialized;//Ads
    /// <summary>
    /// Both loaded flags are set only by the load handlers, and the show and hide methods do
    /// nothing while they are false.
    /// </summary>
    private bool smallBannerLoaded = false;
    private bool largeBannerLoaded = false;
    public BannerView smallBannerView;
    public BannerView largeBannerView;
    public InterstitialAd interstitial;
    /// <summary>
    /// Passed to Advertisement.Initialize as its test-mode argument.
    /// </summary>
    public bool unityTestAds;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        smallBannerLoaded = false;
        largeBannerLoaded = false;
        // ShowSmallBannerLater is scheduled even when offline, because ShowSmallAdmobBanner checks
        // the connection and initialization again.
        Invoke("ShowSmallBannerLater", 2f);
          // When offline, initialization is left for later: the next show call that passes the
          // connectivity check reaches CheckInitialization, which starts it.
          if(IsInternetConnection())
        {
            InitializeAds();
        }
          else
        {
            isAdsInitialized = false;
        }
    }

    /// <summary>
    /// Returns true only if an earlier initialization succeeded. Otherwise it runs InitializeAds
    /// and still returns false, so the caller skips this time even when that attempt works; for
    /// example, the first ShowInterstitial after coming online only initializes, and the second can
    /// show.
    /// </summary>
    public bool CheckInitialization()
    {

        if (isAdsInitialized == true)
        {
            return isAdsInitialized;
        }
        else
        {
            // A retry re-runs the whole sequence, so existing banner views are destroyed and
            // recreated and a new interstitial is requested.
            InitializeAds();
            return false;
        }

    }

    void ShowSmallBannerLater()
    {
        ShowSmallAdmobBanner();
    }

    /// <summary>
    /// Reads only the network type reported by the device, so being on Wi-Fi or mobile data counts
    /// as connected without any request being made.
    /// </summary>
    public bool IsInternetConnection()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            isInternetAvailable = true;
            return isInternetAvailable;
        }
        else
        {
            isInternetAvailable = false;
            return isInternetAvailable;
        }
    }

    /// <summary>
    /// Unity Ads starts first, then AdMob, then the three requests; if any step throws,
    /// isAdsInitialized stays false and the next CheckInitialization repeats everything.
    /// </summary>
    public void InitializeAds()
    {
        try
        {
            InitUnityAds();
            MobileAds.Initialize(admob_AppID);
                RequestBanner();
                RequestLargeBanner();
                RequestInterstitial();
            isAdsInitialized = true;
        }
        catch (Exception ex)
        {

        }
      
    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }


    // Banner
    void RequestBanner()
    {

        // PlayerPrefs.GetInt returns 0 for a missing key, so ads stay enabled until some code
        // stores a nonzero "remove_ads".
        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            try
            {

                // Destroying the previous view first means a repeated initialization leaves only
                // one small banner; after this step the null check below always passes.
                if (smallBannerView != null)
                {
                    smallBannerView.Destroy();
                    smallBannerView = null;
                }

                if (smallBannerView == null)
                {

                    smallBannerView = new BannerView(admob_BannerID, AdSize.Banner, AdPosition.Bottom);
                    // The handler is attached before LoadAd so the loaded event that enables
                    // showing is not missed.
                    smallBannerView.OnAdLoaded += HandleAdLoaded;
                    // Load a banner ad.
                    smallBannerView.LoadAd(CreateAdRequest());
                }

            }
            catch (Exception ex)
            {
            }


        }
    }

    void RequestLargeBanner()
    {

        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            try
            {

                if (largeBannerView != null)
                {
                    largeBannerView.Destroy();
                    largeBannerView = null;
                }

                if (largeBannerView == null)
                {
                    // Create a 300x250 banner view at the bottom of the screen.
                    largeBannerView = new BannerView(admob_LargeBannerID, AdSize.MediumRectangle, AdPosition.BottomLeft);


                    largeBannerView.OnAdLoaded += HandleLargeBannerAdLoaded;

                    // Load a banner ad.
                    largeBannerView.LoadAd(CreateAdRequest());
                    // Hiding straight after LoadAd, and again in HandleLargeBannerAdLoaded on its
                    // first load, keeps the medium rectangle off screen until ShowLargeAdmobBanner
                    // is called.
                    largeBannerView.Hide();
                }

            }
            catch (Exception ex)
            {
            }


        }
    }

    public void ShowSmallAdmobBanner()
    {

        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            if (IsInternetConnection() == true)
            {
                // The banner shows only when online, initialized and loaded; if any of these is
                // missing the call is skipped rather than queued.
                if (CheckInitialization() == true)
                {



                    try
                    {
                        if (smallBannerLoaded == true)
                        {
                            smallBannerView.Show();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

        }


    }
    public void HideSmallAdmobBanner()
    {
        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            try
            {
                // The loaded flag is checked before initialization, so a hide call on a banner
                // that never loaded does not start initialization.
                if (smallBannerLoaded == true)
                {
                    if (CheckInitialization() == true)
                    {

                        smallBannerView.Hide();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

    }



    public void ShowLargeAdmobBanner()
    {

        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            if (IsInternetConnection() == true)
            {
                if (CheckInitialization() == true)
                {



                    try
                    {
                        if (largeBannerLoaded == true)
                        {
                            largeBannerView.Show();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

        }


    }
    public void HideLargeAdmobBanner()
    {
        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            try
            {
                if (largeBannerLoaded == true)
                {
                    if (CheckInitialization() == true)
                    {

                        largeBannerView.Hide();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

    }

    public void DestroySmallBanner() {

        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {
            try
            {
                // When initialization has not succeeded yet, nothing is destroyed and
                // CheckInitialization starts initialization instead.
                if (CheckInitialization() == true)
                {
                    smallBannerView.Destroy();
                }
                
            }
            catch (Exception ex)
            {
            }
        }
    }

    public void DestroyLargeBanner()
    {

        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {
            try
            {
                if (CheckInitialization() == true)
                {
                    largeBannerView.Destroy();
                }

            }
            catch (Exception ex)
            {
            }
        }
    }

    // Interstitial Ads
    void RequestInterstitial()
    {
        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            try
            {

                // Each request builds a new InterstitialAd and replaces the field, so the show
                // methods always test the most recent request.
                interstitial = new InterstitialAd(admob_InterID);
                // Load the interstitial with the request.
                interstitial.LoadAd(CreateAdRequest());
            }
            catch (Exception ex)
            {
            }

        }
    }
    public void ShowInterstitial()
    {

        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            if (IsInternetConnection() == true)
            {
                if (CheckInitialization() == true)
                {


                    try
                    {

                        if (interstitial.IsLoaded())
                        {
                            interstitial.Show();
                            // The next interstitial is requested right after showing so a later
                            // call can find one already loaded.
                            RequestInterstitial();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

        }
    }

    public void ShowInterstitialCash()
    {

        if (PlayerPrefs.GetInt("remove_ads") == 0)
        {

            if (IsInternetConnection() == true)
            {
                if (CheckInitialization() == true)
                {


                    try
                    {

                        if (interstitial.IsLoaded())
                        {
                            // The reward of 10 Gems and 10 Lifes is added before Show and does not
                            // wait for any ad callback; for example Gems 5 becomes 15 as soon as a
                            // loaded interstitial is found.
                            PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + 10);
                            PlayerPrefs.SetInt("Lifes", PlayerPrefs.GetInt("Lifes") + 10);
                            interstitial.Show();
                            RequestInterstitial();

                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

        }
    }



 


    // Handlers
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        // The small banner can only be shown or hidden once this flag is set, so the delayed show
        // in ShowSmallBannerLater does nothing if the banner has not loaded within two seconds.
        smallBannerLoaded = true;


    }

    public void HandleLargeBannerAdLoaded(object sender, EventArgs args)
    {

        // Only the first load hides the banner; later loads leave its visibility to the show and
        // hide methods.
        if (largeBannerLoaded == false)
        {
            largeBannerView.Hide();
        }

        largeBannerLoaded = true;


    }

    public void InitUnityAds()
    {
        // Called only from inside InitializeAds, so a failure here stops the AdMob setup that
        // follows and leaves initialization to be retried.
        Advertisement.Initialize(unityID, unityTestAds);
    }

    public void ShowUnityVideo()
    {

        try
        {
            // Shows nothing when no video is ready; unlike UnityAdmob there is no fallback, and
            // neither the "remove_ads" key nor connectivity is checked here.
            if (Advertisement.IsReady())
            {

                Advertisement.Show();

            }

        }
        catch (Exception ex)
        {
        }
    }



    /// <summary>
    /// Prefers a Unity video and falls back to the AdMob interstitial; the fallback goes through
    /// ShowInterstitial, which repeats the "remove_ads", connectivity and initialization checks.
    /// </summary>
    public void UnityAdmob()
    {

        try
        {
            if (Advertisement.IsReady())
            {

                Advertisement.Show();

            }
            else
            {

                if (interstitial.IsLoaded())
                {
                    ShowInterstitial();
                }

            }

        }
        catch (Exception ex)
        {
        }

    }

    /// <summary>
    /// The reverse priority of UnityAdmob: an AdMob interstitial is tried first and a Unity video
    /// is used only when none is loaded, and both paths run only when online and initialized.
    /// </summary>
    public void AdmobUnity()
    {

        if (IsInternetConnection() == true)
        {
            if (CheckInitialization() == true)
            {

                // The null test covers the case where "remove_ads" is set and RequestInterstitial
                // never created an interstitial, which sends the call to the Unity video path.
                if (interstitial != null && interstitial.IsLoaded())
                {
                    ShowInterstitial();
                }
                else
                {

                    // admob not cached load unity
                    ShowUnityVideo();

                }


            }
        }

    }

}
