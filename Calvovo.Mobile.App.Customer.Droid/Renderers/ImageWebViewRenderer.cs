/*
 * Turns on the native WebView's pinch zoom and its on-screen zoom buttons whenever the control
 * exists after an element change, so content in an ImageWebView can be magnified.
 */
using Android.Content;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ImageWebView), typeof(ImageWebViewRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public class ImageWebViewRenderer : WebViewRenderer
    {
        #region Fields

        Context context;

        #endregion

        #region Constructor

        public ImageWebViewRenderer(Context context) : base(context)
        {
            this.context = context;
        }

        #endregion

        #region Methods

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // DisplayZoomControls only shows its overlay buttons while built-in zoom is
                // enabled, so both flags are set.
                Control.Settings.BuiltInZoomControls = true;
                Control.Settings.DisplayZoomControls = true;
            }
        }

        #endregion
    }
}
