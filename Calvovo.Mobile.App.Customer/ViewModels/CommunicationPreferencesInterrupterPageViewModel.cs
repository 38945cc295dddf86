/*
 * Runs a page where the user picks text-message and W2 tax-form preferences, then saves them and
 * shows how the save went. OnNavigatingTo applies the hide flag from the navigation parameters
 * and, on a new navigation, loads the stored W2 code into W2Model. The two opt-in commands write
 * codes into the models. SaveCommand validates the models, starts the benefits, text and W2
 * requests together, and turns their outcomes into a result image, title and message.
 * HideTextPreferenceSection is shared by validation, the text save and the choice of result, so
 * hiding the section counts the text part as valid and saved.
 */
namespace Calvovo.Mobile.App.Customer.ViewModels
{
    using System.Threading.Tasks;
    using Abstractions;
    using Prism.Commands;
    using Extensions;
    using Models;
    using IServices.Common.Abstractions;
    using IServices.Common.Extensions;
    using Prism.Navigation;
    using Prism.Services;
    using Views;
    using Xamarin.Forms;

    /// <summary>
    /// Defines the <see cref="CommunicationPreferencesInterrupterPageViewModel" />
    /// </summary>
    internal class CommunicationPreferencesInterrupterPageViewModel :
        PageViewModelBase
    {
        private readonly IAppDataService dataService;
        private readonly DelegateCommand<bool?> optInToTextMessagingCommand;
        private readonly DelegateCommand<bool?> optInToW2TaxFormsCommand;
        private readonly DelegateCommand saveCommand;
        /// <summary>
        /// Changed only by the navigation parameter; while true the text model is neither validated
        /// nor sent.
        /// </summary>
        private bool hideTextPreferenceSection = false;
        private string resultImageResource;
        private FormattedString resultMessage;
        private string resultTitle;
        private bool saveFailedForBenefits;
        /// <summary>
        /// Overwritten by every save that passes validation; these flags choose which result branch
        /// runs.
        /// </summary>
        private bool saveFailedForTexts;
        private bool saveFailedForW2s;
        /// <summary>
        /// Stays false until a save that passed validation has finished; a validation failure shows
        /// an alert instead.
        /// </summary>
        private bool showResults = false;

        public TextMessagingCommunicationPreference TextMessagingModel { get; } = new TextMessagingCommunicationPreference();

        public W2CommunicationPreference W2Model { get; } = new W2CommunicationPreference();

        public CommunicationPreferencesInterrupterPageViewModel(IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDataService dataService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            this.optInToW2TaxFormsCommand = new DelegateCommand<bool?>(this.OptInToW2TaxForms);

            this.optInToTextMessagingCommand = new DelegateCommand<bool?>(this.OptInToTextMessaging);

            this.saveCommand = new DelegateCommand(async () =>
            {
                await this.SaveAsync();
            });

            // Defaults
            this.resultImageResource = "greenCircleCheck.png";
        }

        public bool HideTextPreferenceSection
        {
            get => this.hideTextPreferenceSection;

            private set => this.SetProperty(ref this.hideTextPreferenceSection, value);
        }

        public DelegateCommand<bool?> OptInToTextMessagingCommand => this.optInToTextMessagingCommand;

        public DelegateCommand<bool?> OptInToW2TaxFormsCommand => this.optInToW2TaxFormsCommand;

        public string ResultImageResource
        {
            get => this.resultImageResource;

            private set => this.SetProperty(ref this.resultImageResource, value);
        }

        public FormattedString ResultMessage
        {
            get => this.resultMessage;

            private set => this.SetProperty(ref this.resultMessage, value);
        }

        public string ResultTitle
        {
            get => this.resultTitle;

            private set => this.SetProperty(ref this.resultTitle, value);
        }

        public DelegateCommand SaveCommand => this.saveCommand;

        public bool ShowResults
        {
            get => this.showResults;

            private set => this.SetProperty(ref this.showResults, value);
        }

        /// <summary>
        /// The hide flag is applied on every navigation that carries it, but the W2 code is fetched
        /// only when the parameters report a new navigation.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.TryGet(
                NavParameters.HideTextPreferenceSection,
                out bool hideTextPreferenceSection))
            {
                this.HideTextPreferenceSection = hideTextPreferenceSection;
            }

            if (parameters.IsNewNavigation())
            {
                await this.GetW2CorrespondencePreference();
            }
        }

        private async Task GetW2CorrespondencePreference()
        {
            // IsBusy is cleared as soon as the call returns, before the response is checked.
            this.IsBusy = true;

            var response = await this.dataService.GetW2CorrespondencePreference();

            this.IsBusy = false;

            var responseCode = response.ConvertToDerivedResponseCode();

            // On any other response code the model keeps whatever value it already had.
            if (responseCode.Equals("Success"))
            {
                this.W2Model.W2PreferenceCode.Value = response.Content;
            }

            // This runs whether or not the fetch succeeded, so a stored "0" or "3" always reaches
            // the page as "8449"; for example, a response of "0" shows "8449".
            if (this.W2Model.W2PreferenceCode.Value == "3" || this.W2Model.W2PreferenceCode.Value == "0")
            {
                this.W2Model.W2PreferenceCode.Value = "8449";
            }
        }

        private void OptInToTextMessaging(bool? optIn)
        {
            // true maps to "8449" and false to "8450"; null clears the code to an empty string.
            if (optIn.HasValue)
            {
                this.TextMessagingModel.TextMessagingPreferenceCode.Value = optIn.Value ? "8449" : "8450";
            }
            else
            {
                this.TextMessagingModel.TextMessagingPreferenceCode.Value = string.Empty;
            }
        }

        private void OptInToW2TaxForms(bool? optIn)
        {
            if (optIn.HasValue)
            {
                this.W2Model.W2PreferenceCode.Value = optIn.Value ? "8449" : "8450";
            }
            else
            {
                // null stores "3", which is one of the codes the loader also replaces with "8449".
                this.W2Model.W2PreferenceCode.Value = "3";
            }
        }

        private async Task SaveAsync()
        {
            var isW2ModelValid = this.W2Model.IsValid(fullValidation: true);
            // A hidden text section counts as valid, so only the W2 model decides validity in that
            // case.
            var isTextMessagingModelValid = this.HideTextPreferenceSection ||
                                            this.TextMessagingModel.IsValid(fullValidation: true);

            if (isW2ModelValid && isTextMessagingModelValid)
            {
                this.IsBusy = true;
                // All three tasks start before any is awaited, so the requests run at the same
                // time; the benefits request always sends "8449".
                var benefitTask = this.SaveBenefitsCorrespondencePreference(preference: "8449");
                var textTask = this.SaveTextMessagePreferences();
                var w2Task = this.SaveW2CorrespondencePreference(preference: this.W2Model.W2PreferenceCode.Value);

                // Each result is awaited in turn, and each flag is true when that save did not
                // return "Success".
                this.saveFailedForBenefits = !(await benefitTask);
                this.saveFailedForTexts = !(await textTask);
                this.saveFailedForW2s = !(await w2Task);

                this.IsBusy = false;

                // A hidden section makes SaveTextMessagePreferences return true, so a W2 failure
                // then lands here through the second test. With the section shown: text saved and
                // W2 failed takes the next branch, text failed and W2 saved takes the one after,
                // and both saved takes the last.
                if ((this.saveFailedForTexts && this.saveFailedForW2s) ||
                    (this.saveFailedForW2s && this.HideTextPreferenceSection))
                {
                    this.ResultImageResource = "redCircleExclamation.png";
                    this.ResultTitle =
                        AppResources.CommunicationPreferencesInterrupter_Label_ResultTitle_SaveFailed;
                    this.ResultMessage = TextPreferenceInterrupterPage.FailureMessage;
                }
                else if (this.saveFailedForW2s && !this.saveFailedForTexts)
                {
                    this.ResultImageResource = "redCircleExclamation.png";
                    this.ResultTitle =
                        AppResources.CommunicationPreferencesInterrupter_Label_ResultTitle_OnePrefSaveFailed;
                    // The text part saved here, so the wording follows whether the user opted in
                    // to texts.
                    this.ResultMessage = this.TextMessagingModel.IsTextMessagingPreferenceOptIn
                        ? CommunicationPreferencesInterrupterPage.TextSavedOptInW2FailedMessage
                        : CommunicationPreferencesInterrupterPage.TextSavedOptOutW2FailedMessage;
                }
                else if (this.saveFailedForTexts && !this.saveFailedForW2s)
                {
                    this.ResultImageResource = "redCircleExclamation.png";
                    this.ResultTitle =
                        AppResources.CommunicationPreferencesInterrupter_Label_ResultTitle_OnePrefSaveFailed;
                    this.ResultMessage = CommunicationPreferencesInterrupterPage.W2SavedTextFailedMessage;
                }
                else
                {
                    this.ResultImageResource = "greenCircleCheck.png";
                    // The text opt-in flag picks the wording even when the text section is hidden.
                    this.ResultMessage = this.TextMessagingModel.IsTextMessagingPreferenceOptIn
                        ? TextPreferenceInterrupterPage.TextSuccessMessage
                        : TextPreferenceInterrupterPage.OptOutSuccessMessage;
                    this.ResultTitle = AppResources.CommunicationPreferencesInterrupter_Label_ResultTitle_SaveSuccess;
                }

                this.ShowResults = true;
            }
            else
            {
                // Each invalid model is tracked on its own, then a single generic alert covers
                // both.
                if (!isW2ModelValid)
                {
                    this.AnalyticsService.TrackValidationFailure(this.W2Model);
                }

                if (!isTextMessagingModelValid)
                {
                    this.AnalyticsService.TrackValidationFailure(this.TextMessagingModel);
                }

                await this.DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericValidationError,
                    AppResources.Dialog_Message_GenericValidationError,
                    AppResources.Text_Ok);
            }
        }

        /// <summary>
        /// Returns true only when the derived response code equals "Success"; any other code gives
        /// false.
        /// </summary>
        private async Task<bool> SaveBenefitsCorrespondencePreference(string preference)
        {
            var response = await this.dataService.SetCorrespondencePreference(preference);

            var responseCode = response.ConvertToDerivedResponseCode();

            return responseCode.Equals("Success");
        }

        private async Task<bool> SaveTextMessagePreferences()
        {
            // Skipping the request reports success, so a hidden section can never set the text
            // failure flag.
            if (this.HideTextPreferenceSection)
            {
                return true;
            }

            var response = await this.dataService.SetTextingPreference(
                this.TextMessagingModel.TextMessagingPreferenceCode.Value,
                this.TextMessagingModel.PhoneNumber.Value);

            var responseCode = response.ConvertToDerivedResponseCode();

            return responseCode.Equals("Success");
        }

        private async Task<bool> SaveW2CorrespondencePreference(string preference)
        {
            var response = await this.dataService.SetW2CorrespondencePreference(preference);

            var responseCode = response.ConvertToDerivedResponseCode();

            return responseCode.Equals("Success");
        }

        /// <summary>
        /// Key for a bool navigation parameter; callers pass true under it to hide the text
        /// section.
        /// </summary>
        public static class NavParameters
        {
            public const string HideTextPreferenceSection = "HideTextPreferenceSection";
        }
    }
}
