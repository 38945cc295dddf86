/*
 * Collects a security question and answer during sign-in activation and submits them as part of a
 * staged user update. OnNavigatingTo takes a SignInNavigationHelper from the parameters;
 * CompleteActivationAsync validates Model, stages both values on the helper's update object,
 * submits it and, on "Success", navigates to the step the helper names next. OnNavigatedFrom later
 * removes stacked pages once the helper reports sign-in complete.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    class SetSecurityQuestionAndAnswerViewModel : PageViewModelBase
    {
        public static class NavParameters
        {
            /// <summary>
            /// Key under which the caller passes the SignInNavigationHelper that
            /// CompleteActivationAsync depends on.
            /// </summary>
            public const string NavigationHelper = "SignInNavigationHelperKey";
        }

        readonly IAppDataService dataService;
        readonly DelegateCommand actionCommand;
        /// <summary>
        /// Null until OnNavigatingTo receives a helper; CompleteActivationAsync dereferences it
        /// without a check.
        /// </summary>
        SignInNavigationHelper navHelper;

        public ChangeSecurityQuestion Model { get; } = new ChangeSecurityQuestion();

        public SetSecurityQuestionAndAnswerViewModel(
            IAnalyticsService analyticsService,
            IAppDataService dataService,
            IPageDialogService dialogService,
            INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            actionCommand = new DelegateCommand(async () => await CompleteActivationAsync());
        }

        public DelegateCommand ActionCommand => actionCommand;

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            // Only forward navigation away cleans up, removing the pages named by the helper's
            // ReturnedKeys; with no helper or incomplete sign-in the stack is left unchanged.
            if (!parameters.IsBackNavigation())
            {
                if (navHelper?.IsSignInComplete ?? false)
                {
                    NavigationService.RemoveLastPageWithKeys(
                        navHelper.ReturnedKeys);
                }
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // If the parameter is missing, any earlier helper is kept.
            if (parameters.TryGet(NavParameters.NavigationHelper, out SignInNavigationHelper helper))
            {
                navHelper = helper;
            }
        }

        async Task CompleteActivationAsync()
        {
            // Failed validation is tracked and shown as a dialog; nothing is sent.
            if (Model.IsValid(true))
            {
                IsBusy = true;
                // Both values are staged on the shared update object so a single UpdateUserAsync
                // call sends them together.
                navHelper.ActivationUpdateObject.StagePropertyUpdate(
                    "uniquequestion", Model.SecurityQuestion.Value);
                navHelper.ActivationUpdateObject.StagePropertyUpdate(
                    "uniqueanswer", Model.SecurityAnswer.Value);
                var result = (await dataService.UpdateUserAsync(
                    navHelper.ActivationUpdateObject)).ConvertToDerivedResponseCode<string>();
                // Busy is cleared before the result is checked, so it is off for both the next
                // navigation and the error dialog.
                IsBusy = false;
                if (result.Equals("Success"))
                {
                    // The helper picks the next page from this page's name; the tuple holds the
                    // path and its parameters.
                    var tup = navHelper.NextNavigationInfo(nameof(SetSecurityQuestionAndAnswerPage));
                    await NavigateSafeAsync(tup.Item1, tup.Item2, false);
                }
                else
                {
                    await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericError,
                        AppResources.Dialog_Message_GenericError,
                        AppResources.Text_Ok);
                }
            }
            else
            {
                AnalyticsService.TrackValidationFailure(Model);
                await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericValidationError,
                    AppResources.Dialog_Message_GenericValidationError,
                    AppResources.Text_Ok);
            }
        }
    }
}
