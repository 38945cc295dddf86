/*
 * Resizes a splash page's camera image, title, advice list and buttons on tablets, while phone
 * idioms keep the XAML layout. The constructor runs the AdaptForIdiomComplex extension and then
 * adds safe-area padding on all four sides.
 */
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.App.Customer.Services;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class UploadSplashPage : ContentPage, IAdaptForIdiomComplex
    {
        /// <summary>
        /// Fraction of screen width used as the tablet side margin; small tablets lower it before
        /// sharing the tablet layout.
        /// </summary>
        private double marginWidthMultiplier = 0.25;

        public UploadSplashPage()
        {
            InitializeComponent();
            this.AdaptForIdiomComplex();
            CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);
        }

        // MUST IMPLEMENT IN ORDER TO SATISFY INTERFACE: IAdaptForIdiom
        public void AdaptForIdiom()
        { }

        public void AdaptForPhone()
        { }

        public void AdaptForSmallPhone()
        { }

        public void AdaptForSmallTablet()
        {
            // Must be set before AdaptForTablet reads it.
            marginWidthMultiplier = 0.1;
            AdaptForTablet();
        }

        public void AdaptForTablet()
        {
            // E.g. a 768-wide screen at 0.25 gives 192 per side; at 0.1, 76.8.
            var margin = CrossDisplay.ScreenWidth * marginWidthMultiplier;

            imageCamera.Margin = new Thickness(0, 40, 0, 0);
            labelTitle.Margin = new Thickness(margin, 20);
            labelTitle.FontSize = 40;
            bulletedListAdvice.Margin = new Thickness(margin, 0);
            bulletedListAdvice.FontSize = 25;
            buttonGoBack.Margin = new Thickness(margin, 30, margin, 10);
            buttonMarkReadGoBack.Margin = new Thickness(margin, 10);
        }

    }
}
