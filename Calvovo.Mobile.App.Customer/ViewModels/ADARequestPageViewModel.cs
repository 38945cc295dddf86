/*
 * Drives a page where the customer writes a free-text ADA request that is sent as a message on the
 * current claim. The constructor presets a fixed subject and benefit on a SendMessage model, and
 * each body edit refreshes the remaining-characters text, which in turn re-raises the submit
 * command's availability. Submit validates the model, posts it through the data service and, on
 * success, offers to go on to document upload. CanNavigateAsync asks before leaving while the
 * model holds unsaved edits.
 */
using Prism.Commands;
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Prism.Services;
using Calvovo.Mobile.IServices.Common.Extensions;
using System.Collections.Generic;
using Calvovo.Mobile.App.Customer.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ADARequestPageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        private const int MinMessageCharacters = 1;
        private const string MessageBodyPrefix = "ADA Request";
        private readonly DelegateCommand submitCommand;
        private readonly IAppDataService dataService;
        private readonly SendMessage model;

        public ADARequestPageViewModel(
                     IAnalyticsService analyticsService,
                     IPageDialogService dialogService,
                     INavigationService navigationService,
             IAppDataService dataService)
                     : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            model = new SendMessage();
            // The subject and benefit are both set to the same prefix text and each is accepted at
            // once, so these preset values are the baseline and do not by themselves make the
            // model dirty.
            model.SubjectLine.Value = MessageBodyPrefix;
            model.SubjectLine.AcceptChanges();
            model.SelectedBenefit.Value = new KeyValuePair<string, ClaimListItem>(MessageBodyPrefix, null);
            model.SelectedBenefit.AcceptChanges();
            // Every body change re-raises the counter text, which is what makes the submit command
            // below re-evaluate.
            model.MessageBody.PropertyChanged += (sender, e) =>
                                      RaisePropertyChanged(nameof(MessageCharsRemainingText));
            // ObservesProperty raises the command's CanExecuteChanged whenever
            // MessageCharsRemainingText is raised.
            submitCommand = new DelegateCommand(async () => await Submit()).ObservesProperty(() => MessageCharsRemainingText);
        }

        public SendMessage Model => model;
        public string MessageCharsRemainingText
        {
            get
            {
                string remaining = string.Empty;
                // The limit shrinks with the subject: with the 11-character subject set in the
                // constructor it is 1197 - 11 = 1186, so a 100-character body reports 1086
                // remaining.
                int maxCharacters = 1197 - model.SubjectLine.Value.Length;
                // An empty body, or one already longer than the limit, yields an empty string
                // rather than a count.
                if (!string.IsNullOrEmpty(Model.MessageBody.Value)
                    && Model.MessageBody.Value.Length <= maxCharacters)
                {
                    remaining = string.Format(AppResources.Text_CharactersRemaining, (maxCharacters - Model.MessageBody.Value.Length).ToString());
                }

                return remaining;
            }
        }
        public DelegateCommand SubmitCommand => submitCommand;

        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // Leaving is allowed at once when nothing was edited; otherwise it depends on the user
            // answering Yes to the discard prompt, and No keeps the page open.
            if (!Model.IsDirty || await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericConfirmCancel,
                    AppResources.Dialog_Message_GenericConfirmCancel,
                    AppResources.Text_Yes,
                    AppResources.Text_No))
            {
                return true;
            }

            return false;
        }

        private async Task Submit()
        {
            // An invalid model is left as it is and no dialog is shown.
            if (model.IsValid())
            {
                AnalyticsService.TrackEvent("adarequest", Tuple.Create("action", "save"));
                IsBusy = true;
                var response = await dataService.SendMessage(ClaimContext, Model);
                IsBusy = false;
                var responseCode = response.ConvertToDerivedResponseCode();

                // Only the "Success" code counts; any other code shows the generic error and keeps
                // the entered text on the page.
                if (responseCode == "Success")
                {
                    // Accepting changes before navigating clears the dirty state, so
                    // CanNavigateAsync lets the page go without the discard prompt.
                    Model.AcceptChanges();
                    var result = await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericUpdateSuccess,
                        AppResources.Dialog_Message_ADARequest_Success + Environment.NewLine + AppResources.Dialog_Message_Upload_Prompt,
                        AppResources.Text_Yes,
                        AppResources.Text_No
                        );

                    if (result)
                    {
                        // After the upload page is opened, the request page is removed from the
                        // stack by its key, so going back from upload does not return here.
                        await NavigateSafeAsync("UploadDocumentPage", null, null, true, false, NavigationMode.New);
                        NavigationService.RemoveLastPageWithKey("ADARequestPage");
                    }
                    else
                    {
                        await NavigateSafeAsync();
                    }
                }
                else
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                }
            }
        }
    }
}
