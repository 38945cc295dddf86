using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Unity;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    internal static partial class CrossMessaging
    {
        /// <summary>
        /// The app container's event aggregator, the one the view models are given, so pages and
        /// view models publish and subscribe on the same events.
        /// </summary>
        static IEventAggregator CreateEventAggregator() => ((PrismApplication)Application.Current).Container.Resolve<IEventAggregator>();
    }
}
