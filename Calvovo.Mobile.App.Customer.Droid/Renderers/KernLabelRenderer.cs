/*
 * Copies KernLabel.LetterSpacing to the native TextView's LetterSpacing when a new element arrives
 * and each time that property changes.
 */
using System.ComponentModel;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(KernLabel), typeof(KernLabelRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public sealed class KernLabelRenderer : LabelRenderer
    {
        #region Properties

        private KernLabel TypedElement => Element as KernLabel;

        #endregion

        #region Constructor

        public KernLabelRenderer(Android.Content.Context context) : base(context) { }

        #endregion

        #region Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                UpdateLetterSpacing();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName.Equals(KernLabel.LetterSpacingProperty.PropertyName))
            {
                UpdateLetterSpacing();
            }
        }

        private void UpdateLetterSpacing()
        {
            // Does nothing before Control exists or for a plain Label. Android measures letter
            // spacing in ems, a fraction of the text size, so 0.1 on 20 px text adds about 2 px
            // between characters.
            if (Control != null && TypedElement != null)
            {
                Control.LetterSpacing = TypedElement.LetterSpacing;
            }
        }

        #endregion
    }
}
