// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK). There is no analytics service here: each
// event is printed.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics: " + eventName);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score) =>
            Debug.Log("GameAnalytics: " + progressionStatus + " " + progression01 + ":" + progression02 + " " + score);
    }
}
