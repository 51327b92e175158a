// Stand-in for the GameAnalytics SDK: sessions and events are written to the log.
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Only logs; the real SDK sends its events to the GameAnalytics servers.
    /// </summary>
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics: initialized");
        }

        public static void StartSession()
        {
            Debug.Log("GameAnalytics: session started");
        }

        public static void EndSession()
        {
            Debug.Log("GameAnalytics: session ended");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log("GameAnalytics: progression " + progressionStatus + " " + progression01);
        }

        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics: design " + eventName);
        }
    }
}
