/*
 * Loads content in a web view, injects a viewport script after each successful load to stop
 * input-field zoom, and fades the web view in when it becomes visible. Hardware back presses go
 * first to a shared handler and fall through to the default only if it declines.
 */
using Prism.Navigation;

namespace Calvovo.Mobile.App.Customer.Views
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Calvovo.Mobile.App.Customer.Views.Extensions;
    using Calvovo.Mobile.App.Customer.Views.Controls;

    public partial class NewEBSPage : ContentPage
    {
        /// <summary>
        /// OneWayToSource pushes the page's action out to the bound source, so it can step the web
        /// view back.
        /// </summary>
        public static BindableProperty GoBackCommandProperty = BindableProperty.Create(nameof(GoBackCommand), typeof(Action), typeof(NewEBSPage), null, BindingMode.OneWayToSource);

        private readonly string jsDisableInputFieldZoom;
        private readonly NavigationParameters backParms = new NavigationParameters
        {
            { KnownNavigationParameters.NavigationMode, NavigationMode.Back },
            { "HardwareBackButtonPressed", true }
        };

        public NewEBSPage()
        {
            InitializeComponent();
            // Adds a viewport meta tag that caps scale at 1.0 and turns off user scaling.
            jsDisableInputFieldZoom = "(function() {" +
                    "var meta = document.createElement('meta');" +
                    "meta.name = 'viewport'; " +
                    "meta.content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=no';" +
                    "var head = document.getElementsByTagName('head')[0];" +
                    "head.appendChild(meta);" +
                    "return true;" +
                    "})();";

            GoBackCommand = () =>
            {
                webView?.GoBack();
            };

            // The edge flags are complementary, so each safe-area edge is applied once, as a
            // content margin or as grid padding.
            CrossDisplay.AddSafeAreaMargin(this.Content, true, true, true, false);
            CrossDisplay.AddSafeAreaPadding(this.webViewGrid, false, false, false, true);

            this.webView.PropertyChanging += (sender, e) =>
            {
                // PropertyChanging fires before the new value is set, so a false IsVisible means
                // the web view is about to appear.
                if (e.PropertyName.Equals(VisualElement.IsVisibleProperty.PropertyName) && this.webView.IsVisible == false)
                {
                    this.webView.Opacity = 0.0;
                    this.webView.FadeTo(1.0, 750, Easing.SinIn);
                }
            };
        }
        // Navigation action
        public Action GoBackCommand
        {
            get { return (Action)GetValue(GoBackCommandProperty); }
            set { SetValue(GoBackCommandProperty, value); }
        }

        protected override bool OnBackButtonPressed()
        {
            // True consumes the press; false gives the platform default.
            if (this.HandleOnBackButtonPressed(backParms))
                return true;

            return base.OnBackButtonPressed();
        }

        private async void ExtendedWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (sender is ExtendedWebView2 webView && e.Result == WebNavigationResult.Success)
            {
                await webView.EvaluateJavascript(jsDisableInputFieldZoom);
            }
        }
    }
}
