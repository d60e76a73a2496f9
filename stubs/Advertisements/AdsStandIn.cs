// Test-only control of the Unity Ads stand-in: it has no counterpart in the real service.
namespace UnityEngine.Advertisements
{
    public static class AdsStandIn
    {
        private static ShowResult sNextShowEnd = ShowResult.Finished;

        static AdsStandIn()
        {
            EngineHost.ResetDone += () => sNextShowEnd = ShowResult.Finished;
        }

        /// <summary>
        /// FOR TESTS ONLY: the next Show ends Failed, as a video that cannot be played though its placement was
        /// ready. One show only: the mark is used up by it. Nothing but a test's own call sets it.
        /// </summary>
        public static void FailNextShow()
        {
            sNextShowEnd = ShowResult.Failed;
        }

        /// <summary>
        /// FOR TESTS ONLY: the next Show ends Skipped, as a video the player closes before its end. One show only.
        /// </summary>
        public static void SkipNextShow()
        {
            sNextShowEnd = ShowResult.Skipped;
        }

        /// <summary>
        /// How the next show ends (Finished unless a test marked it); the mark is cleared.
        /// </summary>
        internal static ShowResult TakeNextShowEnd()
        {
            ShowResult end = sNextShowEnd;
            sNextShowEnd = ShowResult.Finished;
            return end;
        }
    }
}
