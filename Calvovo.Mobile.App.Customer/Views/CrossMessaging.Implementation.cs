using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Unity;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    internal static partial class CrossMessaging
    {
        /// <summary>
        /// The running app container's event aggregator, the one the view models are given, so pages
        /// and view models publish and subscribe on the same events. It is asked for at each call:
        /// the stored instance outlives an app that is closed and launched again in the same process.
        /// </summary>
        static IEventAggregator CreateEventAggregator() => new RunningAppEventAggregator();

        sealed class RunningAppEventAggregator : IEventAggregator
        {
            public TEventType GetEvent<TEventType>() where TEventType : EventBase, new() =>
                ((PrismApplication)Application.Current).Container.Resolve<IEventAggregator>().GetEvent<TEventType>();
        }
    }
}
