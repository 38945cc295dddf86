/*
 * Loads the page's XAML, then adds safe-area padding to the page and a tab-bar margin to its grid
 * container.
 */
using Calvovo.Mobile.App.Customer.ViewModels;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ViewDocumentPage : ContentPage
    {
        public const string PrinterResource = "printer.png";

        public ViewDocumentPage()
        {
            InitializeComponent();
            CrossDisplay.AddSafeAreaPadding(this);
            CrossDisplay.AddTabBarMargin(gridContainer);
            // The header gets a printer icon and its localized right-hand text only on iOS.
            if (Device.RuntimePlatform.Equals(Device.iOS))
            {
                headerPdf.RightHeaderButtonIcon = ImageSource.FromFile(PrinterResource);
                headerPdf.RightButtonText = AppResources.ViewDocument_Header_RightText;
            }
        }
    }
}
