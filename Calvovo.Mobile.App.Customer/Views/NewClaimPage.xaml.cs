/*
 * Code-behind for a page that hosts a web view. After each successful navigation it injects a
 * script that turns off zoom in the loaded page. It hands a go-back action out through a
 * one-way-to-source bindable property, applies safe-area insets, and fades the web view in when it
 * becomes visible. The hardware back button goes to a shared handler first.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Prism.Services;
using Calvovo.Mobile.IServices.Common.Constants;
using Prism.Navigation;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Prism.Mvvm;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.IO;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class NewClaimPage : ContentPage
	{
		#region Declarations

		private readonly string jsDisableInputFieldZoom;

		#endregion

		#region Constructors

		public NewClaimPage()
		{
			InitializeComponent();


			// Adds a viewport meta tag with maximum-scale=1.0 and user-scalable=no to the page
			// head. Each newly loaded document lacks the tag, so the script runs after every
			// successful navigation.
			jsDisableInputFieldZoom = @"(function() {
                var meta = document.createElement('meta');
                meta.name = 'viewport'; 
                meta.content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=no';
                var head = document.getElementsByTagName('head')[0];
                head.appendChild(meta);
                return true;
                })();";

			// OneWayToSource pushes this action out to the binding source, letting it move the web
			// view back without holding a reference to it.
			GoBackCommand = new Action(() => { webView?.GoBack(); });

			CrossDisplay.AddSafeAreaMargin(Content, true, true, true, false);
			CrossDisplay.AddSafeAreaPadding(webViewGrid, false, false, false, true);

			// PropertyChanging fires before the value changes, so IsVisible still false here means
			// the view is about to become visible; it starts transparent and fades to full opacity
			// over 750 ms.
			webView.PropertyChanging += (sender, e) =>
			{
				if (e.PropertyName.Equals(IsVisibleProperty.PropertyName) && !webView.IsVisible)
				{
					webView.Opacity = 0;
					webView.FadeTo(1, 750, Easing.SinIn);
				}
			};
		}

		#endregion

		#region Properties

		public static BindableProperty GoBackCommandProperty =
			BindableProperty.Create("GoBackCommand",
									typeof(Action),
									typeof(NewClaimPage),
									null,
									BindingMode.OneWayToSource);

		public Action GoBackCommand
		{
			get => (Action)GetValue(GoBackCommandProperty);
			set => SetValue(GoBackCommandProperty, value);
		}

		#endregion

		#region Functions

		protected override bool OnBackButtonPressed()
		{
			// A true result from the shared handler marks the press as consumed and skips default
			// back navigation.
			if (this.HandleOnBackButtonPressed())
			{
				return true;
			}

			return base.OnBackButtonPressed();
		}

		private async void ExtendedWebView_Navigated(object sender, WebNavigatedEventArgs e)
		{
			// Only ExtendedWebView2 senders with a Success result get the script; failed or
			// cancelled loads are ignored.
			if (sender is ExtendedWebView2 inputWebView)
			{
				if (e.Result == WebNavigationResult.Success)
				{
					await inputWebView.EvaluateJavascript(jsDisableInputFieldZoom);
				}
			}
		}

		#endregion
	}
}
