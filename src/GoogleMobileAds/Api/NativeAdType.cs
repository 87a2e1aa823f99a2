/*
 * Native ad kinds; custom templates are the only one, at 0.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
