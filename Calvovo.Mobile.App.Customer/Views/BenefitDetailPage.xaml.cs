/*
 * A Xamarin.Forms page that shows the details of a benefit and scales its layout to the device. It
 * also runs a status-info overlay that slides in and out and hides or restores the app's
 * navigation. The constructor runs AdaptForIdiom once, which sizes each section by multiplying
 * per-idiom design values by SizingUtilities.WidthRatio or ContentWidthRatio. Setting
 * ShowStatusInfoScreen starts the overlay animation. Prism navigation callbacks set
 * skipFirstDismissal, and together with that flag they decide when a ToggleNavVisibilityEvent is
 * published to hide or restore the navigation.
 */
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Unity;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Views;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class BenefitDetailPage : ContentPage, IAdaptForIdiom, INavigationAware
    {
        
        #region Public Constants, Properties, & Methods

        /// <summary>
        /// Names of the navigation parameter keys this page checks in OnNavigatingTo and
        /// OnNavigatedTo.
        /// </summary>
        public static class NavParameters
        {

            /// <summary>
            /// If this key is present, skipFirstDismissal is set, so even the first closing of the
            /// overlay publishes the event that restores navigation.
            /// </summary>
            public const string ClaimListItem = "ClaimListItem";

        }

        /// <summary>
        /// Left and right margin in design units, chosen per idiom; on tablets it is 21% of the
        /// design width on each side.
        /// </summary>
        public static readonly double CommonHorizontalDesignMargin = new OnIdiomExtended<double> { SmallPhone = 17.35, Phone = 26.5, SmallTablet = 0.21 * SizingUtilities.DesignWidth, Tablet = 0.21 * SizingUtilities.DesignWidth };
        /// <summary>
        /// Scaled horizontal margin with zero vertical thickness; the Adapt methods use its Left
        /// value as both left and right padding of each section.
        /// </summary>
        public static readonly Thickness CommonHorizontalMargin = new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);
        /// <summary>
        /// Actual content width divided by design content width. Example: screen 400, horizontal
        /// thickness 60, design width 375, design margin 26.5 gives 340 / 322 ≈ 1.056.
        /// </summary>
        public static readonly double ContentWidthRatio = (CrossDisplay.ScreenWidth - CommonHorizontalMargin.HorizontalThickness) / (SizingUtilities.DesignWidth - CommonHorizontalDesignMargin * 2);
        /// <summary>
        /// Defaults to true, so the callback runs only on a real change and not at construction.
        /// The callback awaits the overlay animation for each change.
        /// </summary>
        public static readonly BindableProperty ShowStatusInfoScreenProperty = BindableProperty.Create(nameof(ShowStatusInfoScreen), typeof(bool), typeof(BenefitDetailPage), true, BindingMode.OneWay, propertyChanged: async (bindable, oldvalue, newvalue) => await ((BenefitDetailPage)bindable).OnShowStatusInfoScreenChangedAsync());
        public bool ShowStatusInfoScreen
        {

            get => (bool)GetValue(ShowStatusInfoScreenProperty);
            set => SetValue(ShowStatusInfoScreenProperty, value);

        }

        /// <summary>
        /// Lays out every section for the current idiom. AdaptStatusGrid must run before
        /// AdaptClaimFormCompletion and AdaptBigButtonsGrid, because those two read
        /// statusGradient.HeightRequest, which AdaptShadowGradient sets to 13.
        /// </summary>
        public void AdaptForIdiom()
        {
            // The top margin pushes the scrolling content below the nav header, which is laid out
            // at the same height in AdaptNavigationHeader.
            scrollView.Margin = new Thickness(0, CustomHeader.HeaderHeight, 0, 0);
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.SizeProportional);
            AdaptNavigationHeader();
            AdaptHeader();
            statusLine.HeightRequest = new OnIdiomExtended<double> { SmallPhone = 5.97, Phone = 7, SmallTablet = 8.16, Tablet = 10.89 };
            AdaptStatusGrid();
            AdaptClaimFormCompletion();
            AdaptBigButtonsGrid();
            CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);
        }

        #endregion


        #region Internal Event-Handling Methods

        /// <summary>
        /// Sizes the row of big buttons. The grid's HeightRequest works out to WidthRatio ×
        /// DesignHeight, because the scaled top and bottom margins added into gridHeight are
        /// subtracted again.
        /// </summary>
        private void AdaptBigButtonsGrid()
        {
            var buttonMargin = new OnIdiomExtended<double> { SmallPhone = 20.5, Phone = 23.75, SmallTablet = 30, Tablet = 40 };
            var actualHeight = BenefitDetailButton.DesignHeight + (double)buttonMargin * 2;
            var gridHeight = SizingUtilities.WidthRatio * actualHeight;
            bigButtonsGrid.ColumnSpacing = SizingUtilities.WidthRatio * (new OnIdiomExtended<double> { SmallPhone = 7.1, Phone = 8, SmallTablet = 9.9, Tablet = 13.2 });
            var marginTopBottom = SizingUtilities.WidthRatio * (double)buttonMargin;
            bigButtonsGrid.HeightRequest = gridHeight - marginTopBottom * 2;
            // The top padding is reduced by the status gradient's height (13), so the buttons sit
            // up under the shadow that overlaps them.
            bigButtonsGrid.Padding = new Thickness(CommonHorizontalMargin.Left, marginTopBottom - statusGradient.HeightRequest, CommonHorizontalMargin.Left, marginTopBottom);
            bigButtonSeparator.Margin = new Thickness(CommonHorizontalMargin.Left, 0);
            callButton.Margin = new Thickness(CommonHorizontalMargin.Left, marginTopBottom);
            // Arranges the columns for the current visibility now. The handler below repeats this
            // each time bigButton1.IsVisible changes.
            OnBigButton1VisibilityChanged();
            bigButton1.PropertyChanged += (sender, e) => { if (e.PropertyName.Equals(IsVisibleProperty.PropertyName)) { OnBigButton1VisibilityChanged(); } };
        }

        /// <summary>
        /// Sizes the claim-form row. On Phone, the margin is WidthRatio×12 − 6.5, so the height is
        /// WidthRatio×63 − 2×margin − 13 = WidthRatio×39.
        /// </summary>
        private void AdaptClaimFormCompletion()
        {
            var gridHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 56.21, Phone = 63, SmallTablet = 78.3225, Tablet = 104.43 };
            claimFormGrid.ColumnSpacing = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth * new OnIdiomExtended<double> { SmallPhone = 10.6, Phone = 12, SmallTablet = 15, Tablet = 20 };
            var marginTopBottom = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 11.35, Phone = 12, SmallTablet = 15.7875, Tablet = 21.05 } - statusGradient.HeightRequest / 2;
            claimFormGrid.HeightRequest = gridHeight - marginTopBottom * 2 - statusGradient.HeightRequest;
            // The extra 1 on top and the 1 less on the bottom move the content down one unit
            // without changing the total padding.
            claimFormGrid.Padding = new Thickness(CommonHorizontalMargin.Left, marginTopBottom + 1, CommonHorizontalMargin.Left, marginTopBottom - 1);
            // Moves the row up by half the gradient height (6.5), so it overlaps the status
            // gradient above it.
            claimFormGrid.TranslationY = -statusGradient.HeightRequest / 2;
            claimFormCol0.Width = ContentWidthRatio * new OnIdiomExtended<double> { SmallPhone = 34.55, Phone = 39d, SmallTablet = 48.405, Tablet = 64.54 };
            // The image is square and as wide as column 0, which scales with ContentWidthRatio
            // rather than WidthRatio.
            claimFormImage.HeightRequest = claimFormCol0.Width.Value;
            claimFormImage.WidthRequest = claimFormCol0.Width.Value;
            claimFormLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 12, Phone = 15, SmallTablet = 18, Tablet = 24 };
            claimFormProgressLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 11, Phone = 12, SmallTablet = 14.25, Tablet = 19 };
            claimFormChevron.HeightRequest = ContentWidthRatio * new OnIdiomExtended<double> { SmallPhone = 17.12, Phone = 19.33, SmallTablet = 23.99, Tablet = 31.99 };
            claimFormChevron.WidthRequest = ContentWidthRatio * new OnIdiomExtended<double> { SmallPhone = 9.51, Phone = 10.74, SmallTablet = 13.33, Tablet = 17.77 };
            AdaptShadowGradient(claimFormGradient);
        }

        /// <summary>
        /// Sizes the top header grid: five fixed-height rows, a square product icon as wide as
        /// column 1, a square edit icon and four label fonts, all scaled per idiom.
        /// </summary>
        private void AdaptHeader()
        {
            var gridHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 123.3, Phone = 136, SmallTablet = 176.625, Tablet = 235.5 };
            headerGrid.ColumnSpacing = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth * new OnIdiomExtended<double> { SmallPhone = 12, Phone = 13.5, SmallTablet = 16.65, Tablet = 22.2 };
            var marginTopBottom = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 21.35, Phone = 22.5, SmallTablet = 31.875, Tablet = 42.5 };
            headerGrid.HeightRequest = gridHeight - marginTopBottom * 2;
            headerGrid.Padding = new Thickness(CommonHorizontalMargin.Left, marginTopBottom);
            headerCol1.Width = ContentWidthRatio * new OnIdiomExtended<double> { SmallPhone = 44.29, Phone = 50, SmallTablet = 62.25, Tablet = 83 };
            productIcon.HeightRequest = headerCol1.Width.Value;
            productIcon.WidthRequest = headerCol1.Width.Value;
            var iconSize = ContentWidthRatio * new OnIdiomExtended<double> { SmallPhone = 16, Phone = 18, SmallTablet = 22.5, Tablet = 30 };
            editIcon.HeightRequest = iconSize;
            editIcon.WidthRequest = iconSize;
            headerRow1.Height = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 23, Phone = 27, SmallTablet = 32.25, Tablet = 43 };
            headerRow2.Height = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 17, Phone = 19, SmallTablet = 22.5, Tablet = 30 };
            headerRow3.Height = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 7.8, Phone = 9, SmallTablet = 12.225, Tablet = 16.3 };
            headerRow4.Height = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 15, Phone = 17, SmallTablet = 19.5, Tablet = 26 };
            headerRow5.Height = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 15, Phone = 17, SmallTablet = 19.5, Tablet = 26 };
            benefitNameLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 17, Phone = 20, SmallTablet = 24, Tablet = 32 };
            benefitIdentiferLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 12, Phone = 14, SmallTablet = 16.5, Tablet = 22 };
            benefitDateLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 11, Phone = 12, SmallTablet = 14.25, Tablet = 19 };
            benefitProductLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 11, Phone = 12, SmallTablet = 14.25, Tablet = 19 };
        }

        /// <summary>
        /// Places the nav header items in absolute coordinates. The info icon's X is counted in
        /// from the right, past the right button, the icon and a per-idiom gap.
        /// </summary>
        private void AdaptNavigationHeader()
        {
            var iconMargin = new OnIdiomExtended<double> { SmallPhone = 2.5, Phone = 8, SmallTablet = 138.75, Tablet = 185 };
            AbsoluteLayout.SetLayoutBounds(navHeader, new Rectangle(0, 0, 1, CustomHeader.HeaderHeight)); AbsoluteLayout.SetLayoutFlags(navHeader, AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(rightHeaderButton, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize)); AbsoluteLayout.SetLayoutFlags(rightHeaderButton, AbsoluteLayoutFlags.PositionProportional);
            // Absolute X of the info icon's left edge. For example, a screen of 400 with a right
            // button of 44, an icon of 20 and a gap of 8 gives 328.
            var headerIconToRight = CrossDisplay.ScreenWidth - rightHeaderButton.WidthRequest - infoIconSize - iconMargin;
            AbsoluteLayout.SetLayoutBounds(navInfoIcon, new Rectangle(headerIconToRight, 0.5, infoIconSize, infoIconSize)); AbsoluteLayout.SetLayoutFlags(navInfoIcon, AbsoluteLayoutFlags.YProportional);
            if (Device.Idiom == TargetIdiom.Desktop)
            {
                // On desktop the title is centred proportionally instead of being fitted between
                // the buttons.
                AbsoluteLayout.SetLayoutBounds(navHeaderLabel, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize)); AbsoluteLayout.SetLayoutFlags(navHeaderLabel, AbsoluteLayoutFlags.PositionProportional);
            }
            else
            {
                // The title runs from the back button's right edge to just before the info icon,
                // minus a phone-specific gap, so long titles do not overlap the icon.
                var width = headerIconToRight - backButton.WidthRequest - (new OnIdiomExtended<double> { SmallPhone = 23.125, Phone = 26.125 });
                AbsoluteLayout.SetLayoutBounds(navHeaderLabel, new Rectangle(backButton.WidthRequest, 0.5, width, AbsoluteLayout.AutoSize)); AbsoluteLayout.SetLayoutFlags(navHeaderLabel, AbsoluteLayoutFlags.YProportional);
            }
            AdaptShadowGradient(headerGradient);
            // Anchored at the header's bottom (Y = 1), full width, with a fixed height of 13; the
            // next line moves it down by its own height so the shadow hangs below the header.
            AbsoluteLayout.SetLayoutBounds(headerGradient, new Rectangle(0, 1, 1, headerGradient.HeightRequest)); AbsoluteLayout.SetLayoutFlags(headerGradient, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            headerGradient.TranslationY = headerGradient.HeightRequest;
        }

        private void AdaptStatusGrid()
        {
            var gridHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 61.21, Phone = 69, SmallTablet = 87.3225, Tablet = 116.43 };
            statusGrid.ColumnSpacing = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth * new OnIdiomExtended<double> { SmallPhone = 13.7, Phone = 16.5, SmallTablet = 20.025, Tablet = 26.7 };
            var marginTopBottom = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 12.55, Phone = 14.5, SmallTablet = 18.8625, Tablet = 25.15 };
            statusGrid.HeightRequest = gridHeight - marginTopBottom * 2;
            statusGrid.Padding = new Thickness(CommonHorizontalMargin.Left, marginTopBottom);
            statusGridRow1.Height = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 15, Phone = 17, SmallTablet = 19.5, Tablet = 26 };
            statusGridRow2.Height = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 20, Phone = 23, SmallTablet = 28.5, Tablet = 38 };
            statusLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 11, Phone = 12, SmallTablet = 14.25, Tablet = 19 };
            statusTextLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 15, Phone = 17, SmallTablet = 21, Tablet = 28 };
            todoLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 10, Phone = 12, SmallTablet = 15, Tablet = 20 };
            todoBadgeText.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 11, Phone = 12, SmallTablet = 15, Tablet = 20 };
            // The badge is square: height and width get the same scaled value.
            todoBadge.HeightRequest = todoBadge.WidthRequest = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 19.49, Phone = 22, SmallTablet = 27.3075, Tablet = 36.41 };
            AdaptShadowGradient(statusGradient);
            statusGridInfoIcon.HeightRequest = infoIconSize;
            statusGridInfoIcon.WidthRequest = infoIconSize;
            statusGridCol3.Width = GridLength.Auto;
            // A visible badge gives column 3 a fixed scaled width; a hidden badge returns it to
            // Auto. Until IsVisible changes, the column stays Auto.
            todoBadge.PropertyChanged += (sender, e) => { if (e.PropertyName.Equals(IsVisibleProperty.PropertyName)) { if (todoBadge.IsVisible) { statusGridCol3.Width = ContentWidthRatio * new OnIdiomExtended<double> { SmallPhone = 34, Phone = 40, SmallTablet = 49.5, Tablet = 66 }; } else { statusGridCol3.Width = GridLength.Auto; } } };
        }

        /// <summary>
        /// Styles a gradient as a faint shadow that fades to transparent. The height of 13 is not
        /// scaled, and the offsets in AdaptClaimFormCompletion, AdaptBigButtonsGrid and
        /// AdaptNavigationHeader are based on it.
        /// </summary>
        private void AdaptShadowGradient(SimpleLinearGradientBox gradient)
        {
            gradient.StartColor = Colors.CalvovoSkyLight5;
            gradient.EndColor = Color.Transparent;
            gradient.GradientDirection = GradientOrientation.TopLeftBottomRight;
            gradient.HeightRequest = 13;
            gradient.Opacity = 0.335;
        }

        /// <summary>
        /// Closing the overlay only clears the property; the change callback does the animation and
        /// the navigation events.
        /// </summary>
        private void CloseButton_Tapped(object sender, EventArgs e) => ShowStatusInfoScreen = false;

        private void InfoIcon_Tapped(object sender, EventArgs e)
        {
            // ShowLoading is turned off before the overlay opens; the overlay itself is shown
            // through IsVisible in OnShowStatusInfoScreenChangedAsync.
            loadingIndicator.ShowLoading = false;
            ShowStatusInfoScreen = true;
        }

        /// <summary>
        /// Switches the big-button grid between three and two columns. When shown from two columns,
        /// a column is inserted at index 0 and buttons 1–3 take columns 0–2. When hidden from
        /// three, index 0 is removed and buttons 2–3 move to columns 0–1.
        /// </summary>
        private void OnBigButton1VisibilityChanged()
        {
            if (bigButton1.IsVisible)
            {
                if (bigButtonsGrid.ColumnDefinitions.Count < 3)
                {
                    bigButtonsGrid.ColumnDefinitions.Insert(0, new ColumnDefinition());
                }
                Grid.SetColumn(bigButton1, 0);
                Grid.SetColumn(bigButton2, 1);
                Grid.SetColumn(bigButton3, 2);
            }
            else
            {
                if (bigButtonsGrid.ColumnDefinitions.Count == 3)
                {
                    bigButtonsGrid.ColumnDefinitions.RemoveAt(0);
                }
                Grid.SetColumn(bigButton2, 0);
                Grid.SetColumn(bigButton3, 1);
            }
        }

        #endregion


        #region Private Constants, Properties, & Methods

        /// <summary>
        /// Size of both info icons, the nav header icon and the status-grid icon, in unscaled units
        /// per idiom.
        /// </summary>
        private readonly double infoIconSize = new OnIdiomExtended<double> { SmallPhone = 19.33, Phone = 20d, SmallTablet = 25d, Tablet = 34.75 };
        /// <summary>
        /// False until the overlay has been dismissed once or the page was opened with
        /// ClaimListItem. While false, a dismissal does not publish the event that restores
        /// navigation.
        /// </summary>
        private bool skipFirstDismissal;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent has to run first, because it creates the XAML-named elements that
        /// AdaptForIdiom sizes.
        /// </summary>
        public BenefitDetailPage()
        {
            InitializeComponent();
            AdaptForIdiom();
        }

        #endregion


        /// <summary>
        /// Makes the info-icon pulse after closing the overlay happen only once per page instance.
        /// </summary>
        bool hasShownInfoIconAnimation = false;

        #region Lifecycle Methods

        /// <summary>
        /// Nothing runs without a BindingContext. Opening hides the navigation, shows
        /// loadingIndicator and animates it to full scale at its home position over 350 ms. Closing
        /// shrinks it toward the nav info icon's centre, then hides it.
        /// </summary>
        private async Task OnShowStatusInfoScreenChangedAsync()
        {
            uint length = 350;
            if (BindingContext != null)
            {
                // The IsVisible checks keep a repeated open or close from running the same
                // animation twice.
                if (ShowStatusInfoScreen && !loadingIndicator.IsVisible)
                {
                    CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(false);
                    loadingIndicator.IsVisible = true;
                    await Task.WhenAll(loadingIndicator.ScaleTo(1.0, length, Easing.CubicIn), loadingIndicator.TranslateTo(0, 0, length, Easing.CubicInOut));
                }
                else if (!ShowStatusInfoScreen && loadingIndicator.IsVisible)
                {
                    // The first dismissal on a page not opened with ClaimListItem does not restore
                    // navigation; it only sets the flag, so later dismissals do.
                    if (skipFirstDismissal)
                    {
                        CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(true);
                    }
                    else
                    {
                        skipFirstDismissal = true;
                    }
                    var gridCenter = navInfoIcon.Bounds.Center;
                    // Offset from the indicator's centre to the info icon's centre, so the overlay
                    // seems to shrink back into the icon that opened it.
                    var translateX = gridCenter.X - loadingIndicator.Bounds.Center.X;
                    var translateY = gridCenter.Y - loadingIndicator.Bounds.Center.Y;
                    await Task.WhenAll(loadingIndicator.ScaleTo(0, length, Easing.SinOut), loadingIndicator.TranslateTo(translateX, translateY, length, Easing.CubicInOut));
                    if (!hasShownInfoIconAnimation)
                    {
                        // Grows the icon to 2.5× and back, one after the other, so the user sees
                        // where the overlay went.
                        await navInfoIcon.ScaleTo(2.5, length, Easing.SpringIn);
                        await navInfoIcon.ScaleTo(1, length, Easing.SpringOut);
                        hasShownInfoIconAnimation = true;
                    }
                    loadingIndicator.IsVisible = false;
                    // The overlay may have been requested again while it was closing.
                    if (ShowStatusInfoScreen)
                    {
                        // If ShowStatusInfoScreen became true during the awaits, this call runs
                        // the opening branch, since IsVisible is now false.
                        await OnShowStatusInfoScreenChangedAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Restores navigation when leaving, but only if the flag is set; otherwise the hide was
        /// never published.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            if (skipFirstDismissal)
            {
                CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(true);
            }
        }

        /// <summary>
        /// On Android, a new navigation that set the flag hides the navigation after arrival;
        /// OnNavigatingTo handles iOS before arrival.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey(NavParameters.ClaimListItem))
            {
                skipFirstDismissal = true;
            }
            // GetNavigationMode is read only when the "__NavigationMode" key is present.
            if (parameters?.ContainsKey("__NavigationMode") == true &&
                parameters.GetNavigationMode() == NavigationMode.New &&
                Device.RuntimePlatform == Device.Android &&
                skipFirstDismissal)
            {
                CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(false);
            }
        }

        /// <summary>
        /// iOS counterpart of OnNavigatedTo. It sets the flag from the same key, so whichever
        /// callback runs first sets skipFirstDismissal.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey(NavParameters.ClaimListItem))
            {
                skipFirstDismissal = true;
            }
            if (parameters?.ContainsKey("__NavigationMode") == true &&
                parameters.GetNavigationMode() == NavigationMode.New &&
                Device.RuntimePlatform == Device.iOS &&
                skipFirstDismissal)
            {
                CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Publish(false);
            }
        }

        #endregion


    }
}
