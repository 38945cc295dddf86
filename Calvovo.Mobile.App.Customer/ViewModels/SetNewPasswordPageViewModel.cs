/*
 * Lets the user choose a new password, either as a step in the sign-in flow or directly against
 * the server. The sign-in navigation helper arrives as a navigation parameter. It decides whether
 * the password is staged for account activation or sent at once, and which page comes next. On
 * arrival, the cached user's names and email fill the model. When leaving forward after sign-in
 * completes, the pages the helper lists are removed from the navigation stack.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;

using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using static Calvovo.Mobile.IServices.Common.Extensions.HttpResponseExtensions;

using Resources = Calvovo.Mobile.App.Customer.Views.AppResources;



namespace Calvovo.Mobile.App.Customer.ViewModels
{
    // The set of text properties and action commands necessary to render the
    // SetNewPasswordPage view.
    internal class SetNewPasswordPageViewModel : PageViewModelBase
    {
        private readonly DelegateCommand actionCommand;
        private readonly IAppDataService dataService;
        /// <summary>
        /// Null when the page was reached without the helper parameter; the null checks then treat
        /// activation and sign-in completion as false.
        /// </summary>
        private SignInNavigationHelper navHelper;


        public SetNewPasswordPageViewModel(IAnalyticsService analyticsService, IAppDataService dataService, IPageDialogService dialogService, INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            actionCommand = new DelegateCommand(
                async () => await UpdatePasswordAsync()
            );
        }


        public ChangePassword Model { get; } = new ChangePassword();

        public DelegateCommand ActionCommand => actionCommand;

        // Lifecycle event handlers
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            // Pages are pruned only when navigating forward away, never when going back.
            if (!parameters.IsBackNavigation())
            {
                if (navHelper?.IsSignInComplete ?? false)
                {
                    // Removes the pages recorded under the helper's returned keys, so back
                    // navigation can't return into the finished sign-in steps.
                    NavigationService.RemoveLastPageWithKeys(navHelper.ReturnedKeys);
                }
            }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.TryGet(NavParameters.NavigationHelper, out SignInNavigationHelper helper))
            {
                this.navHelper = helper;
            }

            // The cached email serves as the model's username.
            var user = await this.dataService.GetCachedUserAsync();
            this.Model.User.FirstName = user.FirstName;
            this.Model.User.LastName = user.LastName;
            this.Model.Username = user.Email;
        }

        /// <summary>
        /// Validates the data; if valid, then sends an attribute modification request to the server.
        /// </summary>
        private async Task UpdatePasswordAsync()
        {
            // If the new password is the same as the login password, we need to set this value to
            // the same as the new password, else the next validation step will fail.
            if (await this.dataService.IsNewPasswordEqualToCurrentPasswordAsync(this.Model.NewPassword.Value))
            {
                this.Model.CurrentPassword.Value = this.Model.NewPassword.Value;
            }
            else
            {
                // In the case where security policies are based on a specific number of historical passwords,
                // sending in a Guid as the "old password" value will invoke the policy.
                this.Model.CurrentPassword.Value = Guid.NewGuid().ToString();
            }

            // Runs after CurrentPassword is filled in above, because validation reads it.
            var valid = this.Model.IsValid(true);

            if (valid)
            {
                // Grab the attribute modifications.
                var userUpdateObject = this.Model.GetUserUpdateObject();

                // During activation, the password is only staged under the "userpassword"
                // attribute on the helper's activation update object, and this page makes no
                // server request.
                if (navHelper?.MustActivateAccount ?? false)
                {
                    this.navHelper.ActivationUpdateObject.StagePropertyUpdate("userpassword", this.Model.NewPassword.Value);
                    await NavigateNext();
                }
                else
                {
                    this.IsBusy = true;
                    var httpResponse = await this.dataService.UpdateUserAsync(userUpdateObject);
                    var statusCode = httpResponse.ConvertToDerivedResponseCode<string>();
                    // Cleared before branching, so the indicator is off whichever result is shown.
                    this.IsBusy = false;

                    if (statusCode.Equals("Success"))
                    {
                        await NavigateNext();
                    }
                    else if (httpResponse.Content?.Contains("Modification of attributes failed", StringComparison.OrdinalIgnoreCase) ?? false)
                    {
                        await DialogService.DisplayAlertAsync(
                            Resources.Dialog_Title_GenericError,
                            Resources.ValidationError_PasswordHistory,
                            Resources.Text_Ok
                        );
                        this.Model.NewPassword.Error = Resources.ValidationError_PasswordHistory;
                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync(
                            Resources.Dialog_Title_GenericError,
                            Resources.Dialog_Message_GenericError,
                            Resources.Text_Ok
                        );
                    }
                }
            }
            else
            {
                // Validation failures are reported to analytics before the user sees the dialog.
                AnalyticsService.TrackValidationFailure(this.Model);
                await DialogService.DisplayAlertAsync(
                    Resources.Dialog_Title_GenericValidationError,
                    Resources.Dialog_Message_GenericValidationError,
                    Resources.Text_Ok
                );
            }
        }

        /// <summary>
        /// Asks the helper for the page after "SetNewPasswordPage"; the first tuple item is the
        /// page name and the second its parameters. navHelper must be set.
        /// </summary>
        private Task NavigateNext()
        {
            var navInfo = this.navHelper.NextNavigationInfo("SetNewPasswordPage");
            return NavigateSafeAsync(navInfo.Item1, navInfo.Item2);
        }


        // Nested types
        public static class NavParameters
        {
            /// <summary>
            /// Same key value that PrimaryNavigationPageViewModel checks for, so the helper passed
            /// along the sign-in flow is found here.
            /// </summary>
            public const string NavigationHelper = "SignInNavigationHelperKey";
        }

    }

}
