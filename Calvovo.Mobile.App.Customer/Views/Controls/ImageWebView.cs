/*
 * A WebView subclass that adds nothing of its own to Xamarin.Forms WebView.
 */
namespace Calvovo.Mobile.App.Customer.Views.Controls {
    #region Usings

    using Xamarin.Forms;

    #endregion

    public class ImageWebView : WebView {
    }
}
