// Plain stand-in for Unity IAP 1.x's Product and ProductDefinition: a product the store offers.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unlike Unity IAP's ProductDefinition, this one keeps no product type and cannot be built by
    /// game code.
    /// </summary>
    public class ProductDefinition
    {
        public string id { get; private set; }

        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition, bool availableToPurchase)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }
    }
}
