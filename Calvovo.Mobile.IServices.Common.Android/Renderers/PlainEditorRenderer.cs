/*
 * Strips default Android styling from Xamarin.Forms editors by removing padding, extra font
 * padding and background from the native control.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Calvovo.Mobile.IServices.Common.Android.Renderers
{
    public sealed class PlainEditorRenderer : EditorRenderer
    {
        public PlainEditorRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> element)
        {
            base.OnElementChanged(element);

            // Skips when the element is being detached or no native view exists yet.
            if (element.NewElement == null || Control == null)
                return;

            Control.SetPadding(0, 0, 0, 0);
            Control.IncludeFontPadding = false;
            Control.SetBackground(null);
        }
    }
}
