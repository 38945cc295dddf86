using Prism.Navigation;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class OutagePage : ContentPage, IAdaptForIdiom
    {
        public OutagePage()
        {
            InitializeComponent();

            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            // Derived from the title's bottom margin read from XAML. A bottom margin of 25 gives
            // 18 above each date and 32 below.
            var datesMargin = new Thickness(0, 0.72 * titleLabel.Margin.Bottom, 0, 1.28 * titleLabel.Margin.Bottom);
            // Multiplies the current size, so each further call to AdaptForIdiom compounds the
            // 1.285 factor.
            beginDateLabel.FontSize = beginDateLabel.FontSize * 1.285;
            beginDateLabel.Margin = datesMargin;
            endDateLabel.FontSize = endDateLabel.FontSize * 1.285;
            endDateLabel.Margin = datesMargin;

            beginMessageLabel.LineHeight =
                currentMessageLabel.LineHeight =
                    endMessageLabel.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;

            CrossDisplay.AddSafeAreaMargin(actionButton, false, false, false, true);
            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // CanNavigate is asked with null parameters. When it allows navigation, the modal is
            // popped animated and the press is reported as handled. Otherwise the page stays and
            // the back key is left to the phone, which closes the app.
            if (BindingContext is IConfirmNavigation confirmNavigation && confirmNavigation.CanNavigate(null))
            {
                Navigation.PopModalAsync();
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
