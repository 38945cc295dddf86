/*
 * Lets a signed-in user change their password. Loading copies the cached user's names and e-mail
 * into the model and marks them as the unchanged baseline. Saving runs in a fixed order: local
 * validation first, then a login call with the typed current password, and only then the update
 * built by the model. Model dirty tracking decides whether leaving asks for confirmation, so both
 * loading and a successful save reset it. After a successful save the page navigates with the
 * RefreshUser flag so the profile reloads. Failures become a field error or a generic dialog.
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

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ChangePasswordPageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        // Model
        public ChangePassword Model { get; } = new ChangePassword();

        private readonly IAppDataService dataService;
        private readonly DelegateCommand saveCommand;

        public ChangePasswordPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IAppDataService dataService)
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
        /// When there are no unsaved edits the short-circuit skips the dialog and navigation
        /// proceeds; otherwise Yes allows leaving and No cancels it.
        /// </summary>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            return !Model.IsDirty || await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericConfirmCancel, AppResources.Dialog_Message_GenericConfirmCancel, AppResources.Text_Yes, AppResources.Text_No);
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            var user = await dataService.GetCachedUserAsync();
            Model.User.FirstName = user.FirstName;
            Model.User.LastName = user.LastName;
            // The names and e-mail are copied into the model and the loaded values are accepted.
            Model.Username = user.Email;
            // Without this the copied values would count as edits, and CanNavigateAsync would
            // prompt when the user leaves an untouched page.
            Model.AcceptChanges();
        }

        private async Task SaveAsync()
        {
            // When local validation fails, no server call is made: the failure is tracked and a
            // generic validation dialog is shown.
            if (Model.IsValid())
            {
                IsBusy = true;

                var user = await dataService.GetCachedUserAsync();
                // On any non-"Success" code, ValidatePasswordAsync has already cleared IsBusy and
                // shown its dialog, so the early return only stops the save.
                var validatePasswordResult = await ValidatePasswordAsync(user.Email, Model.CurrentPassword.Value);
                if (!validatePasswordResult.Equals("Success"))
                {
                    return;
                }

                var userUpdate = Model.GetUserUpdateObject();
                var response = await dataService.UpdateUserAsync(userUpdate);
                var responseCode = response.ConvertToDerivedResponseCode();
                // Busy is cleared before any result dialog so the dialogs are not shown under the
                // busy state.
                IsBusy = false;

                if (responseCode.Equals("Success"))
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericUpdateSuccess, AppResources.Dialog_Message_GenericUpdateSuccess, AppResources.Text_Ok);
                    // After a successful save, leaving the page must not ask about unsaved
                    // changes.
                    Model.AcceptChanges();

                    var parameters = new NavigationParameters();
                    // Setting RefreshUser to true makes ProfilePageViewModel fetch the user from
                    // the server before it reads the cache.
                    parameters.Add(ProfilePageViewModel.NavParameters.RefreshUser, true);
                    await NavigateSafeAsync(null, parameters);
                    AnalyticsService.TrackEvent("changed_password");
                }
                else
                {
                    // A null Content gives null, and "== true" turns that into no match. A
                    // case-insensitive match of this phrase is shown as the password-history
                    // error, both in a dialog and on the NewPassword field.
                    if (response.Content?.Contains("Modification of attributes failed", System.StringComparison.OrdinalIgnoreCase) == true)
                    {
                        await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.ValidationError_PasswordHistory, AppResources.Text_Ok);
                        Model.NewPassword.Error = AppResources.ValidationError_PasswordHistory;
                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                    }
                }
            }
            else
            {
                AnalyticsService.TrackValidationFailure(Model);
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }

        /// <summary>
        /// Checks the typed password with a login call that has trackSuccessfulLogin set to false.
        /// "52e" is treated as a wrong current password and flagged on CurrentPassword. Any other
        /// non-"Success" code gets the generic error. The raw code is returned, and the caller
        /// proceeds only on "Success".
        /// </summary>
        private async Task<string> ValidatePasswordAsync(string email, string password)
        {
            var responseCode = (await dataService.LoginAsync(email, password, true, trackSuccessfulLogin: false)).ConvertToDerivedResponseCode();
            if (responseCode.Equals("52e"))
            {
                IsBusy = false;
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
                Model.CurrentPassword.Error = AppResources.ValidationError_PasswordIncorrect;
                AnalyticsService.TrackValidationFailure(Model);
            }
            else if (!responseCode.Equals("Success"))
            {
                IsBusy = false;
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
            }

            return responseCode;
        }
    }
}
