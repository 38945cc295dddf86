using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Humanizer;
using Plugin.Fingerprint.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Utilities;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Extensions;
using User = Calvovo.Mobile.IServices.Common.Models.User;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    /// <summary>
    /// Page views model for Login Page
    /// </summary>
    internal class LoginPageViewModel : PageViewModelBase
    {
        #region Constants
        /// <summary>
        /// Redirection parameter constants for Login Page.
        /// </summary>
        public static class NavParameters
        {
            public const string AttemptTouchIfAvailable = "AttemptTouchIfAvailable";
            public const string NavigateToRegistration = "NavigateToRegistration";
            public const string SkipLogoutCheck = "SkipLogoutCheck";
        }

        /// <summary>
        /// The current version of the EULA embedded in this version of the app
        /// </summary>
        public const string CurrentEulaVersion = "5.0";
        #endregion

        #region Fields
        /// <summary>
        /// Accessibility hyperlink command
        /// </summary>
        private readonly DelegateCommand accessibilityCommand;

        /// <summary>
        /// Covid-19 hyperlink command.
        /// </summary>
        private readonly DelegateCommand covidCommand;

        /// <summary>
        /// Environment selection command
        /// </summary>
        private readonly DelegateCommand environmentCommand;

        /// <summary>
        /// Login command
        /// </summary>
        private readonly DelegateCommand loginCommand;

        /// <summary>
        /// Local authentication command (forces fingerprint prompt)
        /// </summary>
        private readonly DelegateCommand localAuthenticationCommand;

        /// <summary>
        /// Configuration service for building out urls
        /// </summary>
        private readonly IEnvironmentConfiguration configuration;

        /// <summary>
        /// Data service used for login functionality and such.
        /// </summary>
        private readonly IAppDataService dataService;

        /// <summary>
        /// Device capability service for local authentication
        /// </summary>
        private readonly IDeviceCapabilityService deviceCapabilityService;

        /// <summary>
        /// Mechanism for communication with unknown 
        /// remote endpoints.
        /// </summary>
        private readonly IHttpService httpService;

        /// <summary>
        /// Service responsible for querying for new environment configurations.
        /// </summary>
        private readonly IAppRemoteConfigService remoteConfigService;

        /// <summary>
        /// Service for saving strings to locally.
        /// </summary>
        private readonly ISimpleStorage simpleStorage;

        /// <summary>
        /// Cancel action for the ActionSheets.
        /// </summary>
        private readonly IActionSheetButton cancelAction;

        /// <summary>
        /// Icon (rendered as a circular button) to attempt local authentication
        /// </summary>
        private string localAuthenticationIcon;

        /// <summary>
        /// This property (styled after the static property on the .NET timespan class with similar intent)
        /// is a simple mechanism to track to determine any part of the app's components are currently
        /// awaiting a response from the biometric API. This is used to temporarily delay the app from going
        /// to a locked state so that we get accurate authentication results in such scenarios.
        /// </summary>
        public static bool LocalAuthenticationUnderway { get; private set; }

        /// <summary>
        /// Password associated to username
        /// </summary>
        private string password;

        /// <summary>
        /// Username associated to password
        /// </summary>
        private string username;

        /// <summary>
        /// Boolean value that determines whether local authentication is activated
        /// </summary>
        private bool localAuthenticationEnabled;
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a new instance of <see cref="LoginPageViewModel"/>
        /// </summary>
        /// <param name="dataService">Data service to use for this view model</param>
        /// <param name="dialogService">Dialog service to use for this view model</param>
        /// <param name="navigationService">Navigation service to use for this view model</param>
        public LoginPageViewModel(IAnalyticsService analyticsService, IAppDataService dataService, IPageDialogService dialogService,
            INavigationService navigationService, IEnvironmentConfiguration configuration, ISimpleStorage simpleStorage,
            IHttpService httpService, IDeviceCapabilityService deviceCapabilityService, IDeviceService deviceService,
            IAppRemoteConfigService remoteConfigService) : base(analyticsService, dialogService, navigationService)
        {
            this.configuration = configuration;
            this.dataService = dataService;
            this.httpService = httpService;
            this.remoteConfigService = remoteConfigService;
            this.simpleStorage = simpleStorage;
            this.deviceCapabilityService = deviceCapabilityService;

            // The remote config service can navigate on its own, so it gets this page's navigation
            // service before any command can trigger a config fetch.
            this.remoteConfigService.SetNavigationService(navigationService);

            string covidUrl = "https://www.benefits-provider.example/covid-19/faqs#I-Coverage_FAQs_CFF9B87D295B";
            this.covidCommand = new DelegateCommand(() =>
            {
                deviceService.OpenUri(new Uri(covidUrl));
            });

            // The button is enabled regardless of the inputs; LoginAsync does the empty-field
            // check itself and shows an alert instead.
            this.loginCommand = new DelegateCommand(async () =>
            {
                await LoginAsync();
            });

            // The command stays enabled only while LocalAuthenticationEnabled is true, so
            // biometric sign-in cannot be started once it has been switched off.
            this.localAuthenticationCommand = new DelegateCommand(async () =>
            {
                await AnalyticsService.TryAndTrackAsync(LocalAuthenticationAsync);
            },
            () => LocalAuthenticationEnabled).ObservesProperty(() => LocalAuthenticationEnabled);

            this.environmentCommand = new DelegateCommand(async () =>
            {
                await EnvironmentAsync();
            });

            // The close button has an empty action because dismissing the sheet is all it has to
            // do.
            this.cancelAction = ActionSheetButton.CreateCancelButton(AppResources.Text_Close, () => { });

            // The accessibility URL is read once here, so changing the environment later does not
            // update it until the view model is recreated.
            string accessibilityUrl = this.configuration["UrlPortalAccessibility"];
            this.accessibilityCommand = new DelegateCommand(() =>
            {
                deviceService.OpenUri(new Uri(accessibilityUrl));
            });
        }

        #endregion
        #region Properties
        public DelegateCommand AccessibilityCommand => this.accessibilityCommand;
        public DelegateCommand CovidCommand => this.covidCommand;

        /// <summary>
        /// Exposing bound command <seealso cref="environmentCommand"/>
        /// </summary>
        public DelegateCommand EnvironmentCommand => this.environmentCommand;

        /// <summary>
        /// Exposing bound command <seealso cref="localAuthenticationCommand"/>
        /// </summary>
        public DelegateCommand LocalAuthenticationCommand => this.localAuthenticationCommand;

        /// <summary>
        /// Exposing bound property <c>localAuthenticationIcon</c>
        /// See <seealso cref="localAuthenticationIcon"/>.
        /// </summary>
        public string LocalAuthenticationIcon
        {
            get => this.localAuthenticationIcon;
            set => SetProperty(ref this.localAuthenticationIcon, value);
        }

        /// <summary>
        /// Exposing bound property <c>LocalAuthenticationEnabled</c>
        /// See <seealso cref="localAuthenticationEnabled"/>.
        /// </summary>
        public bool LocalAuthenticationEnabled
        {
            get => this.localAuthenticationEnabled;
            // Every change is also saved as "True" or "False", the format OnNavigatedTo compares
            // against when it reads the setting back.
            set => SetProperty(ref this.localAuthenticationEnabled, value, () => this.simpleStorage.SetValueAsync("EnableFingerprintLogin", value.ToString()));
        }

        /// <summary>
        /// Exposing bound command <seealso cref="loginCommand"/>
        /// </summary>
        public DelegateCommand LoginCommand => this.loginCommand;

        /// <summary>
        /// Exposing bound property <c>Password</c>
        /// See <seealso cref="password"/>.
        /// </summary>
        public string Password
        {
            get => this.password;
            set => SetProperty(ref this.password, value);
        }

        /// <summary>
        /// Exposing bound property <c>Username</c>
        /// See <seealso cref="username"/>.
        /// </summary>
        public string Username
        {
            // Leading and trailing spaces are removed on read, so the validation check and the
            // login call both see the trimmed username while the bound field keeps what was typed.
            get => this.username?.Trim();
            set => SetProperty(ref this.username, value);
        }
        #endregion
        #region Navigation
        /// <summary>
        /// Event handler for navigating away from page
        /// </summary>
        /// <param name="parameters">Parameters for query string</param>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            // Credentials are cleared whenever the page is left, so a password never stays on
            // screen behind the next page.
            Username = string.Empty;
            Password = string.Empty;
        }

        /// <summary>
        /// Event handler for navigating to page
        /// </summary>
        /// <param name="parameters">Parameters for query string</param>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Returning to login always drops any claim context left from a previous session.
            ClaimContext = null;

            // A back navigation that carries NavigateToRegistration is sent straight on to
            // registration and skips the logout and biometric steps below.
            if (parameters.IsBackNavigation() && parameters.TryGet<bool>(NavParameters.NavigateToRegistration, out var navigateToRegistration) && navigateToRegistration)
            {
                await NavigateSafeAsync("RegisterPage", null, true);
                return;
            }

            // Check if user is already logged in. If so, log them out.
            // Need to check for skipLogoutCheck in the parameters, because
            // LoginAsync can call this method again and an infinite loop will occur.
            bool skipLogoutCheck = false;

            // Determine whether local authentication is activated
            this.LocalAuthenticationEnabled = this.simpleStorage.GetValue("EnableFingerprintLogin") == true.ToString();
            // The icon is only chosen when biometric sign-in is enabled, so
            // LocalAuthenticationIcon keeps its previous value otherwise.
            this.AnalyticsService.SetUserProperty("touch_enabled", this.LocalAuthenticationEnabled.ToString());

            if (this.LocalAuthenticationEnabled)
            {
                if (await this.deviceCapabilityService.CanDoFaceAuthentication())
                {
                    this.LocalAuthenticationIcon = "faceLoginFace.png";
                }
                else
                {
                    this.LocalAuthenticationIcon = "touchLoginFingerprint.png";
                }
            }

            if (parameters.TryGet<string>("SkipLogoutCheck", out var skipLogoutCheckRaw))
            {
                // The value must equal "True" exactly (bool.ToString output), so "true" in lower
                // case does not skip the logout.
                skipLogoutCheck = skipLogoutCheckRaw.Equals(true.ToString());
            }

            // Arriving at the login page signs out any live session unless SkipLogoutCheck is set,
            // which stops a loop when LoginAsync comes back to this page.
            if (!skipLogoutCheck && await this.dataService.IsLoggedIn())
            {
                // No need to check the result of this operation.
                await this.dataService.LogoutAsync();
            }

            // The flag is compared with lower-case "true", unlike SkipLogoutCheck above; anything
            // else leaves the prompt to the user.
            if (parameters.TryGet<string>("AttemptTouchIfAvailable", out var shouldAttemptFingerprintLogin) && shouldAttemptFingerprintLogin == "true")
            {
                await HandleLocalAuthentication();
            }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // A new navigation before the welcome tutorial has finished always goes to WelcomePage
            // first.
            if (parameters.IsNewNavigation() && this.simpleStorage.GetValue("FinishedFirstWelcomeTutorial") == null)
            {
                // this event fires BEFORE the app wakes from a sleeping state, so we need to delay the navigation a tick to allow the app to wake
                await Task.Delay(500);
                await NavigateSafeAsync("WelcomePage", null, true);
                return;
            }

            if (parameters.TryGet<string>(NavParameters.AttemptTouchIfAvailable, out var shouldAttemptFingerprintLogin) && shouldAttemptFingerprintLogin == "true")
            {
                // The busy state set here, before the page shows, is cleared by
                // HandleLocalAuthentication once the prompt finishes.
                this.IsBusy = true;
            }
        }

        private async Task HandleLocalAuthentication()
        {
            if (this.LocalAuthenticationEnabled)
            {
                // This method performs its own try/catch handling.
                await LocalAuthenticationAsync();
            }

            // IsBusy is reset even when biometrics are disabled, because OnNavigatingTo may have
            // set it while expecting a prompt.
            this.IsBusy = false;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Determines login should be triggerable state.
        /// </summary>
        /// <returns>
        /// <c>True</c> - Satisfies requirements to be triggerable. <c>False</c> - Otherwise.
        /// </returns>
        private bool CanExecuteLoginCommand()
        {
            return !string.IsNullOrWhiteSpace(this.Username) && !string.IsNullOrWhiteSpace(this.Password);
        }

        private async Task EnvironmentAsync()
        {
            string version = this.simpleStorage.GetValue("Environment");
            // The sheet title shows the stored environment name, which is null and so left blank
            // until one has been picked.
            await DialogService.DisplayActionSheetAsync(AppResources.Login_Label_Environment + version, GetEnvironmentActionSheetValues());
        }

        private IActionSheetButton[] GetEnvironmentActionSheetValues()
        {
            var sheetButtons = new List<IActionSheetButton>();
            var environments = Enum.GetValues(typeof(Calvovo.Mobile.IServices.Common.Models.Environments)).Cast<Calvovo.Mobile.IServices.Common.Models.Environments>().ToArray();

            for (int index = 0; index < environments.Length; index++)
            {
                var environment = environments[index];

                sheetButtons.Add(ActionSheetButton.CreateButton(environment.ToString().ToUpperInvariant(), async () =>
                {
                    // These steps run in order: switch the configuration, point HTTP at its base
                    // URL, store the choice, then clear the cached remote config so the fetch
                    // below loads it fresh for the new environment.
                    this.configuration.Environment = environment;
                    if (this.httpService.BaseAddress.ToString() != this.configuration["UrlBase"])
                    {
                        this.httpService.BaseAddress = new Uri(this.configuration["UrlBase"]);
                    }
                    await this.simpleStorage.SetValueAsync("Environment", environment.ToString());
                    AnalyticsService.SetUserProperty("environment", environment.ToString());
                    await this.simpleStorage.SetValueAsync("RemoteConfig", null);
                    await this.remoteConfigService.GetRemoteConfigAsync();
                }));
            }

            // Cancel always comes last, after one button for each Environments value.
            sheetButtons.Add(this.cancelAction);

            return sheetButtons.ToArray();
        }

        /// <summary>
        /// Performs login operations.
        /// </summary>
        /// <param name="attemptFromStoredCreds">Optional parameter. <c>True</c> to attempt login from previously stored credentials otherwise <c>False</c> to perform login from user supplied username/password</param>
        private async Task LoginAsync(bool attemptFromStoredCreds = false)
        {
            // Stored-credential logins skip the field check, because biometric sign-in starts with
            // both fields empty.
            if (!CanExecuteLoginCommand() && !attemptFromStoredCreds)
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Login_Message_CredentialsRequired, AppResources.Text_Ok);

                return;
            }

            IsBusy = true;
            // A successful sign-in still has to pass the eligibility and user lookups; if either
            // fails the user is logged out again so no half session remains.
            string responseCode = (await dataService.LoginAsync(Username, Password, true, attemptFromStoredCreds)).ConvertToDerivedResponseCode();
            if (responseCode.Equals("Success"))
            {
                var userEligibilityResult = await dataService.GetUserEligibility();

                // Eligibility data that is missing counts as a failure, the same as an error code.
                if (userEligibilityResult.ConvertToDerivedResponseCode().Equals("Success") && userEligibilityResult.Content != null) 
                { 
                    if (!userEligibilityResult.Content.IsAuthorized)
                    {
                        await dataService.LogoutAsync();
                        IsBusy = false;
                        await DialogService.DisplayAlertAsync(string.Empty, AppResources.Dialog_Message_NotEligible, AppResources.Text_Ok);
                    }
                    else
                    {
                        var userResult = await dataService.GetUserAsync();
                        if (userResult.ConvertToDerivedResponseCode().Equals("Success") && userResult.Content is not null)
                        {
                            IsBusy = false;

                            User user = userResult.Content;

                            this.AnalyticsService.SetUserId(user.UserId);
                            this.AnalyticsService.TrackEvent("login");

                            var destination = new SignInNavigationHelper
                            {
                                MustActivateAccount = user.MustActivateAccount,
                                MustAcceptTermsOfUse = user.MustAcceptEula(CurrentEulaVersion),
                                MustChangePassword = user.MustChangePassword,
                                SecurityQuestion = user.SecurityQuestion
                            }.NextNavigationInfo("LoginPage");

                            // The helper returns the target page and its parameters as Item1 and
                            // Item2.
                            await this.NavigateSafeAsync(destination.Item1, destination.Item2, false);
                        }
                        else
                        {
                            await dataService.LogoutAsync();
                            IsBusy = false;
                            await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                        }
                    }
                }
                else
                {
                    await dataService.LogoutAsync();
                    IsBusy = false;
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                }
            }
            else
            {
                IsBusy = false;

                // "52e", "533" and "HostPublicKeyValidationError" are the codes given special
                // handling; any other failure shows the generic error.
                if (responseCode.Equals("52e"))
                {
                    string message = AppResources.Dialog_Message_AuthError;
                    // After a biometric attempt the message names face or fingerprint, based on
                    // what the device supports.
                    if (attemptFromStoredCreds)
                    {
                        if (await this.deviceCapabilityService.CanDoFaceAuthentication())
                        {
                            message = AppResources.Dialog_Message_AuthErrorFace;
                        }
                        else
                        {
                            message = AppResources.Dialog_Message_AuthErrorTouch;
                        }
                    }

                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_AuthError, message, AppResources.Text_Ok);
                }
                else if (responseCode.Equals("533"))
                {
                    await NavigateSafeAsync("ForgotPasswordPage");
                }
                else if (responseCode.Equals("HostPublicKeyValidationError"))
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_InsecureConnection, AppResources.Dialog_Message_InsecureConnection, AppResources.Text_Ok);
                }
                else
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                }
            }
        }

        private async Task LocalAuthenticationAsync()
        {
            // This flag stays set while the biometric prompt is open so the app does not lock
            // meanwhile; it is cleared at the end on every path.
            LocalAuthenticationUnderway = true;

            FingerprintAuthenticationResult result = null;
            string fingerprintAuthError = string.Empty;

            try
            {
                // Fingerprint is tried before face; if neither is available result stays null and
                // the failure alert appears.
                if (await this.deviceCapabilityService.CanDoTouchAuthentication())
                {
                    result = await this.deviceCapabilityService.AttemptTouchAuthentication(AppResources.Login_Title_TouchAttempt);
                    fingerprintAuthError = AppResources.Login_Message_TouchAttempt_Failed;
                }
                else if (await this.deviceCapabilityService.CanDoFaceAuthentication())
                {
                    result = await this.deviceCapabilityService.AttemptFaceAuthentication(AppResources.Login_Title_FaceAttempt);
                    fingerprintAuthError = AppResources.Login_Message_FaceAttempt_Failed;
                }
            }
            catch (Exception e)
            {
                AnalyticsService.TrackException(e);
                // Any exception shows the fingerprint failure text, even when the face prompt was
                // the one that failed.
                fingerprintAuthError = AppResources.Login_Message_TouchAttempt_Failed;
            }

            if (result != null && result.Authenticated)
            {
                await LoginAsync(attemptFromStoredCreds: true);
            }
            else if (result == null || (result.Status != FingerprintAuthenticationResultStatus.Canceled && !(result.ErrorMessage?.ToLower().Contains("cancel") ?? false)))
            {
                // The short delay lets the system biometric prompt close before the alert opens.
                await Task.Delay(500);
                await DialogService.DisplayAlertAsync(AppResources.Login_Title_TouchAttempt_Failed, fingerprintAuthError, AppResources.Text_Ok);
            }

            LocalAuthenticationUnderway = false;
        }

        #endregion

    }
}
