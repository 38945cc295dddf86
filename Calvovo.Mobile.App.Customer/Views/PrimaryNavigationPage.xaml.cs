/*
 * Runs a tabbed shell whose five custom buttons replace the platform tab bar, and keeps button
 * highlight, the current child page and each tab's navigation stack in step. Button taps and
 * messages from the shared event aggregator all go through SwitchTab, NavigateToTabRoot and
 * TriggerNavigationEvents. The lists tabButtons, tabTypes and initialNavigation share one tab
 * index, which must match the order of Children. Each tab's first visit sends NavigationMode.New
 * to its view model, and later visits send Back only to view models that opt in. The three
 * subscriptions taken in the constructor are released in Destroy.
 */
using Prism.Events;
using Prism.Navigation;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class PrimaryNavigationPage : CustomTabbedPage, INavigatedAware, IAdaptForIdiom, IDestructible
    {
        #region Fields

        /// <summary>
        /// Bar height per device idiom, used both as the height of each button and as part of the
        /// offset that hides the bar.
        /// </summary>
        public static readonly double TabBarHeight = new OnIdiomExtended<double>
        {
            SmallPhone = 58,
            Phone = 63,
            SmallTablet = 72,
            Tablet = 95.5
        };

        /// <summary>
        /// One flag per tab, true until that tab has received its first navigation event.
        /// </summary>
        private readonly List<bool> initialNavigation;
        /// <summary>
        /// Downward offset that moves the tab menu fully off screen: bar height plus the top shadow
        /// plus the bottom safe-area inset.
        /// </summary>
        private readonly double tabBarTranslationYHidden;
        private readonly List<NavBarButton> tabButtons;
        private readonly List<Type> tabTypes;

        private TapGestureRecognizer logoutGestureRecognizer;
        /// <summary>
        /// Stops NavigateToTabRoot from starting a second pop sequence while one is still awaiting
        /// animations or pops.
        /// </summary>
        private volatile bool navigatingToRoot;
        private SubscriptionToken navigateAndPopToRoot;
        private SubscriptionToken navigateModalEventToken;
        private SubscriptionToken toggleNavVisibilityEventToken;

        #endregion

        #region Constructors

        public PrimaryNavigationPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it positions the named XAML buttons; home is
            // tab 0 and starts highlighted.
            AdaptForIdiom();
            homeButton.IsSelected = true;

            // Start event nav flag
            initialNavigation = new List<bool> { true, true, true, true, true };

            // NOTE: This list should remain in the same order as the children of the content page.
            tabButtons = new List<NavBarButton> { homeButton, benefitsButton, absencesButton, contactButton, profileButton };
            tabTypes = new List<Type> { typeof(HomePage), typeof(BenefitsPage), typeof(AbsencesPage), typeof(ContactPage), typeof(ProfilePage) };

            // The recognizer is never attached to a view; OnBackButtonPressed uses it only to
            // reach the bound LogoutCommand.
            logoutGestureRecognizer = new TapGestureRecognizer();
            logoutGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("LogoutCommand", BindingMode.Default, null, null, null, BindingContext));

            // On iOS every NavigationPage child gets black bar text.
            if (Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                foreach (var item in this.Children)
                {
                    var page = item as NavigationPage;

                    if (page != null)
                        page.BarTextColor = Xamarin.Forms.Color.Black;
                }
            }

            tabBarTranslationYHidden = TabBarHeight + tabBarTopShadow.HeightRequest + CrossDisplay.SafeAreaInsetBottom;
            // The bar starts hidden and stays off screen until ToggleNavVisiblity(true) runs, for
            // example from OnNavigatedTo with a tab index.
            CustomTabMenu.TranslationY = tabBarTranslationYHidden;

            // The tokens are kept so that Destroy can unsubscribe these handlers.
            navigateAndPopToRoot = CrossMessaging.Current
                .GetEvent<NavigateToRootTabEvent>()
                .Subscribe(SwitchAndPopToRoot);

            // This handles nav events from the "popup" menu
            navigateModalEventToken = CrossMessaging.Current
                .GetEvent<NavigateModalEvent>()
                .Subscribe(NavigateModal);

            toggleNavVisibilityEventToken = CrossMessaging.Current
                .GetEvent<ToggleNavVisibilityEvent>()
                .Subscribe(ToggleNavVisiblity);
        }

        #endregion

        #region INavParameters

        /// <summary>
        /// Keys for navigation parameters; only TabIndex is read in this class.
        /// </summary>
        public static class NavParameters
        {
            public const string ClaimContext = "ClaimContext";
            public const string Path = "Path";
            public const string TabIndex = "TabIndex";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Places benefits and absences left of center, home at the center and contact and profile
        /// right of it, using absolute coordinates from CalculateTabButtonX, then sizes the
        /// container to the bar height plus the bottom safe-area padding.
        /// </summary>
        public void AdaptForIdiom()
        {
            var w = homeButton.WidthRequest;
            var h = TabBarHeight;
            AbsoluteLayout.SetLayoutBounds(benefitsButton, new Rectangle(CalculateTabButtonX(-2, w), 0, w, h));
            AbsoluteLayout.SetLayoutFlags(benefitsButton, default(AbsoluteLayoutFlags));
            AbsoluteLayout.SetLayoutBounds(absencesButton, new Rectangle(CalculateTabButtonX(-1, w), 0, w, h));
            AbsoluteLayout.SetLayoutFlags(absencesButton, default(AbsoluteLayoutFlags));
            AbsoluteLayout.SetLayoutBounds(homeButton, new Rectangle(CalculateTabButtonX(0, w), 0, w, h));
            AbsoluteLayout.SetLayoutFlags(homeButton, default(AbsoluteLayoutFlags));
            AbsoluteLayout.SetLayoutBounds(contactButton, new Rectangle(CalculateTabButtonX(1, w), 0, w, h));
            AbsoluteLayout.SetLayoutFlags(contactButton, default(AbsoluteLayoutFlags));
            AbsoluteLayout.SetLayoutBounds(profileButton, new Rectangle(CalculateTabButtonX(2, w), 0, w, h));
            AbsoluteLayout.SetLayoutFlags(profileButton, default(AbsoluteLayoutFlags));

            tabMenuContainer.MinimumHeightRequest = h;
            tabMenuContainer.HeightRequest = h;
            CrossDisplay.AddSafeAreaPadding(tabMenuContainer, false, false, false, true); // Bottom
        }

        public void Destroy()
        {
            CrossMessaging.Current.GetEvent<NavigateToRootTabEvent>().Unsubscribe(navigateAndPopToRoot);
            CrossMessaging.Current.GetEvent<NavigateModalEvent>().Unsubscribe(navigateModalEventToken);
            CrossMessaging.Current.GetEvent<ToggleNavVisibilityEvent>().Unsubscribe(toggleNavVisibilityEventToken);
        }

        /// <summary>
        /// Leaving the page needs no handling.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// A parsable TabIndex highlights that button, shows the bar and marks the tab as visited,
        /// but it does not change CurrentPage or send events to the tab. The index is used without
        /// a range check, so it must be 0 to 4. With no TabIndex, tab 0 gets its first-visit events
        /// only once.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            string tabIndexString;

            if (parameters != null &&
                parameters.TryGetValue(NavParameters.TabIndex, out tabIndexString) &&
                int.TryParse(tabIndexString, out var tabIndex))
            {
                var button = tabButtons[tabIndex];
                SetTabButtonVisualStateToSelected(button);
                ToggleNavVisiblity(true);
                initialNavigation[tabIndex] = false;
            }
            else if (initialNavigation[0])
                TriggerNavigationEvents(0);
        }

        /// <summary>
        /// The hardware back button runs the logout command, and returning true stops the default
        /// back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            logoutGestureRecognizer.Command.Execute(null);
            return true;
        }

        /// <summary>
        /// Example with screen width 400, button width 80 and phone spacing 0: the center is 200,
        /// so index 0 gives 160, -1 gives 80, -2 gives 0, 1 gives 240 and 2 gives 320. The buttons
        /// therefore touch each other. On tablet, each step away from the center adds one more
        /// spacing gap.
        /// </summary>
        private double CalculateTabButtonX(int indexFromCenter, double width)
        {
            // Gap between neighboring buttons: zero on phone, proportional to the screen width on
            // tablet.
            OnIdiomExtended<double> FlexSpacing = new OnIdiomExtended<double>
            {
                Phone = 0,
                Tablet = 0.03496 * CrossDisplay.ScreenWidth
            };
            var screenCenter = CrossDisplay.ScreenWidth / 2;
            var widthHalf = width / 2;
            if (indexFromCenter == 0) return screenCenter - widthHalf;
            else if (indexFromCenter < 0) return screenCenter - widthHalf - width * Math.Abs(indexFromCenter) - (double)FlexSpacing * Math.Abs(indexFromCenter);
            return screenCenter + widthHalf + width * Math.Abs(indexFromCenter - 1) + (double)FlexSpacing * Math.Abs(indexFromCenter);
        }

        /// <summary>
        /// Pops the current tab back to its root page one page at a time, fading the stack out and
        /// back in. Any view model that refuses through IConfirmNavigation or
        /// IConfirmNavigationAsync stops the loop and suppresses the events. Nothing happens if the
        /// top page is already of the tab's root type or if a run is already in progress.
        /// </summary>
        private async Task NavigateToTabRoot(int index)
        {
            if (!navigatingToRoot)
            {
                var np = CurrentPage as NavigationPage;

                if (np != null)
                {
                    navigatingToRoot = true;
                    var type = tabTypes[index];
                    if (np.CurrentPage != null && !(np.CurrentPage.GetType().Equals(type)))
                    {
                        var navParms = new NavigationParameters();
                        // The same Back-mode parameters go to the confirmation checks and to the
                        // events sent to the page that ends up on top.
                        navParms.Add(KnownNavigationParameters.NavigationMode, NavigationMode.Back);
                        bool skipNavEvents = false;
                        while (np.CurrentPage != null && !np.CurrentPage.Equals(np.RootPage))
                        {
                            if (np.CurrentPage.BindingContext is IConfirmNavigation confirmNavigation && !confirmNavigation.CanNavigate(navParms))
                            {
                                skipNavEvents = true;
                                break;
                            }

                            if (np.CurrentPage.BindingContext is IConfirmNavigationAsync confirmNavigationAsync && !(await confirmNavigationAsync.CanNavigateAsync(navParms)))
                            {
                                skipNavEvents = true;
                                break;
                            }

                            // The fade runs only on the first pop, because the opacity stays at 0
                            // for the later ones.
                            if (np.Opacity > 0)
                                await np.FadeTo(0, 250);

                            // The view model is captured before PopAsync because afterwards
                            // CurrentPage refers to the page below, and it is destroyed only once
                            // its page has left the stack.
                            IDestructible destructible = null;
                            if (np.CurrentPage.BindingContext is IDestructible d)
                            {
                                destructible = d;
                            }

                            await np.PopAsync(false);
                            destructible?.Destroy();
                            destructible = null;
                        }

                        // This reads whatever page is now on top: the root, or the page that
                        // refused to leave.
                        var iaware = np.CurrentPage?.BindingContext as IPrimaryNavigationAware;

                        if (!skipNavEvents)
                        {
                            if (iaware?.ReceivesPrimaryNavigationEvents == true)
                                (np.CurrentPage.BindingContext as INavigatingAware)?.OnNavigatingTo(navParms);
                        }

                        // The fade-in runs even when a page refused, so the stack never stays
                        // invisible.
                        await np.FadeTo(1, 250);

                        if (!skipNavEvents)
                        {
                            if (iaware?.ReceivesPrimaryNavigationEvents == true)
                                (np.CurrentPage.BindingContext as INavigatedAware)?.OnNavigatedTo(navParms);
                        }
                    }

                    navigatingToRoot = false;
                }
            }
        }

        /// <summary>
        /// Forwards a path navigation request to the view model of the current tab's top page;
        /// Item1 is the path and Item2 the third argument. The request is ignored if that view
        /// model is not IPrimaryNavigationAware.
        /// </summary>
        private async void NavigateModal(Tuple<string, bool> options)
        {
            if (CurrentPage is NavigationPage np && np.CurrentPage?.BindingContext is IPrimaryNavigationAware iaware)
            {
                await iaware.NavigateToPathAsync(options.Item1, true, options.Item2);
            }
        }

        /// <summary>
        /// Out-of-range indexes are ignored. Otherwise the button is highlighted, the tab is
        /// switched (firing its events), and then the tab is popped to its root.
        /// </summary>
        private async void SwitchAndPopToRoot(int index)
        {
            if (index >= 0 && index < Children.Count)
            {
                SetTabButtonVisualStateToSelected(index);
                SwitchTab(index);
                await NavigateToTabRoot(index);
            }
        }

        private void SwitchTab(int index)
        {
            // CurrentPage must be set first, because TriggerNavigationEvents reads the view model
            // from it.
            CurrentPage = Children[index];
            TriggerNavigationEvents(index);
        }

        /// <summary>
        /// Tapping the already selected tab pops it to its root; tapping another tab switches to it
        /// and leaves its stack as it was.
        /// </summary>
        private async void TabButton_Tapped(object sender, EventArgs e)
        {
            if (sender is NavBarButton b)
            {
                var index = tabButtons.IndexOf(b);

                if (b.IsSelected)
                    await NavigateToTabRoot(index);
                else
                {
                    SetTabButtonVisualStateToSelected(b);
                    SwitchTab(index);
                }
            }
        }

        /// <summary>
        /// A translation of 0 shows the bar and tabBarTranslationYHidden hides it. Callers do not
        /// wait for the animation to finish.
        /// </summary>
        private async void ToggleNavVisiblity(bool show)
        {
            await CustomTabMenu.TranslateTo(0, (show ? 0 : tabBarTranslationYHidden));
        }

        /// <summary>
        /// Takes the view model from the top page of a CustomNavigationPage, or from the page
        /// itself. The first visit sends New mode to any aware view model and clears the tab's
        /// flag. Later visits send Back mode only when ReceivesPrimaryNavigationEvents is true.
        /// </summary>
        private void TriggerNavigationEvents(int index)
        {
            // Trigger navigation events on the new page
            object bindingContext = null;
            if (CurrentPage is CustomNavigationPage customNavigationPage)
            {
                bindingContext = customNavigationPage.CurrentPage.BindingContext;
            }
            else
            {
                bindingContext = CurrentPage.BindingContext;
            }

            var navigatingAware = bindingContext as INavigatingAware;
            var navigatedAware = bindingContext as INavigatedAware;
            if (navigatingAware != null || navigatedAware != null)
            {
                // Indexes past the flag list are treated as already visited.
                if (index <= initialNavigation.Count - 1 && initialNavigation[index])
                {
                    // This is the initial nav event for the page
                    initialNavigation[index] = false;

                    // Send Launch parameters to the app's first page
                    var parameters = new NavigationParameters();
                    // OnNavigatingTo is always sent before OnNavigatedTo, as in Prism navigation.
                    parameters.Add(KnownNavigationParameters.NavigationMode, NavigationMode.New);

                    if (navigatingAware != null)
                        navigatingAware.OnNavigatingTo(parameters);

                    if (navigatedAware != null)
                        navigatedAware.OnNavigatedTo(parameters);
                }
                else if (bindingContext is IPrimaryNavigationAware iaware && iaware.ReceivesPrimaryNavigationEvents)
                {
                    var parameters = new NavigationParameters();
                    parameters.Add(KnownNavigationParameters.NavigationMode, NavigationMode.Back);

                    if (navigatingAware != null)
                        navigatingAware.OnNavigatingTo(parameters);

                    if (navigatedAware != null)
                        navigatedAware.OnNavigatedTo(parameters);
                }
            }
        }

        /// <summary>
        /// Exactly the button at the given index ends up selected; an index outside the list clears
        /// every highlight.
        /// </summary>
        private void SetTabButtonVisualStateToSelected(int index)
        {
            for (var i = 0; i < tabButtons.Count; i++)
            {
                var b = tabButtons[i];
                if (i == index)
                    b.IsSelected = true;
                else
                    b.IsSelected = false;
            }
        }

        /// <summary>
        /// Only buttons that are currently highlighted are changed, and then the given button is
        /// selected, even if it is not in tabButtons.
        /// </summary>
        private void SetTabButtonVisualStateToSelected(NavBarButton button)
        {
            // Turn off other highlighted buttons
            foreach (var b in tabButtons)
            {
                if (!button.Equals(b) && b.IsSelected)
                    b.IsSelected = false;
            }

            button.IsSelected = true;
        }
        #endregion
    }
}
