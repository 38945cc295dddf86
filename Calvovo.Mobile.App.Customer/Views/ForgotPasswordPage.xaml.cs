/*
 * Sets the form stack's top margin and width per device idiom, then applies safe-area margins to
 * all four sides of Content. A back press goes first to the HandleOnBackButtonPressed extension.
 */
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ForgotPasswordPage : ContentPage, IAdaptForIdiom
    {
        public ForgotPasswordPage()
        {
            InitializeComponent();

            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            // Phones use a fixed 16 top offset, while tablets drop the form 12% of the screen
            // height.
            stacklayout.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 16, 0, 0),
                Phone = new Thickness(0, 16, 0, 0),
                Tablet = new Thickness(0, CrossDisplay.ScreenHeight * 0.12, 0, 0)
            };
            // Widths are fractions of the screen width; a 375-wide phone gives about 295.
            stacklayout.WidthRequest = new OnIdiomExtended<double>
            {
                SmallPhone = CrossDisplay.ScreenWidth * 0.8,
                Phone = CrossDisplay.ScreenWidth * 0.786,                
                Tablet = CrossDisplay.ScreenWidth * 0.6
            };

            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);
        }

        protected override bool OnBackButtonPressed()
        {
            // When the extension handles the press, it is consumed here; otherwise the default
            // back behavior runs.
            if (this.HandleOnBackButtonPressed())
            {
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
