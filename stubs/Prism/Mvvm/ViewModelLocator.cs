// Stand-in for Prism's Prism.Mvvm.ViewModelLocator / ViewModelLocationProvider (Prism 6.3 shape), written from this app's callers.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    /// <summary>
    /// prism:ViewModelLocator.AutowireViewModel="True" on a page or view sets its BindingContext to
    /// its view model: the one registered with RegisterTypeForNavigation&lt;TView,TViewModel&gt;, else
    /// Views.XPage -> ViewModels.XPageViewModel in the view's assembly, built by the container.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: OnAutowireViewModelChanged);

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutowireViewModelProperty, value);

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue)
                ViewModelLocationProvider.AutoWireViewModel(bindable, true);
        }
    }

    internal static class ViewModelLocationProvider
    {
        private static readonly Dictionary<Type, Type> viewModels = new Dictionary<Type, Type>();

        /// <summary>Builds a view model of the given type for the given view; set by PrismApplication.</summary>
        internal static Func<BindableObject, Type, object> Factory;

        internal static void Register(Type viewType, Type viewModelType)
        {
            lock (viewModels) viewModels[viewType] = viewModelType;
        }

        /// <summary>Sets the view's BindingContext; returns false when no view model type is found.</summary>
        internal static bool AutoWireViewModel(BindableObject view, bool useConvention)
        {
            var viewModelType = GetViewModelType(view.GetType(), useConvention);
            if (viewModelType == null || Factory == null) return false;
            view.BindingContext = Factory(view, viewModelType);
            return true;
        }

        private static Type GetViewModelType(Type viewType, bool useConvention)
        {
            lock (viewModels)
                if (viewModels.TryGetValue(viewType, out var registered)) return registered;
            if (!useConvention || !viewType.FullName.Contains(".Views.")) return null;
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(name);
        }
    }
}
