/*
 * Lets the user change their security question and answer. Loading puts the cached user's question
 * into the model and accepts it as the baseline, with IsBusy set around the load. Saving validates
 * the model, stages only the fields that changed, sends them in one update, and then compares the
 * derived response code to "Success". Success shows a confirmation, resets dirty tracking,
 * navigates with RefreshUser so the profile reloads, and tracks an event. Any other code shows a
 * generic error.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ChangeSecurityQuestionPageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        // Model
        public ChangeSecurityQuestion Model { get; } = new ChangeSecurityQuestion();

        private readonly IAppDataService dataService;
        private readonly DelegateCommand saveCommand;

        public ChangeSecurityQuestionPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IAppDataService dataService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            saveCommand = new DelegateCommand(async () => await SaveAsync());
        }

        public DelegateCommand SaveCommand
        {
            get { return saveCommand; }
        }

        /// <summary>
        /// No dialog appears when nothing was edited; otherwise the user's Yes or No decides
        /// whether navigation proceeds.
        /// </summary>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            return !Model.IsDirty || await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericConfirmCancel, AppResources.Dialog_Message_GenericConfirmCancel, AppResources.Text_Yes, AppResources.Text_No);
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            IsBusy = true;

            base.OnNavigatingTo(parameters);
            var user = await dataService.GetCachedUserAsync();
            Model.SecurityQuestion.Value = user.SecurityQuestion;
            // This makes the loaded question the clean baseline, so an untouched page can be left
            // without a prompt.
            Model.AcceptChanges();

            IsBusy = false;
        }

        /// <summary>
        /// Each field is checked for dirtiness separately. Changing only the answer stages
        /// "uniqueanswer" alone, and a form with no edits yields an update with nothing staged.
        /// </summary>
        private UserUpdate GetUserUpdateObject()
        {
            var userUpdate = new UserUpdate();
            if (Model.SecurityQuestion.IsDirty)
            {
                userUpdate.StagePropertyUpdate("uniquequestion", Model.SecurityQuestion.Value);
            }

            if (Model.SecurityAnswer.IsDirty)
            {
                userUpdate.StagePropertyUpdate("uniqueanswer", Model.SecurityAnswer.Value);
            }

            return userUpdate;
        }

        private async Task SaveAsync()
        {
            if (Model.IsValid())
            {
                IsBusy = true;

                var userUpdate = GetUserUpdateObject();
                // The response is reduced to a string code, and only the exact value "Success"
                // counts as a successful save.
                var response = (await dataService.UpdateUserAsync(userUpdate)).ConvertToDerivedResponseCode<string>();

                // Busy is cleared before either result dialog appears.
                IsBusy = false;
                if (response.Equals("Success"))
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericUpdateSuccess, AppResources.Dialog_Message_GenericUpdateSuccess, AppResources.Text_Ok);
                    // Resetting dirty state here keeps CanNavigateAsync from prompting during the
                    // navigation that follows.
                    Model.AcceptChanges();

                    var parameters = new NavigationParameters();
                    // This flag tells ProfilePageViewModel to reload the user from the server.
                    parameters.Add(ProfilePageViewModel.NavParameters.RefreshUser, true);
                    await NavigateSafeAsync(null, parameters);
                    AnalyticsService.TrackEvent("changed_security_question");
                }
                else
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                }
            }
            else
            {
                // Invalid input is tracked and reported without contacting the server.
                AnalyticsService.TrackValidationFailure(Model);
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }
    }
}
