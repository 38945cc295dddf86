/*
 * Shows two item lists, "to you" and "from you", with a pair of image-and-label buttons that
 * switch between them by sliding the lists sideways. The constructor builds selected and
 * unselected image and label-style pairs, parks the from-you list one screen width to the right,
 * marks to-you as selected and then sizes the controls for the device idiom. Every size is a
 * per-idiom design value multiplied by SizingUtilities.WidthRatio. Each click handler restyles the
 * buttons, shows the incoming list, animates both lists together for 250 ms, and then hides the
 * outgoing list.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Models;

using Calvovo.Mobile.App.Customer.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class LettersAndDocumentsPage : ContentPage, IAdaptForIdiom
	{
        /// <summary>
        /// Horizontal margin in design units for each idiom. CommonHorizontalMargin scales it by
        /// WidthRatio.
        /// </summary>
        public static readonly double CommonHorizontalDesignMargin = new OnIdiomExtended<double>
        {
            Phone = 20.25,
            SmallTablet = 94.464,
            Tablet = 126.415
        };

        /// <summary>
        /// As a static readonly field, this is computed once when the class is first used, so later
        /// changes to WidthRatio do not reach it.
        /// </summary>
        public static readonly Thickness CommonHorizontalMargin = new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);

        private readonly ImageSource selectedImageSource;
        private readonly Style selectedLabelStyle;

        private readonly ImageSource unSelectedImageSource;
        private readonly Style unSelectedLabelStyle;
        
        public LettersAndDocumentsPage ()
		{
            // Both buttons share these two image-and-style pairs, and SelectionChanged swaps them
            // between the buttons. They must exist before the SelectionChanged call below.
            selectedImageSource = ImageSource.FromFile("lettersCustomButtonSelected.png");
            selectedLabelStyle = new Style(typeof(Label))
            {
                Setters = {
                        new Setter() { Property = Label.FontFamilyProperty,
                        Value = Fonts.OpenSansBold },new Setter() { Property = Label.TextColorProperty,
                        Value = Color.White }
                }
            };

            unSelectedImageSource = ImageSource.FromFile("lettersCustomButtonUnselected.png");
            unSelectedLabelStyle = new Style(typeof(Label))
            {
                Setters = {
                        new Setter() {
                                Property = Label.FontFamilyProperty,
                                Value = Fonts.OpenSansRegular
                        },
                        new Setter() {
                                Property = Label.TextColorProperty,
                                Value = Colors.Cerulean
                        }
                }
            };

            // The named controls used from here on exist only after InitializeComponent has run.
            InitializeComponent();

            // The from-you list starts off screen to the right, the same place
            // Handle_ToYou_Clicked sends it, so the first from-you tap slides it in from the
            // right.
            fromYouItemsList.TranslationX = CrossDisplay.ScreenWidth;
            // Passing true makes "to you" the selected list on first display.
            SelectionChanged(true);

            AdaptForIdiom();
		}


		public void AdaptForIdiom()
		{
            // AdaptListViewSwitch reads comPrefsButton.HeightRequest.
            // AdaptCommunicationPreferencesContent sets only that button's font size, so the order
            // of these two calls does not change the padding.
            AdaptListViewSwitch();
            AdaptNoItemsLabels();
            AdaptCommunicationPreferencesContent();

            this.AddSafeAreaPadding(true, true, true, true);
            this.Content.AddTabBarMargin();

            toYouItemsList.Margin = new Thickness(0, 0, 0, 0);
		}

        private void AdaptCommunicationPreferencesContent()
        {
            comPrefsButton.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 13,
                Phone = 14,
                SmallTablet = 17.5,
                Tablet = 20
            };

            var comPrefsChevronImageHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 8.080,
                Phone = 8.080,
                SmallTablet = 10.535,
                Tablet = 12.040
            };

            var comPrefsChevronImageWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 19.200,
                Phone = 19.200,
                SmallTablet = 25.00750,
                Tablet = 28.580
            };

            var comPrefsChevronImageX = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 288,
                Phone = 339.6,
                SmallTablet = 654.9375,
                Tablet = 748.5
            };

            // X is an absolute scaled value, for example 339.6 on a phone when WidthRatio is 1. Y
            // is 0.5 and, with the YProportional flag, centres the chevron vertically.
            AbsoluteLayout.SetLayoutBounds(comPrefsChevronImage, new Rectangle(comPrefsChevronImageX, 0.5, comPrefsChevronImageHeight, comPrefsChevronImageWidth));
            AbsoluteLayout.SetLayoutFlags(comPrefsChevronImage, AbsoluteLayoutFlags.YProportional);
        }

        private void AdaptListViewSwitch()
        {
            var imageMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 25,
                Tablet = 30
            };

            // The top padding leaves room for the communication preferences button above the
            // switch. For example, on a phone with WidthRatio 1 and a button height of 40, the top
            // is 65 and the bottom is 25.
            listViewSwitchContainer.Padding = new Thickness(0, imageMargin + comPrefsButton.HeightRequest, 0, imageMargin);

            var labelSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 14,
                Phone = 16,
                SmallTablet = 19.250,
                Tablet = 22
            };

            fromYouLabel.FontSize = labelSize;
            toYouLabel.FontSize = labelSize;

            var imageHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 35.53,
                Phone = 38,
                SmallTablet = 46.4625,
                Tablet = 53.1
            };

            var imageWidth = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 120.62,
                Phone = 129,
                SmallTablet = 157.745,
                Tablet = 180.28
            };
            // Both columns take the image width, so the two switch buttons are the same size.
            col0.Width = imageWidth;
            col1.Width = imageWidth;
            fromYouImage.HeightRequest = imageHeight;
            toYouImage.HeightRequest = imageHeight;
        }

        private void AdaptNoItemsLabels()
        {

            var labelFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                Phone = 14,
                SmallTablet = 17.5,
                Tablet = 20
            };

            // The vertical margin is half the font size. On a phone with WidthRatio 1 that is 14 ×
            // 0.5 = 7 above and below.
            var labelMarginHeight = labelFontSize * 0.5;
            var noItemsMargin = new Thickness(0, labelMarginHeight);

            noFromYouItemsLabel.FontSize = labelFontSize;
            noFromYouItemsLabel.Margin = noItemsMargin;
            noToYouItemsLabel.FontSize = labelFontSize;
            noToYouItemsLabel.Margin = noItemsMargin;

        }
        private async void Handle_FromYou_Clicked(object sender, EventArgs e)
        {
            // The buttons are restyled at once, before the slide begins.
            SelectionChanged(false);
            fromYouItemsList.IsVisible = true;
            // The to-you list exits to the left (−screen width) while the from-you list moves to
            // 0. Both 250 ms SinIn animations run together.
            await Task.WhenAll(
                toYouItemsList.TranslateTo(-CrossDisplay.ScreenWidth, 0, 250, Easing.SinIn),
                fromYouItemsList.TranslateTo(0, 0, 250, Easing.SinIn)
            );

            // The outgoing list is hidden only after both animations finish, so it stays visible
            // while it slides out.
            toYouItemsList.IsVisible = false;
        }

        private async void Handle_ToYou_Clicked(object sender, EventArgs e)
        {
            SelectionChanged(true);
            toYouItemsList.IsVisible = true;
            // This mirrors the from-you handler and returns the from-you list to +screen width,
            // where the constructor first placed it.
            await Task.WhenAll(
                fromYouItemsList.TranslateTo(CrossDisplay.ScreenWidth, 0, 250, Easing.SinIn),
                toYouItemsList.TranslateTo(0, 0, 250, Easing.SinIn)
            );

            fromYouItemsList.IsVisible = false;
        }

        /// <summary>
        /// When true, "to you" gets the selected image and the bold white label while "from you"
        /// gets the unselected pair. When false, the pairs are reversed, so exactly one button
        /// looks selected.
        /// </summary>
        private void SelectionChanged(bool toYouSelected)
        {

            if (toYouSelected)
            {
                toYouImage.Source = selectedImageSource;
                toYouLabel.Style = selectedLabelStyle;

                fromYouImage.Source = unSelectedImageSource;
                fromYouLabel.Style = unSelectedLabelStyle;
            }
            else
            {
                fromYouImage.Source = selectedImageSource;
                fromYouLabel.Style = selectedLabelStyle;

                toYouImage.Source = unSelectedImageSource;
                toYouLabel.Style = unSelectedLabelStyle;
            }
        }
	}
}
