/*
 * Checks the user's answer to a security question during sign-in. The question text and the
 * navigation helper come from the sign-in helper parameter. The answer is a validatable property
 * that re-checks itself on every change, so the required-field error appears and clears as the
 * user types. Submitting checks again, sends the answer through the data service, and maps the
 * derived response code to moving on, an incorrect-answer error or a generic error.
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
using static Calvovo.Mobile.IServices.Common.Extensions.HttpResponseExtensions;

using Views = Calvovo.Mobile.App.Customer.Views;



namespace Calvovo.Mobile.App.Customer.ViewModels
{
    // The set of text properties and action commands necessary to render the
    // VerifySecurityAnswerPage view.
    internal class VerifySecurityAnswerPageViewModel : PageViewModelBase
    {
        // Fields
        private readonly DelegateCommand actionCommand;
        private readonly IAppDataService dataService;
        /// <summary>
        /// Set only when the helper parameter is present; the success path dereferences it, so it
        /// must arrive before the answer is submitted.
        /// </summary>
        private SignInNavigationHelper navHelper;
        private string securityQuestion;


        // Ctors
        public VerifySecurityAnswerPageViewModel(IAnalyticsService analyticsService, IAppDataService dataService, IPageDialogService dialogService, INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            actionCommand = new DelegateCommand(
                async () => await VerifySecurityAnswerAsync()
            );

            // Each value change re-runs IsValid, which refreshes the field's error text.
            this.SecurityAnswer = new ValidatableProperty<string>(
                valueChanged: () => this.IsValid()
            );
        }


        // Commands
        public DelegateCommand ActionCommand => actionCommand;


        // Properties
        public ValidatableProperty<string> SecurityAnswer { get; }

        public string SecurityQuestion
        {
            get => securityQuestion;
            set => this.SetProperty(ref securityQuestion, value);
        }


        // Lifecycle event handlers
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // The null guard lets the page be reached with no parameters, which leaves the
            // question empty.
            if (parameters != null && parameters.TryGetValue<SignInNavigationHelper>(NavParameters.NavigationHelper, out var helper))
            {
                this.navHelper = helper;
                this.SecurityQuestion = helper.SecurityQuestion;
            }
        }


        private bool IsValid()
        {
            var valid = true;

            // Clearing first removes an earlier error once the answer has been filled in.
            this.SecurityAnswer.Error = null;

            // Null, empty or whitespace-only answers fail, with the required message built from
            // the answer label.
            if (string.IsNullOrWhiteSpace(this.SecurityAnswer.Value))
            {
                this.SecurityAnswer.Error = string.Format(Views.AppResources.ValidationError_Required, Views.AppResources.VerifySecurityAnswer_Label_Answer);
                valid = false;
            }
            return valid;
        }

        private async Task VerifySecurityAnswerAsync()
        {
            var valid = IsValid();

            if (valid)
            {
                // Busy is set only around the server call and cleared before the result is
                // examined.
                this.IsBusy = true;

                var statusCode = (await this.dataService.VerifySecurityAnswerAsync(this.SecurityAnswer.Value))
                    .ConvertToDerivedResponseCode<string>();

                this.IsBusy = false;

                // On "Success", the helper supplies the page after this one.
                if (statusCode.Equals("Success"))
                {
                    var navInfo = navHelper.NextNavigationInfo("VerifySecurityAnswerPage");
                    await NavigateSafeAsync(navInfo.Item1, navInfo.Item2);
                }
                else if (statusCode.Equals("52f"))
                {
                    this.SecurityAnswer.Error = Views.AppResources.ValidationError_AnswerIncorrect;

                    await DialogService.DisplayAlertAsync(
                        Views.AppResources.Dialog_Title_GenericValidationError,
                        Views.AppResources.Dialog_Message_GenericValidationError,
                        Views.AppResources.Text_Ok
                    );
                }
                else
                {
                    await DialogService.DisplayAlertAsync(
                        Views.AppResources.Dialog_Title_GenericError,
                        Views.AppResources.Dialog_Message_GenericError,
                        Views.AppResources.Text_Ok
                    );
                }
            }
            else
            {
                // Reached when the local check fails; the field already shows the required error
                // set by IsValid.
                await DialogService.DisplayAlertAsync(
                    Views.AppResources.Dialog_Title_GenericValidationError,
                    Views.AppResources.Dialog_Message_GenericValidationError,
                    Views.AppResources.Text_Ok
                );
            }

        }


        // Nested types
        public static class NavParameters
        {
            public const string NavigationHelper = "SignInNavigationHelperKey";
        }
    }
}
