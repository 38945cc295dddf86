/*
 * Sizes and positions the attachments page's header, empty-state label and header shadows for the
 * current device idiom, scaling design values by SizingUtilities.WidthRatio. The constructor
 * builds the XAML tree and then calls AdaptForIdiom, which runs AdaptHeader before sizing the
 * no-attachments label and applying safe-area padding and the tab-bar margin. The header margins
 * in AdaptHeader come from one idiom-chosen Thickness that several labels, the chevron and a grid
 * column read from.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class AttachmentsPage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Defines the page's horizontal margins that adapt for tablet.
        /// </summary>
        public static readonly double CommonHorizontalDesignMargin =
            (double)new OnIdiomExtended<double> { SmallPhone = 36.3, Phone = 39, SmallTablet = 130.8, Tablet = 174.4 };

        /// <summary>
        /// CommonHorizontalDesignMargin in Thickness.
        /// </summary>
        public static readonly Thickness CommonHorizontalMargin = new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);

        /// <summary>
        /// Header shadow height adjusted to platform measured by size designation value.
        /// </summary>
        private static readonly double HeaderShadowHeight = (Device.RuntimePlatform.Equals("Android")) ? 10 : 12;

        /// <summary>
        /// Constructs the instance.
        /// </summary>
        public AttachmentsPage()
        {
            // Has to come before AdaptForIdiom, because the named XAML elements it changes are
            // only created here.
            InitializeComponent();
            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            AdaptHeader();

            noAttachmentsLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            { Phone = 14, SmallTablet = 17.5, Tablet = 20 };
            // The vertical margin follows the font size. On Phone with a WidthRatio of 1, the font
            // is 14 and the top and bottom margins are each 21.
            noAttachmentsLabel.Margin = new Thickness(0, noAttachmentsLabel.FontSize * 1.5);

            CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);
            // Content is the root view that InitializeComponent created.
            CrossDisplay.AddTabBarMargin(Content);
        }

        private void AdaptHeader()
        {
            // This Thickness is never applied as it stands. Its Left value insets the labels on
            // both sides, Top goes above the title, Right is the gap after the chevron and Bottom
            // goes below the date.
            Thickness headerMargin = (Thickness)new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(SizingUtilities.WidthRatio * 36.6, SizingUtilities.WidthRatio
                * 19.7, SizingUtilities.WidthRatio * 25, SizingUtilities.WidthRatio * 15.4),

                Phone = new Thickness(SizingUtilities.WidthRatio * 39, SizingUtilities.WidthRatio
                * 23, SizingUtilities.WidthRatio * 34, SizingUtilities.WidthRatio * 18.4),

                SmallTablet = new Thickness(SizingUtilities.WidthRatio * 130.8, SizingUtilities.WidthRatio
                * 24, SizingUtilities.WidthRatio * 59.25, SizingUtilities.WidthRatio * 20.475),

                Tablet = new Thickness(SizingUtilities.WidthRatio * 174.4, SizingUtilities.WidthRatio
                * 32, SizingUtilities.WidthRatio * 79, SizingUtilities.WidthRatio * 27.3)
            };

            headerTitleLabel.FontSize = SizingUtilities.WidthRatio * (double)
                new OnIdiomExtended<double>
                {
                    SmallPhone = 15,
                    Phone = 19,
                    SmallTablet = 22.75,
                    Tablet = 26
                };

            // The left value is used for both sides, so the title is inset evenly.
            headerTitleLabel.Margin = new Thickness(headerMargin.Left, headerMargin.Top, headerMargin.Left, 0);

            headerSubtitleLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            { SmallPhone = 12, Phone = 12, SmallTablet = 14, Tablet = 16 };

            double bottomSpace = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            { SmallPhone = 8.6, Phone = 9, SmallTablet = 12.425, Tablet = 14.2 };

            headerSubtitleLabel.Margin = new Thickness(headerMargin.Left, 0, headerMargin.Left, bottomSpace);

            // Copies the subtitle's size, so this line must stay after the subtitle's font size is
            // set.
            headerDateLabel.FontSize = headerSubtitleLabel.FontSize;
            headerDateLabel.Margin = new Thickness(headerMargin.Left, 0, headerMargin.Left, headerMargin.Bottom);

            headerChevronIcon.HeightRequest = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            { SmallPhone = 16.57, Phone = 19.33, SmallTablet = 26.5125, Tablet = 30.3 };

            headerChevronIcon.WidthRequest = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
            { SmallPhone = 9.2, Phone = 10.74, SmallTablet = 14.72625, Tablet = 16.83 };
            headerChevronIcon.Margin = new Thickness(0, 0, headerMargin.Right, 0);

            // The column fits the chevron plus its right margin. On Phone with a WidthRatio of 1,
            // that is 10.74 + 34 = 44.74.
            headerCol1.Width = headerChevronIcon.WidthRequest + headerMargin.Right;

            // Platforms other than these two keep the gradient colours from XAML, and iOS keeps
            // the gradients' existing opacity.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    bottomHeaderGradient.StartColor = Colors.CalvovoSkyLight5;
                    bottomHeaderGradient.Opacity = 0.4;

                    topHeaderGradient.StartColor = Colors.CalvovoSkyLight5;
                    topHeaderGradient.Opacity = 0.4;
                    break;
                case Device.iOS:
                    bottomHeaderGradient.StartColor = Color.FromHex("#BDC3DAE7");
                    topHeaderGradient.StartColor = Color.FromHex("#BDC3DAE7");
                    break;
            }

            // The shadow is 10 high on Android and 12 elsewhere. Rows 0 and 4 are set to the same
            // height so the gradients fill them exactly.
            bottomHeaderGradient.HeightRequest = HeaderShadowHeight;
            topHeaderGradient.HeightRequest = HeaderShadowHeight;

            headerRow0.Height = HeaderShadowHeight;
            headerRow4.Height = HeaderShadowHeight;

            // Only tablets get an extra row, added at the end of the header grid. It is 22.75 high
            // on small tablets and 26 on others, multiplied by WidthRatio.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                var spacerHeight = SizingUtilities.WidthRatio * ((SizingUtilities.IsSmallTablet()) ? 22.75 : 26);
                headerContainer.RowDefinitions.Add(new RowDefinition { Height = spacerHeight });
            }
        }
    }
}
