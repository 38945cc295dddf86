/*
 * A WebView subclass that adds a one-way bindable string Uri property alongside the inherited
 * Source property.
 */
namespace Calvovo.Mobile.App.Customer.Views.Controls {
    #region Usings

    using Xamarin.Forms;

    #endregion

    public class PdfWebView : WebView {

        /// <summary>
        /// A bindable property of type string with default null and a one-way binding mode.
        /// </summary>
        public static readonly BindableProperty UriProperty = 
            BindableProperty.Create("Uri", typeof(string), typeof(PdfWebView), default(string), BindingMode.OneWay);
        
        public string Uri {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }   
    }
}
