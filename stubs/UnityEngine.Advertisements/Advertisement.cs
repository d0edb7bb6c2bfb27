// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad service these machines lack:
// a video is ready once initialised while the network is reachable, and showing it reports it
// watched to the end.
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Console.WriteLine("Unity Ads: initialised for " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Unity Ads: " + placementId + " shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
