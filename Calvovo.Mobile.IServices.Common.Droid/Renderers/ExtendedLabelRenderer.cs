/*
 * Copies a label's bindable automation id into the native text view's content description, once on
 * attach and again when that property changes.
 */
using System.ComponentModel;
using Android.Content;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Calvovo.Mobile.IServices.Common.Droid.Renderers
{
    public sealed class ExtendedLabelRenderer : LabelRenderer
    {
        private ExtendedLabel TypedElement => Element as ExtendedLabel;

        public ExtendedLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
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

            if (e.PropertyName.Equals(ExtendedLabel.BindableAutomationIdProperty.PropertyName))
            {
                UpdateAccessibilityIdentifier();
            }
        }

        private void UpdateAccessibilityIdentifier()
        {
            if (Control != null)
            {
                // Unlike the image renderer, this sets the text view itself; when the element is
                // not an ExtendedLabel, the description becomes null.
                Control.ContentDescription = TypedElement?.BindableAutomationId;
            }
        }
    }
}
