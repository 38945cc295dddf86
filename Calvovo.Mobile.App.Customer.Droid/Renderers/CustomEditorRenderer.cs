/*
 * Applies to every Editor in the app, because it is registered for the base Editor type. Once the
 * native control exists for a new element, its background is replaced with a transparent color,
 * which removes the platform's default field background.
 */
using Android.Widget;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Editor), typeof(CustomEditorRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public sealed class CustomEditorRenderer : EditorRenderer
    {
        #region Constructor
        public CustomEditorRenderer(Android.Content.Context context) : base(context)        {        }
        #endregion

        #region Methods
        #region Override
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                if (Control != null)
                {
                    Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
                }
            }
        }
        #endregion
        #endregion
    }
}
