/*
 * An Entry subclass that adds no members or behaviour.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public sealed class PlainEntry : Entry
    {
        public PlainEntry ()
        {
           
        }

    }
}
