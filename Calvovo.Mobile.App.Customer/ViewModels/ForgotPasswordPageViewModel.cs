/*
 * Runs the forgot-password form: the user enters a user id and the last four SSN digits, and the
 * app asks the data service to reset the password. Both fields raise PropertyChanged, and that
 * re-raises CanSubmit. The reset command observes CanSubmit, so the button enables itself once
 * both fields are valid. Through IConfirmNavigationAsync, leaving the page with unsaved edits
 * first asks for confirmation. A successful reset accepts the changes before navigating, so no
 * prompt appears. There is also a call button for the support number.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Utilities;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ForgotPasswordPageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        private readonly DelegateCommand callCommand;
        private readonly string contactPhone;
        private readonly string contactPhoneFormatted;
        private readonly IAppDataService dataService;
        private readonly IDeviceService deviceService;
        private readonly DelegateCommand resetPasswordCommand;

        public ForgotPasswordPageViewModel(IAnalyticsService analyticsService,
            IAppDataService dataService,
            IDeviceCapabilityService deviceCapabilityService,
            IDeviceService deviceService,
            IPageDialogService dialogService,
            IEnvironmentConfiguration environmentConfiguration,
            INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.Model = new Models.ForgotPassword();
            this.dataService = dataService;
            this.deviceService = deviceService;

            this.contactPhone = environmentConfiguration["ContactTelephone"];
            this.contactPhoneFormatted = DataHelper.FormatPhoneNumber(this.contactPhone);

            // The can-execute delegate asks the device capability service each time it is queried.
            this.callCommand = new DelegateCommand(async () => await this.Call(), deviceCapabilityService.CanMakePhoneCalls);

            // Adding command/can execute is a bit verbose but the compiler can't decide which overload of
            // ObservesCanExecute to use without some help (probably because of overloading on the DelegateCommand and CompositeCommand types).
            this.resetPasswordCommand = new DelegateCommand(async () => await this.ResetPassword()).ObservesCanExecute(() => this.CanSubmit);

            // These handlers tie field edits to CanSubmit notifications. Without them,
            // ObservesCanExecute would never re-enable the reset button.
            this.Model.Last4SSN.PropertyChanged += (sender, e) => this.RaisePropertyChanged(nameof(this.CanSubmit));
            this.Model.UserId.PropertyChanged += (sender, e) => this.RaisePropertyChanged(nameof(this.CanSubmit));
        }

        public bool CanSubmit
        {
            get
            {
                // All three must hold. For example, a UserId of "  " trims to "", so CanSubmit is
                // false even though the model has no errors.
                return !this.Model.HasAnyErrors
                       && !string.IsNullOrEmpty(this.Model.Last4SSN.Value?.Trim())
                       && !string.IsNullOrEmpty(this.Model.UserId.Value?.Trim());
            }
        }

        public string CallButtonText
        {
            // Worked out on each read from CallCommand.CanExecute: dialable devices show the plain
            // call label, and the rest show the label with the formatted number.
            get { return this.CallCommand.CanExecute() ? AppResources.Contact_Button_Call_Calvovo : $"{AppResources.Contact_Button_Call} {this.contactPhoneFormatted}"; }
        }

        public DelegateCommand CallCommand
        {
            get { return this.callCommand; }
        }

        public Models.ForgotPassword Model { get; }

        public DelegateCommand ResetPasswordCommand
        {
            get { return this.resetPasswordCommand; }
        }

        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // Returns true at once for a clean model. A dirty model waits for the dialog, where
            // Yes allows leaving and No keeps the user on the page.
            return !this.Model.IsDirty
                   || await DialogService.DisplayAlertAsync(
                       AppResources.Dialog_Title_GenericConfirmCancel,
                       AppResources.Dialog_Message_GenericConfirmCancel,
                       AppResources.Text_Yes,
                       AppResources.Text_No);
        }

        private async Task Call()
        {
            if (!this.AnalyticsService.TryAndTrack(
                () => this.deviceService.Call(this.contactPhone)))
            {
                await DialogService.DisplayAlertAsync(AppResources.Text_Alert_Title, $"{AppResources.Contact_Alert_Call} {this.contactPhoneFormatted}", AppResources.Text_Ok);
            }
        }

        private async Task ResetPassword()
        {
            // The check is repeated here because Execute can be called even while the command is
            // disabled. An invalid form gets a validation alert instead.
            if (this.CanSubmit)
            {
                this.IsBusy = true;

                var result = await this.dataService.ResetPasswordAsync(this.Model.UserId.Value, this.Model.Last4SSN.Value);

                // Busy is cleared before the result is checked, so the alert dialogs appear
                // without the busy state.
                this.IsBusy = false;

                if (result.IsResetPasswordSuccessCode())
                {
                    await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_ResetPassword,
                        AppResources.Dialog_Message_ResetPassword,
                        AppResources.Text_Ok);

                    // don't bother prompting about unsaved changes
                    this.Model.AcceptChanges();

                    // This runs after AcceptChanges, so IsDirty is false when CanNavigateAsync is
                    // asked and navigation goes ahead without the confirmation prompt.
                    await this.NavigateSafeAsync();
                }
                else
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_Error_ForgotPassword, AppResources.Text_Ok);
                }
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }
    }
}
