// Plain stand-in for Unity IAP 1.x's IDs: a product's identifier in each store, filled by collection initialiser.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        // store name -> the product's identifier in that store
        private readonly Dictionary<string, string> mIdByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                mIdByStore[store] = id;
        }

        /// <summary>
        /// The identifier in the given store, or null when the store is not listed.
        /// </summary>
        internal string IdFor(string store)
        {
            string id;
            return mIdByStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return mIdByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
