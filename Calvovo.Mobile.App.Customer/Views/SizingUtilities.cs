/*
 * Classifies the device as a small phone or a small tablet from its screen size. It also derives
 * width and height ratios against design sizes for each device class.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public static class SizingUtilities
    {
        /// <summary>
        /// These thresholds are declared before DesignHeight because static fields initialize in
        /// order. The design sizes call IsSmallPhone and IsSmallTablet, which read these
        /// thresholds.
        /// </summary>
        internal static readonly double SmallPhoneHeight = 600;
        internal static readonly double SmallPhoneWidth = 320;
        internal static readonly double SmallTabletHeight = 1024;

        internal static readonly double DesignHeight = new OnIdiomExtended<double>
        {
            SmallPhone = 568,
            Phone = 667,
            SmallTablet = 1024,
            Tablet = 1366
        };

        internal static readonly double DesignWidth = new OnIdiomExtended<double>
        {
            SmallPhone = 320,
            Phone = 375,
            SmallTablet = 768,
            Tablet = 1024
        };

        /// <summary>
        /// The ratio is fixed at the class's first use: an 812-high phone gives 812 / 667 ≈ 1.22.
        /// </summary>
        internal static readonly double HeightRatio = CrossDisplay.ScreenHeight / DesignHeight;
        internal static readonly double WidthRatio = CrossDisplay.ScreenWidth / DesignWidth;

        internal static bool IsSmallPhone()
        {
            var idiom = Device.Idiom;
            // A 320 by 568 phone is small by either test, while a 375 by 667 phone is not.
            return idiom == TargetIdiom.Phone &&
                (CrossDisplay.ScreenWidth <= SmallPhoneWidth || CrossDisplay.ScreenHeight < SmallPhoneHeight);
        }

        internal static bool IsSmallTablet()
        {
            var idiom = Device.Idiom;
            return idiom == TargetIdiom.Tablet && CrossDisplay.ScreenHeight <= SmallTabletHeight;
        }
    }
}
