/*
 * Three range kinds, valued 0, 1 and 2 in declaration order.
 */
namespace CommonEnum
{
    public enum RandomRange
    {
        OverHund,
        OverHundUnderOne,
        OverHundUnderTwo
    }
}
