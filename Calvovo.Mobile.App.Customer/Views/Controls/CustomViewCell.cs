/*
 * ViewCell subclass that adds no members; its constructor does nothing.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class CustomViewCell : ViewCell
    {
        public CustomViewCell()
        {
        }
    }
}
