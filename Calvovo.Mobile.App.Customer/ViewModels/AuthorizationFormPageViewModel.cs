/*
 * Drives a page that shows an authorization form as HTML and submits the user's acceptance of it.
 * The Form arrives as a navigation parameter on forward navigation, and its FormName selects a
 * language. The Spanish form gets Spanish labels and relationship choices, and two other named
 * forms get a one-time extra alert; one of those also gets an SSN cut to its last four digits.
 * GetEAuthFormContentAsync then loads the HTML and prefills the insured's name and SSN from the
 * cached user, so those flags must be set before it runs. AcceptAsync validates the AuthForm
 * model, submits it with the claim context, publishes two events and leaves the page, while
 * CanNavigateAsync asks for confirmation when the model has unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    /// <summary>
    /// Implements IConfirmNavigationAsync so that Prism asks CanNavigateAsync before any navigation
    /// away from this page can proceed.
    /// </summary>
    internal class AuthorizationFormPageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        /// <summary>
        /// Form names matched exactly (ordinal, case-sensitive) against the incoming Form's
        /// FormName in OnNavigatingTo to pick the language and the extra behaviour.
        /// </summary>
        private const string SpanishForm = "CU-3456-AUTH-SP";
        private const string AdaForm = "CL-1170";
        private const string OsuForm = "CU-6048";
        /// <summary>
        /// English relationship choices, shown in the picker by default; the Spanish set below
        /// replaces them only when the Spanish form is loaded.
        /// </summary>
        private readonly string relationshipSpouse;
        private readonly string relationshipParent;
        private readonly string relationshipChild;
        private readonly string relationshipOther;

        private readonly string relationshipSpouseSpanish;
        private readonly string relationshipParentSpanish;
        private readonly string relationshipChildSpanish;
        private readonly string relationshipOtherSpanish;

        private readonly IAppDataService dataService;
        private readonly IEventAggregator eventAggregator;

        private readonly DelegateCommand acceptCommand;

        private readonly DelegateCommand pickerCommand;

        private Form authForm;
        private WebViewSource source;
        private string acceptButtonText;
        private string headerText;
        private string labelInsuredName;
        private string labelSSN;
        private string labelRelationship;
        private string labelHeader;
        private string requiredFields;
        /// <summary>
        /// Picker source bound by the view; spanishPicker is kept aside and copied into it when the
        /// Spanish form arrives.
        /// </summary>
        private List<string> relationshipPicker;
        private List<string> spanishPicker;
        /// <summary>
        /// Set once the extra alert has been shown, so ShowPickerAsync shows that alert at most
        /// once per view model instance.
        /// </summary>
        private bool notifiedAboutSigningForInsured;

        private bool canSubmit;

        public AuthorizationFormPageViewModel(IAnalyticsService analyticsService, IAppDataService dataService, IPageDialogService dialogService, INavigationService navigationService, IEventAggregator eventAggregator)
            : base(analyticsService, dialogService, navigationService)
        {
            // Model is get-only, so this one AuthForm instance holds the entered values, the form
            // flags and the dirty tracking for the whole life of the page.
            this.Model = new AuthForm();
            this.dataService = dataService;
            this.eventAggregator = eventAggregator;
            // Empty placeholder until OnNavigatingTo replaces it with the Form passed in the
            // navigation parameters.
            this.authForm = new Form();
            // Every label starts in English; OnNavigatingTo swaps each of them for its Spanish
            // resource when the Spanish form is loaded.
            this.headerText = AppResources.AuthorizationFormPage_Header_Text;
            this.labelHeader = AppResources.AuthorizationForm_Label_ReviewDocument;
            this.labelInsuredName = AppResources.AuthorizationForm_Label_InsuredName;
            this.labelSSN = AppResources.AuthorizationForm_Label_SSN;
            this.labelRelationship = AppResources.AuthorizationForm_Label_Relationship;
            this.requiredFields = AppResources.AuthorizationForm_Label_RequiredFields;
            this.acceptButtonText = AppResources.AuthorizationForm_Button_Accept;
            this.notifiedAboutSigningForInsured = false;
            this.relationshipSpouse = "Spouse";
            this.relationshipParent = "Parent";
            this.relationshipChild = "Child";
            this.relationshipOther = "Other";
            this.relationshipSpouseSpanish = "Esposo/Esposa";
            this.relationshipParentSpanish = "Padre/Madre";
            this.relationshipChildSpanish = "Hijo/Hija";
            this.relationshipOtherSpanish = "Otra/Otro";
            // Both lists start with an empty entry, matching the empty string that
            // CanNavigateAsync and OnNavigatingTo put in RelationshipToInsured when nothing is
            // chosen.
            this.relationshipPicker = new List<string>
                        {
                               string.Empty,
                               this.relationshipSpouse,
                               this.relationshipParent,
                               this.relationshipChild,
                               this.relationshipOther
                        };
            this.spanishPicker = new List<string>
                        {
                               string.Empty,
                               this.relationshipSpouseSpanish,
                               this.relationshipParentSpanish,
                               this.relationshipChildSpanish,
                               this.relationshipOtherSpanish
                        };
            // ObservesCanExecute makes Prism re-query the command whenever CanSubmit raises
            // PropertyChanged, so the Accept button enables and disables along with that property.
            this.acceptCommand = new DelegateCommand(async () => await this.AcceptAsync()).ObservesCanExecute(() => this.CanSubmit);
            // The picker command does not open a picker itself; it only shows the
            // additional-information alert when the loaded form calls for it.
            this.pickerCommand = new DelegateCommand(async () => await this.ShowPickerAsync());
        }

        public Form AuthForm
        {
            get
            {
                return this.authForm;
            }

            set
            {
                this.SetProperty(ref this.authForm, value, nameof(this.AuthForm));
            }
        }

        public DelegateCommand AcceptCommand
        {
            get
            {
                return this.acceptCommand;
            }
        }

        public DelegateCommand PickerCommand
        {
            get
            {
                return this.pickerCommand;
            }
        }

        public List<string> RelationshipPicker
        {
            get
            {
                return this.relationshipPicker;
            }

            set
            {
                this.SetProperty(ref this.relationshipPicker, value, nameof(this.RelationshipPicker));
            }
        }

        public string LabelInsuredName
        {
            get
            {
                return this.labelInsuredName;
            }

            set
            {
                this.SetProperty(ref this.labelInsuredName, value, nameof(this.LabelInsuredName));
            }
        }

        public string LabelSSN
        {
            get
            {
                return this.labelSSN;
            }

            set
            {
                this.SetProperty(ref this.labelSSN, value, nameof(this.LabelSSN));
            }
        }

        public string LabelRelationship
        {
            get
            {
                return this.labelRelationship;
            }

            set
            {
                this.SetProperty(ref this.labelRelationship, value, nameof(this.LabelRelationship));
            }
        }

        public string LabelHeader
        {
            get
            {
                return this.labelHeader;
            }

            set
            {
                this.SetProperty(ref this.labelHeader, value, nameof(this.LabelHeader));
            }
        }

        public string AcceptButtonText
        {
            get
            {
                return this.acceptButtonText;
            }

            set
            {
                this.SetProperty(ref this.acceptButtonText, value, nameof(this.AcceptButtonText));
            }
        }

        public string HeaderText
        {
            get
            {
                return this.headerText;
            }

            set
            {
                this.SetProperty(ref this.headerText, value, nameof(this.HeaderText));
            }
        }

        public AuthForm Model
        {
            get;
        }

        public bool NotifiedAboutSigningForInsured
        {
            get
            {
                return this.notifiedAboutSigningForInsured;
            }

            set
            {
                this.SetProperty(ref this.notifiedAboutSigningForInsured, value, nameof(this.NotifiedAboutSigningForInsured));
            }
        }

        public bool CanSubmit
        {
            get
            {
                return this.canSubmit;
            }

            set
            {
                this.SetProperty(ref this.canSubmit, value, nameof(this.CanSubmit));
            }
        }

        public string RequiredFields
        {
            get
            {
                return this.requiredFields;
            }

            set
            {
                this.SetProperty(ref this.requiredFields, value, nameof(this.RequiredFields));
            }
        }

        public WebViewSource Source
        {
            get
            {
                return this.source;
            }

            set
            {
                this.SetProperty(ref this.source, value, nameof(this.Source));
            }
        }

        /// <summary>
        /// Prism calls this before leaving the page; returning false keeps the user here with their
        /// entries intact.
        /// </summary>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // A null relationship is normalized to the empty string, the same value as the
            // picker's empty first entry, before IsDirty is read.
            if (this.Model.RelationshipToInsured.Value == null)
            {
                this.Model.RelationshipToInsured.Value = string.Empty;
            }

            if (this.Model.IsDirty)
            {
                string title = string.Empty;
                string message = string.Empty;
                string yes = string.Empty;

                // Dialog text follows the form language chosen in OnNavigatingTo; the No button
                // uses the shared text in both cases.
                if (this.Model.IsSpanishAuthForm.Value)
                {
                    title = AppResources.AuthorizationForm_Dialog_Title_Cancel_Spanish;
                    message = AppResources.AuthorizationForm_Dialog_Message_Cancel_Spanish;
                    yes = AppResources.AuthorizationForm_Dialog_Yes_Spanish;
                }
                else
                {
                    title = AppResources.Dialog_Title_GenericConfirmCancel;
                    message = AppResources.Dialog_Message_GenericConfirmCancel;
                    yes = AppResources.Text_Yes;
                }

                // With accept and cancel buttons, Prism's DisplayAlertAsync returns true for the
                // accept button, so Yes lets navigation continue and No cancels it.
                return await this.DialogService.DisplayAlertAsync(title, message, yes, AppResources.Text_No);
            }

            return true;
        }

        /// <summary>
        /// Back navigation skips everything below, so returning from a later page keeps the loaded
        /// form, the labels and the entered values.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (!parameters.IsBackNavigation())
            {
                Form parameter;
                // Without a Form parameter there is nothing to load, so the page shows a generic
                // error and navigates away.
                if (parameters.TryGet(NavParameters.AuthorizationForm, out parameter))
                {
                    this.AuthForm = parameter;
                    // Only the Spanish form switches language: labels, header, button text and
                    // relationship picker change together, and the relationship is reset to empty
                    // so no earlier choice carries over.
                    if (this.AuthForm.FormName.Equals(SpanishForm))
                    {
                        this.Model.IsSpanishAuthForm.Value = true;
                        this.RequiredFields = AppResources.AuthorizationForm_Label_RequiredFields_Spanish;
                        this.LabelHeader = AppResources.AuthorizationForm_Label_HeaderNote_Spanish;
                        this.LabelInsuredName = AppResources.AuthorizationForm_Label_InsuredName_Spanish;
                        this.LabelSSN = AppResources.AuthorizationForm_Label_SSN_Spanish;
                        this.LabelRelationship = AppResources.AuthorizationForm_Label_Relationship_Spanish;
                        this.HeaderText = AppResources.AuthorizationFormPage_Header_Text_Spanish;
                        this.AcceptButtonText = AppResources.AuthorizationForm_Button_Accept_Spanish;
                        // Bindings see the new list because the setter replaces the instance; it is
                        // filled before it is set, as a picker reads its items when the list arrives.
                        this.RelationshipPicker = new List<string>(this.spanishPicker);
                        this.Model.RelationshipToInsured.Value = string.Empty;
                    }
                    else if (this.AuthForm.FormName.Equals(AdaForm) || this.AuthForm.FormName.Equals(OsuForm))
                    {
                        this.Model.DisplayAdditionalAlert.Value = true;
                        if (this.AuthForm.FormName.Equals(AdaForm))
                        {
                            this.Model.IsSSNLastFourOnly.Value = true;
                        }
                    }

                    // Runs after the flags above because it reads IsSSNLastFourOnly when it
                    // prefills the SSN.
                    await this.GetEAuthFormContentAsync();
                }
                else
                {
                    await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                    await this.NavigateSafeAsync();
                }
            }
        }

        /// <summary>
        /// Picks the dialog texts for the form language, validates the model, submits it and, on
        /// success, notifies subscribers, records analytics and leaves the page.
        /// </summary>
        private async Task AcceptAsync()
        {
            string genericSuccessTitle = string.Empty;
            string genericSuccessMessage = string.Empty;
            string genericErrorTitle = string.Empty;
            string genericErrorMessage = string.Empty;
            string genericOk = string.Empty;
            string validationErrorTitle = string.Empty;
            string validationErrorMessage = string.Empty;

            if (this.Model.IsSpanishAuthForm.Value)
            {
                genericSuccessTitle = AppResources.AuthorizationForm_Dialog_Title_UpdateSuccess_Spanish;
                genericSuccessMessage = AppResources.AuthorizationForm_Dialog_Message_UpdateSuccess_Spanish;
                genericErrorTitle = AppResources.AuthorizationForm_Dialog_Title_Error_Spanish;
                genericErrorMessage = AppResources.AuthorizationForm_Dialog_Message_Error_Spanish;
                genericOk = AppResources.AuthorizationForm_Dialog_Ok_Spanish;
                validationErrorTitle = AppResources.AuthorizationForm_Dialog_Title_ValidationError_Spanish;
                validationErrorMessage = AppResources.AuthorizationForm_Dialog_Message_ValidationError_Spanish;
            }
            else
            {
                genericSuccessTitle = AppResources.Dialog_Title_GenericUpdateSuccess;
                genericSuccessMessage = AppResources.Dialog_Message_GenericUpdateSuccess;
                genericErrorTitle = AppResources.Dialog_Title_GenericError;
                genericErrorMessage = AppResources.Dialog_Message_GenericError;
                genericOk = AppResources.Text_Ok;
                validationErrorTitle = AppResources.Dialog_Title_GenericValidationError;
                validationErrorMessage = AppResources.Dialog_Message_GenericValidationError;
            }

            // Invalid input never reaches the data service; the user sees only the validation
            // dialog and stays on the page.
            if (this.Model.IsValid(true))
            {
                // IsBusy is cleared as soon as the service call returns, before any result dialog
                // opens.
                this.IsBusy = true;
                var result = await this.dataService.SubmitEAuthForm(this.ClaimContext, this.Model, this.AuthForm);
                this.IsBusy = false;

                // Success is recognized only by the exact derived code "Success"; any other code
                // shows the error dialog and keeps the page and its entries for another try.
                if (result.ConvertToDerivedResponseCode() == "Success")
                {
                    // Both events are published with no payload before the success dialog is
                    // awaited.
                    this.eventAggregator.GetEvent<DocumentUploadedEvent>().Publish();
                    this.eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Publish();
                    await this.DialogService.DisplayAlertAsync(genericSuccessTitle, genericSuccessMessage, genericOk);
                    this.Model.AcceptChanges(); // do not prompt user again if canceling after success.
                    // Runs before NavigateSafeAsync and passes the FormsPage name as the key.
                    this.NavigationService.RemoveLastPageWithKey(nameof(FormsPage));
                    // Reads the Spanish flag and the relationship from OriginalValue after
                    // AcceptChanges has run, and sends them with the form name.
                    this.AnalyticsService.TrackEvent("authorization_accepted", this.ClaimContext, new Tuple<string, string>("spanish_indicator", this.Model.IsSpanishAuthForm.OriginalValue.ToString()), new Tuple<string, string>("form_name", this.AuthForm.FormName), new Tuple<string, string>("relationship_to_insured", this.Model.RelationshipToInsured.OriginalValue));
                    await this.NavigateSafeAsync();
                }
                else
                {
                    await this.DialogService.DisplayAlertAsync(genericErrorTitle, genericErrorMessage, genericOk);
                }
            }
            else
            {
                await this.DialogService.DisplayAlertAsync(validationErrorTitle, validationErrorMessage, genericOk);
            }
        }

        /// <summary>
        /// Fetches the form HTML by FormName and prefills the insured's name and SSN; any failure
        /// shows a generic error and leaves the page.
        /// </summary>
        private async Task GetEAuthFormContentAsync()
        {
            this.IsBusy = true;
            var result = await this.dataService.GetEAuthForm(this.AuthForm.FormName);
            this.IsBusy = false;

            // A success code that comes with null content is treated as a failure as well.
            if (result.ConvertToDerivedResponseCode() == "Success"
                && result.Content != null)
            {
                // The HTML string is handed to the WebView directly rather than loaded from a URL.
                this.Source = new HtmlWebViewSource { Html = result.Content };
                var user = await this.dataService.GetCachedUserAsync();

                // With no cached user, the name and SSN fields stay empty and AcceptChanges is
                // skipped.
                if (user != null)
                {
                    // Joins first and last name with one space; string.Format writes a null part
                    // as empty, so a null first name with LastName "Smith" gives " Smith".
                    this.Model.InsuredName.Value = string.Format("{0} {1}", user.FirstName, user.LastName);
                    // The null-conditional makes a null TaxId compare as false and sends it to the
                    // else branch. Example: the ADA form with TaxId "123456789" gives Substring(5,
                    // 4) = "6789", while a TaxId of "123" is stored whole.
                    if (this.Model.IsSSNLastFourOnly.Value && user.TaxId?.Length >= 4)
                    {
                        this.Model.SSN.Value = user.TaxId.Substring(user.TaxId.Length - 4, 4);
                    }
                    else
                    {
                        this.Model.SSN.Value = user.TaxId;
                    }

                    this.Model.AcceptChanges(); // do not prompt user on cancel after this action
                }
            }
            else
            {
                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await this.NavigateSafeAsync();
            }
        }

        /// <summary>
        /// The flag is set before the dialog is awaited, so a second tap while the alert is still
        /// open does not show another one.
        /// </summary>
        private async Task ShowPickerAsync()
        {
            if (this.Model.DisplayAdditionalAlert.Value && !this.NotifiedAboutSigningForInsured)
            {
                this.NotifiedAboutSigningForInsured = true;
                await this.DialogService.DisplayAlertAsync(AppResources.AuthorizationForm_Dialog_Title_AdditionaInformationRequired, AppResources.AuthorizationForm_Dialog_Message_AdditionaInformationRequired, AppResources.Text_Ok);
            }
        }

        /// <summary>
        /// Key shared with FormsPageViewModel, which passes the selected Form under it.
        /// </summary>
        public static class NavParameters
        {
            public const string AuthorizationForm = "AuthorizationForm";
        }
    }
}
