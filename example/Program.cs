// Plays the engine's part: builds the game scene as its scene file would, delivers the button
// taps read from standard input and runs the frames, printing a line of state after each input.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Every script's fields are set right after AddComponent, which has already sent Awake, and Start
// waits for the first Step, so the fields are in place before Start runs. The loop then reads one
// command per line until input ends or Application.isPlaying turns false: "wait" plus seconds runs
// that many tenth-of-a-second frames, and any other text names a public handler called by
// reflection. Each command ends with one more frame and a state line read from PlayerPrefs and the
// scene objects.
AudioClip click = new AudioClip { name = "Click" };

TorreLia ads = new GameObject("Ads").AddComponent<TorreLia>();
ads.admob_AppID = "example-admob-app";
ads.admob_BannerID = "example-banner";
ads.admob_LargeBannerID = "example-large-banner";
ads.admob_InterID = "example-interstitial";
ads.unityID = "example-unity-game";
ads.unityTestAds = true;

CreditStaticAd staticAd = new GameObject("StaticAd").AddComponent<CreditStaticAd>();
staticAd.Click = click;
staticAd.spin = MakeObject("StaticAd spin", true);
staticAd.Timer = MakeObject("StaticAd timer", false);
staticAd.RTime = new GameObject("StaticAd time").AddComponent<Text>();

CreditVideoAdd video = new GameObject("VideoAd").AddComponent<CreditVideoAdd>();
video.unityID = ads.unityID;
video.Click = click;
video.spin = MakeObject("VideoAd spin", true);
video.Timer = MakeObject("VideoAd timer", false);
video.RTime = new GameObject("VideoAd time").AddComponent<Text>();

GameQuit quit = new GameObject("Quit").AddComponent<GameQuit>();
quit.Click = click;
quit.ExitPannel = MakeObject("ExitPannel", false);

Home home = new GameObject("Home").AddComponent<Home>();
home.Loading = MakeObject("Loading", false);

// A destroyed script compares equal to null through the stub's ==, so after a scene load its entry
// is passed over.
MonoBehaviour[] buttons = { ads, staticAd, video, quit, home };
GameObject exitPannel = quit.ExitPannel, loading = home.Loading;

Step();
string line;
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.StartsWith("wait "))
    {
        // Seconds become frames by truncation: "wait 1.5" gives 15 Steps, "wait 0" gives none, and
        // text that is not a number makes float.Parse throw.
        for (int frame = (int)(float.Parse(line.Substring(5)) * 10); frame > 0; frame--)
        {
            Step();
        }
    }
    else
    {
        // A tap reaches the first object of the scene whose script has that public handler.
        MonoBehaviour target = buttons.FirstOrDefault(b => b != null && Handler(b, line) != null);
        if (target == null)
        {
            Console.WriteLine("no button in the scene for " + line);
        }
        else
        {
            Handler(target, line).Invoke(target, null);
        }
    }
    // A frame follows every command, so Update has answered the tap before the state is printed.
    Step();
    Console.WriteLine($"Gems {PlayerPrefs.GetInt("Gems")} Lifes {PlayerPrefs.GetInt("Lifes")}"
        + $" | static ad {Credit(staticAd.RTime, staticAd.spin, staticAd.Timer)}"
        + $" | video {Credit(video.RTime, video.spin, video.Timer)}"
        + $" | exit panel {Shown(exitPannel)} | loading {Shown(loading)} | scene {SceneManager.activeSceneName}");
}

static GameObject MakeObject(string name, bool active)
{
    GameObject gameObject = new GameObject(name);
    gameObject.SetActive(active);
    return gameObject;
}

// DeclaredOnly and Type.EmptyTypes limit a match to parameterless public methods of the script's
// own class, so input such as ToString finds no button.
static MethodInfo Handler(MonoBehaviour button, string name)
{
    return button.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
}

// One frame of a tenth of a second, in real time.
static void Step()
{
    Thread.Sleep(100);
    Engine.Frame(0.1f);
}

static string Shown(GameObject gameObject) => gameObject == null ? "gone" : gameObject.activeSelf ? "on" : "off";

static string Credit(Text time, GameObject spin, GameObject timer)
{
    return time == null ? "gone" : $"\"{time.text}\" spinner {Shown(spin)} timer {Shown(timer)}";
}
