/*
 * Runs the main signed-in screen. On forward arrival it may offer biometric sign-in setup, looks
 * for an interrupter page to show modally, and asks for confirmation before logging out. The
 * constructor subscribes to CheckForInterruptersEvent so that any publisher can trigger the same
 * interrupter check, and Destroy drops that subscription through its saved token. Within one
 * arrival, the biometric prompt and the interrupter check exclude each other: when the local
 * authentication page is opened, the check is skipped here and that page gets the
 * CheckForInterruptersOnExit flag instead.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;

using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views.Models;

using Calvovo.Mobile.IServices.Common.Abstractions;
using static Calvovo.Mobile.IServices.Common.Extensions.HttpResponseExtensions;

using Resources = Calvovo.Mobile.App.Customer.Views.AppResources;



namespace Calvovo.Mobile.App.Customer.ViewModels
{
    // The set of text properties and action commands necessary to render the
    // PrimaryNavigationPage view.
    internal class PrimaryNavigationPageViewModel : PageViewModelBase, IDestructible
    {
        // Fields
        private readonly IEnvironmentConfiguration configuration;
        private readonly IAppDataService dataService;
        private readonly IDeviceCapabilityService deviceCapabilityService;
        private readonly IEventAggregator eventAggregator;
        private readonly IAppRemoteConfigService remoteConfig;
        private readonly ISimpleStorage simpleStorage;

        private readonly DelegateCommand logoutCommand;

        /// <summary>
        /// Token returned by the event subscription; Destroy hands it back to unsubscribe, so it
        /// has to be kept for the view model's lifetime.
        /// </summary>
        private readonly SubscriptionToken checkForInterrupters;

        /// <summary>
        /// Built from the data and remote config services; it picks which interrupter page, if any,
        /// to show and the parameters to pass to it.
        /// </summary>
        private readonly PreferencesInterrupterHelper interrupterHelper;

        // Ctors
        public PrimaryNavigationPageViewModel(
            IAnalyticsService analyticsService,
            IAppDataService dataService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IEnvironmentConfiguration configuration,
            IDeviceCapabilityService deviceCapabilityService,
            ISimpleStorage simpleStorage,
            IAppRemoteConfigService remoteConfig,
            IEventAggregator eventAggregator)
            : base(analyticsService, dialogService, navigationService)
        {
            this.configuration = configuration;
            this.dataService = dataService;
            this.deviceCapabilityService = deviceCapabilityService;
            this.eventAggregator = eventAggregator;
            this.remoteConfig = remoteConfig;
            this.simpleStorage = simpleStorage;

            this.checkForInterrupters = this.eventAggregator.GetEvent<CheckForInterruptersEvent>().Subscribe(CheckForInterrupters);

            this.interrupterHelper = new PreferencesInterrupterHelper(this.dataService, this.remoteConfig);

            logoutCommand = new DelegateCommand(
                async () => await LogoutAsync()
            );
        }


        // Commands
        public DelegateCommand LogoutCommand => logoutCommand;

        // Lifecycle event handlers
        public void Destroy()
        {
            this.eventAggregator.GetEvent<CheckForInterruptersEvent>().Unsubscribe(this.checkForInterrupters);
        }

        public override async void OnNavigatingTo(NavigationParameters parameters) //User successfully logged in
        {
            base.OnNavigatingTo(parameters);

            // Returning back to this page skips both the biometric prompt and the interrupter
            // check, so they run only on forward arrival.
            if (!parameters.IsBackNavigation())
            {
                bool launchedLocalAuth = false;

                // A null stored value means the prompt has not been offered yet; this method never
                // writes the key itself.
                if (this.simpleStorage.GetValue("AskedToEnableTouchLogin") == null) //Haven't asked to register for biometric authentication since logging in
                {
                    var touchAuth = await this.deviceCapabilityService.CanDoTouchAuthentication();
                    var faceAuth = await this.deviceCapabilityService.CanDoFaceAuthentication();
                    var navParams = new NavigationParameters();

                    // Face authentication wins when both are available, so a device that supports
                    // face and touch gets only the FaceLogin parameter.
                    if (faceAuth)
                    {
                        navParams.Add("FaceLogin", bool.TrueString);
                    }
                    else if (touchAuth)
                    {
                        navParams.Add("TouchLogin", bool.TrueString);
                    }

                    if (touchAuth || faceAuth)
                    {
                        launchedLocalAuth = true;
                        // Asks the local authentication page to run the interrupter check when it
                        // closes, because the check below is skipped for this arrival.
                        navParams.Add("CheckForInterruptersOnExit", true);

                        await NavigateSafeAsync("LocalAuthenticationPage", navParams, useModalNavigation: true);
                    }

                }

                // Keeps a second modal page from being pushed during the same arrival.
                if (!launchedLocalAuth)
                {
                    // Only arrivals that carry the sign-in helper key trigger the check; other
                    // forward navigations don't.
                    if (parameters.ContainsKey("SignInNavigationHelperKey")) //Check the interrupter list
                    {
                        CheckForInterrupters();
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the sign-in arrival and the subscribed event; because it is async void, the
        /// caller doesn't wait for it.
        /// </summary>
        private async void CheckForInterrupters()
        {
            var interrupter = await interrupterHelper.ShouldDisplayInterrupter();
            // A null page name in the helper's tuple means no interrupter applies, so nothing is
            // shown; otherwise the second item becomes that page's navigation parameters.
            if (interrupter.Item1 != null)
            {
                await NavigateSafeAsync(interrupter.Item1, interrupter.Item2, useModalNavigation: true);
            }
        }

        private async Task LogoutAsync()
        {
            var logout = await DialogService.DisplayAlertAsync(
                Resources.PrimaryNav_Logout_Title,
                Resources.PrimaryNav_Logout_Message,
                Resources.PrimaryNav_Logout_AcceptButton,
                Resources.PrimaryNav_Logout_CancelButton
            );

            // Declining the alert leaves the session untouched; on accept, the data service logout
            // finishes before the parameterless base navigation runs.
            if (logout)
            {
                await this.dataService.LogoutAsync();
                await NavigateSafeAsync();
            }
        }

    }
}
