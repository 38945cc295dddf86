/*
 * Shows the privacy notice, read from an embedded HTML resource, in a web view styled to match the
 * page. The web view's scroll position collapses and restores the title container row (row1). The
 * page's header title fades in as the title container fades out, and back again. The constructor
 * calls InitializeComponent before AdaptForIdiom, which sizes header and title elements from
 * LegalPageHelpers. Scrolling compares each position with the last one, and a flag stops a new
 * animation from starting while one is running.
 */
#region Usings
using System;
using System.Reflection;
using System.ComponentModel;

using Prism.Navigation;

using Xamarin.Forms;

using Calvovo.Mobile.App.Customer.Views.Abstractions;

using Calvovo.Mobile.IServices.Common.Extensions;

#endregion

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class PrivacyNoticePage : ContentPage, IAdaptForIdiom, INavigatingAware
	{
		#region Field Variables

		/// <summary>
		/// NaN means the title container has not been measured yet. The first scroll event caches
		/// its full height, which is later used to expand row1 again.
		/// </summary>
		double titleContainerHeight = Double.NaN;
		int lastScrollPositionY = 0;
		/// <summary>
		/// This is set when an animation is committed and cleared in its finished callback, so that
		/// scroll events cannot stack animations.
		/// </summary>
		volatile bool animationRunning = false;

		#endregion

		#region Constructors

		public PrivacyNoticePage()
		{
			InitializeComponent();
			AdaptForIdiom();
			CrossDisplay.AddSafeAreaMargin(this.Content, true, true, true, true);
		}

		#endregion

		#region Implementation of IAdaptForIdiom

		public void AdaptForIdiom()
		{
			this.row0.Height = Controls.CustomHeader.HeaderHeight;
			this.headerTitleLabel.FontSize = this.titleLabel.FontSize - LegalPageHelpers.HeaderTitleLabelFontSizeOffset;

			this.headerGradient.HeightRequest = LegalPageHelpers.HeaderShadowHeight;
			// Platforms other than Android and iOS keep the gradient colour and opacity set in
			// XAML.
			switch (Device.RuntimePlatform)
			{
				case Device.Android:
					this.headerGradient.StartColor = Colors.CalvovoSkyLight5;
					this.headerGradient.Opacity = 0.4;
					break;
				case Device.iOS:
					this.headerGradient.StartColor = Color.FromHex("#BDC3DAE7");
					break;
			}

			var titileContainerMargin = new Thickness(LegalPageHelpers.CommonHorizontalMargin.Left, 0);
			// Only tablets get extra top space above the title container.
			titileContainerMargin.Top += Device.Idiom == TargetIdiom.Tablet ? LegalPageHelpers.TitleContainerSpacing : 0;
			this.titleContainer.Margin = titileContainerMargin;
			this.titleContainer.Spacing = LegalPageHelpers.TitleContainerSpacing;

			this.subtitleLabel.FontSize = LegalPageHelpers.SubtitleFontSize;
			this.subtitleLabel.Margin = LegalPageHelpers.CommonVerticalMargin;
		}

		#endregion

		#region Implementation of INavigatingAware

		public async void OnNavigatingTo(NavigationParameters parameters)
		{
			NavigationMode navigationMode;
			// The HTML is loaded only on a new navigation, so returning to this page does not
			// reload the web view or lose its scroll position.
			if (parameters != null &&
				parameters.TryGetValue(KnownNavigationParameters.NavigationMode, out navigationMode) &&
				navigationMode == NavigationMode.New)
			{
				var assembly = GetType().GetTypeInfo().Assembly;
				var webViewSource = await assembly.GetEmbeddedResourceFileText($"{assembly.GetName().Name}.PrivacyNotice.html");

				// CSS margin shorthand is read as top, right, bottom, left, so the bottom edge of
				// the HTML body's div is set to 0px.
				var bodyMargin =
					$"{LegalPageHelpers.CommonVerticalMargin.Bottom}px {LegalPageHelpers.CommonHorizontalMargin.Left}px 0px {LegalPageHelpers.CommonHorizontalMargin.Right}px";
				// Each AddStyleToHtml call receives the HTML returned by the previous call. The
				// body font size reuses the subtitle label's size, so the web text matches the
				// native subtitle.
				webViewSource = LegalPageHelpers.AddStyleToHtml("@import url('https://fonts.googleapis.com/css?family=Open+Sans');", webViewSource);
				webViewSource = LegalPageHelpers.AddStyleToHtml("* { font-family: 'Open Sans', sans-serif; color: #4D6273; }", webViewSource);
				webViewSource = LegalPageHelpers.AddStyleToHtml($"body {{ background: #FFFFFF; font-size: {this.subtitleLabel.FontSize}px; }}", webViewSource);
				webViewSource = LegalPageHelpers.AddStyleToHtml("body > div { margin: " + bodyMargin + ";}", webViewSource);
				webViewSource = LegalPageHelpers.AddStyleToHtml("a { color: #0376BB !important; }", webViewSource);

				this.webView.Source = new HtmlWebViewSource
				{
					Html = webViewSource,
				};
			}
		}

		#endregion

		#region Animation Helpers

		void Animate(double heightBegin, double heightEnd, double opacityBegin, double opacityEnd)
		{
			if (!animationRunning)
			{
				// An end opacity of 0 means the title container is being hidden, which makes the
				// header title the element that fades in.
				var headerTitleOut = Math.Abs(opacityEnd) < Double.Epsilon;
				var titleContainerAnimHeight = new Animation(h => { row1.Height = new GridLength(h); }, heightBegin, heightEnd, Easing.SinOut, null);
				var titleContainerAnimOpacity = new Animation(o => { titleContainer.Opacity = o; }, opacityBegin, opacityEnd, Easing.SinOut, null);
				// The header title always runs opposite to the title container: from opacityEnd to
				// opacityBegin.
				var headerTitleAnimOpacity = new Animation(o => { headerTitleLabel.Opacity = o; }, opacityEnd, opacityBegin, Easing.SinOut, null);

				var animation = new Animation();
				// When hiding, the title container fades and collapses in the first half, and the
				// header title appears in the second half. When showing, the header title fades
				// first while the row grows, and the title container fades in last.
				if (headerTitleOut)
				{
					animation.Add(0, 0.5, titleContainerAnimOpacity);
					animation.Add(0, 0.5, titleContainerAnimHeight);
					animation.Add(0.5, 1, headerTitleAnimOpacity);
				}
				else
				{
					animation.Add(0, 0.5, headerTitleAnimOpacity);
					animation.Add(0, 0.5, titleContainerAnimHeight);
					animation.Add(0.5, 1, titleContainerAnimOpacity);
				}

				animationRunning = true;
				// The animation ticks every 16 ms and lasts 500 ms in total.
				animation.Commit(this, "customAnimation", 16, 500, null, (d, b) => { animationRunning = false; });
			}
		}
		#endregion

		#region Event Handlers

		void WebView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is Calvovo.Mobile.IServices.Common.Views.Controls.ExtendedWebView webView)
			{
				if (e.PropertyName.Equals(Calvovo.Mobile.IServices.Common.Views.Controls.ExtendedWebView.ScrollPositionYProperty.PropertyName))
				{
					// A smaller Y than the last event means the user is scrolling back toward the
					// top.
					var animationDirectionUp = webView.ScrollPositionY < lastScrollPositionY;
					// Get height once (and no othertime).
					if (Double.IsNaN(titleContainerHeight))
					{
						titleContainerHeight = this.titleContainer.Height;
					}

					// The title is expanded only when three things hold: the web view is back at
					// the top, row1 is fully collapsed, and the user is scrolling up. For example,
					// a move from Y 40 to 0 animates row1 from 0 to the cached height.
					if (webView.ScrollPositionY <= 0 && Math.Abs(row1.Height.Value) < Double.Epsilon && !animationRunning) // If it is at starting position and title in its start position.
					{
						if (animationDirectionUp)
						{
							Animate(0, titleContainerHeight, 0, 1);
						}
					}
					else if (webView.ScrollPositionY > 0) // If title is not so.
					{
						// The title is hidden on a downward scroll while row1 still has height. It
						// collapses from its current height, not the cached one.
						if (Math.Abs(row1.Height.Value) > Double.Epsilon && !animationRunning && !animationDirectionUp)
						{
							Animate(titleContainer.Height, 0, 1, 0); // Hide title.
						}
					}
					// The last position is updated on every scroll event, even when no animation
					// starts, so the next direction check uses the newest position.
					lastScrollPositionY = webView.ScrollPositionY;
				}
			}
		}

		#endregion
	}
}
