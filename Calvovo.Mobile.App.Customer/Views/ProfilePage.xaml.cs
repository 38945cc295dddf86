/*
 * Lays out the profile screen for the device idiom. Static fields, computed once when the type is
 * first used, fix a common horizontal margin in design units and derive the scaled margin and the
 * content widths from it. The constructor loads the XAML and then calls AdaptForIdiom. That method
 * pins the search button to the top-right corner, delegates the header image and the user-name row
 * to helper methods, and sizes the name label and the spacers. It also gives every chevron and
 * switch button in the main stack the common side padding.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ProfilePage : ContentPage, IAdaptForIdiom
    {
        #region fields

        /// <summary>
        /// Static initializers run in textual order, so each following field must stay after the
        /// fields it reads; moved earlier, it would see 0. Phones use a fixed 25.75 design units,
        /// while tablets use a fraction of the design width.
        /// </summary>
        private static readonly double CommonHorizontalDesignMargin = new OnIdiomExtended<double>
        {
            SmallPhone = 25.75,
            Phone = 25.75,
            SmallTablet = 0.21 * SizingUtilities.DesignWidth,
            Tablet = 0.24 * SizingUtilities.DesignWidth
        };
        private static readonly Thickness CommonHorizontalMargin = new Thickness(SizingUtilities.WidthRatio * ProfilePage.CommonHorizontalDesignMargin, 0);
        /// <summary>
        /// The content design width is the design width minus both side margins; for example, a
        /// design width of 375 on a Phone gives 375 - 2 × 25.75 = 323.5.
        /// </summary>
        private static readonly double ContentDesignWidth = SizingUtilities.DesignWidth - ProfilePage.CommonHorizontalDesignMargin * 2;
        /// <summary>
        /// HorizontalThickness is left plus right, so this is the real screen width left between
        /// the two scaled margins.
        /// </summary>
        private static readonly double ContentWidth = CrossDisplay.ScreenWidth - ProfilePage.CommonHorizontalMargin.HorizontalThickness;
        /// <summary>
        /// This is the factor between the real and the design content width, computed from the two
        /// values above.
        /// </summary>
        private static readonly double ContentWidthRatio = ProfilePage.ContentWidth / ProfilePage.ContentDesignWidth;

        #endregion

        #region constructors

        public ProfilePage()
        {
            this.InitializeComponent();
            this.AdaptForIdiom();
        }

        #endregion

        #region methods

        /// <summary>
        /// Adapts the UI to the idiom.
        /// </summary>
        public void AdaptForIdiom ()
        {
            // Adapt the right header button
            AbsoluteLayout.SetLayoutBounds(this.searchButton, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            // With PositionProportional, x = 1 and y = 0 are fractions of the layout. They put the
            // button's right edge at the layout's right edge and its top at the top, and AutoSize
            // lets the button keep its own size.
            AbsoluteLayout.SetLayoutFlags(this.searchButton, AbsoluteLayoutFlags.PositionProportional);
            AdaptHeaderImage();

            // Adapt the name label
            this.nameLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 25,
                Phone = 29,
                SmallTablet = 38,
                Tablet = 42
            };
            this.nameLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, SizingUtilities.WidthRatio * 10, 0, SizingUtilities.WidthRatio * 2),
                Phone = new Thickness(0, SizingUtilities.WidthRatio * 10, 0, SizingUtilities.WidthRatio * 2),
                SmallTablet = new Thickness(0, SizingUtilities.WidthRatio * 25, 0, SizingUtilities.WidthRatio * 3.2),
                Tablet = new Thickness(0, SizingUtilities.WidthRatio * 29, 0, SizingUtilities.WidthRatio * 4.2)
            };

            // Adapt the user name grid
            AdaptUserNameGrid(SizingUtilities.WidthRatio);

            // Adapt the children elements of the direct stack layout
            this.spacer.HeightRequest = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 18.5,
                Phone = 18.5,
                SmallTablet = 58,
                Tablet = 66
            };
            // Only ChevronButton and SwitchButton children get the common side padding; all other
            // children keep their XAML values.
            foreach (var child in this.stackLayout.Children)
            {
                switch (child)
                {
                    case ChevronButton chevron:
                        chevron.Padding = ProfilePage.CommonHorizontalMargin;
                        break;

                    case SwitchButton chevron:
                        chevron.Padding = ProfilePage.CommonHorizontalMargin;
                        break;
                }
            }

            // Adapt the scroll view
            this.bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 1.5;

            // Adapt the whole page
            CrossDisplay.AddSafeAreaPadding(this, left: false, right: false, bottom: false);
        }

        private void AdaptUserNameGrid (double widthRatio)
        {
            // The grid takes the same side margin that the stack's buttons get as padding, so
            // their contents align horizontally.
            this.userNameGrid.Margin = ProfilePage.CommonHorizontalMargin;

            this.userNameLabel.FontSize = widthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 15,
                Phone = 15,
                Tablet = 21
            };
            // On SmallPhone the icon is pushed to the end of its space, while Phone and Tablet
            // center it.
            this.userNameIcon.HorizontalOptions = new OnIdiomExtended<LayoutOptions>
            {
                SmallPhone = LayoutOptions.End,
                Phone = LayoutOptions.Center,
                Tablet = LayoutOptions.Center
            };
            var iconSize = widthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 18,
                Phone = 18,
                SmallTablet = 22.75,
                Tablet = 26.75
            };
            // Height and width share one value, so the icon stays square at every idiom.
            this.userNameIcon.HeightRequest = iconSize;
            this.userNameIcon.WidthRequest = iconSize;
        }

        private void AdaptHeaderImage()
        {
            this.headerImage.HeightRequest = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 118.5,
                Phone = 130,
                SmallTablet = 247.5,
                Tablet = 330.5
            };
            // The header spans the full screen width, while its height follows the idiom through
            // the width ratio.
            this.headerImage.WidthRequest = CrossDisplay.ScreenWidth;
            // Both ImageSource objects are created when the initializer runs, whichever one the
            // idiom then selects. The wide image is assigned to Tablet.
            this.headerImage.Source = new OnIdiomExtended<ImageSource>
            {
                Phone = ImageSource.FromFile("profileHeader.png"),
                Tablet = ImageSource.FromFile("profileHeaderWide.png")
            };
        }

        #endregion
    }
}
