// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready; a shown ad plays for about a second of frame time, then reports Finished.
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
            Debug.Log("[Unity Ads] showing " + placementId);
            PluginLater.Run(1f, () =>
            {
                Debug.Log("[Unity Ads] " + placementId + " finished");
                if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
            });
        }
    }
}
