using Calvovo.Mobile.App.Customer.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Extensions
{
    internal static class PageExtensions
    {
        /// <summary>
        /// Takes the hardware back press of a page whose view model navigates: the page goes back
        /// through the view model, so its leave checks (CanNavigateAsync) see the parameters given
        /// here. Returns false, leaving the press to the platform, for any other page.
        /// </summary>
        public static bool HandleOnBackButtonPressed(this Page page, NavigationParameters parameters = null)
        {
            if (!(page.BindingContext is PageViewModelBase viewModel))
            {
                return false;
            }

            Device.BeginInvokeOnMainThread(async () => await viewModel.NavigateBackAsync(parameters));
            return true;
        }
    }
}
