// Stand-in for the Unity Ads service: no ad service can be reached here, so no ad is ready and nothing is shown.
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
        public string gamerSid;
    }

    public static class Advertisement
    {
        static ShowResult? nextResult;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
        }

        /// <summary>Only a test calls this: the next ad is ready and, when shown, reports this result.</summary>
        public static void MakeReadyForTest(ShowResult result)
        {
            nextResult = result;
        }

        public static bool IsReady()
        {
            return nextResult.HasValue;
        }

        public static bool IsReady(string placementId)
        {
            return IsReady();
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!nextResult.HasValue)
            {
                return;
            }
            ShowResult result = nextResult.Value;
            nextResult = null;
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
