// A plain stand-in for Unity Ads: ready once initialised; a shown video reports its result
// (watched to its end, unless a test chooses another) to the caller's callback.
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
        static bool initialized;
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            if (options.resultCallback != null) options.resultCallback(result);
        }
    }
}
