/*
 * Keeps the native content description of an image's container in step with its bindable
 * automation id and source. The text is set when an element is attached and again when either of
 * those two properties changes.
 */
using System.ComponentModel;
using Android.Content;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using XFImage = Xamarin.Forms.Image;
using XFLabel = Xamarin.Forms.Label;

namespace Calvovo.Mobile.IServices.Common.Droid.Renderers
{
    public sealed class ExtendedImageRenderer : ImageRenderer
    {
        private ExtendedImage TypedElement => Element as ExtendedImage;

        public ExtendedImageRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<XFImage> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                UpdateAccessibilityIdentifier();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName.Equals(ExtendedImage.BindableAutomationIdProperty.PropertyName) ||
                e.PropertyName.Equals(XFImage.SourceProperty.PropertyName))
            {
                UpdateAccessibilityIdentifier();
            }
        }

        private void UpdateAccessibilityIdentifier()
        {
            if (Control != null)
            {
                // Goes on the renderer's ViewGroup, not the inner control, and joins the id, the
                // source's string form and "_Container"; a missing value becomes an empty part, so
                // id "logo" with a null source gives "logo__Container".
                ViewGroup.ContentDescription = $"{TypedElement?.BindableAutomationId}_{TypedElement?.Source}_Container";
            }
        }
    }
}
