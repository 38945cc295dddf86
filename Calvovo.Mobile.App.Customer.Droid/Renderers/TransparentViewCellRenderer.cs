/*
 * An empty subclass, also registered for ViewCell, that clears the list selector and cache color
 * hint exactly as its base does.
 */
using Android.Graphics;
using Android.Widget;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ViewCellRenderer = Xamarin.Forms.Platform.Android.ViewCellRenderer;

[assembly: ExportRenderer(typeof(ViewCell), typeof(TransparentViewCellRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public class TransparentViewCellRenderer : CustomViewCellRenderer { }
}
