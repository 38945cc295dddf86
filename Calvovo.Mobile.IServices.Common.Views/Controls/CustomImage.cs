/*
 * An Image subclass that adds a settable TapNeedsHandling flag and no behaviour.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public sealed class CustomImage : Image
    {
        public bool TapNeedsHandling { get; set; }
        public CustomImage()
        {
        }
    }
}
