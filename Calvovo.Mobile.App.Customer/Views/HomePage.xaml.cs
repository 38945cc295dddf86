/*
 * Code-behind for a home screen. It sizes and places the logo, the welcome text, a two-by-two menu
 * grid with a call-to-action button, a badge and an error panel for each device idiom, and runs
 * the fade transitions between them. The constructor builds the XAML elements and binds
 * IsInErrorState to the binding context. It then lays everything out through AdaptForIdiom and
 * wires handlers that fade the menu grid in or out as the call-to-action text appears or clears.
 * On Android, extra handlers can force the grid visible through EnsureMenusAreVisible and publish
 * ToggleNavVisibilityEvent. Changes to IsInErrorState swap the error panel and the welcome/menu
 * content with a 500 ms fade.
 */
using System;
using Prism.Events;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class HomePage : ContentPage, IAdaptForIdiom
    {
        /// <summary>
        /// The callback runs OnIsInErrorStateChanged when the value changes. With the default of
        /// false, nothing runs until the value first becomes true.
        /// </summary>
        public static readonly BindableProperty IsInErrorStateProperty =
            BindableProperty.Create("IsInErrorState", typeof(bool), typeof(HomePage), false, propertyChanged: (bindable, oldValue, newValue) => (bindable as HomePage).OnIsInErrorStateChanged());
        
        public bool IsInErrorState
        {
            get { return (bool)GetValue(IsInErrorStateProperty); }
            set { SetValue(IsInErrorStateProperty, value); }
        }

        public HomePage()
        {
            InitializeComponent();

            // The binding names no source, so it reads IsInErrorState from whatever BindingContext
            // the page receives. Until one is set, the default false stands.
            SetBinding(IsInErrorStateProperty, new Binding(nameof(IsInErrorState)));

            // This call must follow InitializeComponent because it sets sizes on named elements
            // that InitializeComponent creates.
            AdaptForIdiom();

            // The call-to-action text works as the signal that the menu can show. Empty or
            // whitespace text hides the grid, and any other text reveals it.
            ctaButton.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals(Button.TextProperty.PropertyName))
                {
                    // The 0.1 opacity thresholds stop a fade from restarting. With text "Pay" and
                    // opacity 0, the grid fades to 1 over 500 ms. Setting the text again once the
                    // grid is at 1 does nothing.
                    if (!String.IsNullOrWhiteSpace(ctaButton.Text) && menuGrid.Opacity < 0.1)
                    {
                        menuGrid.FadeTo(1, 500, Easing.SinIn);

                        // The 500 ms delay matches the fade length. Returning false makes the
                        // timer fire only once.
                        if (Device.RuntimePlatform.Equals(Device.Android))
                            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                            {
                                CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(true);
                                return false;
                            });
                    }
                    else if (String.IsNullOrWhiteSpace(ctaButton.Text) && menuGrid.Opacity > 0.1)
                    {
                        menuGrid.FadeTo(0, 500, Easing.SinOut);
                    }
                }
            };

            // These Android-only handlers can bring the menu back when it stays fully transparent
            // even though loading has finished.
            if (Device.RuntimePlatform.Equals(Device.Android))
            {
                var logoGestureReg = new TapGestureRecognizer();
                logoGestureReg.Tapped += Logo_Tapped;
                // A double tap on the logo runs the same visibility check as the busy-indicator
                // path below.
                logoGestureReg.NumberOfTapsRequired = 2;
                logoImage.GestureRecognizers.Add(logoGestureReg);

                busyIndicator.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName.Equals(IsVisibleProperty.PropertyName))
                    {
                        if (!busyIndicator.IsVisible)
                        {
                            // Waits one second after the busy indicator hides.
                            // EnsureMenusAreVisible then acts only if the grid is still at zero
                            // opacity and no error is shown.
                            Device.StartTimer(TimeSpan.FromMilliseconds(1000), () =>
                            {
                                this.EnsureMenusAreVisible();
                                return false;
                            });
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Each value comes from casting an OnIdiomExtended table to the entry for the current
        /// idiom. Most entries are then scaled by SizingUtilities.WidthRatio or HeightRatio.
        /// </summary>
        public void AdaptForIdiom()
        {
            var logoImageHeight = SizingUtilities.HeightRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                Phone = 30.36,
                SmallTablet = 39.9,
                Tablet = 53.25
            };
            var logoImageY = SizingUtilities.HeightRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                Phone = 66.5,
                SmallTablet = 106.9,
                Tablet = 142.6
            };
            // Only X and width are proportional. X 0.5 centres the logo and width 1 spans the
            // layout, while Y and height stay in absolute units. On Phone with a ratio of 1, Y is
            // 66.5 and height is 30.36.
            AbsoluteLayout.SetLayoutBounds(logoImage, new Rectangle(0.5, logoImageY, 1, logoImageHeight));
            AbsoluteLayout.SetLayoutFlags(logoImage, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            welcomeLabel.FontSize = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 45,
                Phone = 52,
                SmallTablet = 63.5,
                Tablet = 84
            };

            // The welcome label is stacked below the logo as logo Y plus logo height plus a gap.
            // On Phone with both ratios at 1, that is 66.5 + 30.36 + 3.1 = 99.96.
            var welcomeLabelY = logoImageY + logoImageHeight + (SizingUtilities.WidthRatio *
                                                                (OnIdiomExtended<double>) new OnIdiomExtended<double>
                                                                {
                                                                    SmallPhone = 8.1,
                                                                    Phone = 3.1,
                                                                    SmallTablet = 18.5,
                                                                    Tablet = 24.1
                                                                });
            AbsoluteLayout.SetLayoutBounds(welcomeLabel, new Rectangle(0.5, welcomeLabelY, 1, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(welcomeLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            searchButton.Scale = (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                Phone = 1.25,
                Tablet = 1
            };

            // With PositionProportional, the point (1, 0) pins the auto-sized search button to the
            // top-right corner.
            AbsoluteLayout.SetLayoutBounds(searchButton, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(searchButton, AbsoluteLayoutFlags.PositionProportional);

            ctaButton.HeightRequest = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 48.68,
                Phone = 60.69,
                SmallTablet = 81.59,
                Tablet = 106.45
            };

            ctaButton.FontSize = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 15,
                Phone = 20,
                SmallTablet = 25.5,
                Tablet = 34
            };

            ctaButton.GradientDirection = GradientOrientation.LeftRight;
            ctaButton.GradientEndColor = Colors.CalvovoPoolDark1;
            ctaButton.GradientStartColor = Colors.CalvovoPoolLight1;

            menuGrid.ColumnSpacing = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 6.9,
                Phone = 8.7,
                SmallTablet = 11.4,
                Tablet = 15.2
            };

            menuGrid.RowSpacing = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 10.3,
                Phone = 13,
                SmallTablet = 17.5,
                Tablet = 22.8
            };

            var menuButtonWidth = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 270,
                Phone = 341,
                SmallTablet = 450,
                Tablet = 600
            };

            var menuGridY = SizingUtilities.HeightRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 180.2,
                Phone = 188,
                SmallTablet = 272.6,
                Tablet = 355.7
            };

            var menuButtonMinSize = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 131.77,
                Phone = 166.23,
                SmallTablet = 218.6,
                Tablet = 291.55
            };

            // The row height is this fraction of the column width, so the menu cells are slightly
            // wider than tall. On Phone with a ratio of 1, 166.23 × 0.89634 ≈ 149.0.
            var buttonRatio = 0.89634;

            column1.Width = menuButtonMinSize;
            column2.Width = menuButtonMinSize;

            row1.Height = menuButtonMinSize * buttonRatio;
            row2.Height = menuButtonMinSize * buttonRatio;
            // The third row holds the call-to-action button, so its height is the button height
            // plus 1.5 row spacings. On Phone with a ratio of 1, that is 60.69 + 19.5 = 80.19.
            row3.Height = ctaButton.HeightRequest + (menuGrid.RowSpacing * 1.5);

            // Only X is proportional, so the grid is centred horizontally. Its width and Y are
            // absolute scaled values.
            AbsoluteLayout.SetLayoutBounds(menuGrid, new Rectangle(0.5, menuGridY, menuButtonWidth, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(menuGrid, AbsoluteLayoutFlags.XProportional);

            AdaptButtonIcon(myPaymentsIcon);
            AdaptButtonIcon(todoIcon);
            AdaptButtonIcon(sendMessageIcon);
            AdaptButtonIcon(quicklinksIcon);

            AdaptButtonLabel(myPaymentsLabel);
            AdaptButtonLabel(todoLabel);
            AdaptButtonLabel(sendMessageLabel);
            AdaptButtonLabel(quicklinksLabel);

            todoBadge.HeightRequest = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 22.13,
                Phone = 22.13,
                SmallTablet = 29.115,
                Tablet = 38.82
            };

            todoBadgeLabel.FontSize = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 12,
                SmallTablet = 15.75,
                Tablet = 21
            };

            // The label is one unit narrower than the badge and has a one-unit left margin, so
            // together they fill the badge height. On Phone that is 21.13 + 1 = 22.13.
            todoBadgeLabel.WidthRequest = todoBadge.HeightRequest - 1;
            todoBadgeLabel.Margin = new Thickness(1, 0, 0, 0);

            // Positions are proportional, which places the badge near the top-right of its parent
            // layout.
            AbsoluteLayout.SetLayoutBounds(todoBadge, new Rectangle(0.925, 0.1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(todoBadge, AbsoluteLayoutFlags.PositionProportional);

            oopsLabel.Margin = (OnIdiomExtended<Thickness>) new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, SizingUtilities.HeightRatio * 12, 0, SizingUtilities.HeightRatio * 8),
                Phone = new Thickness(0, SizingUtilities.HeightRatio * 15, 0, SizingUtilities.HeightRatio * 11),
                SmallTablet = new Thickness(0, SizingUtilities.HeightRatio * 19.5, 0, SizingUtilities.HeightRatio * 14.25),
                Tablet = new Thickness(0, SizingUtilities.HeightRatio * 26, 0, SizingUtilities.HeightRatio * 19)
            };

            oopsImage.Source = (OnIdiomExtended<ImageSource>) new OnIdiomExtended<ImageSource>
            {
                Phone = ImageSource.FromFile("oops.png"),
                Tablet = ImageSource.FromFile("oopsWide.png")
            };

            // Both spans use 90% of the call-to-action font size, which is 18 on Phone with a
            // ratio of 1. The leading and trailing newlines add blank lines around the bold first
            // line.
            oopsDescriptionLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        FontFamily = Fonts.OpenSansBold,
                        FontSize = ctaButton.FontSize * 0.9,
                        Text = $"{Environment.NewLine}{AppResources.Home_Label_OopsDescription1}{Environment.NewLine}"
                    },
                    new Span
                    {
                        FontFamily = Fonts.OpenSansRegular,
                        FontSize = ctaButton.FontSize * 0.9,
                        Text = $"{AppResources.Home_Label_OopsDescription2}{Environment.NewLine}"
                    }
                }
            };
                
            // The refresh button copies the call-to-action size and gradient, so these lines must
            // run after the ctaButton values above are set.
            refreshButton.FontSize = ctaButton.FontSize;
            refreshButton.HeightRequest = ctaButton.HeightRequest;
            refreshButton.GradientDirection = GradientOrientation.LeftRight;
            refreshButton.GradientEndColor = Colors.CalvovoPoolDark1;
            refreshButton.GradientStartColor = Colors.CalvovoPoolLight1;
            refreshButton.WidthRequest = menuButtonWidth;

            // The error panel starts at the welcome label's Y and spans the full width, so it
            // takes the place of the welcome text and menu.
            AbsoluteLayout.SetLayoutBounds(oopsStack, new Rectangle(0, welcomeLabelY, 1, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(oopsStack, AbsoluteLayoutFlags.WidthProportional);
                
           
            CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);
            CrossDisplay.AddTabBarMargin(scrollView);
        }

        /// <summary>
        /// Sets a square icon whose side is the scaled idiom width. It is centred horizontally a
        /// quarter of the way down its parent through proportional positioning.
        /// </summary>
        private void AdaptButtonIcon(Image image)
        {
            var iconWidth = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 62.8,
                Phone = 80,
                SmallTablet = 104.25,
                Tablet = 139
            };
            AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.5, 0.25, iconWidth, iconWidth));
            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Sets the idiom font size and anchors the auto-sized label centred near the bottom of its
        /// parent.
        /// </summary>
        private void AdaptButtonLabel(Label label)
        {
            label.FontSize = SizingUtilities.WidthRatio * (OnIdiomExtended<double>) new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 14,
                SmallTablet = 18,
                Tablet = 24
            };
            AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0.5, 0.9262, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
        }

        private void EnsureMenusAreVisible()
        {
            // All three conditions must hold: loading is finished, no error is shown, and the grid
            // is fully transparent. This keeps the check from overriding a fade in progress or the
            // error panel.
            if (!busyIndicator.IsVisible && !IsInErrorState && Math.Abs(menuGrid.Opacity) < double.Epsilon)
            {
                // Opacity is set directly, with no animation, and IsVisible is set as well, so the
                // grid appears even if it was hidden.
                menuGrid.Opacity = 1;
                menuGrid.IsVisible = true;

                CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(true);
            }
        }
        /// <summary>
        /// Handles the Android double tap on the logo by running the same check as the
        /// busy-indicator timer.
        /// </summary>
        private void Logo_Tapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform.Equals(Device.Android))
                EnsureMenusAreVisible();
        }

        /// <summary>
        /// In the error state, the welcome text and menu are hidden at once and the error panel
        /// fades from 0 to 1 over 500 ms. When the error clears, the welcome text and menu fade
        /// back in.
        /// </summary>
        void OnIsInErrorStateChanged()
        {
            if (IsInErrorState)
            {
                welcomeLabel.IsVisible = false;
                menuGrid.IsVisible = false;

                var innerAnimation = new Animation(
                    (double o) => { oopsStack.Opacity = o; },
                    0,
                    1,
                    Easing.SinIn
                );
            
                var onTopAnimation = new Animation();
                onTopAnimation.Add(0, 1, innerAnimation);
                onTopAnimation.Commit(this, "fade", length: 500, rate: 250);    
            }
            else
            {
                // Zeroing the opacities first makes the fade start from invisible. The error panel
                // is hidden by opacity alone, because its IsVisible is not changed.
                oopsStack.Opacity = 0;
                welcomeLabel.Opacity = 0;
                menuGrid.Opacity = 0;
            
                welcomeLabel.IsVisible = true;
                menuGrid.IsVisible = true;
            
                // One callback drives both elements, so the welcome text and menu fade in
                // together. The grid ends at opacity 1 whatever the call-to-action text is.
                var innerAnimation = new Animation(
                    (double o) =>
                    {
                        welcomeLabel.Opacity = o;
                        menuGrid.Opacity = o;
                    },
                    0,
                    1,
                    Easing.SinIn
                );
            
                var onTopAnimation = new Animation();
                onTopAnimation.Add(0, 1, innerAnimation);
                onTopAnimation.Commit(this, "fade", length: 500, rate: 250);    
            }
        }
    }
}
