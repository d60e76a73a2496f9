// Plain stand-in for Unity IAP 1.x's IExtensionProvider and IAppleExtensions: store-specific calls.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    internal class AppleExtensions : IAppleExtensions
    {
        /// <summary>
        /// Nothing was ever paid for, so there is nothing to restore: the restore succeeds at once
        /// and no ProcessPurchase follows.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }

    internal class ExtensionProvider : IExtensionProvider
    {
        private readonly IAppleExtensions mApple = new AppleExtensions();

        /// <summary>
        /// The extension of that type, or the type's default when the store has none.
        /// </summary>
        public T GetExtension<T>()
        {
            if (mApple is T)
                return (T)mApple;
            return default(T);
        }
    }
}
