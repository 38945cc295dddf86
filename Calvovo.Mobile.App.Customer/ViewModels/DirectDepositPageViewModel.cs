/*
 * Backs the direct-deposit screen, where the user enters routing and account numbers and saves
 * them with IAppDataService.SaveDirectDepositInfo. On a forward arrival, OnNavigatingTo may open
 * DirectDepositInterrupterPage modally, depending on a flag read from ISimpleStorage. When coming
 * back from that modal, it leaves this page as well if the interrupter reports it was not
 * dismissed. ShowInterrupterCommand reopens the interrupter on demand with a HideMarkRead
 * parameter, which CanNavigateAsync treats as permission to leave without the unsaved-changes
 * prompt. Submit requires validation and two confirmations before saving.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using AppResources = Calvovo.Mobile.App.Customer.Views.AppResources;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class DirectDepositPageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        private readonly DelegateCommand submitCommand;
        private readonly DelegateCommand showInterrupterCommand;

        private readonly IAppDataService dataService;
        private readonly ISimpleStorage simpleStorage;
        private readonly IDeviceCapabilityService deviceCapabilityService;
        /// <summary>
        /// Localized display names for the account type picker, filled once in the constructor, so
        /// they follow the resource culture in effect at that point.
        /// </summary>
        private List<string> accountTypes;

        public DirectDepositPageViewModel(IAnalyticsService analyticsService,
                                          IAppDataService dataService,
                                          IDeviceCapabilityService deviceCapabilityService,
                                          IPageDialogService dialogService,
                                          INavigationService navigationService,
                                          ISimpleStorage simpleStorage)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.simpleStorage = simpleStorage;
            this.deviceCapabilityService = deviceCapabilityService;

            accountTypes = new List<string>
                {
                    AppResources.DirectDeposit_AccountType_Checking,
                    AppResources.DirectDeposit_AccountType_Savings
                };

            submitCommand = new DelegateCommand(async () => await Submit());
            showInterrupterCommand = new DelegateCommand(async () => await ShowInterrupter());
        }

        public List<string> AccountTypes
        {
            get { return accountTypes; }
        }

        public DelegateCommand SubmitCommand
        {
            get { return submitCommand; }
        }

        public DelegateCommand ShowInterrupterCommand
        {
            get { return showInterrupterCommand; }
        }

        public DirectDeposit Model { get; } = new DirectDeposit();

        /// <summary>
        /// Leaving is allowed at once when the model is clean, or when the outgoing parameters hold
        /// a bool under "HideMarkRead", whatever its value. That key is set by ShowInterrupter, so
        /// opening the interrupter over unsaved edits does not prompt. Otherwise Yes continues the
        /// navigation and No cancels it.
        /// </summary>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            return !Model.IsDirty || parameters.TryGet<bool>("HideMarkRead", out bool dismissed) ||
                await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericConfirmCancel,
                    AppResources.Dialog_Message_GenericConfirmCancel,
                    AppResources.Text_Yes,
                    AppResources.Text_No);
        }

        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // On return from the interrupter, an explicit Dismissed value of false closes this
            // page too. A missing key or true keeps the user here.
            if (parameters.IsBackNavigation())
            {
                if (parameters.TryGet<bool>(NavParameters.Dismissed, out bool dismissed) && !dismissed)
                    await NavigateSafeAsync(absoluteBack: true); 
            }
            else
            {
                // IsBusy stays true across the optional delay and the modal navigation and is
                // cleared at the end.
                IsBusy = true;

                // check for any previous values
                string interrupterDismissed = simpleStorage.GetValue("MarkReadDirectDeposit");

                // if could be the screen after pulling outstanding item page
                if (parameters.TryGetValue<bool>("AbsoluteNavigation", out bool absoluteNavigation) &&
                    absoluteNavigation)
                {
                    // wait a second for the screen questions to finish animating off screen
                    await Task.Delay(1000);
                }

                // if we haven't seen interrupter before - should only show once
                if (bool.TryParse(interrupterDismissed, out bool dismissed))
                {
                    if (!dismissed)
                        await NavigateSafeAsync("DirectDepositInterrupterPage", useModalNavigation: true);
                }
                else
                {
                    await NavigateSafeAsync("DirectDepositInterrupterPage", useModalNavigation: true);
                }

                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the interrupter on request even if it was seen before. HideMarkRead lets
        /// CanNavigateAsync pass without a prompt, and the same key is then visible to the
        /// interrupter page.
        /// </summary>
        private async Task ShowInterrupter()
        {
            var navParameters = new NavigationParameters();
            navParameters.Add("HideMarkRead", true);
            await NavigateSafeAsync("DirectDepositInterrupterPage", navParameters,
                useModalNavigation: true);
        }

        /// <summary>
        /// Validation runs first, then two dialogs. The first echoes the entered routing and
        /// account numbers for checking, and the second asks for agreement. Cancelling either
        /// returns silently, with no message and the model still dirty.
        /// </summary>
        private async Task Submit()
        {
            if (Model.IsValid(true))
            {
                string routingAccountString = string.Format(
                    AppResources.Dialog_Message_DirectDeposit_Info_Confirmation,
                    Model.RoutingNumber.Value,
                    Model.AccountNumber.Value);

                if (await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_DirectDeposit_Info_Confirmation,
                    routingAccountString,
                    AppResources.Text_Ok,
                    AppResources.Text_Cancel))
                {
                    if (await DialogService.DisplayAlertAsync(
                        string.Empty,
                        AppResources.Dialog_Message_DirectDeposit_Agreement_Confirmation,
                        AppResources.Text_Continue,
                        AppResources.Text_Cancel))
                    {
                        // The save is reached only after both dialogs are accepted. IsBusy
                        // brackets just the service call.
                        IsBusy = true;
                        var response = await dataService.SaveDirectDepositInfo(ClaimContext, Model);
                        IsBusy = false;

                        if (response.ConvertToDerivedResponseCode<string>() == "Success")
                        {
                            AnalyticsService.TrackEvent("direct_deposit_submitted", ClaimContext);
                            await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericUpdateSuccess,
                                AppResources.Dialog_Message_DirectDeposit_Success, AppResources.Text_Ok);

                            // The model's tracked state is settled before the back navigation, so
                            // CanNavigateAsync does not stop the exit with its confirm-cancel
                            // prompt.
                            Model.AcceptChanges();
                            await NavigateSafeAsync(absoluteBack: true);
                        }
                        else
                        {
                            // On failure the page stays open with the entered numbers, so the user
                            // can retry.
                            await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError,
                                    AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                        }
                    }
                }
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError,
                    AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }

        /// <summary>
        /// Key for the result that OnNavigatingTo reads from the parameters on a back navigation
        /// from the interrupter.
        /// </summary>
        public static class NavParameters
        {
            public const string Dismissed = "DirectDepositInterrupter_Dismissed";
        }
    }
}
