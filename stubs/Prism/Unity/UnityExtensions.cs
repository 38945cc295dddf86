// Stand-in for Prism's Prism.Unity RegisterTypeForNavigation extensions (Prism 6.3 shape), written from this app's callers.
using System;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using IUnityContainer = Microsoft.Practices.Unity.IUnityContainer;
using U5 = global::Unity;

namespace Prism.Unity
{
    public static class UnityExtensions
    {
        /// <summary>Makes <typeparamref name="TView"/> reachable by navigation as <paramref name="name"/> (default: the class name).</summary>
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container, string name = null)
            where TView : Page
        {
            var viewType = typeof(TView);
            name = name ?? viewType.Name;
            // Pages are built with their parameterless constructor (NavigationPage wrappers also have a (Page root) one).
            if (viewType.GetConstructor(Type.EmptyTypes) != null)
                U5.UnityContainerExtensions.RegisterType(container, typeof(object), viewType, name, new U5.Injection.InjectionConstructor());
            else
                U5.UnityContainerExtensions.RegisterType(container, typeof(object), viewType, name);
            PageNavigationRegistry.Register(name, viewType);
            return container;
        }

        /// <summary>As above; a page navigated to gets a <typeparamref name="TViewModel"/> as its BindingContext.</summary>
        public static IUnityContainer RegisterTypeForNavigation<TView, TViewModel>(this IUnityContainer container, string name = null)
            where TView : Page
            where TViewModel : class
        {
            ViewModelLocationProvider.Register(typeof(TView), typeof(TViewModel));
            return container.RegisterTypeForNavigation<TView>(name);
        }
    }
}
