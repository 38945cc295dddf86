using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ForceUpdatePage : ContentPage
    {
        public ForceUpdatePage()
        {
            InitializeComponent();

            CrossDisplay.AddSafeAreaPadding(this);

            // The gap above the button is 3.67 times the title's bottom margin. A margin of 12
            // gives about 44.
            var buttonMargin = titleLabel.Margin.Bottom * 3.67;
            actionButton.Margin = new Thickness(0, buttonMargin, 0, 0);

            messageLabel.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;
        }

        protected override bool OnBackButtonPressed()
        {
            // The page stays; the back key is left to the phone, which closes the app.
            return false;
        }
    }
}
