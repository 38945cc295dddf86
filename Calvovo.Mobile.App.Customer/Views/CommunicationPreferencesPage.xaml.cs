/*
 * Styles three preference rows, each a grid holding a label and a chevron, for the current device
 * idiom. Values that do not depend on the page instance are static readonly, so they are computed
 * once, on first use of the type, from whatever idiom and ratios SizingUtilities reports then, and
 * every instance shares them. AdaptForIdiom runs right after InitializeComponent and applies these
 * values to the named XAML controls. It then sets margins and grid column widths, deriving the
 * chevron column width from the same horizontal margin that it applies to the main stack.
 */
using System;
using Calvovo.Mobile.App.Customer.Services;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Prism.Unity;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class CommunicationPreferencesPage : ContentPage, Abstractions.IAdaptForIdiom
    {
        /// <summary>
        /// Phone sizes are fixed numbers, while tablet sizes are scaled by WidthRatio.
        /// </summary>
        private static readonly double _labelFontSize = (double)new OnIdiomExtended<double>()
        {
            SmallPhone = 15,
            Phone = 20,
            SmallTablet = 24 * SizingUtilities.WidthRatio,
            Tablet = 26 * SizingUtilities.WidthRatio
        };

        /// <summary>
        /// One Style instance is shared by all three row labels, so their font family, size and
        /// color stay identical.
        /// </summary>
        private static readonly Style labelStyle = new Style(typeof(Label))
        {
            Setters = {
                new Setter { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansRegular },
                new Setter { Property = Label.FontSizeProperty, Value = _labelFontSize },
                new Setter { Property = Label.TextColorProperty, Value = Colors.Cerulean }
            }
        };

        private static readonly double chevronHeightRequest = (double)new OnIdiomExtended<double>()
        {
            SmallPhone = 16.68,
            Phone = 19.33,
            SmallTablet = 17.33,
            Tablet = 19.33
        };

        private static readonly double chevronWidthRequest = (double)new OnIdiomExtended<double>()
        {
            SmallPhone = 9.27,
            Phone = 10.75,
            SmallTablet = 9.63,
            Tablet = 10.75
        };

        /// <summary>
        /// All four idioms use the same 4-unit top offset.
        /// </summary>
        private static readonly Thickness chevronMargin = (Thickness)new OnIdiomExtended<Thickness>()
        {
            SmallPhone = new Thickness(0, 4, 0, 0),
            Phone = new Thickness(0, 4, 0, 0),
            SmallTablet = new Thickness(0, 4, 0, 0),
            Tablet = new Thickness(0, 4, 0, 0)
        };

        public CommunicationPreferencesPage()
        {
            InitializeComponent();
            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            bannerMessage.LineHeight = Styles.formDisplaySubTextLineHeight;

            textingNotificationsLabel.Style = labelStyle;
            benefitLettersLabel.Style = labelStyle;
            w2Label.Style = labelStyle;

            textingNotificationsChevron.HeightRequest = chevronHeightRequest;
            benefitLettersChevron.HeightRequest = chevronHeightRequest;
            w2Chevron.HeightRequest = chevronHeightRequest;

            textingNotificationsChevron.WidthRequest = chevronWidthRequest;
            benefitLettersChevron.WidthRequest = chevronWidthRequest;
            w2Chevron.WidthRequest = chevronWidthRequest;

            textingNotificationsChevron.Margin = chevronMargin;
            benefitLettersChevron.Margin = chevronMargin;
            w2Chevron.Margin = chevronMargin;

            // Phone margins are fixed numbers; tablet margins scale horizontally by WidthRatio and
            // vertically by HeightRatio. The Tablet case is asymmetric: 150 on the left and 240 on
            // the right before scaling.
            infoStack.Margin = (Thickness)new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(33, 22, 33, 20),
                Phone = new Thickness(34, 28, 34, 25),
                SmallTablet = new Thickness(
                    180 * SizingUtilities.WidthRatio,
                    38 * SizingUtilities.HeightRatio,
                    180 * SizingUtilities.WidthRatio,
                    36 * SizingUtilities.HeightRatio
                ),
                Tablet = new Thickness(
                    150 * SizingUtilities.WidthRatio,
                    48 * SizingUtilities.HeightRatio,
                    240 * SizingUtilities.WidthRatio,
                    45 * SizingUtilities.HeightRatio
                )
            };

            topSpacer.HeightRequest = (double)new OnIdiomExtended<double>()
            {
                SmallPhone = 25,
                Phone = 30,
                SmallTablet = 40 * SizingUtilities.HeightRatio,
                Tablet = 50 * SizingUtilities.HeightRatio
            };

            // Kept as an idiom set rather than a resolved Thickness, so each idiom's
            // HorizontalThickness can be read below.
            OnIdiomExtended<Thickness> mainStackMargin = new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(31, 0),
                Phone = new Thickness(40 * SizingUtilities.WidthRatio, 0),
                Tablet = new Thickness(150 * SizingUtilities.WidthRatio, 0)
            };

            // Gives the chevron column the share of the row's width that the chevron itself
            // occupies. Example on Phone with WidthRatio 1 and a 375-wide screen: the margin is 40
            // per side, leaving 375 − 80 = 295, and 10.75 / 295 ≈ 0.0364. With the label column at
            // 1*, the chevron column gets 0.0364 / 1.0364 of 295, about 10.4 units.
            Double chevronProportion = 
                chevronWidthRequest / 
                (CrossDisplay.ScreenWidth - (double)new OnIdiomExtended<double>()
                {
                    SmallPhone = mainStackMargin.SmallPhone.HorizontalThickness,
                    Phone = mainStackMargin.Phone.HorizontalThickness,
                    Tablet = mainStackMargin.Tablet.HorizontalThickness
                });

            textingCol0.Width = new GridLength(1, GridUnitType.Star);
            textingCol1.Width = new GridLength(chevronProportion, GridUnitType.Star);

            benefitLettersCol0.Width = new GridLength(1, GridUnitType.Star);
            benefitLettersCol1.Width = new GridLength(chevronProportion, GridUnitType.Star);

            w2Col0.Width = new GridLength(1, GridUnitType.Star);
            w2Col1.Width = new GridLength(chevronProportion, GridUnitType.Star);

            // These values match mainStackMargin above, which keeps the chevron proportion
            // consistent with the margin actually applied.
            mainStack.Margin = (Thickness)new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(31, 0),
                Phone = new Thickness(40 * SizingUtilities.WidthRatio, 0),
                Tablet = new Thickness(150 * SizingUtilities.WidthRatio, 0)
            };

            // Only the top of each divider line is offset; Tablet scales it by HeightRatio.
            OnIdiomExtended<Thickness> boxViewMargin = new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(0, 10, 0, 0),
                Phone = new Thickness(0, 10, 0, 0),
                Tablet = new Thickness(0, 17 * SizingUtilities.HeightRatio, 0, 0)
            };

            benefitLettersLine.Margin = (Thickness)boxViewMargin;
            w2Line.Margin = (Thickness)boxViewMargin;
            textingLine.Margin = (Thickness)boxViewMargin;

            // Rows get only a top gap, which on Tablet scales with screen height.
            textingNotificationsGrid.Margin = (Thickness)new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(0, 5, 0, 0),
                Phone = new Thickness(0, 20, 0, 0),
                Tablet = new Thickness(0, 31 * SizingUtilities.HeightRatio, 0, 0)
            };

            w2Grid.Margin = (Thickness)new OnIdiomExtended<Thickness>()
            {
                SmallPhone = new Thickness(0, 5, 0, 0),
                Phone = new Thickness(0, 20, 0, 0),
                Tablet = new Thickness(0, 31 * SizingUtilities.HeightRatio, 0, 0)
            };
            CrossDisplay.AddSafeAreaPadding(this);
        }
    }
}
