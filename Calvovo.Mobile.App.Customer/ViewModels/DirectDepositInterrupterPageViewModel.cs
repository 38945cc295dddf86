/*
 * View model for an interrupter screen that the user leaves either by simply dismissing it or by
 * first saving a "MarkReadDirectDeposit" flag in simple storage. Both commands end in the same
 * modal, stack-clearing navigation, and a navigation parameter decides whether the mark-read
 * option is hidden.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Services;
using Prism.Navigation;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class DirectDepositInterrupterPageViewModel : PageViewModelBase
    {
        private readonly ISimpleStorage simpleStorage;

        private DelegateCommand goBackCommand;
        private DelegateCommand markReadGoBackCommand;

        private bool hideMarkRead;

        public DirectDepositInterrupterPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, ISimpleStorage simpleStorage)
            : base(analyticsService, dialogService, navigationService)
        {
            this.simpleStorage = simpleStorage;

            this.goBackCommand = new DelegateCommand(async () => await this.GoBack());
            this.markReadGoBackCommand = new DelegateCommand(async () => await this.MarkReadGoBack());
            // Stays false unless OnNavigatingTo receives a HideMarkRead parameter.
            this.hideMarkRead = false;
        }

        public DelegateCommand MarkReadGoBackCommand => this.markReadGoBackCommand;

        public DelegateCommand GoBackCommand => this.goBackCommand;

        public bool HideMarkRead
        {
            get => this.hideMarkRead;
            set => this.SetProperty(ref this.hideMarkRead, value);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // When the parameter is absent, the current value is kept rather than reset.
            if (parameters.TryGet(NavParameters.HideMarkRead, out bool hideMarkRead))
                this.HideMarkRead = hideMarkRead;
        }

        private async Task GoBack()
        {
            this.IsBusy = true;

            NavigationParameters parameter = new NavigationParameters();
            // The flag is sent as the string "True" rather than as a bool.
            parameter.Add("DirectDepositInterrupter_Dismissed", bool.TrueString);
            await this.NavigateSafeAsync(useModalNavigation: true, navigationParameters: parameter, clearNavigationStack: true);

            // Runs only after the navigation call returns.
            this.IsBusy = false;
        }

        /// <summary>
        /// Saves the flag before calling GoBack, so the value is already written when navigation
        /// begins. GoBack clears IsBusy itself, and the line after it clears it again.
        /// </summary>
        private async Task MarkReadGoBack()
        {
            this.IsBusy = true;

            await this.simpleStorage.SetValueAsync("MarkReadDirectDeposit", bool.TrueString);
            await this.GoBack();

            this.IsBusy = false;
        }

        public static class NavParameters
        {
            public const string HideMarkRead = "HideMarkRead";
        }
    }
}
