/*
 * Extends WebView with bindable state: scroll position, whether the bottom has ever been reached,
 * a JavaScript evaluator, nested per-key header maps and a scale-to-fit flag. OnScroll is the
 * entry point for scroll updates, writing the X and Y positions and latching the bottom flag. Two
 * properties bind OneWayToSource, so values set on the control flow out to the bound source
 * instead of in.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public class ExtendedWebView : WebView
    {
        public const string HeadersForAllRequests = "HeadersForAllRequests";

        #region Bindable Properities

        /// <summary>
        /// OneWayToSource pushes the control's value to the binding source, so a bound view model
        /// sees the flag but cannot reset it through that binding.
        /// </summary>
        public static readonly BindableProperty DidScrollToBottomProperty = BindableProperty.Create("DidScrollToBottom", typeof(bool), typeof(ExtendedWebView), defaultValue: false, defaultBindingMode: BindingMode.OneWayToSource);
        /// <summary>
        /// Also OneWayToSource: once a Func is assigned on the control, the bound source receives a
        /// way to run a script string and await a string result; it is null by default.
        /// </summary>
        public static BindableProperty EvaluateJavascriptProperty = BindableProperty.Create("EvaluateJavascript", typeof(Func<string, Task<string>>), typeof(ExtendedWebView), defaultValue: default(Func<string, Task<string>>), defaultBindingMode: BindingMode.OneWayToSource);
        /// <summary>
        /// Each outer string key maps to its own inner string-to-string map; with no default it
        /// stays null until set.
        /// </summary>
        public static readonly BindableProperty HeadersForUrlsProperty = BindableProperty.Create("HeadersForUrls", typeof(Dictionary<string, Dictionary<string, string>>), typeof(ExtendedWebView));
        public static readonly BindableProperty ScaleContentToFitProperty = BindableProperty.Create("ScaleContentToFit", typeof(bool), typeof(ExtendedWebView), default(bool));
        /// <summary>
        /// The CLR setters of both positions are private, so outside code updates them by calling
        /// OnScroll; both start at 0.
        /// </summary>
        public static BindableProperty ScrollPositionXProperty = BindableProperty.Create("ScrollPositionX", typeof(int), typeof(ExtendedWebView), 0);
        public static BindableProperty ScrollPositionYProperty = BindableProperty.Create("ScrollPositionY", typeof(int), typeof(ExtendedWebView), 0);

        #endregion

        public bool DidScrollToBottom
        {
            get { return (bool)GetValue(DidScrollToBottomProperty); }
            set { SetValue(DidScrollToBottomProperty, value); }
        }

        public Func<string, Task<string>> EvaluateJavascript
        {
            get { return (Func<string, Task<string>>)GetValue(EvaluateJavascriptProperty); }
            set { SetValue(EvaluateJavascriptProperty, value); }
        }

        public Dictionary<string, Dictionary<string, string>> HeadersForUrls
        {
            get { return (Dictionary<string, Dictionary<string, string>>)GetValue(HeadersForUrlsProperty); }
            set { SetValue(HeadersForUrlsProperty, value); }
        }

        public bool ScaleContentToFit
        {
            get { return (bool)GetValue(ScaleContentToFitProperty); }
            set { SetValue(ScaleContentToFitProperty, value); }
        }

        public int ScrollPositionX
        {
            get { return (int)GetValue(ScrollPositionXProperty); }
            private set { SetValue(ScrollPositionXProperty, value); }
        }

        public int ScrollPositionY
        {
            get { return (int)GetValue(ScrollPositionYProperty); }
            private set { SetValue(ScrollPositionYProperty, value); }
        }

        /// <summary>
        /// Each call overwrites X and Y with the given values.
        /// </summary>
        public void OnScroll(int x, int y, bool isBottom)
        {
            ScrollPositionX = x;
            ScrollPositionY = y;
            // A latching OR: once true it stays true, so a true report followed by a call with
            // isBottom false still leaves true; OnScroll never clears it.
            DidScrollToBottom = DidScrollToBottom || isBottom;
        }
    }
}
