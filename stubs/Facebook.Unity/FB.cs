// Stand-in for the Facebook SDK (Facebook.Unity), a service these machines lack: Init calls back
// at once and FeedShare prints what would be posted.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, Action<string> callback)
        {
            Console.WriteLine("Facebook post: " + linkCaption + " - " + linkName + " " + link);
            if (callback != null) callback(linkName);
        }
    }
}
