/*
 * Draws two Forms views from the custom tabbed page, a tab menu and an extended menu, as native
 * overlays on top of the Android tabbed layout. When the renderer first gets a positive size, each
 * view is converted to a native view, laid out in pixels and added as a child. The two cached
 * fields stop them from being built twice. Whenever the page content is switched, both cached
 * overlays are added again and raised above the new page.
 */
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Views;

namespace Calvovo.Mobile.IServices.Common.Droid.Renderers
{
    public class CustomTabbedPageRenderer : TabbedRenderer
    {
        /// <summary>
        /// Native tab menu overlay, built once and reused across content switches.
        /// </summary>
        private Android.Views.View customTabMenu;
        private Android.Views.View customExtendedMenu;
        public CustomTabbedPageRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Empties the page's child collection before the base disposal runs; the null-conditional
        /// operators let this pass when no element is attached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Element?.Children?.Clear();
            base.Dispose(disposing);
        }

        protected override void SwitchContent(Xamarin.Forms.Page view)
        {
            base.SwitchContent(view);

            if (view == null)
            {
                return;
            }

            // The extended menu is added first so the tab menu, added after it, ends up on top.
            if (customExtendedMenu != null)
            {
                AddView(customExtendedMenu);
                BringChildToFront(customExtendedMenu);
            }

            if (customTabMenu != null)
            {
                AddView(customTabMenu);
                BringChildToFront(customTabMenu);
            }
        }

        /// <summary>
        /// A size change triggers overlay creation because the element's width and height stay zero
        /// until the first layout.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            InitializedCustomViews();
        }

        private void InitializedCustomViews()
        {
            if (Element is CustomTabbedPage customTabbedPage)
            {
                // Built once, and only with a positive page size. It covers the whole page, and
                // then the Forms view is shifted down by the page height so it starts out of sight
                // below the bottom; a 360x640 page gives a frame of 0,0,360,640 and TranslationY
                // 640.
                if (customExtendedMenu == null && customTabbedPage.CustomExtendedMenu != null && Element.Width > 0 && Element.Height > 0)
                {
                    Rectangle size = new Rectangle(0, 0, Element.Width, Element.Height);
                    customExtendedMenu = ConvertFormsToNative(customTabbedPage.CustomExtendedMenu, size);
                    AddView(customExtendedMenu);
                    BringChildToFront(customExtendedMenu);

                    customTabbedPage.CustomExtendedMenu.TranslationY = Element.Height;
                }

                if (customTabMenu == null && customTabbedPage.CustomTabMenu != null && Element.Width > 0 && Element.Height > 0)
                {
                    var tabMenuSize = customTabbedPage.CustomTabMenu.Measure(Element.Width, Element.Height);
                    Rectangle customTabMenuSize = new Rectangle();
                    customTabMenuSize.Width = Element.Width;
                    // The height comes from the measured minimum, or falls back to 49 when that is
                    // zero; the bar is anchored to the bottom, so a page height of 640 and a
                    // minimum of 56 give Y 584.
                    customTabMenuSize.Height = tabMenuSize.Minimum.Height > 0 ? tabMenuSize.Minimum.Height : 49;
                    customTabMenuSize.Y = Element.Height - customTabMenuSize.Height;
                    customTabMenu = ConvertFormsToNative(customTabbedPage.CustomTabMenu, customTabMenuSize);
                    AddView(customTabMenu);
                    BringChildToFront(customTabMenu);
                }
            }
        }

        /// <summary>
        /// The Forms view is laid out in device-independent units, and its native view in pixels
        /// from Context.ToPixels; at density 2, Y 584 and height 56 become top 1168 and bottom
        /// 1280.
        /// </summary>
        private Android.Views.View ConvertFormsToNative(Xamarin.Forms.View view, Rectangle size)
        {
            var x = (int)Context.ToPixels(size.X);
            var y = (int)Context.ToPixels(size.Y);
            var width = (int)Context.ToPixels(size.Width);
            var height = (int)Context.ToPixels(size.Height);
            IVisualElementRenderer renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(view, Context);
            view.Layout(size);
            renderer.View.Layout(x, y, x + width, y + height);
            renderer.UpdateLayout();
            return renderer.View;
        }
    }
}
