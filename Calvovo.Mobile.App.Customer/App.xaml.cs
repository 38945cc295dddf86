/*
 * Wires up and drives the app's lifetime on Prism with a Unity container, plus platform plugins
 * for connectivity, media and version tracking. RegisterTypes builds the shared services,
 * including a certificate-pinned HTTP handler for the web API, and maps every navigation key to
 * its page and view model. OnInitialized then opens the login screen and subscribes to
 * connectivity changes. The constructor body captures a navigation service for the root page,
 * which the remote-config service and the offline screen both use. OnSleep records when the app
 * went to the background, and OnStart and OnResume call CheckState, which uses that time to decide
 * whether to force a logout.
 */
using System;
using System.Net.Http;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Services;
using Calvovo.Mobile.App.Customer.Utilities;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Services;
using Calvovo.Mobile.IServices.Common.Utilities;
using Xamarin.Forms;
using Prism;
using Prism.Unity;
using Microsoft.Practices.Unity;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using ModernHttpClient;
using Prism.Navigation;
using Calvovo.Mobile.App.Customer.ViewModels;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Resources;
using Plugin.VersionTracking;
using Plugin.Media;
using Plugin.VersionTracking.Abstractions;
using Plugin.Media.Abstractions;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace Calvovo.Mobile.App.Customer
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Resolved once in the constructor and reused on every start and resume, so CheckAsync
        /// always runs against the same singleton instance.
        /// </summary>
        private readonly IAppRemoteConfigService appRemoteConfigService;
        /// <summary>
        /// Navigation service bound to the root page of the main NavigationPage; the offline page
        /// is pushed and popped modally through it, not through the app-level NavigationService.
        /// </summary>
        private INavigationService rootNavService;
        /// <summary>
        /// Time the app last went to sleep, or DateTime.MinValue when it has not slept since the
        /// last CheckState; the MinValue sentinel turns the idle-timeout test off.
        /// </summary>
        private DateTime sleepDateTime = DateTime.MinValue;

        /// <summary>
        /// Parameterless constructor that passes a null platform initializer to the Prism base, so
        /// no platform-specific registrations are added.
        /// </summary>
        public App () : base(null) { }

        /// <summary>
        /// Prism's base constructor runs RegisterTypes and OnInitialized before this body runs, so
        /// the container is filled and MainPage has been set by the first navigation by the time
        /// this code reads them.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer)
        {

            sleepDateTime = DateTime.MinValue;

            // The `as` cast yields null if MainPage is not a NavigationPage, and the next line
            // would then throw; CustomNavigationPage, the first segment of the startup URI, is
            // expected to provide it.
            NavigationPage navigationPage = MainPage as NavigationPage;
            rootNavService = CreateNavigationService(navigationPage.RootPage);

            // The override supplies rootNavService as the constructor argument named
            // "navigationService" for this resolution, because a root-page navigation service
            // cannot be registered in the container like the other dependencies.
            appRemoteConfigService = Container.Resolve<IAppRemoteConfigService>
            (
                new ParameterOverrides
                {
                    {"navigationService", rootNavService}
                }
            );
        }

        /// <summary>
        /// InitializeComponent must run first so the XAML resources exist before any page is
        /// created by navigation.
        /// </summary>
        protected override void OnInitialized()
        {
            InitializeComponent();

            // Relative URI that stacks LoginPage inside CustomNavigationPage; the query value
            // AttemptTouchIfAvailable=true is passed to the login page as a navigation parameter.
            NavigationService.NavigateAsync($"{"CustomNavigationPage"}/{"LoginPage"}?AttemptTouchIfAvailable=true");

            // From here on the handler reacts to every connectivity change for the life of the
            // app; the state at launch is handled separately by CheckConnection in OnStart.
            CrossConnectivity.Current.ConnectivityChanged += HandleConnectivityChanged;
        }
        
        /// <summary>
        /// With no argument, CheckState resolves the data service itself, so resume and start share
        /// one logout rule.
        /// </summary>
        protected override async void OnResume()
        {
            await CheckState();
            await appRemoteConfigService.CheckAsync();
            base.OnResume();
        }
        
        /// <summary>
        /// The connection check comes first, so a device that starts offline shows the offline page
        /// before any session or remote-config work.
        /// </summary>
        protected override async void OnStart()
        {
            CheckConnection();

            // The data service is a container singleton, so passing it in gives CheckState the
            // same instance it would resolve on its own.
            var dataService = Container.Resolve<IAppDataService>();
            await CheckState(dataService);

            await appRemoteConfigService.CheckAsync();

            base.OnStart();
        }

        /// <summary>
        /// Only the time is recorded here; whether too much time has passed is decided later, in
        /// CheckState on resume.
        /// </summary>
        protected override void OnSleep()
        {

            sleepDateTime = DateTime.Now;

            base.OnSleep();
        }

        /// <summary>
        /// Services that need hand-built arguments are created and registered as instances first,
        /// then singletons with custom constructors, then one navigation key per page; the key
        /// strings must match the URIs passed to NavigateAsync exactly.
        /// </summary>
        protected override void RegisterTypes()
        {
            IAnalyticsService analyticsService = new Services.AppCenterAnalyticsService();
            IAppDeviceService appDeviceService = new Services.AppDeviceService();
            ISimpleStorage appSimpleStorage = new Services.AppSimpleStorageService();

            // The string comparison is case-sensitive; any other platform string, iOS included,
            // gives false.
            bool isAndroid = appDeviceService.DeviceRuntimePlatform.Equals("Android");
            IEnvironmentConfiguration environmentConfiguration = InitEnvironmentConfigurationService(appSimpleStorage, isAndroid);
            // Throws if the configuration has no valid absolute URI under "UrlBase", so a bad
            // configuration stops startup here.
            Uri urlBase = new Uri(environmentConfiguration["UrlBase"]);
            
            bool shouldUnlink = false;
            // ModernHttpClient native handler that accepts a TLS connection to each listed host
            // only when the server's public key matches one of that host's SHA-256 pins; requests
            // also skip the cache and time out after 30 seconds.
            HttpMessageHandler postingHandler = new NativeMessageHandler(shouldUnlink, new TLSConfig()
            {
                Pins = new List<Pin>()
                {
                    new Pin()
                    {
                        Hostname = "acpt-connect.insurer.example",
                        PublicKeys = new string[] {
                            "sha256/l0Cuhtc82bVbgoleECWeK+MokygbJIVEujxluu1LmCI="
                        }
                    },
                    new Pin()
                    {
                        Hostname = "connect.insurer.example",
                        PublicKeys = new string[] {
                            "sha256/sK1M7k+MUTLMp+QEz3fKwImj4zdLWU1GutNMUcGIlZQ=",
                            "sha256/XGZJT77C/mIQRcu97c0R7P1RpxQd4M7Y0LDKrb9tzkE="
                        }
                    },
                    new Pin()
                    {
                        Hostname = "insurer-portal.example",
                        PublicKeys = new string[] {
                            "sha256/CeueSgN16aulNkZ4nNt3wIIg5dhafnBk8aK5V+By1kY=",
                            "sha256/YZPgTZ+woNCCCIW3LH2CxQeLzB/1m42QcCTBSdgayjs=",
                            "sha256/iie1VXtL7HzAMF+/PVPR9xzT80kQxdZeJ+zduCB3uj0="
                        }
                    }
                }
            })
            { DisableCaching = true, Timeout = new TimeSpan(0, 0, 30) };

            // Wraps the handler so Unity passes this exact instance to the HttpService
            // constructor, not a new one built by the container.
            var injectionPosting = new InjectionParameter<HttpMessageHandler>(postingHandler);


            // register singleton composables that require special construction and are used throughout the application
            Container.RegisterInstance(typeof(IAppDeviceService), appDeviceService);
            Container.RegisterInstance(typeof(ISimpleStorage), appSimpleStorage);
            Container.RegisterInstance(typeof(IEnvironmentConfiguration), environmentConfiguration);
            // The plugin singletons are registered as instances so view models can take them as
            // constructor dependencies instead of reading the static Current properties.
            Container.RegisterInstance(typeof(IVersionTracking), CrossVersionTracking.Current);
            Container.RegisterInstance(typeof(IMedia), CrossMedia.Current);
            Container.RegisterInstance(typeof(IAnalyticsService), analyticsService);

            // singleton services

            Container.RegisterType<IHttpService, HttpService>
            (
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(urlBase, injectionPosting, typeof(IAnalyticsService))
            );

            // ContainerControlledLifetimeManager makes one instance per container, so logins and
            // cached data held in the data service are shared by every page.
            Container.RegisterType<IAppDataService, AppDataService>(new ContainerControlledLifetimeManager());

            // Also a singleton, which is why the instance the constructor resolved with a
            // parameter override is the one later resolutions return.
            Container.RegisterType<IAppRemoteConfigService, AppRemoteConfigService>(new ContainerControlledLifetimeManager());
            
            // page registrations

            Container.RegisterTypeForNavigation<AbsenceHistoryDetailPage, AbsenceHistoryDetailPageViewModel>("AbsenceHistoryDetailPage");

            Container.RegisterTypeForNavigation<AbsenceHistoryFilterPage, AbsenceHistoryFilterPageViewModel>("AbsenceHistoryFilterPage");

            Container.RegisterTypeForNavigation<AbsenceHistoryListPage, AbsenceHistoryListPageViewModel>("AbsenceHistoryListPage");

            Container.RegisterTypeForNavigation<AbsencesPage, AbsencesPageViewModel>("AbsencesPage");

            Container.RegisterTypeForNavigation<ActivationPage, ActivationPageViewModel>("ActivationPage");

            Container.RegisterTypeForNavigation<AddAbsencePage, AddAbsencePageViewModel>("AddAbsencePage");

            Container.RegisterTypeForNavigation<ADARequestPage, ADARequestPageViewModel>("ADARequestPage");

            Container.RegisterTypeForNavigation<AttachmentsPage, AttachmentsPageViewModel>("AttachmentsPage");

            // The key is the singular "AuthorizationFormPage", though the page type is
            // AuthorizationFormsPage; navigation must use the key.
            Container.RegisterTypeForNavigation<AuthorizationFormsPage, AuthorizationFormPageViewModel>("AuthorizationFormPage");

            Container.RegisterTypeForNavigation<AvailableLeaveTimePage, AvailableLeaveTimePageViewModel>("AvailableLeaveTimePage");

            Container.RegisterTypeForNavigation<BenefitDetailPage, BenefitDetailPageViewModel>("BenefitDetailPage");

            Container.RegisterTypeForNavigation<BenefitsPage, BenefitsPageViewModel>("BenefitsPage");

            Container.RegisterTypeForNavigation<ChangePasswordPage, ChangePasswordPageViewModel>("ChangePasswordPage");

            Container.RegisterTypeForNavigation<ChangeSecurityQuestionPage, ChangeSecurityQuestionPageViewModel>("ChangeSecurityQuestionPage");

            Container.RegisterTypeForNavigation<ChangeUserNamePage, ChangeUserNamePageViewModel>("ChangeUserNamePage");

            // The key "NoConnectionPage" maps to CheckConnectionPage, whose static IsPageVisible
            // flag HandleConnectivityChanged reads.
            Container.RegisterTypeForNavigation<CheckConnectionPage>("NoConnectionPage");

            Container.RegisterTypeForNavigation<ClaimContextPage, ClaimContextPageViewModel>("ClaimContextPage");

            Container.RegisterTypeForNavigation<ClaimFormCompletionPage, ClaimFormCompletionPageViewModel>("ClaimFormCompletionPage");

            Container.RegisterTypeForNavigation<CommunicationPreferencesPage, CommunicationPreferencesPageViewModel>("CommunicationPreferencesPage");

            Container.RegisterTypeForNavigation<CommunicationPreferencesDeliveryPage, CommunicationPreferencesDeliveryPageViewModel>("CommunicationPreferencesDeliveryPage");

            Container.RegisterTypeForNavigation<CommunicationPreferencesInterrupterPage, CommunicationPreferencesInterrupterPageViewModel>("CommunicationPreferencesInterrupterPage");

            Container.RegisterTypeForNavigation<ContactPage, ContactPageViewModel>("ContactPage");

            Container.RegisterTypeForNavigation<ContactInformationPage, ContactInformationPageViewModel>("ContactInformationPage");

            // Registered without a view model type, like the wrapper pages below; it is the first
            // segment of the startup and logout URIs.
            Container.RegisterTypeForNavigation<CustomNavigationPage>("CustomNavigationPage");

            Container.RegisterTypeForNavigation<DeliveryDatePage, DeliveryDatePageViewModel>("DeliveryDatePage");

            Container.RegisterTypeForNavigation<DirectDepositInterrupterPage, DirectDepositInterrupterPageViewModel>("DirectDepositInterrupterPage");

            Container.RegisterTypeForNavigation<DirectDepositPage, DirectDepositPageViewModel>("DirectDepositPage");

            Container.RegisterTypeForNavigation<ForceUpdatePage, ForceUpdatePageViewModel>("ForceUpdatePage");

            Container.RegisterTypeForNavigation<ForgotPasswordPage, ForgotPasswordPageViewModel>("ForgotPasswordPage");

            Container.RegisterTypeForNavigation<FormsPage, FormsPageViewModel>("FormsPage");

            Container.RegisterTypeForNavigation<HomePage, HomePageViewModel>("HomePage");

            Container.RegisterTypeForNavigation<LastWorkDatePage, LastWorkDatePageViewModel>("LastWorkDatePage");

            Container.RegisterTypeForNavigation<LettersAndDocumentsPage, LettersAndDocumentsPageViewModel>("LettersAndDocumentsPage");

            Container.RegisterTypeForNavigation<LocalAuthenticationPage, LocalAuthenticationPageViewModel>("LocalAuthenticationPage");

            Container.RegisterTypeForNavigation<LoginPage, LoginPageViewModel>("LoginPage");

            Container.RegisterTypeForNavigation<MessageHistoryPage, MessageHistoryPageViewModel>("MessageHistoryPage");

            Container.RegisterTypeForNavigation<MyPaymentsPage, MyPaymentsPageViewModel>("MyPaymentsPage");

            Container.RegisterTypeForNavigation<NameYourBenefitPage, NameYourBenefitPageViewModel>("NameYourBenefitPage");

            Container.RegisterTypeForNavigation<NewClaimPage, NewClaimPageViewModel>("NewClaimPage");

            Container.RegisterTypeForNavigation<NewEBSPage, NewEBSPageViewModel>("NewEBSPage");

            Container.RegisterTypeForNavigation<OutagePage, OutagePageViewModel>("OutagePage");

            Container.RegisterTypeForNavigation<OutstandingItemsPage, OutstandingItemsPageViewModel>("OutstandingItemsPage");

            Container.RegisterTypeForNavigation<PrimaryNavigationPage, PrimaryNavigationPageViewModel>("PrimaryNavigationPage");

            Container.RegisterTypeForNavigation<PrivacyNoticePage, PrivacyNoticePageViewModel>("PrivacyNoticePage");

            Container.RegisterTypeForNavigation<ProfilePage, ProfilePageViewModel>("ProfilePage");

            Container.RegisterTypeForNavigation<QuickLinksPage, QuickLinksPageViewModel>("QuickLinksPage");

            Container.RegisterTypeForNavigation<RecentActivityPage, RecentActivityPageViewModel>("RecentActivityPage");

            Container.RegisterTypeForNavigation<RegisterPage, RegisterPageViewModel>("RegisterPage");

            Container.RegisterTypeForNavigation<ReturnToWorkPage, ReturnToWorkPageViewModel>("ReturnToWorkPage");

            Container.RegisterTypeForNavigation<ReviewPhotosPage, ReviewPhotosPageViewModel>("ReviewPhotosPage");

            Container.RegisterTypeForNavigation<SearchPage, SearchPageViewModel>("SearchPage");

            Container.RegisterTypeForNavigation<SendAMessagePage, SendAMessagePageViewModel>("SendAMessagePage");

            Container.RegisterTypeForNavigation<SendCalvovoInformationPage, SendCalvovoInformationPageViewModel>("SendCalvovoInformationPage");

            Container.RegisterTypeForNavigation<SetSecurityQuestionAndAnswerPage, SetSecurityQuestionAndAnswerViewModel>("SetSecurityQuestionAndAnswerPage");

            Container.RegisterTypeForNavigation<SetNewPasswordPage, SetNewPasswordPageViewModel>("SetNewPasswordPage");

            Container.RegisterTypeForNavigation<TermsOfUsePage, TermsOfUsePageViewModel>("TermsOfUsePage");

            Container.RegisterTypeForNavigation<TextPreferenceInterrupterPage, TextPreferenceInterrupterPageViewModel>("TextPreferenceInterrupterPage");

            Container.RegisterTypeForNavigation<TodoItemsPage, TodoItemsPageViewModel>("TodoItemsPage");

            Container.RegisterTypeForNavigation<UploadDocumentPage, UploadDocumentPageViewModel>("UploadDocumentPage");

            Container.RegisterTypeForNavigation<UploadSplashPage, UploadSplashPageViewModel>("UploadSplashPage");

            Container.RegisterTypeForNavigation<VerifySecurityAnswerPage, VerifySecurityAnswerPageViewModel>("VerifySecurityAnswerPage");

            Container.RegisterTypeForNavigation<ViewPaymentsPage, ViewPaymentsPageViewModel>("ViewPaymentsPage");

            Container.RegisterTypeForNavigation<ViewDocumentPage, ViewDocumentPageViewModel>("ViewDocumentPage");

            Container.RegisterTypeForNavigation<WelcomePage, WelcomePageViewModel>("WelcomePage");

            Container.RegisterTypeForNavigation<HomePageWrapper>("HomePageWrapper");

            Container.RegisterTypeForNavigation<BenefitsPageWrapper>("BenefitsPageWrapper");
            
            Container.RegisterTypeForNavigation<AbsencesPageWrapper>("AbsencesPageWrapper");
            
            Container.RegisterTypeForNavigation<ContactPageWrapper>("ContactPageWrapper");

            Container.RegisterTypeForNavigation<ProfilePageWrapper>("ProfilePageWrapper");
        }
        
        /// <summary>
        /// Logs the user out if the app slept longer than the configured login lifetime, or if
        /// fingerprint login was turned on but the device can no longer do touch or face
        /// authentication; both rules feed one logout.
        /// </summary>
        private async Task CheckState(IDataService dataServiceParm = null)
        {
            IEnvironmentConfiguration environmentConfiguration = Container.Resolve<IEnvironmentConfiguration>();
            // Takes the passed service when given, else resolves the singleton; both give the same
            // instance.
            IDataService dataService = dataServiceParm ?? Container.Resolve<IAppDataService>();
            ISimpleStorage simpleStorage = Container.Resolve<ISimpleStorage>();
            IDeviceCapabilityService deviceCapabilityService = Container.Resolve<IDeviceCapabilityService>();

            // int.Parse throws if the configured value is missing or not an integer, which would
            // fault the start or resume handler.
            var loginExpireSeconds = int.Parse(environmentConfiguration[ConfigurationKeys.LoginExpireSeconds]);

            bool isLoggedIn = await dataService.IsLoggedIn();

            // The setting is stored as bool.ToString text, so only the exact string "True" counts
            // as enabled; a missing value compares unequal and counts as disabled.
            string touchEnabled = simpleStorage.GetValue("EnableFingerprintLogin");
            bool storedTouchEnabled = (touchEnabled == true.ToString());

            bool deviceTouchEnabled = await deviceCapabilityService.CanDoTouchAuthentication();

            bool deviceFaceEnabled = await deviceCapabilityService.CanDoFaceAuthentication(); 

            bool shouldLogout = false;
            // Example: with LoginExpireSeconds 300, sleep at 10:00:00 and resume at 10:06:00 give
            // 10:05:00 < 10:06:00, so logout; resuming at 10:04:00 keeps the session. The check is
            // skipped while a local authentication prompt is underway, because that prompt can
            // itself put the app to sleep.
            if ((isLoggedIn) && (sleepDateTime > DateTime.MinValue) && (sleepDateTime.AddSeconds(loginExpireSeconds) < DateTime.Now) && (!LoginPageViewModel.LocalAuthenticationUnderway))
            {
                shouldLogout = true;
            }

            // Both stored flags are cleared so the login page neither tries fingerprint login nor
            // treats the user as already asked.
            if ((storedTouchEnabled) && (!deviceTouchEnabled) && (!deviceFaceEnabled))
            {
                shouldLogout = true;

                await simpleStorage.RemoveValueAsync("EnableFingerprintLogin");
                await simpleStorage.RemoveValueAsync("AskedToEnableTouchLogin");
            }

            if (shouldLogout)
            {
                // Called with the same data service that reported the login state, so the logout
                // acts on that session.
                Logout(dataService);
            }

            // Cleared on every path so one sleep period can cause at most one timeout logout and a
            // later cold start does not reuse the old time.
            sleepDateTime = DateTime.MinValue;
        }

        /// <summary>
        /// Neither task is awaited, so navigation to the login page and server logout start
        /// together and this method returns at once.
        /// </summary>
        private void Logout(IDataService dataService)
        {
            // The leading slash makes this an absolute Prism navigation that replaces the whole
            // page stack, unlike the relative URI in OnInitialized, so back navigation cannot
            // return to signed-in pages.
            NavigationService.NavigateAsync($"/{"CustomNavigationPage"}/{"LoginPage"}?AttemptTouchIfAvailable=true");
            dataService.LogoutAsync();
        }

        /// <summary>
        /// Builds a synthetic change event from the current state so launch-time connectivity takes
        /// the same path as later changes; the null sender is never read.
        /// </summary>
        private void CheckConnection()
        {
            ConnectivityChangedEventArgs initialCheck = new ConnectivityChangedEventArgs()
            {
                IsConnected = CrossConnectivity.Current.IsConnected
            };

            HandleConnectivityChanged(null, initialCheck);
        }

        /// <summary>
        /// The static visibility flag keeps the offline page from being pushed twice or popped when
        /// it is not showing; when the connection state matches what is on screen, neither branch
        /// runs.
        /// </summary>
        private async void HandleConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.IsConnected && CheckConnectionPage.IsPageVisible)
            {
                // Pops the modal offline page that the else branch pushed, returning to whatever
                // page was underneath.
                await rootNavService.GoBackAsync(null, useModalNavigation: true, animated: true);
            }
            else if (!e.IsConnected && !CheckConnectionPage.IsPageVisible)
            {
                // Pushed modally on the root navigation service so it covers the current page
                // until connectivity returns.
                await rootNavService.NavigateAsync("NoConnectionPage", null, useModalNavigation: true, animated: true);
            }
        }

        /// <summary>
        /// Builds the configuration for the Development environment from ConfigurationBuilder's
        /// platform-specific values; the storage argument is not read here.
        /// </summary>
        private IEnvironmentConfiguration InitEnvironmentConfigurationService(ISimpleStorage simpleStorage, bool isAndroid)
        {
            return new EnvironmentConfiguration(Environments.Development, ConfigurationBuilder.Build(isAndroid));
        }

        /// <summary>
        /// Keys for values read from IEnvironmentConfiguration; a key must exist in the built
        /// configuration for the indexer lookup to give a usable value.
        /// </summary>
        public static class ConfigurationKeys
        {
            public const string UrlPortalEBSChoice = "UrlPortalEBSChoice";
            public const string UrlPortalFileAClaim = "UrlPortalFileAClaim";
            public const string UrlPortalTokenLogin = "UrlPortalTokenLogin";
            public const string UrlPortalEBStart = "UrlPortalEBStart";
            public const string UrlPortalAccessibility = "UrlPortalAccessibility";
            public const string UrlPortalSavedForLater = "UrlPortalSavedForLater";
            public const string UrlPortalEBSSavedForLater = "UrlPortalEBSSavedForLater";
            public const string UrlPortalHome = "UrlPortalHome";
            /// <summary>
            /// Read by CheckState as a whole number of seconds of allowed background time before a
            /// resumed session is logged out.
            /// </summary>
            public const string LoginExpireSeconds = "LoginExpireSeconds";
            public const string ContactEmail = "ContactEmail";
            public const string IvrTelephone = "IvrTelephone";
            public const string ContactTelephone = "ContactTelephone";
            public const string NavigationDelay = "NavigationDelay";
            public const string CacheExpireSeconds = "CacheExpireSeconds";
            public const string BenefitDetailLoadingMinSeconds = "BenefitDetailLoadingMinSeconds";
        }
    }
}
