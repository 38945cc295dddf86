/*
 * Shows the terms of use in a web view filled from an embedded HTML resource, under a title area
 * that collapses as the user scrolls down and comes back at the top. Each scroll change reaches
 * WebView_PropertyChanged, which compares the new position with lastScrollPositionY to find the
 * direction. It then calls Animate, which changes row1's height and cross-fades titleContainer
 * with headerTitleLabel. animationRunning makes sure only one such animation runs at a time, and
 * titleContainerHeight holds the expanded height measured on the first scroll event.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Prism.Navigation;
using System.Reflection;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class TermsOfUsePage : ContentPage, IAdaptForIdiom, INavigatingAware
    {
        /// <summary>
        /// NaN means the title area has not been measured yet.
        /// </summary>
        private double titleContainerHeight = double.NaN;

        /// <summary>
        /// Set before an animation starts and cleared in its finished callback.
        /// </summary>
        private volatile bool animationRunning = false;

        /// <summary>
        /// The previous scroll position, used only to tell which way the user is scrolling.
        /// </summary>
        private int lastScrollPositionY = 0;

        public TermsOfUsePage()
        {
            InitializeComponent();
            AdaptForIdiom();

            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);
        }

        public void AdaptForIdiom()
        {
            row0.Height = CustomHeader.HeaderHeight;
            headerTitleLabel.FontSize = titleLabel.FontSize - LegalPageHelpers.HeaderTitleLabelFontSizeOffset;
            headerGradient.HeightRequest = LegalPageHelpers.HeaderShadowHeight;

            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    headerGradient.StartColor = Colors.CalvovoSkyLight5;
                    headerGradient.Opacity = 0.4;
                    break;
                case Device.iOS:
                    headerGradient.StartColor = Color.FromHex("#BDC3DAE7");
                    break;
            }

            // This constructor sets left and right to the common left margin and top and bottom to
            // 0; tablets then get extra top space.
            var titleContainerMargin = new Thickness(LegalPageHelpers.CommonHorizontalMargin.Left, 0.0d);
            titleContainerMargin.Top += (Device.Idiom == TargetIdiom.Tablet ? LegalPageHelpers.TitleContainerSpacing : 0.0d);
            titleContainer.Margin = titleContainerMargin;
            titleContainer.Spacing = LegalPageHelpers.TitleContainerSpacing;
            subtitleLabel.FontSize = LegalPageHelpers.SubtitleFontSize;
            subtitleLabel.Margin = LegalPageHelpers.CommonVerticalMargin;
            // Only the bottom is set, to the button's requested height, reserving that much space
            // at the bottom.
            paddingSetter.Value = new Thickness(0, 0, 0, actionButton.HeightRequest);
        }

        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            // The HTML is built only on a new navigation, so returning to the page keeps the
            // loaded content; null parameters or other modes leave the web view unchanged.
            if (parameters != null && parameters.TryGetValue(KnownNavigationParameters.NavigationMode, out NavigationMode mode) && mode == NavigationMode.New)
            {
                var assembly = typeof(Environments).GetTypeInfo().Assembly;
                // The resource name is the assembly's name followed by ".TermsOfUse.html".
                var htmlBody = await assembly.GetEmbeddedResourceFileText($"{assembly.GetName().Name}.TermsOfUse.html");
                // CSS shorthand order is top, right, bottom, left; for example, bottom 16, left 20
                // and right 20 give "16px 20px 0px 20px".
                var paddingStyle = $"{LegalPageHelpers.CommonVerticalMargin.Bottom}px {LegalPageHelpers.CommonHorizontalMargin.Left}px 0px {LegalPageHelpers.CommonHorizontalMargin.Right}px";
                htmlBody = LegalPageHelpers.AddStyleToHtml("@import url('https://fonts.googleapis.com/css?family=Open+Sans');", htmlBody);
                htmlBody = LegalPageHelpers.AddStyleToHtml("* { font-family: 'Open Sans', sans-serif; color: #4D6273; }", htmlBody);
                // The web text uses the subtitle label's font size so it matches the native text.
                htmlBody = LegalPageHelpers.AddStyleToHtml($"body {{ background: #FFFFFF; font-size: {subtitleLabel.FontSize}px; }}", htmlBody);
                htmlBody = LegalPageHelpers.AddStyleToHtml($"body > div {{ margin: {paddingStyle};}}", htmlBody);
                htmlBody = LegalPageHelpers.AddStyleToHtml("a { color: #0376BB !important; }", htmlBody);

                webView.Source = new HtmlWebViewSource { Html = htmlBody };
            }            
        }

        private void Animate(double heightBegin, double heightEnd, double opacityBegin, double opacityEnd)
        {
            if (!animationRunning)
            {
                // A target opacity of about 0 means the title area is collapsing.
                var fadeOut = System.Math.Abs(opacityEnd) < double.Epsilon;

                var compositeAnimation = new Animation();
                var heightAnimation = new Animation(h => row1.Height = h, heightBegin, heightEnd, Easing.SinOut);
                var opacityAnimation = new Animation(o => titleContainer.Opacity = o, opacityBegin, opacityEnd, Easing.SinOut);
                // Runs the opposite way from the container, so the header title shows when the big
                // title hides.
                var titleAnimation = new Animation(o => headerTitleLabel.Opacity = o, opacityEnd, opacityBegin, Easing.SinOut);

                // When collapsing, the container fades and shrinks in the first half and the
                // header title appears in the second; when expanding, the order is reversed.
                if (fadeOut)
                {
                    compositeAnimation.Add(0, 0.5, opacityAnimation);
                    compositeAnimation.Add(0, 0.5, heightAnimation);
                    compositeAnimation.Add(0.5, 1, titleAnimation);
                }
                else
                {
                    compositeAnimation.Add(0, 0.5, titleAnimation);
                    compositeAnimation.Add(0, 0.5, heightAnimation);
                    compositeAnimation.Add(0.5, 1, opacityAnimation);
                }                

                animationRunning = true;

                // Ticks every 16 ms over 500 ms, so each half lasts about 250 ms.
                compositeAnimation.Commit(this, "customAnimation", 16, 500, finished: (d, b) =>
                {
                    animationRunning = false;                    
                });
            }
        }

        private void WebView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        { 
            if (sender is ExtendedWebView webView)
            {
                if (e.PropertyName.Equals(ExtendedWebView.ScrollPositionYProperty.PropertyName))
                {
                    var scrollingUp = webView.ScrollPositionY < lastScrollPositionY;

                    //The title height is read here since it is not yet known at page construction.
                    if (double.IsNaN(titleContainerHeight))
                        titleContainerHeight = titleContainer.Height;

                    // Expands only at the top, while the row is collapsed, no animation runs and
                    // the user is scrolling up.
                    if ((webView.ScrollPositionY <= 0) && (System.Math.Abs(row1.Height.Value) < double.Epsilon && !animationRunning) && scrollingUp)
                        Animate(0, titleContainerHeight, 0, 1);
                    else if (webView.ScrollPositionY > 0)
                    {
                        // Collapses from the container's current height once below the top, while
                        // the row is open and the user is scrolling down.
                        if (System.Math.Abs(row1.Height.Value) > double.Epsilon && !animationRunning && !scrollingUp)
                            Animate(titleContainer.Height, 0, 1, 0);
                    }

                    // Updated after every scroll event, whether or not an animation started.
                    lastScrollPositionY = webView.ScrollPositionY;
                }
            }
        }
    }
}
