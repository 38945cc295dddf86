/*
 * Builds the direct deposit form's per-device layout in code rather than markup. The constructor
 * calls AdaptForIdiom after the markup's elements exist, and AdaptForIdiom first lays out the
 * custom navigation header (title, right button, info icon, drop shadow), then sets margins, line
 * heights and a bottom spacer from values chosen per device idiom. In the header, the info icon's
 * left edge is an absolute x derived from screen width, and on phones the title's width is derived
 * from that same x. The hardware back button is routed through a shared extension before default
 * handling, and the account type button forwards focus to its picker.
 */
using System;
using Xamarin.Forms;

using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Abstractions;


namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class DirectDepositPage : ContentPage, IAdaptForIdiom
    {
        #region Variable Declarations

        /// <summary>
        /// The icon is square, so this one value serves as both width and height, and it is also
        /// subtracted when placing the icon against the right header button. Being static readonly,
        /// it is resolved once for the type rather than per page.
        /// </summary>
        static readonly double InfoIconSize = new OnIdiomExtended<double>
        {
            SmallPhone = 19.33,
            Phone = 20.0,
            SmallTablet = 26.0,
            Tablet = 34.75
        };

        #endregion
        
        #region Constructor

        public DirectDepositPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because every element adjusted here is created by
            // the markup and would still be null before it.
            AdaptForIdiom();
        }

        #endregion

        #region Adapt Methods

        public void AdaptForIdiom()
        {
            AdaptNavigationHeader();

            // Ratio of the actual screen width to the design width, used only for the tablet side
            // margins: a screen 1.5 times the design width gets 300 on each side instead of 200.
            var sizeTest = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth;

            // Adapt Interface Spacing
            mainStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(38.0, 20.0, 38.0, 0.0),
                Phone = new Thickness(32.0, 22.0, 32.0, 0.0),
                Tablet = new Thickness(200.0 * sizeTest, 40.0, 200.0 * sizeTest, 0.0)
            };

            // Adapt Font Sizes
            subTitleLabel.LineHeight = new OnPlatform<double>
            {
                Platforms = 
                {
                    new On
                    {
                        // Line height values differ in scale per platform (about 1.2 on Android
                        // versus 5 or 6 on iOS), so each platform gets its own idiom table.
                        Platform = new[] { "Android" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 1.2,
                            Phone = 1.25,
                            Tablet = 1.27
                        }
                    },
                    new On
                    {
                        Platform = new[] { "iOS" },
                        Value = new OnIdiomExtended<double>
                        {
                            SmallPhone = 5.0,
                            Phone = 5.0,
                            Tablet = 6.0
                        }
                    }
                }
            };

            // Smaller bottom margin on small phones keeps the claim name closer to the subtitle
            // than on larger devices.
            claimName.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(3.0, 0.0, 3.0, 2.0),
                Phone = new Thickness(3.0, 0.0, 3.0, 5.0),
                Tablet = new Thickness(10.0, 0.0, 10.0, 7.0)
            };

            subTitleLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(3.0, 0.0),
                Phone = new Thickness(3.0, 0.0),
                Tablet = new Thickness(10.0, 0.0)
            };

            // Adapt Spacing
            bankName.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0.0, 20.0, 0.0, 0.0),
                Phone = new Thickness(0.0, 38.0, 0.0, 0.0),
                Tablet = new Thickness(0.0, 40.0, 0.0, 0.0)
            };

            // Routing number, account number and account type rows share identical spacing per
            // idiom; change all three together to keep the form evenly spaced.
            routingNumber.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0.0, 17.5, 0.0, 0.0),
                Phone = new Thickness(0.0, 28.5, 0.0, 0.0),
                Tablet = new Thickness(0.0, 40.0, 0.0, 0.0)
            };

            accountNumber.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0.0, 17.5, 0.0, 0.0),
                Phone = new Thickness(0.0, 28.5, 0.0, 0.0),
                Tablet = new Thickness(0.0, 40.0, 0.0, 0.0)
            };

            accountTypeGrid.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0.0, 17.5, 0.0, 0.0),
                Phone = new Thickness(0.0, 28.5, 0.0, 0.0),
                Tablet = new Thickness(0.0, 40.0, 0.0, 0.0)
            };

            // The small negative side margins on phones let the button extend half a unit past the
            // stack's edges.
            submitButton.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0.0, 25.0, 0.0, 0.0),
                Phone = new Thickness(-0.5, 19.5, -0.5, 0.0),
                Tablet = new Thickness(0.0, 40.0, 0.0, 0.0)
            };

            // Adapt Layout
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2.0;

            // Add padding to avoid status bar and/or menu buttons and safe areas
            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);
        }

        /// <summary>
        /// Header layout runs in a fixed order: the right button and info icon come before the
        /// title because the phone title width depends on where the icon sits, and the gradient is
        /// styled before it is positioned because its height is read from HeightRequest.
        /// </summary>
        private void AdaptNavigationHeader()
        {
            // Adapt Header/Button Position
            AbsoluteLayout.SetLayoutBounds(navHeader, new Rectangle
                (0.0, 0.0, 1.0, CustomHeader.HeaderHeight));
            // Only width is proportional, so the header spans the full page width while its height
            // stays the fixed header height.
            AbsoluteLayout.SetLayoutFlags(navHeader,
                AbsoluteLayoutFlags.WidthProportional);

            // Adapt Right Header Button Position
            AbsoluteLayout.SetLayoutBounds(rightHeaderButton, new Rectangle
                (1.0, 0.0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            // With x proportional at 1.0, the button's right edge is pinned to the header's right
            // edge at its natural size.
            AbsoluteLayout.SetLayoutFlags(rightHeaderButton, 
                AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.PositionProportional);

            // Adapt Info Icon Position
            double rightBoundary = CrossDisplay.ScreenWidth -
                rightHeaderButton.WidthRequest - InfoIconSize - (double)new OnIdiomExtended<double>
            {
                SmallPhone = 2.5,
                Phone = 8.0,
                Tablet = 185.0  
            };

            // Only y is proportional, so the icon is vertically centred while its x stays the
            // absolute value computed above.
            AbsoluteLayout.SetLayoutBounds(navInfoIcon, new Rectangle
                (rightBoundary, 0.5, InfoIconSize, InfoIconSize));
            AbsoluteLayout.SetLayoutFlags(navInfoIcon, AbsoluteLayoutFlags.YProportional);

            // Tablets centre the title in the header; phones left-align it after the back button
            // and limit its width so it stops before the info icon.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                AbsoluteLayout.SetLayoutBounds(navHeaderLabel, new Rectangle
                    (0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(navHeaderLabel,
                    AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.PositionProportional);
            }

            else
            {
                // Space between the back button and the icon, less a small gap. Continuing the
                // example with a 44-wide back button on a phone: 303 − 44 − 26.125 = 232.875.
                double availableLength = rightBoundary - backButton.WidthRequest -
                    (double)new OnIdiomExtended<double>
                {
                    SmallPhone = 23.125,
                    Phone = 26.125
                };

                AbsoluteLayout.SetLayoutBounds(navHeaderLabel, new Rectangle(backButton.WidthRequest,
                    0.5, availableLength, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(navHeaderLabel, AbsoluteLayoutFlags.YProportional);
            }

            // Adapt Header Gradient
            AdaptShadowGradient(headerGradient);
            // Proportional y of 1.0 puts the gradient at the bottom of the header.
            AbsoluteLayout.SetLayoutBounds(headerGradient, new Rectangle
                (0.0, 1.0, 1.0, headerGradient.HeightRequest));
            AbsoluteLayout.SetLayoutFlags(headerGradient, 
                AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.XProportional);
            // Shifting it down by its own height (13) moves it just below the header, so the
            // shadow falls over the page content.
            headerGradient.TranslationY = headerGradient.HeightRequest;
        }

        private void AdaptShadowGradient(SimpleLinearGradientBox gradient)
        {
            // Fades from a light sky tint to transparent, top to bottom, at about one third
            // opacity.
            gradient.StartColor = Colors.CalvovoSkyLight5;
            gradient.EndColor = Color.Transparent;
            gradient.GradientDirection = GradientOrientation.TopBottom;
            gradient.HeightRequest = 13.0;
            gradient.Opacity = 0.335;
        }

        #endregion

        #region Event Handlers

        // Event handler to override Android hardware back button behavior
        protected override bool OnBackButtonPressed()
        {
            // Returning true means we should override this event,
            // while false means revert to normal behavior
            if (this.HandleOnBackButtonPressed())
            {
                return true;
            }
            // Reached only when the shared handler did not consume the press, so default
            // navigation applies.
            return base.OnBackButtonPressed();
        }

        private void AccountTypePickerButton_Clicked(object sender, EventArgs e)
        {
            // Focusing the picker brings up its selection list, so this button acts as the
            // picker's visible trigger.
            accountTypePicker.Focus();
        }

        #endregion
    }
}
