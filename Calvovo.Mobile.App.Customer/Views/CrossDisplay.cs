/*
 * Exposes the device's safe-area insets and screen size through one lazily created display, and
 * adds those insets to the padding and margins of pages, layouts and views. Every read goes
 * through Current, and a null display counts as 0, so a missing display leaves thicknesses
 * unchanged instead of throwing. Thickness is a struct, so each helper edits its own copy and
 * returns it, and the extension methods store that result back in Padding or Margin. The tab-bar
 * helpers add PrimaryNavigationPage.TabBarHeight instead of an inset.
 */
using System;
using Calvovo.Mobile.IServices.Common.Abstractions;

using Xamarin.Forms;

using Calvovo.Mobile.IServices.Common.Views.Controls;
using System.CodeDom;
using Calvovo.Mobile.App.Customer;

namespace Calvovo.Mobile.App.Customer.Views
{
    internal static partial class CrossDisplay
    {
        /// <summary>
        /// PublicationOnly lets racing threads each run CreateDisplay, but only the first result is
        /// kept for all of them; a failed creation is not cached, so the next access tries again.
        /// </summary>
        static readonly Lazy<IDisplay> Implementation = new Lazy<IDisplay>(CreateDisplay, System.Threading.LazyThreadSafetyMode.PublicationOnly);

        internal static IDisplay Current => Implementation.Value;

        /// <summary>
        /// Each of these properties returns 0 while Current is null.
        /// </summary>
        public static int SafeAreaInsetLeft => Current?.SafeAreaInsetLeft ?? 0;
        public static int SafeAreaInsetRight => Current?.SafeAreaInsetRight ?? 0;
        public static int SafeAreaInsetTop => Current?.SafeAreaInsetTop ?? 0;
        public static int SafeAreaInsetBottom => Current?.SafeAreaInsetBottom ?? 0;
        public static int ScreenHeight => Current?.ScreenHeight ?? 0;
        public static int ScreenWidth => Current?.ScreenWidth ?? 0;

        public static void AddSafeAreaPadding(this Page page, bool left = true, bool top = true, bool right = true, bool bottom = true)
        {
            // Reading Padding yields a copy, so the sum must be assigned back or the page would
            // keep its old padding.
            page.Padding = AddSafeAreaInsets(page.Padding, left, top, right, bottom);
        }

        public static void AddSafeAreaPadding(this Layout layout, bool left = true, bool top = true, bool right = true, bool bottom = true)
        {
            layout.Padding = AddSafeAreaInsets(layout.Padding, left, top, right, bottom);
        }

        public static void AddSafeAreaMargin(this View view, bool left = true, bool top = true, bool right = true, bool bottom = true)
        {
            view.Margin = AddSafeAreaInsets(view.Margin, left, top, right, bottom);
        }

        /// <summary>
        /// Each flag picks whether its edge gets the inset; for example, Left 10 with a left inset
        /// of 44 becomes 54 when left is true and stays 10 when it is false.
        /// </summary>
        public static Thickness AddSafeAreaInsets(this Thickness thickness, bool left = true, bool top = true, bool right = true, bool bottom = true)
        {
            thickness.Left = thickness.Left + (left ? Current?.SafeAreaInsetLeft ?? 0 : 0);
            thickness.Top = thickness.Top + (top ? Current?.SafeAreaInsetTop ?? 0 : 0);
            thickness.Right = thickness.Right + (right ? Current?.SafeAreaInsetRight ?? 0 : 0);
            thickness.Bottom = thickness.Bottom + (bottom ? Current?.SafeAreaInsetBottom ?? 0 : 0);

            return thickness;
        }

        public static void AddTabBarMargin(this View view)
        {
        }

        /// <summary>
        /// Add space between the view and the tab bar
        /// </summary>
        public static void AddTabBarPadding(this Layout view)
        {
            // Adds the tab bar height, not any safe-area inset, to the bottom padding.
            view.Padding = AddBottomTabBarHeight(view.Padding);
        }

        public static Thickness AddBottomSafeAreaInset(this Thickness thickness)
        {
            thickness.Bottom = thickness.Bottom + (Current?.SafeAreaInsetBottom ?? 0);

            return thickness;
        }

        /// <summary>
        /// Add space between the view and the tab bar
        /// </summary>
        public static Thickness AddBottomTabBarHeight(this Thickness thickness)
        {
            thickness.Bottom += PrimaryNavigationPage.TabBarHeight;
            return thickness;
        }

        /// <summary>
        /// Not an extension method, so call it as
        /// CrossDisplay.AddHorizontalSafeAreaInsets(thickness); top and bottom are left as they
        /// were.
        /// </summary>
        public static Thickness AddHorizontalSafeAreaInsets(Thickness thickness)
        {
            thickness.Left = thickness.Left + (Current?.SafeAreaInsetLeft ?? 0);
            thickness.Right = thickness.Right + (Current?.SafeAreaInsetRight ?? 0);

            return thickness;
        }

        public static Thickness AddVerticalSafeAreaInsets(Thickness thickness)
        {
            thickness.Top = thickness.Top + (Current?.SafeAreaInsetTop ?? 0);
            thickness.Bottom = thickness.Bottom + (Current?.SafeAreaInsetBottom ?? 0);

            return thickness;
        }

        public static Thickness AddTopSafeAreaInset(Thickness thickness)
        {
            thickness.Top = thickness.Top + (Current?.SafeAreaInsetTop ?? 0);

            return thickness;
        }

        public static Thickness AddLeftSafeAreaInset(Thickness thickness)
        {
            thickness.Left = thickness.Left + (Current?.SafeAreaInsetLeft ?? 0);

            return thickness;
        }

        public static Thickness AddRightSafeAreaInsets(Thickness thickness)
        {
            thickness.Right = thickness.Right + (Current?.SafeAreaInsetRight ?? 0);

            return thickness;
        }
    }
}
