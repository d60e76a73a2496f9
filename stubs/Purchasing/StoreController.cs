// Plain stand-in for Unity IAP 1.x's IStoreController: the initialised store, where purchases start.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    internal class StoreController : IStoreController
    {
        private readonly IStoreListener mListener;

        public ProductCollection products { get; private set; }

        internal StoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            mListener = listener;
            List<Product> list = new List<Product>();
            foreach (ProductDefinition definition in definitions)
                list.Add(new Product(definition, true));
            products = new ProductCollection(list);
        }

        /// <summary>
        /// Nobody pays here, so a purchase is declined, unless a test has marked the next purchase
        /// as paid (StoreStandIn.MarkNextPurchasePaid); then it goes to ProcessPurchase.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (StoreStandIn.TakePaidMark())
                mListener.ProcessPurchase(new PurchaseEventArgs(product));
            else
            {
                // The store's own sheet tells the player; here it is a line on the console.
                Debug.Log("Store: the purchase of " + product.definition.id + " was declined.");
                mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
