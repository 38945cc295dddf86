/*
 * Tracks how far the list's header has scrolled out of view and writes that distance, in
 * device-independent units, to CustomListView.HeaderPixelsNotVisibleY. The native Scroll event is
 * subscribed when an element arrives and removed when it leaves. While the first item is visible,
 * Control_Scroll measures the item at the top and caches that view, so its full height can be
 * reported once it scrolls off.
 */
using Android.Widget;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using PlatformList = Xamarin.Forms.ListView;
using PlatformListViewRenderer = Xamarin.Forms.Platform.Android.ListViewRenderer;

[assembly: ExportRenderer(typeof(CustomListView), typeof(CustomListViewRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public class CustomListViewRenderer : PlatformListViewRenderer
    {
        #region Variables
        /// <summary>
        /// The view that was the first child while the list sat at position 0. Its Height is
        /// reported as the hidden amount after it leaves the screen.
        /// </summary>
        private AView firstChild;
        #endregion

        #region Properties
        private CustomListView TypedElement => Element as CustomListView;
        #endregion

        #region Constructor
        public CustomListViewRenderer(Android.Content.Context context) : base(context) { }
        #endregion

        #region Methods
        #region Override
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                firstChild?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<PlatformList> e)
        {
            base.OnElementChanged(e);

            // Unsubscribing for the old element before subscribing for the new one keeps the
            // handler from being attached twice to the same Control.
            if (e.OldElement != null)
            {
                Control.Scroll -= Control_Scroll;
            }

            if (e.NewElement != null)
            {
                Control.Scroll += Control_Scroll;
            }
        }
        #endregion

        #region Events
        private void Control_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            if (TypedElement != null)
            {
                if (e.FirstVisibleItem == 0)
                {
                    var currentTop = Control.GetChildAt(0);
                    if(currentTop != null)
                    {
                        firstChild = currentTop;
                        // At position 0 the first child's Top is zero or negative, and negating it
                        // gives the pixels hidden above the list. For example, Top -45 at density
                        // 3 reports 15.
                        TypedElement.HeaderPixelsNotVisibleY = (int)Context.FromPixels(-1 * currentTop.Top);
                    }
                }
                else
                {
                    // Once the first item is off screen, its whole cached height counts as hidden.
                    // If no child was ever seen at position 0, nothing is reported.
                    if (firstChild != null)
                    {
                        TypedElement.HeaderPixelsNotVisibleY = (int)Context.FromPixels(firstChild.Height);
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
