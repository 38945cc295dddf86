/*
 * Backs the delivery-date entry screen, which collects a DeliveryDate model and sends it with
 * IAppDataService.SendPregnancyInfo for the current ClaimContext. SubmitCommand drives
 * SubmitAsync, which validates first and only then calls the service. On success it publishes
 * OutstandingItemSubmittedEvent, records analytics, confirms to the user and navigates back.
 * CanNavigateAsync asks for confirmation before leaving while the model is dirty.
 */
using Prism.Navigation;
using Prism.Services;
using Prism.Commands;
using System;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using AppResources = Calvovo.Mobile.App.Customer.Views.AppResources;
using Prism.Events;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class DeliveryDatePageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        private readonly IAppDataService dataService;
        /// <summary>
        /// Used only to publish OutstandingItemSubmittedEvent after a successful send.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        private readonly DelegateCommand submitCommand;

        public DeliveryDatePageViewModel(IAnalyticsService analyticsService,
                                         IAppDataService dataService,
                                         IPageDialogService dialogService,
                                         INavigationService navigationService,
                                         IEventAggregator eventAggregator)
                                         : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.eventAggregator = eventAggregator;
            // The command's Action wrapper does not await the returned task, so SubmitAsync runs
            // on after Execute returns.
            submitCommand = new DelegateCommand(async () => await SubmitAsync());
        }

        public DelegateCommand SubmitCommand
        {
            get { return submitCommand; }
        }

        /// <summary>
        /// The same instance is kept for the page's lifetime and is the object sent to the service.
        /// </summary>
        public DeliveryDate Model { get; } = new DeliveryDate();

        /// <summary>
        /// Returning false cancels the Prism navigation. The dialog is shown only when there are
        /// unsaved edits, and choosing Yes discards them.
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
            // A failed validation shows a generic validation dialog and does not contact the
            // service.
            if (Model.IsValid(true))
            {
                IsBusy = true;
                var response = await dataService.SendPregnancyInfo(ClaimContext, Model);
                IsBusy = false;

                if (response.ConvertToDerivedResponseCode<string>() == "Success")
                {
                    // The event is published before the success dialog, so subscribers can refresh
                    // while the user is still reading it.
                    eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Publish();
                    AnalyticsService.TrackEvent("delivery_date_sent", ClaimContext);
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericInformationSentSuccess,
                        AppResources.Dialog_Message_GenericInformationSentSuccess, AppResources.Text_Ok);

                    // The model's tracked state is settled before the back navigation, so the exit
                    // is not stopped by the confirm-cancel prompt in CanNavigateAsync.
                    Model.AcceptChanges();
                    await NavigateSafeAsync(absoluteBack: true);
                }
                else
                {
                    // On failure nothing is published or tracked, and the page stays open for a
                    // retry.
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError,
                        AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                }
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError,
                    AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }
    }
}
