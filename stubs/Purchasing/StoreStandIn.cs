// Test-only control of the Unity IAP stand-in: it has no counterpart in the real store.
namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        private static bool sNextPurchasePaid;

        static StoreStandIn()
        {
            EngineHost.ResetDone += () => sNextPurchasePaid = false;
        }

        /// <summary>
        /// FOR TESTS ONLY: the next InitiatePurchase is answered as paid (ProcessPurchase) instead of
        /// declined. One purchase only: the mark is used up by it. Nothing but a test's own call sets it.
        /// </summary>
        public static void MarkNextPurchasePaid()
        {
            sNextPurchasePaid = true;
        }

        /// <summary>
        /// True when the next purchase was marked paid; the mark is cleared.
        /// </summary>
        internal static bool TakePaidMark()
        {
            bool paid = sNextPurchasePaid;
            sNextPurchasePaid = false;
            return paid;
        }
    }
}
