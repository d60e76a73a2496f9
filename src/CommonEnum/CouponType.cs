/*
 * Coupon kinds, numbered from 0 in declaration order.
 */
namespace CommonEnum
{
    public enum CouponType
    {
        normal,
        Regist,
        Special,
        Plus,
        Vip
    }
}
