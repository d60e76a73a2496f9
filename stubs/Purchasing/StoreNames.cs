// Plain stand-in for Unity IAP 1.x's store name constants (AppleAppStore, GooglePlay).
namespace UnityEngine.Purchasing
{
    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }
}
