// Plain stand-in for Unity Ads' (legacy) Advertisement: ready once initialised; showing finishes at once.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool sIsInitialized;

        static Advertisement()
        {
            EngineHost.ResetDone += () => sIsInitialized = false;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            sIsInitialized = true;
        }

        /// <summary>
        /// Every placement has an ad ready as soon as the service is initialised.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return sIsInitialized;
        }

        /// <summary>
        /// The ad plays through at once: Finished when it was ready, Failed before initialisation, or as a test
        /// marked this show (AdsStandIn.FailNextShow, SkipNextShow).
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult end = AdsStandIn.TakeNextShowEnd();
            ShowResult result = IsReady(placementId) ? end : ShowResult.Failed;
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }
    }
}
