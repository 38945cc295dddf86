/*
 * Sizes the claim-form completion page for the device idiom once its XAML is loaded. Per-idiom
 * design values are scaled by SizingUtilities.WidthRatio and applied to the info stack margins,
 * the progress image, its labels and the progress container's padding. The container's computed
 * height then sets the first header row, and a spacer reserves room for the tab bar. A
 * list-selection handler clears any selected row.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ClaimFormCompletionPage : ContentPage, IAdaptForIdiom
    {
        public ClaimFormCompletionPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to the named elements the XAML
            // creates.
            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            AdaptInfoStack();
            AdaptProgressContainer();

            // Must come after AdaptProgressContainer, which computes
            // progressContainer.HeightRequest; otherwise the row gets the unadapted value.
            headerRow1.Height = progressContainer.HeightRequest;

            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight;

            this.AddSafeAreaPadding();
        }

        private void AdaptInfoStack()
        {
            double marginLeftRight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 35,
                Phone = 35,
                SmallTablet = 189.375,
                Tablet = 252.5
            };

            double marginTop = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 22,
                Phone = 22,
                SmallTablet = 34.5,
                Tablet = 46
            };

            double marginBottom = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 23,
                Phone = 30,
                SmallTablet = 34.5,
                Tablet = 46
            };
            infoStack.Margin = new Thickness(marginLeftRight, marginTop, marginLeftRight, marginBottom);
        }

        private void AdaptProgressContainer()
        {
            double progressPercentageImageSquare = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 102,
                Phone = 120,
                SmallTablet = 130.5975,
                Tablet = 174.13
            };

            // PositionProportional makes the 0.5, 0.5 position centre the image while width and
            // height stay absolute, so the image is a square of the scaled side.
            AbsoluteLayout.SetLayoutBounds(progressPercentageImage, new Rectangle(0.5, 0.5, progressPercentageImageSquare, progressPercentageImageSquare));
            AbsoluteLayout.SetLayoutFlags(progressPercentageImage, AbsoluteLayoutFlags.PositionProportional);

            progressPercentageLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 28,
                Phone = 33,
                SmallTablet = 34.5,
                Tablet = 46
            };

            progressCompleteLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 13,
                SmallTablet = 13.5,
                Tablet = 18
            };

            double topBottomPadding = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 20.5,
                Phone = 24,
                SmallTablet = 26.1,
                Tablet = 34.8
            };

            // Bottom padding is half the top padding on phones and equal to it on tablets; no
            // SmallTablet value is set.
            OnIdiomExtended<double> bottomPadding = new OnIdiomExtended<double> 
            { 
                SmallPhone = topBottomPadding / 2,
                Phone = topBottomPadding / 2,
                Tablet = topBottomPadding
            };
            
            progressContainer.Padding = new Thickness(0, topBottomPadding, 0, bottomPadding);

            // VerticalThickness is top plus bottom padding, so on Phone with a width ratio of 1
            // the height is 24 + 12 + 120 = 156.
            progressContainer.HeightRequest = progressContainer.Padding.VerticalThickness + progressPercentageImageSquare;
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises ItemSelected again with a null item, and this check
            // ends that second call, so tapped rows do not stay highlighted.
            if (e.SelectedItem != null)
            {
                var listView = sender as ListView;
                if (listView != null)
                {
                    listView.SelectedItem = null;
                }
            }
        }
    }
}
