/*
 * Holds two Java-callable helpers for the web view renderer. One is a bridge exposed to page
 * JavaScript that forwards scroll offsets to the Forms web view. The other is a value callback
 * that hands evaluated script results to a .NET delegate.
 */
using Android.Webkit;
using Java.Interop;
using Java.Lang;
using System;
using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.IServices.Common.Droid.Renderers
{
    public class JavascriptBridge : Java.Lang.Object
    {
        /// <summary>
        /// A weak reference, so the bridge held by the native web view does not keep the renderer
        /// alive.
        /// </summary>
        private readonly WeakReference<ExtendedWebViewRenderer> ExtendedWebViewRenderer;

        public JavascriptBridge(ExtendedWebViewRenderer customRenderer)
        {
            ExtendedWebViewRenderer = new WeakReference<ExtendedWebViewRenderer>(customRenderer);
        }

        /// <summary>
        /// Offsets arrive as strings and are reported only when both parse as integers: "0" and
        /// "120" become OnScroll(0, 120, atBottom), while text such as "12.5" fails to parse and is
        /// dropped.
        /// </summary>
        [JavascriptInterface]
        [Export("invokeOnScrollAction")]
        public void OnScrollAction(string x, string y)
        {
            if (ExtendedWebViewRenderer != null && ExtendedWebViewRenderer.TryGetTarget(out var customRenderer))
            {
                if (customRenderer.Element is ExtendedWebView extenderWebView &&
                    Int32.TryParse(x, out int largura) && Int32.TryParse(y, out int altura))
                {
                    extenderWebView.OnScroll(largura, altura, !customRenderer.Control.CanScrollVertically(1));
                }
            }
        }
    }

    public class JavascriptCallback : Java.Lang.Object, IValueCallback
    {
        private Action<string> callback;

        public JavascriptCallback(Action<string> callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Convert.ToString turns a null value into an empty string before the delegate runs.
        /// </summary>
        public void OnReceiveValue(Java.Lang.Object value)
        {
            callback?.Invoke(Convert.ToString(value));
        }
    }
}
