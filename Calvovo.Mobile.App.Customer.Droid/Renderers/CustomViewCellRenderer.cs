/*
 * Lets the base build each cell's view, then sets the hosting Android ListView's selector and
 * cache color hint to transparent so rows show no touch highlight. Cells under any other parent
 * are returned unchanged.
 */
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ViewCellRenderer = Xamarin.Forms.Platform.Android.ViewCellRenderer;

[assembly: ExportRenderer(typeof(ViewCell), typeof(CustomViewCellRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
	public class CustomViewCellRenderer : ViewCellRenderer
	{
		protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, Android.Views.ViewGroup parent, Android.Content.Context context)
		{
			var cell = base.GetCellCore(item, convertView, parent, context);
			var listView = parent as Android.Widget.ListView;

			if (listView != null)
			{
				listView.SetSelector(Android.Resource.Color.Transparent);
				listView.CacheColorHint = Android.Graphics.Color.Transparent;
			}
			return cell;
		}
	}
}
