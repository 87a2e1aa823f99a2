// Stand-in for the Google Mobile Ads SDK's API types, as far as the client interfaces in src/GoogleMobileAds/Common need them.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
