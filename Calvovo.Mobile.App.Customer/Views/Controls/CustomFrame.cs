/*
 * A Frame subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class CustomFrame : Frame
    {
        public CustomFrame()
        { }
    }
}
