/*
 * Lets the user change their username, which is stored as the "mail" attribute. Saving goes in
 * order: validate the model, confirm the password by logging in with the current e-mail, send the
 * update, then log in again with the new name and the same password. If that login fails, the user
 * may retry or give up. Giving up logs out and resets navigation to the login page. After a
 * successful re-login, the EULA fields are written again from the user read before the update.
 * Dirty tracking is then reset and the profile is refreshed.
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
    internal class ChangeUserNamePageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        public ChangeUserName Model { get; } = new ChangeUserName();

        private readonly IAppDataService dataService;
        private readonly DelegateCommand saveCommand;

        public ChangeUserNamePageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IAppDataService dataService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            saveCommand = new DelegateCommand(async () => await SaveAsync());
        }

        public DelegateCommand SaveCommand
        {
            get { return saveCommand; }
        }

        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // No prompt appears for a clean model; with edits, only a Yes answer lets navigation
            // continue.
            return !Model.IsDirty || await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericConfirmCancel, AppResources.Dialog_Message_GenericConfirmCancel, AppResources.Text_Yes, AppResources.Text_No);
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            var user = await dataService.GetCachedUserAsync();
            // Only UserName is loaded; NewUserName starts empty and is the value sent by
            // GetUserUpdateObject.
            Model.UserName.Value = user.Email;
            Model.AcceptChanges();
        }

        /// <summary>
        /// Writes the EULA version and signing date from the given user, inside TryAndTrackAsync.
        /// The date uses the value of MobileDateEulaSigned. Its format is zero-padded
        /// year-month-day, then 24-hour time with milliseconds. The separators are quoted so they
        /// stay literal whatever the culture.
        /// </summary>
        private async Task CopyEulaFieldsAsync(User user)
        {
            await AnalyticsService.TryAndTrackAsync(async () =>
                                                    {
                                                        var userUpdate = new UserUpdate();
                                                        userUpdate.StagePropertyUpdate("mobileeulaversionsigned", user.MobileEulaVersionSigned);
                                                        userUpdate.StagePropertyUpdate("mobiledateeulasigned", user.MobileDateEulaSigned.Value.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff"));

                                                        await dataService.UpdateUserAsync(userUpdate);
                                                    });
        }

        /// <summary>
        /// "mail" is staged whenever the model reports any change, not only a change to
        /// NewUserName.
        /// </summary>
        private UserUpdate GetUserUpdateObject()
        {
            var userUpdate = new UserUpdate();
            if (Model.IsDirty)
            {
                userUpdate.StagePropertyUpdate("mail", Model.NewUserName.Value);
            }

            return userUpdate;
        }

        private async Task SaveAsync()
        {
            if (Model.IsValid())
            {
                IsBusy = true;

                // This snapshot is taken before the update. Its Email is the old username used for
                // the password check, and it is later the source for CopyEulaFieldsAsync.
                var user = await dataService.GetCachedUserAsync();
                var validatePasswordResult = await ValidatePasswordAsync(user.Email, Model.Password.Value);
                // On failure, ValidatePasswordAsync has already cleared IsBusy and shown a dialog.
                if (!validatePasswordResult.Equals("Success"))
                {
                    return;
                }
                
                var userUpdate = GetUserUpdateObject();
                var response = (await dataService.UpdateUserAsync(userUpdate)).ConvertToDerivedResponseCode<string>();
                if (response.Equals("Success"))
                {
                    // Each failed login with the new name asks whether to try again. Yes restores
                    // IsBusy and loops; only a successful login or a No answer leaves the loop.
                    while (true)
                    {
                        var loginResponse = (await dataService.LoginAsync(Model.NewUserName.Value, Model.Password.Value, true, trackSuccessfulLogin: false));
                        if (loginResponse.ConvertToDerivedResponseCode().Equals("Success"))
                        {
                            break;
                        }
                        else
                        {
                            IsBusy = false;

                            if (await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_ChangeUserNameLoginError, AppResources.Text_Yes, AppResources.Text_No))
                            {
                                IsBusy = true;
                                continue;
                            }

                            // Dirty state is accepted first so CanNavigateAsync does not prompt.
                            // The user is then logged out, and navigation restarts at the login
                            // page.
                            Model.AcceptChanges();
                            await dataService.LogoutAsync();
                            await NavigateSafeAsync("/CustomNavigationPage/LoginPage", null, null, true, false, NavigationMode.New);

                            return;
                        }
                    }

                    // This runs only after the login under the new name has succeeded.
                    await CopyEulaFieldsAsync(user);

                    IsBusy = false;
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericUpdateSuccess, AppResources.Dialog_Message_GenericUpdateSuccess, AppResources.Text_Ok);
                    Model.AcceptChanges();

                    var parameters = new NavigationParameters();
                    parameters.Add(ProfilePageViewModel.NavParameters.RefreshUser, true);
                    await NavigateSafeAsync(null, parameters);
                    AnalyticsService.TrackEvent("changed_username");
                }
                else
                {
                    // Busy is cleared on every failure path before a dialog is shown.
                    IsBusy = false;
                    
                    // This exact code is reported as "username already exists" on the NewUserName
                    // field and tracked as a validation failure.
                    if (response.Equals("LDAP: ERROR CODE 1"))
                    {
                        Model.NewUserName.Error = AppResources.ValidationError_UserNameAlreadyExists;
                        AnalyticsService.TrackValidationFailure(Model);
                        await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);    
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
        /// Logs in with the current e-mail and typed password, with trackSuccessfulLogin set to
        /// false. "52e" marks the Password field as incorrect. Any other non-"Success" code shows
        /// the generic error. The raw code goes back to SaveAsync, which continues only on
        /// "Success".
        /// </summary>
        private async Task<string> ValidatePasswordAsync(string email, string password)
        {
            var responseCode = (await dataService.LoginAsync(email, password, true, trackSuccessfulLogin: false)).ConvertToDerivedResponseCode();
            if (responseCode.Equals("52e"))
            {
                IsBusy = false;
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);

                Model.Password.Error = AppResources.ValidationError_PasswordIncorrect;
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
