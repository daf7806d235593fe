// Stand-in for the ads service (UnityEngine.Advertisements): always ready, and a shown video
// reports Result (Finished unless a test sets another) to its callback. Nothing is shown; the call
// is logged.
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
        public static ShowResult Result = ShowResult.Finished;

        public static bool IsReady() { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Ads] video " + placementId + ": " + Result);
            options.resultCallback(Result);
        }
    }
}
