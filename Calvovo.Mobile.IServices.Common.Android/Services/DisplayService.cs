/*
 * Captures the screen size once, at construction, in density-independent units, with width always
 * the shorter side. Safe-area insets are fixed at zero.
 */
using Android.App;
using Android.Graphics;
using Android.Util;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.IServices.Common.Android.Services
{
    public class DisplayService : IDisplay
    {
        private readonly int screenHeight;
        private readonly int screenWidth;

        public DisplayService()
        {
            DisplayMetrics displayMetrics = Application.Context.Resources.DisplayMetrics;
            // Landscape metrics are swapped so the values do not depend on orientation. For
            // example, 2400x1080 px at density 2.625 gives width 411 and height 914, the same as
            // portrait 1080x2400. The int casts truncate 914.28 to 914.
            if (displayMetrics.WidthPixels > displayMetrics.HeightPixels)
            {
                screenWidth = (int)(displayMetrics.HeightPixels / displayMetrics.Density);
                screenHeight = (int)(displayMetrics.WidthPixels / displayMetrics.Density);
            }
            else
            {
                screenWidth = (int)(displayMetrics.WidthPixels / displayMetrics.Density);
                screenHeight = (int)(displayMetrics.HeightPixels / displayMetrics.Density);
            }
        }

        public int ScreenHeight => screenHeight;
        public int ScreenWidth => screenWidth;
        public int SafeAreaInsetLeft => 0;
        public int SafeAreaInsetRight => 0;
        public int SafeAreaInsetTop => 0;
        public int SafeAreaInsetBottom => 0;
    }
}
