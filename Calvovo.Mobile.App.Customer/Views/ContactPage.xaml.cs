/*
 * Sizes the contact page per device idiom, scaling most values by SizingUtilities.WidthRatio. The
 * constructor calls AdaptForIdiom right after InitializeComponent, then pads the safe area on
 * every side except the bottom. Property changes on the two cards and their images and labels are
 * all routed to Adapters.ConfigureCardOnEvent.
 */
using System;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ContactPage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Shared by the subtitle, availability and fax labels so they stay the same size.
        /// </summary>
        private readonly double mainFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 13, Phone = 14, Tablet = 20 };
        /// <summary>
        /// DefaultSpacing is a const, so using it before its declaration is fine. A phone with
        /// WidthRatio 1 gets 30 - 6 = 24.
        /// </summary>
        private readonly double faxLabelMarginY = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 22.5, Phone = 30, SmallTablet = 73.2, Tablet = 97.6 } - DefaultSpacing;
        private const double DefaultSpacing = 6;

        public ContactPage()
        {
            InitializeComponent();
            AdaptForIdiom();

            CrossDisplay.AddSafeAreaPadding(this, bottom: false);
        }

        public void AdaptForIdiom()
        {
            // Handlers are only added, so calling AdaptForIdiom a second time would subscribe each
            // one twice.
            cardSendAMessage.PropertyChanged += Adapters.ConfigureCardOnEvent;
            cardCallCalvovo.PropertyChanged += Adapters.ConfigureCardOnEvent;
            imageSendAMessage.PropertyChanged += Adapters.ConfigureCardOnEvent;
            imageCallCalvovo.PropertyChanged += Adapters.ConfigureCardOnEvent;
            labelSendAMessage.PropertyChanged += Adapters.ConfigureCardOnEvent;
            labelCallCalvovo.PropertyChanged += Adapters.ConfigureCardOnEvent;

            headerImage.Source = ImageSource.FromFile(new OnIdiomExtended<string>
            {
                Phone = "contactCalvovoHeader.png",
                Tablet = "contactCalvovoHeaderWide.png"
            });

            labelTitle.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 33, Phone = 44, Tablet = 70 };

            labelSubtitle.FontSize = mainFontSize;
            labelRepAvailability.FontSize = mainFontSize;
            labelFaxNumber.FontSize = mainFontSize;

            // Zero horizontally, and faxLabelMarginY both above and below.
            labelFaxNumber.Margin = new Thickness(0, faxLabelMarginY);
            // The tablet value scales with the raw screen width rather than WidthRatio; a
            // 1024-wide screen gives 23.
            gridCard.Spacing = new OnIdiomExtended<double>
            {
                SmallPhone = 17,
                Phone = 22,
                Tablet = CrossDisplay.ScreenWidth * 0.0224609375
            };

            var mainStackMarginHorizontal = SizingUtilities.WidthRatio * 25;

            var extendedMarginHorizontal = SizingUtilities.WidthRatio * 180;
            // Side margins scale with WidthRatio, but the bottom stays a fixed 40. A small tablet
            // gets 0.75 × 180 = 135 × WidthRatio on each side.
            stackLayoutContainer.Margin = new OnIdiomExtended<Thickness>
            {
                Phone = new Thickness(mainStackMarginHorizontal, 0, mainStackMarginHorizontal, 40),
                SmallTablet = new Thickness(extendedMarginHorizontal * 0.75, 0, extendedMarginHorizontal * 0.75, 40),
                Tablet = new Thickness(extendedMarginHorizontal, 0, extendedMarginHorizontal, 40)
            };
            stackLayoutContainer.Spacing = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { Phone = 15, Tablet = 60 };

            // TranslationY moves the stack up only when drawn, without changing the layout space
            // it occupies.
            stackLayoutContainer.TranslationY = new OnIdiomExtended<double>
            {
                Phone = -5,
                Tablet = -25
            };

            // Tablets show the availability text on one line by turning each newline into a space.
            labelRepAvailability.Text = new OnIdiomExtended<string>
            {
                Phone = AppResources.Contact_Label_RepAvailability,
                Tablet = AppResources.Contact_Label_RepAvailability.Replace('\n', ' ')
            };
        }
    }
}
