namespace Calvovo.Mobile.App.Customer.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Prism.Commands;
    using Prism.Common;
    using Extensions;
    using IServices.Common.Abstractions;
    using Prism.Mvvm;
    using Prism.Navigation;
    using Newtonsoft.Json;
    using Prism.Services;
    using Views;
    using Views.Abstractions;
    using Views.Controls;
    using Views.Models;
    using Xamarin.Forms;

    /// <summary>
    /// Defines the <see cref="PageViewModelBase" />
    /// </summary>
    internal class PageViewModelBase :
        BindableBase,
        INavigationAware,
        INavigatedAware,
        INavigatingAware,
        IPrimaryNavigationAware
    {
        /// <summary>
        /// Shared services are held here so derived view models reach them only through the
        /// protected accessors below.
        /// </summary>
        private readonly IAnalyticsService analyticsService;
        private readonly IPageDialogService dialogService;
        private readonly INavigationService navigationService;
        private readonly DelegateCommand navigateBackCommand;
        private readonly DelegateCommand<string> navigateToKeyCommand;
        private readonly DelegateCommand<string> navigateToKeyModalCommand;
        private readonly DelegateCommand navigateBackModalCommand;
        /// <summary>
        /// The runtime type name, not this base class name, is reported as the source page in
        /// navigation analytics.
        /// </summary>
        private readonly string propertyName;
        private Models.ClaimContext claimContext;
        private bool isBusy;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageViewModelBase"/> class.
        /// </summary>
        /// <param name="analyticsService">The analyticsService<see cref="IAnalyticsService"/></param>
        /// <param name="dialogService">The dialogService<see cref="IPageDialogService"/></param>
        /// <param name="navigationService">The navigationService<see cref="INavigationService"/></param>
        public PageViewModelBase(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService)
        {
            this.analyticsService = analyticsService;
            this.dialogService = dialogService;
            this.navigationService = navigationService;
            // Back commands pass no name, so the tracked destination is recorded as an empty
            // string.
            this.navigateBackCommand = new DelegateCommand(async () =>
            {
                await this.NavigateSafeAsync(
                    animated: true,
                    navigationMode: NavigationMode.Back);
            });

            this.navigateBackModalCommand = new DelegateCommand(async () =>
            {
                await this.NavigateSafeAsync(
                    useModalNavigation: true,
                    animated: true,
                    navigationMode: NavigationMode.Back);
            });

            // The key is passed straight through as the navigation target, so a null or unknown
            // key surfaces as a failed navigation with the generic error dialog.
            this.navigateToKeyCommand = new DelegateCommand<string>(async key =>
            {
                await this.NavigateSafeAsync(pageName: key, useModalNavigation: false);
            });

            this.navigateToKeyModalCommand = new DelegateCommand<string>(async key =>
            {
                await this.NavigateSafeAsync(pageName: key, useModalNavigation: true);
            });

            // Captured once because GetType is the derived view model, giving each page its own
            // analytics label.
            this.propertyName = this.GetType().Name;
        }

        /// <summary>
        /// Defines the navigationPropertyKeys
        /// </summary>
        public static class BaseNavParameters
        {
            /// <summary>
            /// Defines the ClaimContext
            /// </summary>
            public const string ClaimContext = "ClaimContext";

            /// <summary>
            /// Defines the AbsoluteNavigation
            /// </summary>
            public const string AbsoluteNavigation = "AbsoluteNavigation";
        }

        /// <summary>
        /// Gets or sets the ClaimContext
        /// Provides the context in which a claim was 'spawned'
        /// From the main landing page or a existing claim
        /// </summary>
        public Models.ClaimContext ClaimContext
        {
            get => claimContext;
            protected set
            {
                // HasClaimContext is computed, so it raises no change of its own and must be
                // raised here whenever the context changes.
                this.SetProperty(ref claimContext, value);

                // When we set the claim context, we need to notify HasClaimContext that it has changed
                this.RaisePropertyChanged(nameof(HasClaimContext));
            }
        }

        /// <summary>
        /// Gets a value indicating whether HasClaimContext
        /// Returns whether a claim context has been set or not
        /// </summary>
        public bool HasClaimContext => ClaimContext != null;

        /// <summary>
        /// Gets or sets a value indicating whether IsBusy
        /// Indicator whether the Page is currently doing work, or not
        /// </summary>
        public virtual bool IsBusy
        {
            get => isBusy;
            protected set
            {
                // IsNotBusy reads the same field, so bindings on it only update because of the
                // extra notification below.
                this.SetProperty(ref isBusy, value);

                // When we set IsBusy we also want to notify IsNotBusy
                this.RaisePropertyChanged(nameof(IsNotBusy));
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsNotBusy
        /// Indicator whether the Page is currently doing work, or not
        /// </summary>
        public bool IsNotBusy => !isBusy;

        /// <summary>
        /// Gets the command to navigate back
        /// </summary>
        public DelegateCommand NavigateBackCommand => this.navigateBackCommand;

        public DelegateCommand NavigateBackModalCommand => this.navigateBackModalCommand;

        /// <summary>
        /// Gets the command to navigate to the view with the specified key
        /// </summary>
        public DelegateCommand<string> NavigateToKeyCommand => this.navigateToKeyCommand;

        public DelegateCommand<string> NavigateToKeyModalCommand => this.navigateToKeyModalCommand;

        /// <summary>
        /// Gets a value indicating whether this View ReceivesPrimaryNavigationEvents
        /// </summary>
        public virtual bool ReceivesPrimaryNavigationEvents => false;

        /// <summary>
        /// Gets the analytics service
        /// </summary>
        protected IAnalyticsService AnalyticsService => this.analyticsService;

        /// <summary>
        /// Gets the dialog service
        /// </summary>
        protected IPageDialogService DialogService => this.dialogService;

        /// <summary>
        /// Gets the navigation service
        /// </summary>
        protected INavigationService NavigationService => this.navigationService;

        /// <summary>
        /// The NavigateToPath
        /// </summary>
        /// <param name="path">The path<see cref="string"/></param>
        /// <param name="modal">The modal<see cref="bool"/></param>
        /// <param name="animated">The animated<see cref="bool"/></param>
        /// <returns>The <see cref="Task{bool}"/></returns>
        public async Task<bool> NavigateToPathAsync(string path, bool modal = true, bool animated = true)
        {
            // Unlike the commands, this defaults to modal navigation and passes no parameters, so
            // only the claim context is added.
            return await this.NavigateSafeAsync(
                path,
                null,
                modal,
                animated);
        }
        
        /// <summary>
        /// The OnNavigatedFrom
        /// </summary>
        /// <param name="parameters">The parameters<see cref="NavigationParameters"/></param>
        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// The OnNavigatedTo
        /// </summary>
        /// <param name="parameters">The parameters<see cref="NavigationParameters"/></param>
        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            // Both navigating and navigated events read the context, so a page sees it whichever
            // event fires, and the second read simply sets the same value again.
            this.SetClaimContext(parameters);
        }

        /// <summary>
        /// The OnNavigatingTo
        /// </summary>
        /// <param name="parameters">The parameters<see cref="NavigationParameters"/></param>
        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
            this.SetClaimContext(parameters);
        }

        /// <summary>
        /// The NavigateSafeAsync
        /// </summary>
        /// <param name="pageName">The page or path to open; without one the navigation goes back.</param>
        /// <param name="navigationParameters">The navigationParameters<see cref="NavigationParameters"/></param>
        /// <param name="useModalNavigation">The useModalNavigation<see cref="bool?"/></param>
        /// <param name="animated">The animated<see cref="bool"/></param>
        /// <param name="throwExceptions">The throwExceptions<see cref="bool"/></param>
        /// <param name="navigationMode">The navigationMode<see cref="NavigationMode"/></param>
        /// <param name="sendClaimContext">The sendClaimContext<see cref="bool"/></param>
        /// <param name="track">The track<see cref="bool"/></param>
        /// <param name="clearNavigationStack">Removes the pages between the root of this page's
        /// navigation stack and the page navigated to, so Back from there returns to the root.</param>
        /// <param name="absoluteBack">Going back from inside a modal navigation page closes that
        /// whole modal, not only this page.</param>
        /// <param name="showLoading">Sets IsBusy while the navigation runs.</param>
        /// <param name="showNavigationErrorAlert">Shows the generic error alert when the navigation
        /// fails.</param>
        /// <param name="wrapInNavigationPage">Opens a page shown modally by a relative name inside a
        /// CustomNavigationPage.</param>
        /// <param name="deselectPreviousTab">Opening the root page of another tab of the tabbed page
        /// switches to that tab, popped to its root, instead of pushing the page into this one.</param>
        /// <param name="recycleNavigation">Opening a page that is already lower in this navigation
        /// stack goes back to it instead of opening a second one.</param>
        /// <returns>The <see cref="Task{bool}"/></returns>
        protected async Task<bool> NavigateSafeAsync(
            string pageName = null,
            NavigationParameters navigationParameters = null,
            bool? useModalNavigation = null,
            bool animated = true,
            bool throwExceptions = false,
            NavigationMode navigationMode = NavigationMode.New,
            bool sendClaimContext = true,
            bool track = true,
            bool clearNavigationStack = false,
            bool absoluteBack = false,
            bool showLoading = true,
            bool showNavigationErrorAlert = true,
            bool wrapInNavigationPage = false,
            bool deselectPreviousTab = false,
            bool recycleNavigation = false)
        {
            var page = (this.navigationService as IPageAware)?.Page;
            var navigationPage = page?.Parent as NavigationPage;
            var wasBusy = this.IsBusy;
            if (showLoading)
            {
                this.IsBusy = true;
            }

            // Without a page name there is nowhere new to go, so the navigation goes back.
            if (pageName == null)
            {
                navigationMode = NavigationMode.Back;
            }

            // Navigation runs inside the analytics wrapper, so with throwExceptions false a
            // failing navigation returns false instead of throwing.
            var success = await this.analyticsService.TryAndTrackAsync(
                async () =>
                {
                    // Parameters is reassigned here so a caller passing null still gets a fresh
                    // set that carries the claim context.
                    if (sendClaimContext)
                    {
                        navigationParameters = this.AddClaimContextToParameters(navigationParameters);
                    }

                    var pageType = (deselectPreviousTab || recycleNavigation) && navigationMode.Equals(NavigationMode.New)
                        ? PageNavigationRegistry.GetPageType(pageName) : null;
                    var tab = (navigationPage?.Parent as TabbedPage)?.Children.FirstOrDefault(t => pageType != null && (t as NavigationPage)?.RootPage?.GetType() == pageType);
                    var recycled = navigationPage?.Navigation.NavigationStack.LastOrDefault(p => pageType != null && p != page && p.GetType() == pageType);

                    if (deselectPreviousTab && tab != null && tab != navigationPage)
                    {
                        CrossMessaging.Current.GetEvent<NavigateToRootTabEvent>().Publish(((TabbedPage)tab.Parent).Children.IndexOf(tab));
                        return;
                    }

                    if (recycleNavigation && recycled != null)
                    {
                        this.RemovePages(navigationPage, navigationPage.Navigation.NavigationStack.SkipWhile(p => p != recycled).Skip(1).TakeWhile(p => p != page));
                        navigationMode = NavigationMode.Back;
                    }

                    if (clearNavigationStack && navigationPage != null)
                    {
                        this.RemovePages(navigationPage, navigationPage.Navigation.NavigationStack.Skip(1).TakeWhile(p => p != page));
                    }

                    // Only New and Back are handled; any other mode does nothing, and the outcome
                    // then depends on the wrapper's result.
                    if (navigationMode.Equals(NavigationMode.New))
                    {
                        var relative = !pageName.StartsWith("/");
                        await this.navigationService.NavigateAsync(
                            wrapInNavigationPage && useModalNavigation == true && relative ? $"{nameof(CustomNavigationPage)}/{pageName}" : pageName,
                            navigationParameters,
                            useModalNavigation,
                            animated);

                        // Once a page is pushed above it, this page goes too, unless it is the root.
                        if (clearNavigationStack && relative && navigationPage != null && navigationPage.CurrentPage != page && navigationPage.RootPage != page)
                        {
                            this.RemovePages(navigationPage, new[] { page });
                        }
                    }
                    else if (navigationMode.Equals(NavigationMode.Back))
                    {
                        // A page inside a modal navigation page leaves it whole, closing the modal.
                        if (absoluteBack && Application.Current.MainPage.Navigation.ModalStack.Contains(navigationPage))
                        {
                            useModalNavigation = true;
                        }

                        await this.navigationService
                            .GoBackAsync(navigationParameters, useModalNavigation, animated);
                    }
                },
                throwExceptions);

            if (showLoading)
            {
                this.IsBusy = wasBusy;
            }

            // Tracking happens after the attempt so the recorded success flag reflects the real
            // outcome.
            if (track)
            {
                this.analyticsService.TrackNavigation(
                    this.propertyName,
                    pageName ?? string.Empty,
                    this.claimContext,
                    navigationMode,
                    success);
            }

            // Every failed navigation shows the generic error here unless the caller asks not to,
            // so callers must not show their own dialog for the same failure.
            if (!success && showNavigationErrorAlert)
            {
                await this.dialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericError,
                    AppResources.Dialog_Message_GenericError,
                    AppResources.Text_Ok);
            }

            return success;
        }

        /// <summary>
        /// Goes back as the hardware back button asks, through the leave checks of the page.
        /// </summary>
        internal Task<bool> NavigateBackAsync(NavigationParameters navigationParameters) =>
            this.NavigateSafeAsync(navigationParameters: navigationParameters, navigationMode: NavigationMode.Back);

        /// <summary>
        /// Takes pages out of this page's navigation stack and destroys them as a pop would.
        /// </summary>
        private void RemovePages(NavigationPage navigationPage, IEnumerable<Page> pages)
        {
            foreach (var removed in pages.ToList())
            {
                navigationPage.Navigation.RemovePage(removed);
                (removed as IDestructible)?.Destroy();
                (removed.BindingContext as IDestructible)?.Destroy();
            }
        }

        /// <summary>
        /// The AddClaimContextToParameters
        /// </summary>
        /// <param name="parameters">The parameters<see cref="NavigationParameters"/></param>
        /// <returns>The <see cref="NavigationParameters"/></returns>
        private NavigationParameters AddClaimContextToParameters(NavigationParameters parameters)
        {
            if (parameters == null)
            {
                parameters = new NavigationParameters();
            }

            // A context supplied by the caller wins; the current one is added only when the key is
            // absent, and may be null.
            if (!parameters.ContainsKey("ClaimContext"))
            {
                // This literal must stay equal to BaseNavParameters.ClaimContext and to the
                // property name read in SetClaimContext.
                parameters.Add("ClaimContext", this.claimContext);
            }
            return parameters;
        }

        /// <summary>
        /// The SetClaimContext
        /// </summary>
        /// <param name="parameters">The parameters<see cref="NavigationParameters"/></param>
        private void SetClaimContext(NavigationParameters parameters)
        {
            // The key comes from nameof(ClaimContext), which must match the literal written in
            // AddClaimContextToParameters. When the key is missing, the existing context is kept
            // rather than cleared.
            if (parameters.TryGet(
                nameof(this.ClaimContext),
                out Models.ClaimContext claimContext))
            {
                this.ClaimContext = claimContext;
            }
        }
    }
}
