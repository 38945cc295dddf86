/*
 * Builds this page's label, image, card-shadow and button styles in code, then sizes and places
 * the page's named XAML elements for the device class it runs on. The constructor loads the XAML
 * and then calls AdaptForIdiomComplex with the page itself, so the adaptation methods below act on
 * that same set of elements. AdaptForIdiom assigns the shared styles, bottom spacing and
 * idiom-dependent margins. The phone variants use fixed point values, with only the archived
 * card's width scaled by SizingUtilities.WidthRatio. AdaptForTablet, which AdaptForSmallTablet
 * reuses, derives nearly every size from CrossDisplay.ScreenWidth or ScreenHeight.
 */
using Calvovo.Mobile.App.Customer.Utilities;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Calvovo.Mobile.IServices.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class SendCalvovoInformationPage : ContentPage, IAdaptForIdiomComplex
    {
        /// <summary>
        /// Text colour and font for the subtitle label, applied in AdaptForIdiom; each font size is
        /// set separately per device method.
        /// </summary>
        public Style subtitleStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter {Property = Label.TextColorProperty, Value = Colors.DarkishBlue},
                new Setter {Property = Label.FontFamilyProperty, Value = Fonts.OpenSansRegular},
            }
        };

        /// <summary>
        /// Centres the archived message both as text and as a view, so wrapped lines stay centred
        /// under the title.
        /// </summary>
        public Style archivedMessageStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter {Property = Label.TextColorProperty, Value = Colors.Slate},
                new Setter {Property = Label.FontFamilyProperty, Value = Fonts.OpenSansItalic},
                new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center},

            }
        };

        /// <summary>
        /// One Style instance is shared by all three card shadows, so changing a setter here
        /// changes every card together.
        /// </summary>
        public Style dropShadowStyle = new Style(typeof(CustomDropShadow))
        {
            Setters =
            {
                new Setter { Property = Frame.CornerRadiusProperty, Value = 6f},
                new Setter { Property = CustomDropShadow.ShadowHeightOffsetProperty, Value = 0f},
                new Setter { Property = CustomDropShadow.ShadowWidthOffsetProperty, Value = 2f},
                new Setter { Property = CustomDropShadow.ShadowBlurProperty, Value = 5f},
                new Setter { Property = CustomDropShadow.ShadowOpacityProperty, Value = 74f},
                new Setter { Property = CustomDropShadow.CardElevationProperty, Value = 30f},
                new Setter { Property = CustomDropShadow.MarginProperty, Value = new Thickness(0)},
                new Setter { Property = CustomDropShadow.PaddingProperty, Value = new Thickness(0)},
                new Setter { Property = CustomDropShadow.BorderColorProperty, Value = Colors.CalvovoSkyLight5},
            }
        };

        /// <summary>
        /// Clears the background and border of a CustomButton so only its content shows; no element
        /// in this class is assigned this style.
        /// </summary>
        public Style customButtonStyle = new Style(typeof(CustomButton))
        {
            Setters =
            {
                new Setter { Property = CustomButton.BackgroundColorProperty, Value = Color.Transparent},
                new Setter { Property = CustomButton.BorderColorProperty, Value = Color.Transparent},
            }
        };

        public Style cardLabelStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center},
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                new Setter { Property = Label.TextColorProperty, Value = Colors.Cerulean},
                new Setter { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansSemiBold},
            }
        };

        /// <summary>
        /// Centres a card's icon in its grid cell.
        /// </summary>
        public Style cardImageStyle = new Style(typeof(Image))
        {
            Setters =
            {
                new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center},
            }
        };

        public SendCalvovoInformationPage()
        {
            // Must run before AdaptForIdiomComplex, because it creates the named elements (title,
            // cards, grid rows) that the adaptation methods write to.
            InitializeComponent();

            this.AdaptForIdiomComplex();
        }

        /// <summary>
        /// Settings common to every idiom: the card, image, label and text styles, the bottom
        /// spacer, the outer horizontal margin and the archived message's font size.
        /// </summary>
        public void AdaptForIdiom()
        {
            sendCalvovoNoteDropShadow.Style = dropShadowStyle;
            viewHistoryDropShadow.Style = dropShadowStyle;
            archivedViewHistoryDropShadow.Style = dropShadowStyle;

            sendCalvovoNoteImage.Style = cardImageStyle;
            archivedViewHistoryImage.Style = cardImageStyle;
            viewHistoryImage.Style = cardImageStyle;

            sendCalvovoNoteLabel.Style = cardLabelStyle;
            archivedViewHistoryLabel.Style = cardLabelStyle;
            viewHistoryLabel.Style = cardLabelStyle;

            archivedMessage.Style = archivedMessageStyle;
            subTitle.Style = subtitleStyle;

            // Reserves twice the tab bar's height under the content; for example, a 50 pt tab bar
            // leaves 100 pt.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;
            // Only the horizontal margin changes with idiom, from 10 on a small phone to 120 on a
            // tablet, and the vertical margin is always 0.
            mainStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(10,0),
                Phone = new Thickness(20, 0),
                SmallTablet = new Thickness(90, 0),
                Tablet = new Thickness(120, 0)
            };
            archivedMessage.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 14,
                Phone = 17,
                Tablet = 30,
            };

            // Runs after every other property here, with all four flags set to true, passing the
            // page's root Content.
            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);
        }

        /// <summary>
        /// Fixed layout for standard phones: stacked buttons of 91.42 and 61.42 height, and a
        /// two-column bottom grid of 139 height.
        /// </summary>
        public void AdaptForPhone()
        {
            archivedMessage.Margin = new Thickness(7, 10, 7, 0);
            title.Margin = new Thickness(7, 22, 7, 0);
            subTitle.FontSize = 12;
            subTitle.Margin = new Thickness(7, 22, 7, 0);
            reportEventButton.Margin = new Thickness(0, 9, 0, 0);
            reportEventButton.ButtonHeight = 91.42;
            returnToWorkButton.Margin = new Thickness(0, 14.6, 0, 0);
            returnToWorkButton.ButtonHeight = 61.42;
            deliveryDateButton.Margin = new Thickness(0, 16.6, 0, 0);
            deliveryDateButton.ButtonHeight = 61.42;
            bottomGrid.Margin = new Thickness(11, 27.6, 
                11, 0);
            bottomGrid.HeightRequest = 139;
            bottomGrid.ColumnSpacing = 16;
            // Star widths split the bottom grid into two equal columns after the 16 pt
            // ColumnSpacing is taken out.
            leftCol.Width = GridLength.Star;
            rightCol.Width = GridLength.Star;
            // A fixed image row plus an Auto label row, so the label row grows with its text and
            // margin.
            sunRow0.Height = 94;
            sunRow1.Height = GridLength.Auto;
            sendCalvovoNoteLabel.Margin = new Thickness(29, 0, 29, 8);
            sendCalvovoNoteLabel.FontSize = 14;
            vhRow0.Height = 105;
            vhRow1.Height = GridLength.Auto;
            viewHistoryLabel.Margin = new Thickness(32, 0, 32, 15);
            viewHistoryLabel.FontSize = 14;
            spacerRow.HeightRequest = 0;
            spacerRow2.HeightRequest = 30;
            archivedViewHistoryDropShadow.HorizontalOptions = LayoutOptions.Center;
            // The archived card is sized on its own and centred, because it is not placed in the
            // two-column grid. With a WidthRatio of 1 it is 149 wide.
            archivedViewHistoryDropShadow.WidthRequest = 149 * SizingUtilities.WidthRatio;
            // The height keeps the card's aspect ratio: 149 × 0.932885906 ≈ 139, the same as the
            // bottomGrid height request above.
            archivedViewHistoryDropShadow.HeightRequest = 0.932885906 * archivedViewHistoryDropShadow.WidthRequest;
            avhRow0.Height = 105;
            avhRow1.Height = GridLength.Auto;
            archivedViewHistoryLabel.Margin = new Thickness(32, 0, 32, 15);
            archivedViewHistoryLabel.FontSize = 14;
        }

        /// <summary>
        /// A smaller copy of the phone layout: a 115-high bottom grid, 14 pt column spacing,
        /// shorter image rows and icons scaled to 0.8.
        /// </summary>
        public void AdaptForSmallPhone()
        {
            archivedMessage.Margin = new Thickness(7, 10, 7, 0);
            title.Margin = new Thickness(7, 22, 7, 0);
            subTitle.Margin = new Thickness(7, 18, 7, 0);
            subTitle.FontSize = 14;
            reportEventButton.Margin = new Thickness(0, 7, 0, 0);
            reportEventButton.ButtonHeight = 91.42;
            returnToWorkButton.Margin = new Thickness(0, 16.6, 0, 0);
            returnToWorkButton.ButtonHeight = 61.42;
            deliveryDateButton.Margin = new Thickness(0, 16.6, 0, 0);
            deliveryDateButton.ButtonHeight = 61.42;
            bottomGrid.Margin = new Thickness(11, 18.6, 
                11, 0);
            bottomGrid.HeightRequest = 115;
            bottomGrid.ColumnSpacing = 14;
            leftCol.Width = GridLength.Star;
            rightCol.Width = GridLength.Star;
            // Image row of 74.5 instead of 94, matching the shorter grid.
            sunRow0.Height = 74.5;
            sunRow1.Height = GridLength.Auto;
            sendCalvovoNoteLabel.Margin = new Thickness(11, 0, 11, 8);
            sendCalvovoNoteLabel.FontSize = 14;
            // Scale shrinks the icon only when drawn, not its layout size, so the 74.5 row still
            // fits.
            sendCalvovoNoteImage.Scale = 0.8;
            spacerRow.HeightRequest = 0;
            spacerRow2.HeightRequest = 0;
            vhRow0.Height = 77.5;
            vhRow1.Height = GridLength.Auto;
            viewHistoryLabel.Margin = new Thickness(11, 0, 11, 13.5f);
            viewHistoryLabel.FontSize = 14;
            viewHistoryImage.Scale = 0.8;
            spacerRow2.HeightRequest = 30;
            archivedViewHistoryDropShadow.HorizontalOptions = LayoutOptions.Center;
            archivedViewHistoryDropShadow.WidthRequest = 122 * SizingUtilities.WidthRatio;
            // Same aspect rule as on phones: with a WidthRatio of 1, 122 × 0.9344262295 ≈ 114.
            archivedViewHistoryDropShadow.HeightRequest = 0.9344262295 * archivedViewHistoryDropShadow.WidthRequest;
            avhRow0.Height = 77.5;
            avhRow1.Height = GridLength.Auto;
            archivedViewHistoryLabel.Margin = new Thickness(11, 0, 11, 13.5f);
            archivedViewHistoryImage.Scale = 0.8;
            archivedViewHistoryLabel.FontSize = 14;
        }

        /// <summary>
        /// Small tablets share the tablet layout unchanged.
        /// </summary>
        public void AdaptForSmallTablet()
        {
            AdaptForTablet();
        }

        /// <summary>
        /// Tablet layout where widths, spacing and font sizes scale with screen width, and vertical
        /// margins scale with screen height. Buttons still use fixed heights of 121.42 and 91.42.
        /// </summary>
        public void AdaptForTablet()
        {
            archivedMessage.Margin = new Thickness(7, 22, 7, 0);
            subTitle.FontSize = 17;
            title.Margin = new Thickness(7, 22, 7, 0);
            subTitle.Margin = new Thickness(7, 18, 7, 0);
            reportEventButton.Margin = new Thickness(0, 12, 0, 0);
            reportEventButton.ButtonHeight = 121.42;
            returnToWorkButton.Margin = new Thickness(0, 21.6, 0, 0);
            returnToWorkButton.ButtonHeight = 91.42;
            deliveryDateButton.Margin = new Thickness(0, 21.6, 0, 0);
            deliveryDateButton.ButtonHeight = 91.42;
            // Centring the grid lets its Auto columns take only the cards' requested widths. The
            // spacing is 1.953125% of screen width, which is 20 on a 1024 wide screen.
            bottomGrid.HorizontalOptions = LayoutOptions.Center;
            bottomGrid.ColumnSpacing = 0.01953125 * CrossDisplay.ScreenWidth;
            spacerRow.HeightRequest = 0.02020497804 * CrossDisplay.ScreenHeight;
            // Auto columns size to each card's WidthRequest, unlike the Star columns on phones.
            leftCol.Width = GridLength.Auto;
            rightCol.Width = GridLength.Auto;
            // On a 1024 wide screen the card is 181 wide, and the 0.9328… factor below gives it a
            // height of about 168.9.
            sendCalvovoNoteDropShadow.WidthRequest = 0.1767578125 *
                                                  CrossDisplay.ScreenWidth;
            sendCalvovoNoteDropShadow.HeightRequest = 0.932865897421741 *
                                                   sendCalvovoNoteDropShadow.WidthRequest;
            // The icon is about 48% of the card width (about 87 on a 181 card) and square, since
            // its height copies its width.
            sendCalvovoNoteImage.WidthRequest = 0.4804026846 *
                                                sendCalvovoNoteDropShadow.WidthRequest;
            sendCalvovoNoteImage.HeightRequest = sendCalvovoNoteImage.WidthRequest;
            // Both rows are Auto on tablets, so their heights come from the image, label and
            // margin sizes set below.
            sunRow0.Height = GridLength.Auto;
            sunRow1.Height = GridLength.Auto;
            // Space above and below the icon is a share of screen height, so taller screens get
            // more space.
            sendCalvovoNoteImage.Margin = new Thickness(0, 0.009224011713031 * CrossDisplay.ScreenHeight, 0, 0.007174231332357 * CrossDisplay.ScreenHeight);
            // On a 1024 wide screen the label is 90 wide and the font size is 16, so longer text
            // wraps inside the card.
            sendCalvovoNoteLabel.WidthRequest = 0.087890625 * CrossDisplay.ScreenWidth;
            sendCalvovoNoteLabel.Margin = new Thickness(0, 0, 0, 0.008565153734 * CrossDisplay.ScreenHeight);
            sendCalvovoNoteLabel.FontSize = 0.015625 * CrossDisplay.ScreenWidth;
            viewHistoryDropShadow.WidthRequest = 0.1767578125 *
                                                 CrossDisplay.ScreenWidth;
            viewHistoryDropShadow.HeightRequest = 0.932865897421741 *
                                                  viewHistoryDropShadow.WidthRequest;
            // This icon is narrower (about 44% of the card) and slightly taller than wide, at
            // 1.0543 times its width.
            viewHistoryImage.WidthRequest = 0.4410067114 *
                                                   viewHistoryDropShadow.WidthRequest;
            viewHistoryImage.HeightRequest = 1.054329630193273 *
                                             viewHistoryImage.WidthRequest;
            vhRow0.Height = GridLength.Auto;
            vhRow1.Height = GridLength.Auto;
            viewHistoryImage.Margin = new Thickness(0, 0.01500732064 * CrossDisplay.ScreenHeight, 0, 0.01112737920937 * CrossDisplay.ScreenHeight);
            viewHistoryLabel.Margin = new Thickness(0, 0, 0, 0.01376281113 * CrossDisplay.ScreenHeight);
            viewHistoryLabel.FontSize = 0.015625 * CrossDisplay.ScreenWidth;
            // The gap before the archived card uses the same screen-height share as spacerRow.
            spacerRow2.HeightRequest = 0.02020497804 * CrossDisplay.ScreenHeight;
            archivedViewHistoryDropShadow.HorizontalOptions = LayoutOptions.Center;
            // The archived card repeats the View History card's sizing, so the two look the same
            // on tablets.
            archivedViewHistoryDropShadow.WidthRequest = 0.1767578125 *
                                                         CrossDisplay.ScreenWidth;
            archivedViewHistoryDropShadow.HeightRequest = 0.932865897421741 *
                                                          archivedViewHistoryDropShadow.WidthRequest;
            archivedViewHistoryImage.WidthRequest = 0.4410067114 *
                                                    archivedViewHistoryDropShadow.WidthRequest;
            archivedViewHistoryImage.HeightRequest = 1.054329630193273 *
                                                     archivedViewHistoryImage.WidthRequest;
            avhRow0.Height = GridLength.Auto;
            avhRow1.Height = GridLength.Auto;
            archivedViewHistoryImage.Margin = new Thickness(0, 0.01500732064 * CrossDisplay.ScreenHeight, 0, 0.01112737920937 * CrossDisplay.ScreenHeight);
            archivedViewHistoryLabel.Margin = new Thickness(0, 0, 0, 0.01376281113 * CrossDisplay.ScreenHeight);
            archivedViewHistoryLabel.FontSize = 0.015625 * CrossDisplay.ScreenWidth;
        }
    }
}
