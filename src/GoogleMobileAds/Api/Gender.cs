/*
 * Lists gender values with fixed integer codes: unknown, male, female.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
