using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Services;
using Microsoft.Practices.Unity;
using Prism.Navigation;
using Prism.Services;
using Prism.Unity;
using Xamarin.Forms;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>
    /// Rules of the app's own types that the jobs rest on: the day suffix of absence dates, and what
    /// each NavigateSafeAsync option does to the pages on the phone (Prism stand-in navigation).
    /// </summary>
    [Collection("App")]
    public class AppRulesTests
    {
        [Fact]
        public void AbsenceDetailDateShowsTheDayWithItsSuffix()
        {
            var item = new AbsenceHistoryItem { Start = new DateTime(2024, 3, 22, 9, 0, 0) };

            Assert.Equal("March 22nd, 2024", item.DetailStartDateTimeLong);
        }

        [Fact]
        public void WithoutAPageNameTheNavigationGoesBack() => OnPhone(async app =>
        {
            await app.Navigate("/CustomNavigationPage/NavTestA/NavTestB");

            Assert.True(await ViewModel(Top(app)).Go());

            Assert.Equal(new[] { typeof(NavTestA) }, Stack(app));
        });

        [Fact]
        public void ClearNavigationStackBackReturnsToTheRoot() => OnPhone(async app =>
        {
            await app.Navigate("/CustomNavigationPage/NavTestA/NavTestB/NavTestC/NavTestD");

            await ViewModel(Top(app)).Go(clearNavigationStack: true);

            Assert.Equal(new[] { typeof(NavTestA) }, Stack(app));
        });

        [Fact]
        public void ClearNavigationStackPutsTheNewPageOnTheRoot() => OnPhone(async app =>
        {
            await app.Navigate("/CustomNavigationPage/NavTestA/NavTestB/NavTestC");

            await ViewModel(Top(app)).Go("NavTestD", clearNavigationStack: true);

            Assert.Equal(new[] { typeof(NavTestA), typeof(NavTestD) }, Stack(app));
        });

        [Fact]
        public void AbsoluteBackClosesTheWholeModal() => OnPhone(async app =>
        {
            await app.Navigate("/CustomNavigationPage/NavTestA");
            await ViewModel(Top(app)).Go("CustomNavigationPage/NavTestB", useModalNavigation: true);
            var modal = (NavigationPage)app.MainPage.Navigation.ModalStack.Single();
            await ViewModel(modal.CurrentPage).Go("NavTestC");

            // A plain back only pops C inside the modal; the absolute back then leaves the modal.
            await ViewModel(modal.CurrentPage).Go();
            Assert.Single(app.MainPage.Navigation.ModalStack);
            await ViewModel(modal.CurrentPage).Go("NavTestC");
            await ViewModel(modal.CurrentPage).Go(absoluteBack: true);

            Assert.Empty(app.MainPage.Navigation.ModalStack);
            Assert.Equal(new[] { typeof(NavTestA) }, Stack(app));
        });

        [Fact]
        public void WrapInNavigationPageOpensTheModalInsideACustomNavigationPage() => OnPhone(async app =>
        {
            await app.Navigate("/CustomNavigationPage/NavTestA");

            await ViewModel(Top(app)).Go("NavTestB", useModalNavigation: true, wrapInNavigationPage: true);

            var modal = Assert.IsType<CustomNavigationPage>(app.MainPage.Navigation.ModalStack.Single());
            Assert.IsType<NavTestB>(modal.RootPage);
        });

        [Fact]
        public void ShowLoadingKeepsThePageBusyWhileItNavigates() => OnPhone(async app =>
        {
            await app.Navigate("/CustomNavigationPage/NavTestA");
            var viewModel = ViewModel(Top(app));
            var busy = new List<bool>();
            viewModel.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(viewModel.IsBusy)) busy.Add(viewModel.IsBusy); };

            await viewModel.Go("NavTestB");
            Assert.Equal(new[] { true, false }, busy);

            busy.Clear();
            await ViewModel(Top(app)).Go();
            await viewModel.Go("NavTestB", showLoading: false);
            Assert.Empty(busy);
        });

        [Fact]
        public void ShowNavigationErrorAlertDecidesWhetherAFailureIsShown() => OnPhone(async app =>
        {
            await app.Navigate("/CustomNavigationPage/NavTestA");
            var viewModel = ViewModel(Top(app));

            Assert.False(await viewModel.Go("NoSuchPage", showNavigationErrorAlert: false));
            Assert.Empty(app.Dialogs.Alerts);

            Assert.False(await viewModel.Go("NoSuchPage"));
            Assert.Single(app.Dialogs.Alerts);
        });

        [Fact]
        public void RecycleNavigationGoesBackToThePageAlreadyInTheStack() => OnPhone(async app =>
        {
            await app.Navigate("/CustomNavigationPage/NavTestA/NavTestB/NavTestC");
            var first = Top(app).Navigation.NavigationStack[0];

            await ViewModel(Top(app)).Go("NavTestA", recycleNavigation: true);

            Assert.Same(first, Assert.Single(Top(app).Navigation.NavigationStack));
            Assert.Equal(NavigationMode.Back, ViewModel(first).LastNavigationMode);
        });

        [Fact]
        public void DeselectPreviousTabSwitchesToTheTabThatHoldsThePage() => OnPhone(async app =>
        {
            await app.Navigate("/NavTestTabs/BenefitsPageWrapper/NavTestB");
            await app.Navigate("HomePageWrapper/NavTestA");
            var tabs = new List<int>();
            Action<int> switchTab = tabs.Add;
            CrossMessaging.Current.GetEvent<NavigateToRootTabEvent>().Subscribe(switchTab);

            await ViewModel(Top(app)).Go("NavTestB", deselectPreviousTab: true);

            Assert.Equal(new[] { 1 }, tabs);
            Assert.Equal(new[] { typeof(NavTestA) }, ((TabbedPage)app.MainPage).Children[0].Navigation.NavigationStack.Select(p => p.GetType()));
            GC.KeepAlive(switchTab);
        });

        /// <summary>
        /// Starts a test app on the host's phone platform and runs the test on its main thread.
        /// </summary>
        private static void OnPhone(Func<NavTestApp, Task> test)
        {
            var context = SynchronizationContext.Current;
            try
            {
                HostPlatform.Init();
                Task task = null;
                HostPlatform.Loop.Invoke(() => task = test(new NavTestApp()));
                while (task == null || !task.IsCompleted)
                {
                    HostPlatform.Loop.Pump(50);
                }

                task.GetAwaiter().GetResult();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        /// <summary>The page on top of the stack the main page shows.</summary>
        private static Page Top(Application app) => ((NavigationPage)(app.MainPage is TabbedPage tabs ? tabs.CurrentPage : app.MainPage)).CurrentPage;

        private static Type[] Stack(Application app) => Top(app).Navigation.NavigationStack.Select(p => p.GetType()).ToArray();

        private static NavTestViewModel ViewModel(Page page) => (NavTestViewModel)page.BindingContext;
    }

    public class NavTestA : ContentPage { }

    public class NavTestB : ContentPage { }

    public class NavTestC : ContentPage { }

    public class NavTestD : ContentPage { }

    public class NavTestTabs : TabbedPage
    {
        public NavTestTabs()
        {
            Children.Add(new HomePageWrapper());
            Children.Add(new BenefitsPageWrapper());
        }
    }

    /// <summary>A page's view model that navigates as the app's view models do.</summary>
    internal class NavTestViewModel : PageViewModelBase
    {
        public NavTestViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
        }

        public NavigationMode? LastNavigationMode { get; private set; }

        public Task<bool> Go(string pageName = null, bool? useModalNavigation = null, bool clearNavigationStack = false, bool absoluteBack = false,
            bool showLoading = true, bool showNavigationErrorAlert = true, bool wrapInNavigationPage = false, bool deselectPreviousTab = false, bool recycleNavigation = false)
        {
            return this.NavigateSafeAsync(pageName, useModalNavigation: useModalNavigation, animated: false, clearNavigationStack: clearNavigationStack,
                absoluteBack: absoluteBack, showLoading: showLoading, showNavigationErrorAlert: showNavigationErrorAlert,
                wrapInNavigationPage: wrapInNavigationPage, deselectPreviousTab: deselectPreviousTab, recycleNavigation: recycleNavigation);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            LastNavigationMode = parameters.TryGetValue(KnownNavigationParameters.NavigationMode, out NavigationMode mode) ? mode : (NavigationMode?)null;
        }
    }

    internal class NavTestApp : PrismApplication
    {
        public NavTestApp() : base(null)
        {
        }

        public RecordingDialogs Dialogs { get; } = new RecordingDialogs();

        public Task Navigate(string path) => NavigationService.NavigateAsync(path);

        protected override void RegisterTypes()
        {
            Container.RegisterInstance(typeof(IAnalyticsService), new SilentAnalytics());
            Container.RegisterInstance(typeof(IPageDialogService), Dialogs);
            Container.RegisterTypeForNavigation<CustomNavigationPage>("CustomNavigationPage");
            Container.RegisterTypeForNavigation<HomePageWrapper>("HomePageWrapper");
            Container.RegisterTypeForNavigation<BenefitsPageWrapper>("BenefitsPageWrapper");
            Container.RegisterTypeForNavigation<NavTestTabs>("NavTestTabs");
            Container.RegisterTypeForNavigation<NavTestA, NavTestViewModel>("NavTestA");
            Container.RegisterTypeForNavigation<NavTestB, NavTestViewModel>("NavTestB");
            Container.RegisterTypeForNavigation<NavTestC, NavTestViewModel>("NavTestC");
            Container.RegisterTypeForNavigation<NavTestD, NavTestViewModel>("NavTestD");
        }

        protected override void OnInitialized()
        {
        }
    }

    internal class RecordingDialogs : IPageDialogService
    {
        public List<string> Alerts { get; } = new List<string>();

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            Alerts.Add(title);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            Alerts.Add(title);
            return Task.FromResult(true);
        }

        public Task DisplayActionSheetAsync(string title, params IActionSheetButton[] buttons) => Task.CompletedTask;
    }

    internal class SilentAnalytics : BaseAnalyticsService
    {
        public override void SetUserId(string userId)
        {
        }

        public override void SetUserProperty(string name, string value)
        {
        }

        public override void TrackEvent(TrackableEvent eventInfo)
        {
        }
    }
}
