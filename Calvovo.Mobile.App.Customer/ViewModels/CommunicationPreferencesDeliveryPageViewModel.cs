/*
 * Shows and changes one of three communication preferences, chosen by the DeliveryOption
 * navigation parameter. Benefits and W2 records each hold a paperless-or-mail choice, and texting
 * holds an opt-in flag plus a phone number. OnNavigatingTo loads the current value from
 * IAppDataService and records the type in correspondenceType. ChangeDelivery later uses that type
 * to pick the matching set call, and both ChangeDelivery and Submit send it with their analytics
 * events. Texting input is checked by IsValid through the two ValidatableProperty callbacks, and
 * HasAnyErrors summarises the result. A failed load shows a generic error and calls
 * NavigateSafeAsync modally without claim context.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Constants;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class CommunicationPreferencesDeliveryPageViewModel : PageViewModelBase
    {
        public static class NavParameters
        {
            /// <summary>
            /// The value stored under this key must equal one of the localized
            /// CommunicationPreferences_Text resources; OnNavigatingTo compares it with them
            /// directly.
            /// </summary>
            public const string DeliveryOption = "DeliveryOption";
        }

        private readonly IAppDataService dataService;
        private readonly ISimpleStorage simpleStorage;
        private readonly DelegateCommand<string> deliverySelectedCommand;
        private readonly DelegateCommand submitCommand;
        /// <summary>
        /// These label fields start with the Benefits (claims) texts set in the constructor, and
        /// the W2 branch of OnNavigatingTo overwrites them.
        /// </summary>
        private string bannerMessage;
        private string bottomHeader;
        private string bottomMessage;
        private string mailMessage;
        private string paperlessMessage;
        /// <summary>
        /// Set once per new navigation to the Benefits, W2 or Texting resource text, and compared
        /// again in ChangeDelivery.
        /// </summary>
        private string correspondenceType;
        /// <summary>
        /// PaperlessDelivery and MailDelivery both stay false until a load sees a known code, and
        /// they are opposite after a known code or a successful change.
        /// </summary>
        private bool paperlessDelivery;
        private bool mailDelivery;
        private bool texting;
        /// <summary>
        /// Guards against overlapping set calls. The command handlers are not awaited by Execute,
        /// so a second tap during a request would otherwise start another one.
        /// </summary>
        private bool isChangingDelivery;

        public CommunicationPreferencesDeliveryPageViewModel
            (IAnalyticsService analyticsService, IAppDataService dataService, IPageDialogService dialogService, INavigationService navigationService, ISimpleStorage simpleStorage) : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.simpleStorage = simpleStorage;

            this.bannerMessage = AppResources.CommunicationPreferencesDelivery_Label_Banner_Claims;
            this.bottomHeader = AppResources.CommunicationPreferencesDelivery_Label_PleaseNoteMessage;
            this.bottomMessage = AppResources.CommunicationPreferencesDelivery_Label_BottomMessage;
            this.mailMessage = AppResources.CommunicationPreferencesDelivery_Label_MailDeliveryMessage;
            this.paperlessMessage = AppResources.CommunicationPreferencesDelivery_Label_PaperlessDeliveryMessage;

            this.deliverySelectedCommand = new DelegateCommand<string>(async c => await this.ChangeDelivery(c));
            this.submitCommand = new DelegateCommand(async () => await this.Submit());

            // Both properties run IsValid(false), the partial check that touches the phone number
            // only when it is dirty or already in error.
            this.PhoneNumber = new ValidatableProperty<string>(() => this.IsValid(false));
            this.CommPreferenceValue = new ValidatableProperty<bool>(() => this.IsValid(false));
        }

        public ValidatableProperty<string> PhoneNumber { get; }

        public ValidatableProperty<bool> CommPreferenceValue { get; }

        public string BannerMessage
        {
            get => this.bannerMessage;
            private set => this.SetProperty(ref this.bannerMessage, value);
        }

        public string BottomHeader
        {
            get => this.bottomHeader;
            private set => this.SetProperty(ref this.bottomHeader, value);
        }

        public string BottomMessage
        {
            get => this.bottomMessage;
            private set => this.SetProperty(ref this.bottomMessage, value);
        }

        public string PaperlessMessage
        {
            get => this.paperlessMessage;
            private set => this.SetProperty(ref this.paperlessMessage, value);
        }

        public string MailMessage
        {
            get => this.mailMessage;
            private set => this.SetProperty(ref this.mailMessage, value);
        }

        public DelegateCommand<string> DeliverySelectedCommand => this.deliverySelectedCommand;

        public DelegateCommand SubmitCommand => this.submitCommand;

        public bool MailDelivery
        {
            get => this.mailDelivery;
            private set => this.SetProperty(ref this.mailDelivery, value);
        }

        public bool PaperlessDelivery
        {
            get => this.paperlessDelivery;
            private set => this.SetProperty(ref this.paperlessDelivery, value);
        }

        /// <summary>
        /// True if the Communication Preferences is Texting
        /// </summary>
        public bool Texting
        {
            get => this.texting;
            private set => this.SetProperty(ref this.texting, value);
        }

        /// <summary>
        /// Only the Error strings count; a null or whitespace error means no error.
        /// </summary>
        private bool HasAnyErrors => !string.IsNullOrWhiteSpace(this.PhoneNumber.Error)
                                     || !string.IsNullOrWhiteSpace(this.CommPreferenceValue.Error);

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // IsBusy stays true for the whole load and is cleared at the end, even after an error
            // has triggered navigation.
            this.IsBusy = true;
            var contentString = string.Empty;

            // On back navigation nothing is reloaded, and the values already shown are kept.
            if (!parameters.IsBackNavigation())
            {
                if (parameters.TryGet(NavParameters.DeliveryOption, out string result)
                    && !string.IsNullOrEmpty(result))
                {
                    // Any non-empty value that is neither the Benefits nor the W2 text falls to
                    // the texting branch below.
                    if (result == AppResources.CommunicationPreferences_Text_Benefits)
                    {
                        this.correspondenceType = result;
                        var responseContent = await this.dataService.GetCorrespondencePreference();
                        if (responseContent.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success)
                        {
                            if (responseContent.Content != null)
                            {
                                // A Content value other than the three codes checked below leaves
                                // both delivery flags unchanged.
                                contentString = responseContent.Content;
                                // 8449 = Electronic
                                if (contentString.Equals("8449"))
                                {
                                    this.PaperlessDelivery = true;
                                    this.MailDelivery = false;
                                }
                                // 8450 = Postal
                                else if (contentString.Equals("8450"))
                                {
                                    this.PaperlessDelivery = false;
                                    this.MailDelivery = true;
                                }
                                // 3 = Paper Form
                                else if (contentString.Equals("3"))
                                {
                                    // Set to electronic by default
                                    var electronicResponse = await this.dataService.SetCorrespondencePreference("8449");
                                    // If writing "8449" fails, the user sees the generic error and
                                    // navigation is requested, and the flags below are still set
                                    // afterwards.
                                    if (electronicResponse.ConvertToDerivedResponseCode() != DerivedHttpResponseCodes.Success)
                                    {
                                        await this.DialogService.DisplayAlertAsync(
                                            AppResources.Dialog_Title_GenericError,
                                            AppResources.Dialog_Message_GenericError,
                                            AppResources.Text_Ok);
                                        await this.NavigateSafeAsync(useModalNavigation: true,
                                                                     sendClaimContext: false);
                                    }

                                    this.PaperlessDelivery = true;
                                    this.MailDelivery = false;
                                }
                            }
                        }
                        else
                        {
                            await this.DialogService.DisplayAlertAsync(
                                AppResources.Dialog_Title_GenericError,
                                AppResources.Dialog_Message_GenericError,
                                AppResources.Text_Ok);
                            await this.NavigateSafeAsync(useModalNavigation: true,
                                                         sendClaimContext: false);
                        }
                    }
                    else if (result == AppResources.CommunicationPreferences_Text_W2)
                    {
                        this.correspondenceType = result;
                        this.BannerMessage = AppResources.CommunicationPreferencesDelivery_Label_Banner_W2;
                        this.BottomHeader = AppResources.CommunicationPreferencesDelivery_Label_W2BottomHeader;
                        this.BottomMessage = AppResources.CommunicationPreferencesDelivery_Label_W2BottomMessage;
                        this.MailMessage = AppResources.CommunicationPreferencesDelivery_Label_W2MailDeliveryMessage;
                        this.PaperlessMessage = AppResources.CommunicationPreferencesDelivery_Label_W2PaperlessDeliveryMessage;

                        // Unlike Benefits, W2 maps "3" to mail together with "8450" and writes
                        // nothing back to the service.
                        var responseContent = await this.dataService.GetW2CorrespondencePreference();
                        if (responseContent.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success)
                        {
                            if (responseContent.Content != null)
                            {
                                contentString = responseContent.Content;
                                // 8449 = Electronic
                                if (contentString.Equals("8449"))
                                {
                                    this.PaperlessDelivery = true;
                                    this.MailDelivery = false;
                                }
                                // 8450 = Postal or 3 = Paper
                                else if (contentString.Equals("8450") || contentString.Equals("3"))
                                {
                                    this.PaperlessDelivery = false;
                                    this.MailDelivery = true;
                                }
                            }
                        }
                        else
                        {
                            await this.DialogService.DisplayAlertAsync(
                                AppResources.Dialog_Title_GenericError,
                                AppResources.Dialog_Message_GenericError,
                                AppResources.Text_Ok);
                            await this.NavigateSafeAsync(useModalNavigation: true,
                                                         sendClaimContext: false);
                        }
                    }
                    else
                    {
                        // The stored type is always the Texting resource here, whatever non-empty
                        // text the caller passed.
                        this.correspondenceType = AppResources.CommunicationPreferences_Text_Texting;
                        this.Texting = true;
                        this.BannerMessage = AppResources.CommunicationPreferencesDelivery_Label_Banner_Texting;

                        var responseContent = await this.dataService.CommunicationPreferences();

                        if (responseContent.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success)
                        {
                            if (responseContent?.Content?.Person?.CommunicationChannelOptions != null)
                            {
                                // List.Find returns the first option whose medium matches this
                                // exact string, using a case-sensitive comparison; no match leaves
                                // both properties untouched.
                                var option = responseContent.Content.Person.CommunicationChannelOptions.Find(
                                    c => c.CommunicationMedium.Equals("Claim Leave Information Texting"));
                                if (option != null)
                                {
                                    // Only the exact text "Opt-In" counts as opted in; any other
                                    // value sets false.
                                    this.CommPreferenceValue.Value = option.CommunicationPreferenceValue
                                        .Equals("Opt-In");

                                    if (option.Telephones != null && option.Telephones.Any())
                                    {
                                        // Only the first telephone is used; an empty list is skipped.
                                        this.PhoneNumber.Value = option.Telephones[0]?.Telephone ?? string.Empty;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // 404 - no preferences set so defaulted to off
                            if (responseContent.StatusCode == HttpStatusCode.NotFound)
                            {
                                // A 404 is treated as opted out, not as an error, and the phone
                                // number stays as it was.
                                this.CommPreferenceValue.Value = false;
                            }
                            else
                            {
                                await this.DialogService.DisplayAlertAsync(
                                    AppResources.Dialog_Title_GenericError,
                                    AppResources.Dialog_Message_GenericError,
                                    AppResources.Text_Ok);
                                await this.NavigateSafeAsync(useModalNavigation: true,
                                                             sendClaimContext: false);
                            }
                        }
                    }
                }
                else
                {
                    await this.DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericError,
                        AppResources.Dialog_Message_GenericError,
                        AppResources.Text_Ok);
                    await this.NavigateSafeAsync(useModalNavigation: true,
                                                 sendClaimContext: false);
                }
            }

            // Reached on every path, including after an error navigation, so the busy indicator is
            // always cleared.
            this.IsBusy = false;
        }

        /// <summary>
        /// option is the code of the tapped choice, "8449" or "8450". A null option, a call already
        /// in flight, or a tap on the current choice returns without any request.
        /// </summary>
        private async Task ChangeDelivery(string option)
        {
            if (option == null || this.isChangingDelivery)
            {
                return;
            }

            // Example: with PaperlessDelivery true the current code is "8449", so option "8449"
            // returns here and "8450" goes on to the service call.
            if (option == (this.PaperlessDelivery ? "8449" : "8450"))
            {
                return;
            }

            this.isChangingDelivery = true;
            // Starts as OK, so a correspondenceType matching neither branch below reaches the
            // success path without any service call.
            var response = new HttpResponse<string>(HttpStatusCode.OK);
            // Benefits Records
            if (this.correspondenceType == AppResources.CommunicationPreferences_Text_Benefits)
            {
                this.IsBusy = true;
                response = await this.dataService.SetCorrespondencePreference(option);
                this.IsBusy = false;
            }
            // W2 Records
            else if (this.correspondenceType == AppResources.CommunicationPreferences_Text_W2)
            {
                this.IsBusy = true;
                response = await this.dataService.SetW2CorrespondencePreference(option);
                this.IsBusy = false;
            }

            // Cleared before the dialogs, so the user can start a new change while an alert is
            // open.
            this.isChangingDelivery = false;

            if (response.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success)
            {
                // The flags are flipped rather than read from option, which works because option
                // was already checked to differ from the current code.
                this.PaperlessDelivery = !this.PaperlessDelivery;
                this.MailDelivery = !this.PaperlessDelivery;
                await this.DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericUpdateSuccess,
                    AppResources.Dialog_Message_GenericUpdateSuccess,
                    AppResources.Text_Ok);
                // Logged after the alert is dismissed, with the paperless value after the flip.
                this.AnalyticsService.TrackEvent(
                    "communication_preference",
                    Tuple.Create("type", this.correspondenceType),
                    Tuple.Create("paperless", this.PaperlessDelivery.ToString()));
            }
            else
            {
                await this.DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericError,
                    AppResources.Dialog_Message_GenericError,
                    AppResources.Text_Ok);
            }
            
        }

        /// <summary>
        /// Uses full validation, so an untouched phone field is checked too when texting is on.
        /// </summary>
        private async Task Submit()
        {
            if (this.IsValid())
            {
                this.IsBusy = true;
                var preference = string.Empty;
                var phoneNumber = string.Empty;
                // 8449 = Texting Enabled
                if (this.CommPreferenceValue.Value)
                {
                    preference = "8449";
                    // The phone number is sent only when opting in; opting out sends an empty
                    // string.
                    phoneNumber = this.PhoneNumber.Value;
                }
                else
                {
                    preference = "8450";
                }
                
                var result = await this.dataService.SetTextingPreference(preference, phoneNumber);
                this.IsBusy = false;
                if (result.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success)
                {
                    await this.DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericUpdateSuccess,
                        AppResources.Dialog_Message_GenericUpdateSuccess,
                        AppResources.Text_Ok);
                    // The analytics event is tracked after the navigation call returns.
                    await this.NavigateSafeAsync(useModalNavigation: true, sendClaimContext: false);
                    this.AnalyticsService.TrackEvent("communication_preference",
                                                     Tuple.Create("type", this.correspondenceType),
                                                     Tuple.Create("AllowTexting", this.CommPreferenceValue.Value.ToString()));
                }
                else
                {
                    // Validation Error came back from the service
                    if (result.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // A 400 is shown as a phone error. The error stays set until a later
                        // IsValid run recomputes it from the current value, since HasError makes
                        // the partial check run again.
                        this.PhoneNumber.Error = AppResources.CommunicationPreferencesDelivery_Label_PhoneNumberValidation;
                        await this.DialogService.DisplayAlertAsync(
                            AppResources.Dialog_Title_GenericValidationError,
                            AppResources.Dialog_Message_GenericValidationError,
                            AppResources.Text_Ok);
                    }
                    else
                    {
                        await this.DialogService.DisplayAlertAsync(
                            AppResources.Dialog_Title_GenericError,
                            AppResources.Dialog_Message_GenericError,
                            AppResources.Text_Ok);
                    }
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

        /// <summary>
        /// Submit calls this with fullValidation true, and the property callbacks call it with
        /// false. With texting off, any phone error is cleared and the result depends only on
        /// CommPreferenceValue.Error.
        /// </summary>
        private bool IsValid(bool fullValidation = true)
        {
            if (!this.CommPreferenceValue.Value)
            {
                this.PhoneNumber.Error = null;
            }
            else if (this.CommPreferenceValue.Value || fullValidation)
            {
                if (this.PhoneNumber.IsDirty || fullValidation || this.PhoneNumber.HasError)
                {
                    if (string.IsNullOrWhiteSpace(this.PhoneNumber.Value))
                    {
                        this.PhoneNumber.Error = AppResources.CommunicationPreferencesDelivery_ValidationError_PhoneNumber_Required;
                    }
                    else if (this.GetDigits(this.PhoneNumber.Value).Length != 10)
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
        /// Blank input is returned unchanged; IsValid only calls this after ruling out blank
        /// values.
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
    }
}
