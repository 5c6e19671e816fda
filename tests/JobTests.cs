/*
 * Each test starts from Engine.Reset in the constructor, so the scene, pending invokes, clock,
 * PlayerPrefs, log and network flags are cleared before it builds anything. Scripts get their
 * fields after AddComponent and then a frame, usually Engine.Frame(0), so Start runs without
 * moving the clock; later frames move Engine.time to bring Invoke calls due. Most checks count
 * lines in Debug.logged, which the stubs fill, or read PlayerPrefs and the banner stubs' visible
 * flag. Countdown checks write their stamps from the real clock, so they wait for the first half
 * of a second before writing.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-ins' state is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job the scripts do, then the rules the jobs rest on; each builds the scene the
/// way the game joins the scripts and runs its frames through Engine.Frame.
/// </summary>
public class JobTests
{
    /// <summary>
    /// One clip is shared by every button built here, so Logged("Played clip Click") counts clicks
    /// from all of them.
    /// </summary>
    readonly AudioClip click = new AudioClip { name = "Click" };

    public JobTests()
    {
        // xUnit makes a new instance for each test, so this runs before every test; without it,
        // one test's PlayerPrefs or initialized flags would carry into the next.
        Engine.Reset();
    }

    /// <summary>
    /// The ids are non-empty by default; a test passes "" to leave one network unloaded, since the
    /// AdMob stub loads nothing for an empty unit id and the Unity Ads stub stays uninitialized for
    /// an empty game id. Frame(0) sends Start without advancing time, so any Invoke it schedules is
    /// still pending.
    /// </summary>
    static TorreLia StartAds(string unityID = "unity-game", string interID = "inter")
    {
        TorreLia ads = new GameObject("Ads").AddComponent<TorreLia>();
        ads.admob_AppID = "app";
        ads.admob_BannerID = "small";
        ads.admob_LargeBannerID = "large";
        ads.admob_InterID = interID;
        ads.unityID = unityID;
        Engine.Frame(0);
        return ads;
    }

    /// <summary>
    /// Matches by Contains, not equality, so "Unity Ads video" counts every Unity video shown
    /// whatever its placement.
    /// </summary>
    static int Logged(string text) => Debug.logged.Count(line => line.Contains(text));

    static GameObject MakeObject(string name, bool active)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        return gameObject;
    }

    // Wires a credit button's fields as the scene does; CreditStaticAd and CreditVideoAdd name them alike.
    T Credit<T>() where T : MonoBehaviour, new()
    {
        // dynamic lets one helper set the same-named fields on either type; a missing field fails
        // only at run time.
        dynamic button = new GameObject(typeof(T).Name).AddComponent<T>();
        button.Click = click;
        // The button starts in the free state: spinner shown, Timer hidden.
        button.spin = MakeObject("spin", true);
        button.Timer = MakeObject("Timer", false);
        button.RTime = new GameObject("RTime").AddComponent<Text>();
        return button;
    }

    // Writes a stamp some seconds in the past as the scripts do, early in a second so the frame
    // that reads it falls in the same second.
    static void Stamp(string key, int secondsAgo)
    {
        // Polls every 10 ms until the clock is at or below .500 of its second.
        while (DateTime.Now.Millisecond > 500)
        {
            Thread.Sleep(10);
        }
        // Convert.ToString uses the culture's general date format, which drops milliseconds, so
        // the stamp is cut to its whole second.
        PlayerPrefs.SetString(key, Convert.ToString(DateTime.Now.AddSeconds(-secondsAgo)));
    }

    [Fact]
    public void AdsStartup_InitializesLoadsAndShowsTheSmallBannerAfterTwoSeconds()
    {
        TorreLia ads = StartAds();

        Assert.Same(ads, TorreLia.Instance);
        Assert.True(UnityEngine.Advertisements.Advertisement.IsReady());
        Assert.True(ads.interstitial.IsLoaded());
        Assert.False(ads.largeBannerView.visible);
        // Hidden here so the check below sees only the show that falls due two seconds after
        // start: Frame(1.9) leaves Engine.time at 1.9, still short, and the next Frame(0.1)
        // reaches 2.0.
        ads.HideSmallAdmobBanner();
        Engine.Frame(1.9f);
        Assert.False(ads.smallBannerView.visible);
        Engine.Frame(0.1f);
        Assert.True(ads.smallBannerView.visible);
        // LoadScene destroys every object not marked kept, so this passes only if the owner's
        // object was kept.
        SceneManager.LoadScene("menu");
        Assert.True(TorreLia.Instance != null);
    }

    [Fact]
    public void Banners_ShowHideAndDestroyOnRequest()
    {
        TorreLia ads = StartAds();

        ads.HideSmallAdmobBanner();
        Assert.False(ads.smallBannerView.visible);
        ads.ShowSmallAdmobBanner();
        Assert.True(ads.smallBannerView.visible);
        ads.ShowLargeAdmobBanner();
        Assert.True(ads.largeBannerView.visible);
        ads.HideLargeAdmobBanner();
        Assert.False(ads.largeBannerView.visible);
        // Once destroyed, Show leaves a banner hidden, because the stub's SetVisible requires it
        // not destroyed.
        ads.DestroySmallBanner();
        ads.ShowSmallAdmobBanner();
        Assert.False(ads.smallBannerView.visible);
        // Shown first so the final false comes from the destroy, not from an earlier hide.
        ads.ShowLargeAdmobBanner();
        ads.DestroyLargeBanner();
        ads.ShowLargeAdmobBanner();
        Assert.False(ads.largeBannerView.visible);
    }

    [Fact]
    public void InterstitialsAndVideos_ShowThroughTheirNetworks()
    {
        TorreLia ads = StartAds();

        ads.ShowInterstitial();
        Assert.Equal(1, Logged("interstitial inter shown"));
        // The stub clears loaded on Show, so this expects a fresh load right after the
        // interstitial shows.
        Assert.True(ads.interstitial.IsLoaded());
        ads.ShowUnityVideo();
        Assert.Equal(1, Logged("Unity Ads video"));
        // With both networks ready, each call uses its first network only: the video count goes 1
        // to 2 here, then AdmobUnity moves the interstitial count 1 to 2 and leaves the video
        // count at 2.
        ads.UnityAdmob();
        Assert.Equal(2, Logged("Unity Ads video"));
        ads.AdmobUnity();
        Assert.Equal(2, Logged("interstitial inter shown"));
        Assert.Equal(2, Logged("Unity Ads video"));
    }

    [Fact]
    public void ExitMenu_ShowsAnInterstitialThenThePanelAndQuits()
    {
        StartAds();
        GameQuit quit = new GameObject("Quit").AddComponent<GameQuit>();
        quit.Click = click;
        quit.ExitPannel = MakeObject("ExitPannel", false);

        quit.Exit();
        Assert.Equal(1, Logged("interstitial inter shown"));
        Assert.True(quit.ExitPannel.activeSelf);
        quit.Exit_No();
        Assert.False(quit.ExitPannel.activeSelf);
        quit.Exit_Yes();
        Assert.False(Application.isPlaying);
        Assert.Equal(3, Logged("Played clip Click"));
    }

    [Fact]
    public void Links_PlayTheClickAndOpenTheirPages()
    {
        GameQuit quit = new GameObject("Quit").AddComponent<GameQuit>();
        quit.Click = click;

        quit.RateUS();
        quit.PrivacyPolicy();

        Assert.Equal(2, Logged("Played clip Click"));
        // Only the start of each address is matched, so what follows the prefix may change.
        Assert.Equal(1, Logged("Opened https://play.google.com/store/apps/details?id="));
        Assert.Equal(1, Logged("Opened https://policy.example/"));
    }

    [Fact]
    public void StaticAdCredit_CreditsThroughTheInterstitialAndCountsDown()
    {
        StartAds();
        CreditStaticAd button = Credit<CreditStaticAd>();
        Engine.Frame(0);

        button.StaticAd_Button();
        Assert.True(PlayerPrefs.HasKey("HE1"));
        Assert.True(button.Timer.activeSelf);
        Assert.Equal(1, Logged("interstitial inter shown"));
        Assert.Equal(10, PlayerPrefs.GetInt("Gems"));
        Assert.Equal(10, PlayerPrefs.GetInt("Lifes"));
        // The next Update turns the fresh stamp into a countdown: under ten seconds remain, so the
        // text starts "0:" and the spinner is hidden.
        Engine.Frame(0.1f);
        Assert.StartsWith("0:", button.RTime.text);
        Assert.False(button.spin.activeSelf);
    }

    [Fact]
    public void RewardedVideoCredit_CreditsShowsTheVideoAndBlocksItDuringTheCountdown()
    {
        CreditVideoAdd button = Credit<CreditVideoAdd>();
        button.unityID = "unity-game";
        Engine.Frame(0);

        button.FiveStarButton();
        Assert.Equal(10, PlayerPrefs.GetInt("Gems"));
        Assert.Equal(10, PlayerPrefs.GetInt("Lifes"));
        Assert.Equal(1, Logged("Played clip Click"));
        Assert.Equal(1, Logged("Analytics event Unity_Video_Ad"));
        Assert.Equal(1, Logged("Unity Ads video rewardedVideo shown"));
        Assert.True(PlayerPrefs.HasKey("HE"));
        Assert.True(button.Timer.activeSelf);
        Engine.Frame(0.1f);
        // A second tap during the countdown must neither show the video again nor credit again.
        button.FiveStarButton();
        Assert.Equal(1, Logged("Unity Ads video rewardedVideo shown"));
        Assert.Equal(10, PlayerPrefs.GetInt("Gems"));
        // Backdating the stamp by 11 seconds ends the ten-second countdown, so the next frame
        // reads Free and the tap goes through.
        Stamp("HE", 11);
        Engine.Frame(0.1f);
        Assert.Equal("Free", button.RTime.text);
        button.FiveStarButton();
        Assert.Equal(2, Logged("Unity Ads video rewardedVideo shown"));

        // Unity Ads not ready yet: the failed first video credits nothing and does not lock the button.
        Engine.Reset();
        button = Credit<CreditVideoAdd>();
        Engine.Frame(0);
        // Reset cleared the Unity Ads flag and this button's unityID is unset, so the video finds
        // the network not ready.
        button.FiveStarButton();
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
        StartAds();
        // The same button works as soon as the owner initializes Unity Ads, which it could not if
        // the failed try had started the countdown.
        button.FiveStarButton();
        Assert.Equal(1, Logged("Unity Ads video rewardedVideo shown"));
    }

    [Fact]
    public void HomeButton_LoadsTheMenuAfterATenthOfASecondKeepingTheAdsOwner()
    {
        TorreLia ads = StartAds();
        Home home = new GameObject("Home").AddComponent<Home>();
        home.Loading = MakeObject("Loading", false);

        home.Home_();
        Assert.True(home.Loading.activeSelf);
        // The load falls due 0.1 s after the tap: Engine.time 0.05 leaves it pending, 0.1 runs it.
        Engine.Frame(0.05f);
        Assert.Equal("game", SceneManager.activeSceneName);
        Engine.Frame(0.05f);
        Assert.Equal("menu", SceneManager.activeSceneName);
        // home compares equal to null once LoadScene has destroyed its object, while the kept ad
        // owner survives.
        Assert.True(home == null);
        Assert.True(ads != null && TorreLia.Instance == ads);
    }

    [Theory]
    [InlineData(typeof(CreditVideoAdd), "HE")]
    [InlineData(typeof(CreditStaticAd), "HE1")]
    public void Countdown_CountsTenSecondsFromTheStampThenReadsFree(Type type, string key)
    {
        // dynamic because the two types share field names but no common type declaring them.
        dynamic button = type == typeof(CreditVideoAdd) ? Credit<CreditVideoAdd>() : Credit<CreditStaticAd>();

        Stamp(key, 3);
        Engine.Frame(0.1f);
        // Three seconds ago leaves seven of ten, shown without zero padding as "0:7".
        Assert.Equal("0:7", button.RTime.text);
        Assert.False(button.spin.activeSelf);
        Assert.True(button.Timer.activeSelf);
        // At exactly ten seconds the countdown reads Free and brings the spinner back.
        Stamp(key, 10);
        Engine.Frame(0.1f);
        Assert.Equal("Free", button.RTime.text);
        Assert.True(button.spin.activeSelf);
        // Blanked so the next checks prove Update writes Free again rather than leaving old text.
        button.RTime.text = "";
        // Stamps more than a minute old, one a whole number of minutes (180) and one not (65),
        // must still read Free.
        Stamp(key, 180);
        Engine.Frame(0.1f);
        Assert.Equal("Free", button.RTime.text);
        Stamp(key, 65);
        Engine.Frame(0.1f);
        Assert.Equal("Free", button.RTime.text);
    }

    [Fact]
    public void RemoveAds_SkipsEveryAdMobCall()
    {
        TorreLia ads = StartAds();
        // Set after Start, so both banners and the interstitial already exist; the calls below
        // must leave them as they were.
        PlayerPrefs.SetInt("remove_ads", 1);

        ads.HideSmallAdmobBanner();
        ads.ShowLargeAdmobBanner();
        ads.DestroySmallBanner();
        ads.ShowInterstitial();
        ads.ShowInterstitialCash();

        // The small banner stays visible because Hide was skipped, and ShowInterstitialCash
        // credits no Gems.
        Assert.True(ads.smallBannerView.visible);
        Assert.False(ads.largeBannerView.visible);
        Assert.Equal(0, Logged("interstitial inter shown"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
        Engine.Reset();
        PlayerPrefs.SetInt("remove_ads", 1);
        // With the flag set before Start, no banner or interstitial is created, yet the
        // AdMob-to-Unity fallback still shows a video.
        ads = StartAds();
        Assert.Null(ads.smallBannerView);
        Assert.Null(ads.interstitial);
        ads.AdmobUnity();
        Assert.Equal(1, Logged("Unity Ads video"));
    }

    [Fact]
    public void OfflineStart_InitializesNothingAndTheNextAdCallRetries()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        TorreLia ads = StartAds();
        // Two more seconds pass the time the banner would be shown; with nothing created the views
        // stay null.
        Engine.Frame(2);

        Assert.Null(ads.smallBannerView);
        // "initialized" appears in both networks' init lines, so 0 means neither was initialized.
        Assert.Equal(0, Logged("initialized"));
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // The first call after coming online only initializes AdMob; the interstitial shows on the
        // next call.
        ads.ShowInterstitial();
        Assert.Equal(0, Logged("interstitial inter shown"));
        Assert.Equal(1, Logged("AdMob initialized"));
        ads.ShowInterstitial();
        Assert.Equal(1, Logged("interstitial inter shown"));
    }

    [Fact]
    public void SecondAdsOwner_DestroysItsOwnGameObject()
    {
        TorreLia first = StartAds();
        TorreLia second = new GameObject("Ads copy").AddComponent<TorreLia>();

        // The duplicate's object is destroyed within AddComponent, before any frame, so it already
        // compares equal to null.
        Assert.True(second.gameObject == null);
        Assert.Same(first, TorreLia.Instance);
    }

    [Fact]
    public void Fallbacks_TakeTheOtherNetworkAndCreditOnlyWithALoadedInterstitial()
    {
        // With an empty Unity id, Unity Ads never initializes, so UnityAdmob falls back to the
        // interstitial.
        TorreLia ads = StartAds(unityID: "");
        ads.UnityAdmob();
        Assert.Equal(1, Logged("interstitial inter shown"));

        Engine.Reset();
        // With an empty interstitial id nothing loads: AdmobUnity falls back to a Unity video, and
        // the static-ad credit pays nothing.
        ads = StartAds(interID: "");
        ads.AdmobUnity();
        Assert.Equal(1, Logged("Unity Ads video"));
        Credit<CreditStaticAd>().StaticAd_Button();
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
    }
}
