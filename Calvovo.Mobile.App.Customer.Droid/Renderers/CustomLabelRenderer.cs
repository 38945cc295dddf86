/*
 * Applies CustomLabel.LineHeight to the native TextView as a line-spacing multiplier, first when a
 * new element arrives and again whenever LineHeight or Text changes.
 */
using System.ComponentModel;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomLabel), typeof(CustomLabelRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public sealed class CustomLabelRenderer : LabelRenderer
    {
        #region Properties

        private CustomLabel TypedElement => Element as CustomLabel;

        #endregion

        #region Constructor

        public CustomLabelRenderer(Android.Content.Context context) : base(context) { }

        #endregion

        #region Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                UpdateLineHeight();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName.Equals(CustomLabel.LineHeightProperty.PropertyName)
                || e.PropertyName.Equals(Label.TextProperty.PropertyName))
            {
                UpdateLineHeight();
            }
        }

        private void UpdateLineHeight()
        {
            if (Control != null && TypedElement?.LineHeight > 0)
            {
                Control.SetLineSpacing(1, (float)TypedElement.LineHeight);
            }
        }

        #endregion
    }
}
