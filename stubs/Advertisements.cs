// Stand-in for Unity Ads (UnityEngine.Advertisements). There is no ad network here: an ad "shows" by
// printing. A rewarded ad ends with nextResult, Finished unless a test sets another; null stands for
// no ad to show.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult? nextResult;
        static bool initialized;

        static Advertisement() => Reset();

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("Unity Ads: initialized " + gameId);
        }

        public static bool IsReady(string placementId) => initialized && nextResult != null;

        public static void Show() => Debug.Log("Unity Ads: interstitial");

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: " + placementId + " " + nextResult);
            options.resultCallback(nextResult.Value);
        }

        internal static void Reset()
        {
            initialized = false;
            nextResult = ShowResult.Finished;
        }
    }
}
