/*
 * Builds an expandable payment row whose plus or minus icon follows whether the separator line is
 * shown. Tapping the button flips the separator's visibility. A PropertyChanged handler on the
 * separator then swaps the icon, so the icon always follows the separator's state rather than the
 * tap. AdaptForIdiom sets the row height, fonts, margins, shadow and first-column width for each
 * device size class.
 */
namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    using System;
    using Views.Abstractions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ViewPaymentsCell : TransparentViewCell, IAdaptForIdiom
    {
        /// <summary>
        /// Base content height for each idiom; the cell height adds the grid margin to it.
        /// </summary>
        private static double height = new OnIdiomExtended<double>
        {
            SmallPhone = 60,
            Phone = 60,
            SmallTablet = 80,
            Tablet = 105
        };

        /// <summary>
        /// The margin is 10 on every side for all idioms, so its vertical thickness is always 20.
        /// </summary>
        private static Thickness gridMargin = new OnIdiomExtended<Thickness>
        {
            SmallPhone = new Thickness(10),
            Phone = new Thickness(10),
            SmallTablet = new Thickness(10),
            Tablet = new Thickness(10)
        };

        /// <summary>
        /// Both icons are loaded once and shared by every instance of the cell.
        /// </summary>
        private static readonly ImageSource minusButton = ImageSource.FromFile("borderedMinus.png");
        private static readonly ImageSource plusButton = ImageSource.FromFile("borderedPlus.png");

        public ViewPaymentsCell()
        {
            InitializeComponent();
            AdaptForIdiom();

            // Attached after AdaptForIdiom sets the minus icon, so only later visibility changes
            // switch the icon.
            separatorLine.PropertyChanged += (sender, e) => {
                // Other property changes on the separator are ignored. Only IsVisible drives the
                // icon.
                if (e.PropertyName.Equals(BoxView.IsVisibleProperty.PropertyName)) {
                    if (separatorLine.IsVisible) {
                        expandedButton.Source = minusButton;
                    } else {
                        expandedButton.Source = plusButton;
                    }
                }
            };
        }

        public void AdaptForIdiom()
        {
            // The tablet button size follows the screen height. On a 1000-unit-tall screen it is
            // 0.0182 × 1000 = 18.2.
            var expandedButtonHeight = new OnIdiomExtended<double> {
                SmallPhone = 12.37,
                Phone = 15,
                Tablet = 0.0182 * CrossDisplay.ScreenHeight
            };

            // Content height plus the top and bottom margins. On Phone this is 60 + 20 = 80.
            this.Height = height + gridMargin.VerticalThickness;

            // Width and height use the same value, so the button stays square.
            expandedButton.HeightRequest = expandedButtonHeight;
            expandedButton.WidthRequest = expandedButtonHeight;
            expandedButton.Source = minusButton;

            // Horizontal margins scale with WidthRatio, while the top and bottom margins stay as
            // fixed numbers.
            stackLayout.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(17.5 * SizingUtilities.WidthRatio, 12, 17.5 * SizingUtilities.WidthRatio, 15.4),
                Phone = new Thickness(17.5 * SizingUtilities.WidthRatio, 19, 17.5 * SizingUtilities.WidthRatio, 15.4),
                SmallTablet = new Thickness(22.5 * SizingUtilities.WidthRatio, 24, 22.5 * SizingUtilities.WidthRatio, 20),
                Tablet = new Thickness(30 * SizingUtilities.WidthRatio, 30, 30 * SizingUtilities.WidthRatio, 26)
            };

            outerGrid.Margin = gridMargin;

            amount.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 16,
                Phone = 20,
                SmallTablet = 25,
                Tablet = 28 * SizingUtilities.WidthRatio
            };

            paymentMethod.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 14,
                SmallTablet = 18,
                Tablet = 19 * SizingUtilities.WidthRatio
            };

            separatorLine.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 1,
                Phone = 1,
                Tablet = 2

            };
            separatorLine.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 12, 0, 8.5),
                Phone = new Thickness(0, 17.5, 0, 9.5),
                SmallTablet = new Thickness(0, 20, 0, 12),
                Tablet = new Thickness(0, 25, 0, 28)
            };

            // ShadowBlur takes a float, so the tablet ratio is cast before it is multiplied.
            frame.ShadowBlur = new OnIdiomExtended<float>
            {
                SmallPhone = 3,
                Phone = 6,
                Tablet = 15 * (float)SizingUtilities.HeightRatio
            };

            paymentInformationLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 5),
                Phone = new Thickness(0, 0, 0, 5),
                SmallTablet = new Thickness(0, 0, 0, 9),
                Tablet = new Thickness(0, 0, 0, 10)
            };
            paymentInformationLabel.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 14,
                SmallTablet = 16,
                Tablet = 20 * SizingUtilities.WidthRatio
            };

            paymentPeriod.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 10),
                Phone = new Thickness(0, 0, 0, 10),
                SmallTablet = new Thickness(0, 0, 0, 15),
                Tablet = new Thickness(0, 0, 0, 18)
            };
            paymentPeriod.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 11,
                Phone = 13,
                SmallTablet = 15,
                Tablet = 19 * SizingUtilities.WidthRatio
            };

            detailedBenefitCalculationLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 5),
                Phone = new Thickness(0, 0, 0, 5),
                SmallTablet = new Thickness(0, 0, 0, 9),
                Tablet = new Thickness(0, 0, 0, 10)
            };
            detailedBenefitCalculationLabel.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 14,
                SmallTablet = 16,
                Tablet = 20 * SizingUtilities.WidthRatio
            };

            itemsView.Spacing = new OnIdiomExtended<double>
            {
                SmallPhone = 5,
                Phone = 5,
                SmallTablet = 9,
                Tablet = 10 * SizingUtilities.WidthRatio
            };

            // Plain numbers become absolute GridLength widths, and tablet widths scale with
            // WidthRatio.
            col0.Width = new OnIdiomExtended<GridLength>
			{
                SmallPhone = 90,
                Phone = 105,
                SmallTablet = 165 * SizingUtilities.WidthRatio,
                Tablet = 220 * SizingUtilities.WidthRatio
            };
        }

        private void ExpandedViewButtonTapped(object sender, EventArgs e)
        {
            // This only toggles the separator. The PropertyChanged handler set up in the
            // constructor then swaps the icon to match.
            separatorLine.IsVisible = !separatorLine.IsVisible;
        }
    }
}
