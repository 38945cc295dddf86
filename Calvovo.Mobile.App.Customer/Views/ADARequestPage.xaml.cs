/*
 * Builds the page from XAML, sizes its margins and bottom spacer for the device idiom, then adds
 * safe-area margins on all four sides of the content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Navigation;

using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ADARequestPage : ContentPage, IAdaptForIdiom
    {
        public ADARequestPage()
        {
            // Must run first because it creates the named elements that AdaptForIdiom sets.
            InitializeComponent();

            AdaptForIdiom();

            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);
        }

        public void AdaptForIdiom()
        {
            var horizontalSpacing = (double)new OnIdiomExtended<double> { Phone = 30.0, SmallTablet = 150.0, Tablet = 280.0 };
            var verticalSpacing = (double)new OnIdiomExtended<double> { Phone = 25.0, Tablet = 40.0 };

            stackLayoutTopContainer.Margin = new Thickness(horizontalSpacing, verticalSpacing);
            // The top margin is half the vertical spacing, so on a phone it is 12.5 rather than
            // 25.
            stackLayoutBottomContainer.Margin = new Thickness(horizontalSpacing, verticalSpacing * 0.5, horizontalSpacing, verticalSpacing);

            labelTopExamplesTitle.Margin = new Thickness(0, verticalSpacing, 0, 0);

            labelAfterSubmission.Margin = new Thickness(0, verticalSpacing);

            // The spacer's height is twice the tab bar height.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;
        }
    }
}
