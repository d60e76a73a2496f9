// Plain stand-in for Unity IAP 1.x's ConfigurationBuilder: collects the products the game sells.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        private readonly StandardPurchasingModule mModule;
        private readonly List<ProductDefinition> mProducts = new List<ProductDefinition>();

        private ConfigurationBuilder(StandardPurchasingModule module)
        {
            mModule = module;
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder(module);
        }

        internal List<ProductDefinition> products
        {
            get { return mProducts; }
        }

        /// <summary>
        /// The store-specific identifier is the one listed for the module's store, else the general one.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = storeIDs != null ? storeIDs.IdFor(mModule.StoreName) : null;
            mProducts.Add(new ProductDefinition(id, storeSpecificId ?? id));
            return this;
        }
    }
}
