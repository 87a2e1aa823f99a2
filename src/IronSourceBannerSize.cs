/*
 * Banner size codes from 1 to 5; TABLET_BANNER at 4 is marked Obsolete.
 */
using System;

public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    [Obsolete]
    TABLET_BANNER = 4,
    SMART_BANNER = 5
}
