// Plain stand-in for Unity IAP 1.x's ProductCollection: the store's products, looked up by identifier.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> mProducts;

        internal ProductCollection(List<Product> products)
        {
            mProducts = products;
        }

        /// <summary>
        /// The product with that general or store-specific identifier, or null.
        /// </summary>
        public Product WithID(string id)
        {
            foreach (Product product in mProducts)
            {
                if (product.definition.id == id || product.definition.storeSpecificId == id)
                    return product;
            }
            return null;
        }
    }
}
