// Stand-in for the ads service (UnityEngine.Advertisements): always ready, and a shown video
// reports Finished to its callback. Nothing is shown; the call is logged.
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
        public static bool IsReady() { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Ads] video " + placementId + ": Finished");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
