/*
 * Hands PDFs to an external viewer instead of showing them in the web view. When a visible
 * PdfWebView receives a non-blank Uri, the path becomes a content URI through a FileProvider and
 * is offered in an app chooser. A successful navigation is then reported back to the element. The
 * Uri is read as a local file path.
 */
using System;
using System.ComponentModel;
using Android.Content;
using AndroidX.Core.Content;
using Java.IO;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Uri = Android.Net.Uri;

[assembly: ExportRenderer(typeof(PdfWebView), typeof(PdfWebViewRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public class PdfWebViewRenderer : WebViewRenderer
    {
        #region Variables

        Context context;

        /// <summary>
        /// Authority passed to FileProvider.GetUriForFile, which throws if no provider declares
        /// this authority or the file lies outside that provider's configured paths.
        /// </summary>
        private const string FileProviderName = "com.calvovo.mobile.fileprovider";
        private const string PdfMimeType = "application/pdf";
        private const string IntentChooserTitle = "Open PDF file with";

        #endregion

        #region Properties

        private PdfWebView TypedElement => Element as PdfWebView;

        #endregion

        #region Constructor

        public PdfWebViewRenderer(Context context) : base(context)
        {
            this.context = context;
        }

        #endregion

        #region Methods

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only Uri changes act, and only while the view is visible; a Uri set while hidden is
            // not opened when the view later becomes visible.
            if (TypedElement is not null
                && TypedElement.IsVisible
                && e.PropertyName.Equals(PdfWebView.UriProperty.PropertyName)
                && !string.IsNullOrWhiteSpace(TypedElement.Uri))
            {
                var file = new File(TypedElement.Uri);
                var uri = FileProvider.GetUriForFile(context, FileProviderName, file);

                var viewIntent = new Intent(Intent.ActionView);
                viewIntent.SetDataAndType(uri, PdfMimeType);
                // The read grant lets the chosen app open the content URI without file access of
                // its own.
                viewIntent.SetFlags(ActivityFlags.GrantReadUriPermission);

                var chooserIntent = Intent.CreateChooser(viewIntent, IntentChooserTitle);
                context.StartActivity(chooserIntent);

                // Navigated fires with null source and URL so its handlers run even though the web
                // view itself loaded nothing.
                var navigated = new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, null, WebNavigationResult.Success);
                TypedElement.SendNavigated(navigated);
            }
        }

        #endregion
    }
}
