/*
 * Holds one process-wide Prism event aggregator, created on first access to Current.
 */
using System;
using Xamarin.Forms;
using Prism.Events;
using Prism.Unity;

namespace Calvovo.Mobile.App.Customer.Views
{
    internal static partial class CrossMessaging
    {
        /// <summary>
        /// PublicationOnly lets racing threads each run the factory but keeps only the first
        /// result; a factory exception is not cached, so a later access retries.
        /// </summary>
        static readonly Lazy<IEventAggregator> Implementation = new Lazy<IEventAggregator>(() => CreateEventAggregator(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        public static IEventAggregator Current
        {
            get
            {
                var ret = Implementation.Value;
                return ret;
            }
        }
    }
}
