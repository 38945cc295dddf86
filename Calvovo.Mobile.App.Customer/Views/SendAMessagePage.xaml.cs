/*
 * Lays out a message form whose large header image fades into a compact header as the user
 * scrolls, with sizes chosen per device idiom. The constructor loads the XAML and then calls
 * AdaptForIdiom. That method sets margins, font sizes and absolute-layout bounds for the headers,
 * the shadow gradient and the form controls, using OnIdiomExtended values scaled by
 * screen-to-design ratios. A ScrollY handler then cross-fades the two headers. The back button
 * gives a shared extension handler the first chance to act before the default behaviour.
 */
using System;
using System.Linq;
using Prism.Services;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Calvovo.Mobile.App.Customer.Services;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class SendAMessagePage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// Ratio of the device screen width to the design width, multiplied into design-unit values
        /// so they scale with the screen; being static, both ratios are computed once for the type.
        /// </summary>
        static readonly double adaptedWidth = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth;
        static readonly double adaptedHeight = CrossDisplay.ScreenHeight / SizingUtilities.DesignHeight;
        // used to center elements horizontally on the screen
        public static readonly OnIdiomExtended<Thickness> CommonHorizontalMargin = new OnIdiomExtended<Thickness> {
            SmallPhone = new Thickness(CrossDisplay.ScreenWidth * 07.5 / 100.0, 0),
            Phone = new Thickness (40.5 * adaptedWidth, 0),
            Tablet = new Thickness(CrossDisplay.ScreenWidth * 12.3 / 100.0, 0)
        };

        /// <summary>
        /// Used both as the height of the shadow strip and as part of the fade distance in the
        /// scroll handler.
        /// </summary>
        public static readonly double HeaderShadowHeight = Device.RuntimePlatform.Equals(Device.Android) ? 10 : 12;//The shadow rendering in android is different from in ios, so the android shadow header need to be lower than ios to have nicer effects.
        
        public SendAMessagePage()
        {
            InitializeComponent();
            AdaptForIdiom();

            // The handler receives every property change, so it acts only on ScrollY.
            scrollView.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals(ScrollView.ScrollYProperty.PropertyName))
                {
                    // At the top, or pulled past it with a negative offset, only the full header
                    // image shows.
                    if (scrollView.ScrollY <= 0)
                    {
                        smallHeader.Opacity = 0;
                        headerImage.Opacity = 1;
                    }
                    else
                    {
                        // Fade distance over which the big header collapses into the compact one;
                        // e.g. header 220, compact header 60, shadow 12 gives 148, so ScrollY 74
                        // sets compact opacity 0.5 and image opacity 0.5.
                        var transitionHeight = headerContainer.Height - smallHeader.Height - HeaderShadowHeight;
                        smallHeader.Opacity = scrollView.ScrollY / transitionHeight;
                        headerImage.Opacity = 1 - smallHeader.Opacity;
                        // The shadow below the compact header appears only once the scroll ratio
                        // reaches 1, i.e. the compact header is fully opaque.
                        smallHeaderGradient.IsVisible = smallHeader.Opacity >= 1;
                    }
                }
            };
        }

        /// <summary>
        /// Returning true consumes the back press; otherwise the platform default runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (this.HandleOnBackButtonPressed())
            {
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        // MUST IMPLEMENT IN ORDER TO SATISFY INTERFACE: IAdaptForIdiom
        public void AdaptForIdiom()
        {
            AdaptHeaderContent();
            AdaptSmallHeaderContent();

            // Reserves space at the end of the scroll content equal to twice the tab bar height.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;

            // Phone margins are fixed units, while tablet margins scale by the width and height
            // ratios; SmallTablet gets its own value here, unlike the later entries.
            mainStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(22, 22, 16, 0),
                Phone = new Thickness(31.5, 11, 31.5, 0),
                SmallTablet = new Thickness(196 * adaptedWidth, 46 * adaptedHeight, 196 * adaptedWidth, 0),
                Tablet = new Thickness(262 * adaptedWidth, 62 * adaptedHeight, 262 * adaptedWidth, 0)
            };
            benefitFloatingLabel.Margin = new Thickness(0);

            subjectLineFloatingLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 23.5, 0, 0),
                Phone = new Thickness(0, 23.5, 0, 0),
                Tablet = new Thickness(0, 47.2 * adaptedHeight, 0, 0)
            };

            messageBody.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 23.5, 0, 0),
                Phone = new Thickness(0, 23.5, 0, 0),
                Tablet = new Thickness(0, 47.2 * adaptedHeight, 0, 0)
            };

            charRemainingLabel.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 12,
                Tablet = 14
            };

            sendMessageButton.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 33, 0, 0),
                Phone = new Thickness(0, 33, 0, 0),
                Tablet = new Thickness(0, 54.9 * adaptedHeight, 0, 0)
            };

            cancelButton.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 16, 0, 0),
                Phone = new Thickness(0, 16, 0, 0),
                Tablet = new Thickness(0, 25.3 * adaptedHeight, 0, 0)
            };

            // All four bound values are proportional, so the scroll view fills the whole absolute
            // layout.
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);

            // Replaces the AutoSize height set in AdaptHeaderContent with an absolute share of
            // screen height: 18.93% on tablets, else 23.24%; e.g. a 800-unit phone screen gives
            // 185.92.
            AbsoluteLayout.SetLayoutBounds(headerImage, new Rectangle(0, 0, 1, CrossDisplay.ScreenHeight * (Device.Idiom == TargetIdiom.Tablet ? 18.93 : 23.24) / 100));
            AbsoluteLayout.SetLayoutFlags(headerImage, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            // Runs after every bound is set, adding safe-area padding to the page.
            CrossDisplay.AddSafeAreaPadding(this, false, true, false, false);
        }

        private void AdaptHeaderContent() {
            // Container height per idiom, scaled by the height ratio; its bounds then fill the
            // layout proportionally.
            headerContainer.HeightRequest = new OnIdiomExtended<double> { SmallPhone = 170 * adaptedHeight, Phone = 220 * adaptedHeight, Tablet = 350 * adaptedHeight };
            AbsoluteLayout.SetLayoutBounds(headerContainer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(headerContainer, AbsoluteLayoutFlags.All);
            headerImage.Source = new OnIdiomExtended<ImageSource> { Phone = "sendAMessageHeader.png", Tablet = "sendAMessageHeaderWide.png" };
            AbsoluteLayout.SetLayoutBounds(headerImage, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(headerImage, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            // Design font size times the width ratio; e.g. Phone 40 on a screen at 0.9 of design
            // width gives 36.
            headerLabel.FontSize = adaptedWidth * new OnIdiomExtended<double> { SmallPhone = 32, Phone = 40, Tablet = 70 };
            // X 0.5 is proportional, centring the label, while Y is an absolute offset because
            // only XProportional is set.
            AbsoluteLayout.SetLayoutBounds(headerLabel, new Rectangle(0.5, adaptedHeight * new OnIdiomExtended<double> { SmallPhone = 135, Phone = 170, Tablet = 250 }, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(headerLabel, AbsoluteLayoutFlags.XProportional);
            // Proportional position (1, 0) pins the search button to the top-right corner at its
            // natural size.
            AbsoluteLayout.SetLayoutBounds(searchButton, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(searchButton, AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Colours a shadow gradient per platform and places it: the default posY of -1 anchors it
        /// to the parent's bottom edge, any other value is an absolute Y offset. Platforms other
        /// than Android and iOS keep their existing colour.
        /// </summary>
        private void AdaptShadowGradient(SimpleLinearGradientBox gradient, double posY = -1)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    gradient.StartColor = Colors.CalvovoSkyLight5;
                    gradient.Opacity = 0.4;
                    break;
                case Device.iOS:
                    gradient.StartColor = Color.FromHex("#BDC3DAE7");
                    break;
            }
            // Compares against the -1 marker with a tolerance rather than ==.
            if (Math.Abs(posY - -1) < double.Epsilon)//Equals 
            {
                // Proportional Y of 1 aligns the strip's bottom with the parent's bottom; its
                // height stays absolute.
                AbsoluteLayout.SetLayoutBounds(gradient, new Rectangle(0, 1, 1, HeaderShadowHeight));
                AbsoluteLayout.SetLayoutFlags(gradient, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(gradient, new Rectangle(0, posY, 1, HeaderShadowHeight));
                AbsoluteLayout.SetLayoutFlags(gradient, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            }
        }

        private void AdaptSmallHeaderContent() {
            // Compact header height is fixed per idiom rather than scaled, and is applied as an
            // absolute height.
            var smallHeaderHeight = new OnIdiomExtended<double> { SmallPhone = 60, Phone = 60, Tablet = 82 };
            AbsoluteLayout.SetLayoutBounds(smallHeader, new Rectangle(0, 0, 1, smallHeaderHeight));
            AbsoluteLayout.SetLayoutFlags(smallHeader, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            // Tablet font tracks screen height; e.g. 0.0262 × 1024 ≈ 26.8.
            smallHeaderLabel.FontSize = new OnIdiomExtended<double> { SmallPhone = 25, Phone = 25, Tablet = 0.0262 * CrossDisplay.ScreenHeight };

            AdaptShadowGradient(smallHeaderGradient);
            // Shifts the gradient down by its own height, moving it below where its bounds place
            // it.
            smallHeaderGradient.TranslationY = HeaderShadowHeight;
        }


        private void BenefitPicker_Clicked(object sender, EventArgs e)
        {
            // Queues the focus call on the main thread; focusing the picker opens its selection
            // list.
            Device.BeginInvokeOnMainThread(() => {
                benefitPicker.Focus();
            });
        }


    }//public partial class SendAMessagePage : ContentPage, IAdaptForIdiom
}
