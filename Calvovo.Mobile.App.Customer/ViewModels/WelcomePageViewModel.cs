/*
 * Backs the first-run welcome screen. FinishCommand takes a navigation key from the view, records
 * in simple storage that the tutorial is done, and navigates away. The stored flag is written
 * before navigation, so it is set even if the user never sees the next page.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class WelcomePageViewModel : PageViewModelBase
    {
        private readonly ISimpleStorage simpleStorage;
        private readonly DelegateCommand<string> finishCommand;

        public WelcomePageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            ISimpleStorage simpleStorage)
            : base(analyticsService, dialogService, navigationService)
        {
            this.simpleStorage = simpleStorage;
            this.finishCommand = new DelegateCommand<string>(async (string navKey) =>
            {
                await this.FinishAsync(navKey);
            });
        }

        public DelegateCommand<string> FinishCommand
        {
            get { return this.finishCommand; }
        }

        private async Task FinishAsync(string navigationKey)
        {
            await this.simpleStorage.SetValueAsync("FinishedFirstWelcomeTutorial", bool.TrueString);

            var parameters = new NavigationParameters();

            // A null key falls through to false through the null-coalescing operator. Only the
            // exact key "RegisterPage" adds the registration flag to the parameters.
            if (navigationKey?.Equals("RegisterPage") ?? false)
                parameters.Add("NavigateToRegistration", true);

            await this.NavigateSafeAsync(null, parameters);
        }
    }
}
