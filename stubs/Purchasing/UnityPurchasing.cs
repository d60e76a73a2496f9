// Plain stand-in for Unity IAP 1.x's UnityPurchasing: initialises the store with the builder's products.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers at once: OnInitialized with a controller listing exactly the builder's products,
        /// or OnInitializeFailed when the builder has none.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(new StoreController(listener, builder.products), new ExtensionProvider());
        }
    }
}
