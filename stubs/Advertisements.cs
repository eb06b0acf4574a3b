// Stand-in for the Unity Ads service (an ad network that cannot be reached here): ready once
// initialised, and each ad "shown" reports its result at once. Nothing is displayed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        /// <summary>Host or test: what the next ads report.</summary>
        public static ShowResult nextResult { get; set; } = ShowResult.Finished;

        /// <summary>Placements shown since the last reset, in order.</summary>
        internal static readonly System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();

        public static bool isSupported => true;

        public static bool isShowing => false;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Advertisement initialized with game id " + gameId);
        }

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown.Add(placementId);
            Debug.Log("Advertisement shown: " + placementId + " (" + nextResult + ")");
            showOptions?.resultCallback?.Invoke(nextResult);
        }

        internal static void Reset()
        {
            initialized = false;
            nextResult = ShowResult.Finished;
            shown.Clear();
        }
    }
}
