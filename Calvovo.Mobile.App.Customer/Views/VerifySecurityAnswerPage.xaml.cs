/*
 * Builds the security-answer page from XAML, then gives the action button the bottom safe-area
 * inset and the content the left, top and right insets, so each edge's inset is added once.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class VerifySecurityAnswerPage : ContentPage, IAdaptForIdiom
	{
		public VerifySecurityAnswerPage ()
		{
			InitializeComponent ();
            AdaptForIdiom();
		}

        public void AdaptForIdiom()
        {
            CrossDisplay.AddSafeAreaMargin(actionButton, false, false, false, true);
            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, false);
        }
    }
}
