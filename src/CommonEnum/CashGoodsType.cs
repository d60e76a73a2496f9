/*
 * Cash shop goods kinds. None is -1, and Max counts the five real entries.
 */
namespace CommonEnum
{
    public enum CashGoodsType
    {
        None = -1,
        GemGoodsA,
        GemGoodsB,
        GemGoodsC,
        GemGoodsD,
        BeginnerPackage,
        Max
    }
}
