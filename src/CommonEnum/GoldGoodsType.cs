/*
 * Gold shop goods kinds. None is -1, and Max equals the count, 4.
 */
namespace CommonEnum
{
    public enum GoldGoodsType
    {
        None = -1,
        GoodsA,
        GoodsB,
        GoodsC,
        GoodsD,
        Max
    }
}
