/*
 * Declares an app-level subclass of the shared ExtendedWebView that adds no members or behavior of
 * its own.
 */
using Xamarin.Forms;
using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class ExtendedWebView2 : IServices.Common.Views.Controls.ExtendedWebView
    {
        public ExtendedWebView2()
        {
        }
    }
}
