/*
 * Backs the last-work-date entry screen, which validates a LastWorkDate model and sends it through
 * IAppDataService.SendLastWorkDateInfo for the current ClaimContext. On success it publishes
 * OutstandingItemSubmittedEvent, shows a success dialog, settles the model, records analytics and
 * navigates back. A failed validation is reported to analytics as well as to the user.
 * CanNavigateAsync asks before discarding unsaved edits.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Prism.Commands;
using System;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using AppResources = Calvovo.Mobile.App.Customer.Views.AppResources;
using Calvovo.Mobile.App.Customer.Models;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class LastWorkDatePageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        private readonly IAppDataService dataService;
        /// <summary>
        /// Used only to publish OutstandingItemSubmittedEvent once a send succeeds.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private readonly DelegateCommand submitCommand;

        public LastWorkDatePageViewModel(IAnalyticsService analyticsService,
                                         IPageDialogService dialogService,
                                         INavigationService navigationService,
                                         IAppDataService dataService,
                                         IEventAggregator eventAggregator)
                                         : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.eventAggregator = eventAggregator;

            // The command's Action wrapper does not await SubmitAsync, so the work continues after
            // Execute returns.
            submitCommand = new DelegateCommand(async () => await SubmitAsync());
        }

        public DelegateCommand SubmitCommand
        {
            get { return submitCommand; }
        }

        public LastWorkDate Model { get; } = new LastWorkDate();

        /// <summary>
        /// Prism calls this before leaving. Because of short-circuiting, the Yes/No dialog appears
        /// only for a dirty model, and No (false) keeps the user on the page.
        /// </summary>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            return !Model.IsDirty
                || await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericConfirmCancel,
                    AppResources.Dialog_Message_GenericConfirmCancel,
                    AppResources.Text_Yes,
                    AppResources.Text_No);
        }

        private async Task SubmitAsync()
        {
            // Only a model that passes IsValid(true) is sent. Otherwise the failure is tracked and
            // shown in the else branch.
            if (Model.IsValid(true))
            {
                // send info
                IsBusy = true;
                var response = await dataService.SendLastWorkDateInfo(ClaimContext, Model);
                IsBusy = false;

                if (response.ConvertToDerivedResponseCode<string>() == "Success")
                {
                    // Subscribers are notified before the success dialog, so they can refresh
                    // while it is open.
                    eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Publish();
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericUpdateSuccess,
                        AppResources.Dialog_Message_LastWorkedDate_Success, AppResources.Text_Ok);

                    // Settling the model before NavigateSafeAsync lets the back navigation pass
                    // CanNavigateAsync without a prompt.
                    Model.AcceptChanges();
                    AnalyticsService.TrackEvent("last_work_date_sent", ClaimContext);
                    await NavigateSafeAsync(absoluteBack: true);
                }
                else
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError,
                        AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                }
            }
            else
            {
                // The failing model is handed to analytics before the user sees the validation
                // dialog.
                AnalyticsService.TrackValidationFailure(Model);
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError,
                    AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }
    }
}
