// Plain stand-in for Unity IAP 1.x's StandardPurchasingModule: the module a ConfigurationBuilder starts from.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule sInstance = new StandardPurchasingModule();

        /// <summary>
        /// The store this module sells through: the game is an Android build.
        /// </summary>
        internal string StoreName
        {
            get { return GooglePlay.Name; }
        }

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return sInstance;
        }
    }
}
