/*
 * Asks the user a yes-or-no question about texting and saves the answer. OptionSelected keeps
 * YesSelected and NoSelected mutually exclusive. Save validates the phone number when Yes is
 * chosen and sends "8449" or "8450" through SetTextingPreference. The outcome is reported through
 * ResultCode, StatusLabel and MessageLabel, and Index is incremented, with no dialog on either
 * success or failure. Only a successful save stores the per-user TextPrefSet local value.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Constants;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    /// <summary>
    /// Result Code: 0 = Opt In, 1 = Opt Out, 2 = Opt In Failure, 3 = Opt Out Failure
    /// </summary>
    internal class TextPreferenceInterrupterPageViewModel : PageViewModelBase
    {
        private readonly ISimpleStorage simpleStorage;
        private readonly IAppDataService dataService;
        private readonly DelegateCommand<string> optionSelectedCommand;
        private readonly DelegateCommand saveCommand;
        private bool yesSelected;
        private bool noSelected;
        /// <summary>
        /// The initial ResultCode and labels are replaced by Save after each completed request.
        /// </summary>
        private string resultCode;
        private string statusLabel;
        /// <summary>
        /// Incremented by one after each completed request, success or failure, and never reset
        /// here.
        /// </summary>
        private int index;
        private FormattedString messageLabel;

        public TextPreferenceInterrupterPageViewModel(
            IAnalyticsService analyticsService, IAppDataService dataService, IPageDialogService dialogService,
            INavigationService navigationService, ISimpleStorage simpleStorage) : base(analyticsService, dialogService, navigationService)
        {
            this.simpleStorage = simpleStorage;
            this.dataService = dataService;
            this.resultCode = "0";
            this.messageLabel = AppResources.TextPreferencesInterrupter_Label_Message_OptOutSuccess;
            this.statusLabel = AppResources.TextPreferencesInterrupter_Label_Status_OptInSuccess;

            this.optionSelectedCommand = new DelegateCommand<string>((string c) => this.OptionSelected(c));
            this.saveCommand = new DelegateCommand(async () => await this.Save());

            this.PhoneNumber = new ValidatableProperty<string>(() => this.IsValid(false));
            this.CommPreferenceValue = new ValidatableProperty<bool>(() => this.IsValid(false));
            // IsValid(false) checks the phone only when PhoneNumber.IsDirty or HasError is set, so
            // the state left by AcceptChanges decides whether this empty value is checked.
            this.PhoneNumber.Value = string.Empty;
            this.PhoneNumber.AcceptChanges();
        }

        public ValidatableProperty<string> PhoneNumber { get; }

        public ValidatableProperty<bool> CommPreferenceValue { get; }

        public DelegateCommand<string> OptionSelectedCommand => this.optionSelectedCommand;

        public DelegateCommand SaveCommand => this.saveCommand;

        public bool YesSelected
        {
            get => this.yesSelected;
            private set => this.SetProperty(ref this.yesSelected, value);
        }

        public bool NoSelected
        {
            get => this.noSelected;
            private set => this.SetProperty(ref this.noSelected, value);
        }

        /// <summary>
        /// This is computed, so OptionSelected raises its change notice by hand after changing
        /// either flag.
        /// </summary>
        public bool OptionSelectedValue => this.NoSelected || this.YesSelected;

        public string ResultCode
        {
            get => this.resultCode;
            private set => this.SetProperty(ref this.resultCode, value);
        }

        public string StatusLabel
        {
            get => this.statusLabel;
            private set => this.SetProperty(ref this.statusLabel, value);
        }

        public FormattedString MessageLabel
        {
            get => this.messageLabel;
            private set => this.SetProperty(ref this.messageLabel, value);
        }

        public int Index
        {
            get => this.index;
            private set => this.SetProperty(ref this.index, value);
        }

        private bool HasAnyErrors => !string.IsNullOrWhiteSpace(this.PhoneNumber.Error)
                             || !string.IsNullOrWhiteSpace(this.CommPreferenceValue.Error);

        private async Task Save()
        {
            // With neither option chosen, Save does nothing and shows no message.
            if (this.YesSelected || this.NoSelected)
            {
                if (this.IsValid())
                {
                    this.IsBusy = true;
                    var pref = string.Empty;
                    var phoneNumber = string.Empty;
                    // 8449 = Texting Enabled
                    if (this.YesSelected)
                    {
                        pref = "8449";
                        phoneNumber = this.PhoneNumber.Value;
                    }
                    else
                    {
                        pref = "8450";
                    }

                    var result = await this.dataService.SetTextingPreference(pref, phoneNumber);
                    this.IsBusy = false;

                    // ResultCode follows the class summary: success gives "0" for opt-in and "1"
                    // for opt-out, failure gives "2" and "3", chosen by pref.
                    if (result.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success)
                    {
                        if (pref.Equals("8449"))
                        {
                            this.ResultCode = "0";
                            this.StatusLabel = AppResources.TextPreferencesInterrupter_Label_Status_OptInSuccess;
                            this.MessageLabel = TextPreferenceInterrupterPage.TextSuccessMessage;
                        }
                        else
                        {
                            this.ResultCode = "1";
                            this.StatusLabel = AppResources.TextPreferencesInterrupter_Label_Status_OptOutSucess;
                            this.MessageLabel = TextPreferenceInterrupterPage.OptOutSuccessMessage;
                        }

                        // Set the textPrefSet for the user so that we don't display the page next time.
                        await this.dataService.SetLocalValueForUser("TextPrefSet", bool.TrueString);
                        this.Index++;
                    }
                    else
                    {
                        if (pref.Equals("8449"))
                        {
                            this.ResultCode = "2";
                            this.StatusLabel = AppResources.TextPreferencesInterrupter_Label_Status_OptInFailure;
                            this.MessageLabel = TextPreferenceInterrupterPage.FailureMessage;
                        }
                        else
                        {
                            this.ResultCode = "3";
                            this.StatusLabel = AppResources.TextPreferencesInterrupter_Label_Status_OptOutFailure;
                            this.MessageLabel = TextPreferenceInterrupterPage.FailureMessage;
                        }

                        // The failure path also advances Index but does not write TextPrefSet.
                        this.Index++;
                    }
                }
                else
                {
                    await this.DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericValidationError,
                        AppResources.Dialog_Message_GenericValidationError,
                        AppResources.Text_Ok);
                }
            }
        }

        private void OptionSelected(string option)
        {
            if (option == null)
            {
                return;
            }

            // The option is compared with the localized Yes and No texts. Tapping the choice that
            // is already selected does nothing, and the first Yes from no selection gives
            // YesSelected true and NoSelected false.
            if (option == AppResources.Text_Yes && !this.YesSelected)
            {
                this.YesSelected = !this.YesSelected;
                this.NoSelected = !this.YesSelected;
                this.RaisePropertyChanged(nameof(this.OptionSelectedValue));
                return;
            }

            if (option == AppResources.Text_No && !this.NoSelected)
            {
                this.NoSelected = !this.NoSelected;
                this.YesSelected = !this.NoSelected;
                this.RaisePropertyChanged(nameof(this.OptionSelectedValue));
            }
        }

        /// <summary>
        /// Same rules as CommunicationPreferencesDeliveryPageViewModel.IsValid, except that any
        /// letter also fails. "123456789a0" is rejected here although it has 10 digits.
        /// </summary>
        private bool IsValid(bool fullValidation = true)
        {
            if (this.NoSelected)
            {
                this.PhoneNumber.Error = null;
            }
            else if (this.YesSelected || fullValidation)
            {
                if (this.PhoneNumber.IsDirty || fullValidation || this.PhoneNumber.HasError)
                {
                    if (string.IsNullOrWhiteSpace(this.PhoneNumber.Value))
                    {
                        this.PhoneNumber.Error = AppResources.CommunicationPreferencesDelivery_ValidationError_PhoneNumber_Required;
                    }
                    else if (this.HasLetters(this.PhoneNumber.Value) || this.GetDigits(this.PhoneNumber.Value).Length != 10)
                    {
                        this.PhoneNumber.Error = AppResources.CommunicationPreferencesDelivery_ValidationError_PhoneNumber;
                    }
                    else
                    {
                        this.PhoneNumber.Error = null;
                    }
                }
            }

            return !this.HasAnyErrors;
        }

        /// <summary>
        /// Blank input is returned unchanged; IsValid calls this only with a non-blank value.
        /// </summary>
        private string GetDigits(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }
            string output = string.Empty;

            foreach (char item in input)
            {
                if (char.IsDigit(item))
                {
                    output += item.ToString();
                }
            }
            return output;
        }

        /// <summary>
        /// char.IsLetter counts letters from any script, not only A to Z, and null or whitespace
        /// input returns false.
        /// </summary>
        private bool HasLetters(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return false;
            }

            foreach (char item in input)
            {
                if (char.IsLetter(item))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
