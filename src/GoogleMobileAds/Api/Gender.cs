/*
 * Gender values, with Unknown as 0, the default for an unset field.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
