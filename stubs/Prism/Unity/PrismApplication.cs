// Stand-in for Prism's Prism.Unity.PrismApplication (Prism 6.3 shape), written from this app's callers.
using Prism.Common;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using IUnityContainer = Microsoft.Practices.Unity.IUnityContainer;
using U5 = global::Unity;

namespace Prism.Unity
{
    /// <summary>
    /// The constructor builds the container, registers the Prism services (a new INavigationService
    /// per resolve, one IEventAggregator, IPageDialogService, IDeviceService), calls RegisterTypes(),
    /// then the platform initializer's RegisterTypes(Container), creates NavigationService, and calls
    /// OnInitialized().
    /// </summary>
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            Container = new PrismUnityContainer();
            ViewModelLocationProvider.Factory = ResolveViewModel;
            U5.UnityContainerExtensions.RegisterType<INavigationService, PageNavigationService>(Container);
            U5.UnityContainerExtensions.RegisterType<IEventAggregator, EventAggregator>(Container, new U5.Lifetime.ContainerControlledLifetimeManager());
            U5.UnityContainerExtensions.RegisterType<IPageDialogService, PageDialogService>(Container, new U5.Lifetime.ContainerControlledLifetimeManager());
            U5.UnityContainerExtensions.RegisterType<IDeviceService, DeviceService>(Container, new U5.Lifetime.ContainerControlledLifetimeManager());

            RegisterTypes();
            initializer?.RegisterTypes(Container);

            NavigationService = CreateNavigationService(null);
            OnInitialized();
        }

        public IUnityContainer Container { get; }

        /// <summary>The application's navigation service: it navigates from Application.MainPage.</summary>
        protected INavigationService NavigationService { get; set; }

        /// <summary>A navigation service whose current page is <paramref name="page"/>.</summary>
        protected INavigationService CreateNavigationService(Page page)
        {
            var navigationService = U5.UnityContainerExtensions.Resolve<INavigationService>(Container);
            ((IPageAware)navigationService).Page = page;
            return navigationService;
        }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();

        /// <summary>A page's view model gets, as its constructor's navigationService, a service bound to that page.</summary>
        private object ResolveViewModel(BindableObject view, System.Type viewModelType)
        {
            return view is Page page
                ? U5.UnityContainerExtensions.Resolve(Container, viewModelType, new U5.Resolution.ParameterOverride("navigationService", CreateNavigationService(page)))
                : U5.UnityContainerExtensions.Resolve(Container, viewModelType);
        }

        private sealed class PrismUnityContainer : U5.UnityContainer, IUnityContainer
        {
        }
    }
}
