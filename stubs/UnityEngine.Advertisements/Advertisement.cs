// Stand-in for Unity Ads (UnityEngine.Advertisements): always supported; a shown ad is watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId, bool testMode) { isInitialized = true; Console.WriteLine("Ads initialized"); }
        /// <summary>
        /// Ready as soon as initialized in this stub, whereas Unity Ads is ready only once an ad
        /// has loaded.
        /// </summary>
        public static bool IsReady() => isInitialized;

        public static void Show(ShowOptions showOptions)
        {
            Console.WriteLine("Ad shown");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
