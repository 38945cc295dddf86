/*
 * Extends the Android web view renderer with scroll reporting, JavaScript evaluation, scale-to-fit
 * settings, touch handling inside scroll containers and per-URL request headers. Scroll positions
 * reach the Forms element in one of two ways, chosen by API level. From level 23, the native
 * ScrollChange event reports them. Below 23, a bridge object registered as "jsBridge" receives
 * them from an onscroll script injected after each navigation. The element's EvaluateJavascript
 * delegate is pointed at this renderer. The native control is a nested subclass that merges
 * headers from the element before each URL load.
 */
using Android.OS;
using Android.Webkit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XFWebView = Xamarin.Forms.WebView;

namespace Calvovo.Mobile.IServices.Common.Droid.Renderers
{
    public class ExtendedWebViewRenderer : WebViewRenderer
    {
        private const string JavaScriptInterfaceName = "jsBridge";
        /// <summary>
        /// The injected handler calls the bridge's exported invokeOnScrollAction, so this name must
        /// match JavaScriptInterfaceName and the Export attribute in JavascriptBridge.
        /// </summary>
        private const string JavaScriptOnScrollFunction = "window.onscroll=function() { jsBridge.invokeOnScrollAction(window.pageXOffset, window.pageYOffset); }";

        private ExtendedWebView TypedElement => Element as ExtendedWebView;

        public ExtendedWebViewRenderer(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Swaps the stock native control for InnerWebView so every LoadUrl goes through the header
        /// lookup below.
        /// </summary>
        protected override Android.Webkit.WebView CreateNativeControl()
        {
            return new InnerWebView(Context, this);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<XFWebView> e)
        {
            base.OnElementChanged(e);

            // Detaching mirrors attaching, branch for branch, so the touch handler, scroll
            // handler, bridge and navigation handler of the old element are all removed.
            if (e.OldElement != null)
            {
                if (Control != null)
                {
                    Control.Touch -= Control_Touch;
                }

                // Uses the same API-level test as attaching, so the mechanism removed is the one
                // that was added.
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    Control?.RemoveJavascriptInterface(JavaScriptInterfaceName);
                    e.OldElement.Navigated -= Element_Navigated;
                }
                else
                {
                    if (Control != null)
                    {
                        Control.ScrollChange -= Control_ScrollChange;
                    }
                }
            }

            if (e.NewElement != null)
            {
                if (Control != null)
                {
                    Control.Touch += Control_Touch;
                }
                if (e.NewElement is ExtendedWebView extendedWebView)
                {
                    // Both settings follow ScaleContentToFit: when it is true, the page gets a
                    // wide viewport and is zoomed out to fit the width.
                    extendedWebView.EvaluateJavascript = EvaluateJavascript;
                    Control.Settings.LoadWithOverviewMode = extendedWebView.ScaleContentToFit;
                    Control.Settings.UseWideViewPort = extendedWebView.ScaleContentToFit;
                }
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    Control?.AddJavascriptInterface(new JavascriptBridge(this), JavaScriptInterfaceName);
                    e.NewElement.Navigated += Element_Navigated;
                }
                else
                {
                    if (Control != null)
                    {
                        Control.ScrollChange += Control_ScrollChange;
                    }
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Re-applies both viewport settings when ScaleContentToFit changes after attach.
            if (e.PropertyName.Equals(ExtendedWebView.ScaleContentToFitProperty.PropertyName))
            {
                ExtendedWebView extendedWebView = (ExtendedWebView)Element;
                Control.Settings.LoadWithOverviewMode = extendedWebView.ScaleContentToFit;
                Control.Settings.UseWideViewPort = extendedWebView.ScaleContentToFit;
            }
        }

        /// <summary>
        /// The third argument is true once the view can no longer scroll down, that is, when the
        /// bottom is reached.
        /// </summary>
        private void Control_ScrollChange(object sender, ScrollChangeEventArgs e)
        {
            if (Element is ExtendedWebView extenderWebView)
            {
                extenderWebView.OnScroll(e.ScrollX, e.ScrollY, !Control.CanScrollVertically(1));
            }
        }

        /// <summary>
        /// Only Down and Up change the parent's interception flag; all actions are then passed on
        /// to the web view's own touch handling.
        /// </summary>
        private void Control_Touch(object sender, TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case Android.Views.MotionEventActions.Down:
                    // Disallow ScrollView to intercept touch events.
                    Control.Parent.RequestDisallowInterceptTouchEvent(true);
                    break;

                case Android.Views.MotionEventActions.Up:
                    // Allow ScrollView to intercept touch events.
                    Control.Parent.RequestDisallowInterceptTouchEvent(false);
                    break;
            }

            // Handle touch events for the WebView.
            Control.OnTouchEvent(e.Event);
        }

        /// <summary>
        /// Used only below API 23: each new page needs the onscroll script again, so it is
        /// re-injected after every navigation.
        /// </summary>
        private async void Element_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (Element is ExtendedWebView extenderWebView)
            {
                await extenderWebView.EvaluateJavascript(JavaScriptOnScrollFunction);
            }
        }

        /// <summary>
        /// Turns the callback-based native call into a task. The call is posted to the main thread,
        /// the callback stores the result and signals the event, and the wait runs on a thread-pool
        /// thread so the caller's thread is not blocked. The result is the string the callback
        /// received.
        /// </summary>
        private async Task<string> EvaluateJavascript(string javascript)
        {
            ManualResetEvent reset = new ManualResetEvent(false);
            string response = string.Empty;
            Device.BeginInvokeOnMainThread(() =>
            {
                Control?.EvaluateJavascript(javascript, new JavascriptCallback((string r) =>
                {
                    response = r;
                    reset.Set();
                }));
            });
            await Task.Run(() => reset.WaitOne());
            return response;
        }

        /// <summary>
        /// Native web view that holds its renderer so LoadUrl can read the element's header table;
        /// the JNI-handle constructor is the standard form Xamarin.Android uses to wrap an existing
        /// Java instance.
        /// </summary>
        private class InnerWebView : Android.Webkit.WebView
        {
            private readonly ExtendedWebViewRenderer parentRenderer;

            public InnerWebView(Android.Content.Context context) : base(context)
            {
            }

            public InnerWebView(Android.Content.Context context, ExtendedWebViewRenderer parentRenderer)
                : base(context)
            {
                this.parentRenderer = parentRenderer;
            }

            protected InnerWebView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Headers under the "HeadersForAllRequests" key are added first, then those stored
            /// under the exact URL; with {A:1} for all requests and {B:2} for the URL, both are
            /// sent, and with none a plain load is made.
            /// </summary>
            public override void LoadUrl(string url)
            {
                Dictionary<string, string> headers = new Dictionary<string, string>();
                var headersDictionary = parentRenderer?.TypedElement?.HeadersForUrls;

                if (headersDictionary?.ContainsKey("HeadersForAllRequests") == true)
                {
                    headers.AddRange(headersDictionary["HeadersForAllRequests"]);
                }

                if (headersDictionary?.ContainsKey(url) == true)
                {
                    headers.AddRange(headersDictionary[url]);
                }

                if (headers.Any())
                {
                    base.LoadUrl(url, headers);
                }
                else
                {
                    base.LoadUrl(url);
                }
            }
        }
    }
}
