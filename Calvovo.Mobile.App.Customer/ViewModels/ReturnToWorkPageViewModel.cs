/*
 * Backs the return-to-work entry screen, which validates a ReturnToWork model and sends it with
 * IAppDataService.SendReturnToWorkInfo for the current ClaimContext. A successful send publishes
 * OutstandingItemSubmittedEvent, confirms to the user, settles the model, tracks analytics and
 * navigates back. Invalid input is tracked and reported without calling the service.
 * CanNavigateAsync prompts before discarding unsaved edits.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using AppResources = Calvovo.Mobile.App.Customer.Views.AppResources;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ReturnToWorkPageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        private readonly IAppDataService dataService;
        /// <summary>
        /// Only used to announce OutstandingItemSubmittedEvent after a successful send.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private readonly DelegateCommand submitCommand;

        public ReturnToWorkPageViewModel(IAnalyticsService analyticsService,
                                         IAppDataService dataService,
                                         IPageDialogService dialogService,
                                         INavigationService navigationService,
                                         IEventAggregator eventAggregator)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.eventAggregator = eventAggregator;

            // The async lambda runs under a synchronous Action, so the command does not wait for
            // SubmitAsync to finish.
            submitCommand = new DelegateCommand(async () => await SubmitAsync());
        }

        public DelegateCommand SubmitCommand
        {
            get { return submitCommand; }
        }

        /// <summary>
        /// One instance for the page's lifetime, bound by the view and passed as is to the service.
        /// </summary>
        public ReturnToWork Model { get; } = new ReturnToWork();

        /// <summary>
        /// A clean model leaves at once. A dirty one needs Yes in the confirm-cancel dialog, and No
        /// returns false, which cancels the Prism navigation.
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
            if (Model.IsValid(true))
            {
                // send info
                IsBusy = true;
                var response = await dataService.SendReturnToWorkInfo(ClaimContext, Model);
                IsBusy = false;

                // Only the "Success" code counts as success. Any other code shows the generic
                // error and leaves the page open.
                if (response.ConvertToDerivedResponseCode<string>() == "Success")
                {
                    eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Publish();
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericInformationSentSuccess,
                        AppResources.Dialog_Message_GenericInformationSentSuccess, AppResources.Text_Ok);

                    // The model is settled before navigating back, so CanNavigateAsync does not
                    // stop the exit.
                    Model.AcceptChanges();
                    AnalyticsService.TrackEvent("return_to_work_sent", ClaimContext);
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
                // Validation failures are sent to analytics before the dialog, and the service is
                // not called.
                AnalyticsService.TrackValidationFailure(Model);
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError,
                    AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }
    }
}
