/*
 * Backs a compose-message page built around a SendMessage model. On navigation it loads the claim
 * list and builds the benefit picker, then pre-fills the subject and selected benefit from
 * ClaimContext when one is set. It calls AcceptChanges on the model after that pre-fill, so the
 * model's IsDirty flag reflects only what the user edits. Leaving the page with unsaved edits asks
 * for confirmation. Sending validates the model, posts it, and on success may publish an event
 * before navigating back.
 */
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class SendAMessagePageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        /// <summary>
        /// Created once with the view model. The constructor subscribes to change events on its
        /// subject and body fields, so this instance must not be replaced.
        /// </summary>
        public SendMessage Model { get; } = new SendMessage();

        private readonly IAppDataService dataService;
        private readonly IEventAggregator eventAggregator;

        private readonly DelegateCommand submitCommand;
        private readonly DelegateCommand cancelCommand;

        /// <summary>
        /// Rebuilt on every navigation to the page; the view learns of the new list only through
        /// the explicit RaisePropertyChanged at the end of OnNavigatingTo.
        /// </summary>
        private List<KeyValuePair<string, ClaimListItem>> benefitslist;

        public SendAMessagePageViewModel
        (
            IAnalyticsService analyticsService,
            IAppDataService dataService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IEventAggregator eventAggregator
        )
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.eventAggregator = eventAggregator;

            // Update character count on property change
            this.Model.SubjectLine.PropertyChanged += (sender, e) => { RaisePropertyChanged(nameof(this.MessageBodyCharsRemainingText)); };
            this.Model.MessageBody.PropertyChanged += (sender, e) => { RaisePropertyChanged(nameof(this.MessageBodyCharsRemainingText)); };

            this.submitCommand = new DelegateCommand
            (
                async () => { await this.Send(); }
            );
            this.cancelCommand = new DelegateCommand(this.Cancel);
        }

        /// <summary>
        /// The text is empty while the body is empty or while subject plus body reach 1197
        /// characters. For example, a 97-character subject and a 100-character body give 1197 - 197
        /// = 1000 in the formatted label.
        /// </summary>
        public string MessageBodyCharsRemainingText
        {
            get
            {
                string charsRemaining = string.Empty;
                if (!string.IsNullOrEmpty(this.Model.MessageBody.Value) &&
                    (this.Model.MessageBody.Value.Length + this.Model.SubjectLine.Value.Length < 1197))
                {
                    charsRemaining = string.Format(AppResources.SendAMessage_Label_CharactersRemaining, (1197 - (this.Model.MessageBody.Value.Length + this.Model.SubjectLine.Value.Length)).ToString());
                }
                return charsRemaining;
            }
        }

        public List<KeyValuePair<string, ClaimListItem>> BenefitsList
        {
            get { return this.benefitslist; }
        }

        public DelegateCommand SubmitCommand => this.submitCommand;

        public DelegateCommand CancelCommand => this.cancelCommand;

        /// <summary>
        /// Navigation proceeds without a prompt when the model is clean; otherwise it proceeds only
        /// if the user answers Yes.
        /// </summary>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            return !this.Model.IsDirty
                   || await this.DialogService.DisplayAlertAsync(
                            AppResources.Dialog_Title_GenericConfirmCancel,
                            AppResources.Dialog_Message_GenericConfirmCancel,
                            AppResources.Text_Yes,
                            AppResources.Text_No
                        );
        }

        /// <summary>
        /// The picker is built in a fixed order: a Select placeholder, each non-archived claim from
        /// every group, then the general-question entry.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            
            this.IsBusy = true;
            var benefitResponse = await this.dataService.GetClaimList(false, "CALVOVO_CUSTOMER_EE");
            this.IsBusy = false;

            this.benefitslist = new List<KeyValuePair<string, ClaimListItem>>();
            // The placeholder carries an empty ClaimListItem so it can be displayed and selected
            // like a real claim.
            this.BenefitsList.Add(new KeyValuePair<string, ClaimListItem>(AppResources.Text_Select, new ClaimListItem()));
           
            if (benefitResponse.ConvertToDerivedResponseCode() == "Success" && benefitResponse.Content != null)
            {
                foreach (var groupedClaimItem in benefitResponse.Content.ClaimLists)
                {
                    foreach (var item in groupedClaimItem.Claims)
                    {
                        //Only show open cases in the dropdown
                        if (!item.IsArchived)
                        {
                            this.BenefitsList.Add(new KeyValuePair<string, ClaimListItem>(item.NameOrProductAndId, item));
                        }
                    }
                }
            }
            // A count of one means only the placeholder was added, either because the load failed
            // or because no open claims exist. The placeholder is dropped in that case, leaving
            // the general-question entry as the only choice.
            if (this.BenefitsList.Count == 1)
            {
                this.BenefitsList.Clear();
            }

            // Apend Ask a General question to the list
            this.BenefitsList.Add(new KeyValuePair<string, ClaimListItem>(AppResources.AddAbsence_Label_GeneralQuestion, new ClaimListItem()));
            
            if (this.ClaimContext != null)
            {
                this.Model.TaskIdentifier = this.ClaimContext.TaskIdentifier;
                this.Model.TaskTypeID = this.ClaimContext.TaskTypeID;
                
                if (!string.IsNullOrWhiteSpace(this.ClaimContext.TaskTitleText))
                {
                    this.Model.SubjectLine.Value = this.ClaimContext.TaskTitleText;
                }

                // Find returns a default pair, with a null key and value, when no claim matches,
                // so a missing claim leaves the selection unset.
                var keyValuePair = this.BenefitsList.Find(k => k.Value.Identifier == this.ClaimContext.ClaimId);
                if (keyValuePair.Key != null && keyValuePair.Value != null)
                {
                    this.Model.SelectedBenefit.Value = keyValuePair;
                    // Accepting changes here marks the pre-filled subject and selection as clean,
                    // so leaving without edits does not trigger the confirmation in
                    // CanNavigateAsync.
                    this.Model.AcceptChanges();
                    
                    // When the message answers a specific task, the picker is narrowed to that one
                    // benefit so the user cannot pick another.
                    if (!string.IsNullOrEmpty(this.Model.TaskIdentifier) && !string.IsNullOrEmpty(this.Model.TaskTypeID))
                    {
                        this.BenefitsList.Clear();
                        this.BenefitsList.Add(this.Model.SelectedBenefit.Value);
                    }
                }
            }
            else
            {
                // Index 0 is the Select placeholder, or the general-question entry when no open
                // claims were found.
                this.Model.SelectedBenefit.Value = this.BenefitsList[0]; //Select-One
                this.Model.AcceptChanges();
            }
            
            this.RaisePropertyChanged(nameof(this.BenefitsList));
        }

        private async void Cancel()
        {            
            await this.NavigateSafeAsync();
        }

        /// <summary>
        /// Invalid input is recorded as a validation failure in analytics and reported in an alert,
        /// and nothing is sent. A failed send shows a generic error and keeps the user's input.
        /// </summary>
        private async Task Send()
        {
            if (this.Model.IsValid())
            {
                this.IsBusy = true;
                var httpResponse = await this.dataService.SendMessage(this.Model);
                this.IsBusy = false;

                if (httpResponse.ConvertToDerivedResponseCode() == "Success")
                {
                    // The submitted event is published only when the message is tied to a task
                    // type.
                    if (!string.IsNullOrWhiteSpace(this.Model.TaskTypeID))
                    {
                        this.eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Publish();
                    }

                    await this.DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericInformationSentSuccess,
                        AppResources.Dialog_Message_GenericInformationSentSuccess,
                        AppResources.Text_Ok
                    );

                    // The model is marked clean before navigating back so the leave confirmation
                    // is not shown for a message that was already sent.
                    this.Model.AcceptChanges();
                    this.AnalyticsService.TrackEvent("sent_a_message", this.ClaimContext);
                    await this.NavigateSafeAsync();
                }
                else
                {
                    await this.DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericError,
                        AppResources.Dialog_Message_GenericError,
                        AppResources.Text_Ok
                    );
                }
            }
            else
            {
                this.AnalyticsService.TrackValidationFailure(this.Model);
                await this.DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericValidationError,
                    AppResources.Dialog_Message_GenericValidationError,
                    AppResources.Text_Ok
                );
            }
        }
    }
}
