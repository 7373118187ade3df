// Stands in for Unity Ads (UnityEngine.Advertisements): every ad is ready and plays blank to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ads] " + placementId + ": a blank ad played to the end");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
