// Test-only control of the Unity Ads stand-in: it has no counterpart in the real service.
namespace UnityEngine.Advertisements
{
    public static class AdsStandIn
    {
        private static bool sFailNextShow;

        static AdsStandIn()
        {
            EngineHost.ResetDone += () => sFailNextShow = false;
        }

        /// <summary>
        /// FOR TESTS ONLY: the next Show ends Failed, as a video that cannot be played though its placement was
        /// ready. One show only: the mark is used up by it. Nothing but a test's own call sets it.
        /// </summary>
        public static void FailNextShow()
        {
            sFailNextShow = true;
        }

        /// <summary>
        /// True when the next show was marked to fail; the mark is cleared.
        /// </summary>
        internal static bool TakeFailMark()
        {
            bool fail = sFailNextShow;
            sFailNextShow = false;
            return fail;
        }
    }
}
