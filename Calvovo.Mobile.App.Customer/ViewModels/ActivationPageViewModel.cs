/*
 * Backs the activation screen with one action: moving the user on to the next step of sign-in.
 * OnNavigatingTo takes a SignInNavigationHelper from the navigation parameters and keeps it in a
 * field. ActionCommand later asks that helper for the next destination and navigates there. The
 * helper must arrive as a parameter before the command is used.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ActivationPageViewModel : PageViewModelBase
    {
        private readonly DelegateCommand actionCommand;
        private SignInNavigationHelper navHelper;

        public ActivationPageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            // If no helper was passed in, navHelper stays null and tapping the action does
            // nothing.
            this.actionCommand = new DelegateCommand(async () =>
            {
                if (this.navHelper != null)
                {
                    // The helper is keyed by the current page name, and it returns a pair: Item1
                    // is the target and Item2 its parameters, both passed on to NavigateSafeAsync.
                    var info = navHelper.NextNavigationInfo("ActivationPage");
                    await this.NavigateSafeAsync(info.Item1, info.Item2, false, true, false, NavigationMode.New, true, true);
                }
            });
        }

        public DelegateCommand ActionCommand
        {
            get { return this.actionCommand; }
        }

        public static class NavParameters
        {
            public const string NavigationHelper = "SignInNavigationHelperKey";
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // The field is replaced only when the parameter is present, so a navigation without it
            // keeps the helper already stored.
            if (parameters.TryGet(NavParameters.NavigationHelper, out SignInNavigationHelper navHelper))
            {
                this.navHelper = navHelper;
            }
        }
    }
}
