/*
 * Removes the native entry's padding, font padding and default background once, when an element is
 * attached, so the text box has no built-in inset or background drawable.
 */
using Android.Content;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Calvovo.Mobile.IServices.Common.Droid.Renderers
{
    public sealed class PlainEntryRenderer : EntryRenderer
    {
        public PlainEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                if (Control != null)
                {
                    Control.SetPadding(0, 0, 0, 0);
                    Control.SetIncludeFontPadding(false);
                    Control.SetBackground(null);
                }
            }
        }
    }
}
