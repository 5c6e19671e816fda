// Plain stand-in for the Unity Ads network (UnityEngine.Advertisements): only the members the
// scripts call. A video "shows" as one line of Debug.Log; no ad is fetched or played.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode = false)
        {
            initialized |= !string.IsNullOrEmpty(gameId);
            Debug.Log("Unity Ads initialized with " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady() => initialized;

        public static void Show()
        {
            Show("video", null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (IsReady())
            {
                Debug.Log("Unity Ads video " + placementId + " shown");
            }
            showOptions?.resultCallback?.Invoke(IsReady() ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
