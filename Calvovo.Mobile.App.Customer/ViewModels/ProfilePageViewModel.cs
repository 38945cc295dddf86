/*
 * Shows the profile: the user's full name, the username, and a device-login toggle. On each
 * navigation to the page it can first reload the user from the server when the change pages pass
 * RefreshUser. It then reads the cached user and checks face and touch capability together with
 * the stored preference. The toggle command flips LocalAuthenticationEnabled, whose setter writes
 * the new value to simple storage, and then records an analytics user property. Logout asks for
 * confirmation, logs out and resets navigation to the login page.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ProfilePageViewModel : PageViewModelBase
    {
        /// <summary>
        /// Navigation parameter keys shared with the change pages, which pass RefreshUser set to
        /// true after a successful save.
        /// </summary>
        public static class NavParameters
        {
            public const string RefreshUser = "refreshUser";
        }

        private readonly IDataService dataService;
        private readonly IDeviceCapabilityService deviceCapabilityService;
        private readonly ISimpleStorage simpleStorage;

        private readonly DelegateCommand logoutCommand;
        private readonly DelegateCommand toggleLocalAuthEnabledCommand;

        private bool canDoLocalAuthentication;
        private bool localAuthenticationEnabled;
        private string localAuthenticationIcon;
        private string localAuthenticationLabel;
        private string name;
        /// <summary>
        /// The cached user read during the last OnNavigatingTo; the code allows it to be null.
        /// </summary>
        private User user;
        private string userName;

        public ProfilePageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IAppDataService dataService, IDeviceCapabilityService deviceCapabilityService, ISimpleStorage simpleStorage)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.deviceCapabilityService = deviceCapabilityService;
            this.simpleStorage = simpleStorage;

            logoutCommand = new DelegateCommand(async () => await LogoutAsync());
            toggleLocalAuthEnabledCommand = new DelegateCommand(ToggleLocalAuthEnabled);
        }

        public bool CanDoLocalAuthentication
        {
            get { return canDoLocalAuthentication; }
            set { SetProperty(ref canDoLocalAuthentication, value); }
        }

        public bool LocalAuthenticationEnabled
        {
            get { return localAuthenticationEnabled; }
            set
            {
                // The callback runs only when the value actually changes. It stores
                // bool.ToString(), that is "True" or "False", under "EnableFingerprintLogin", the
                // key CheckLocalAuth reads.
                SetProperty(ref localAuthenticationEnabled, value, () =>
                                                                   {
                                                                       simpleStorage.SetValueAsync("EnableFingerprintLogin", value.ToString());
                                                                   });
            }
        }

        public string LocalAuthenticationIcon
        {
            get { return localAuthenticationIcon; }
            set { SetProperty(ref localAuthenticationIcon, value); }
        }

        public string LocalAuthenticationLabel
        {
            get { return localAuthenticationLabel; }
            set { SetProperty(ref localAuthenticationLabel, value); }
        }

        public DelegateCommand LogoutCommand
        {
            get { return logoutCommand; }
        }

        public DelegateCommand ToggleLocalAuthEnabledCommand
        {
            get { return toggleLocalAuthEnabledCommand; }
        }

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public override bool ReceivesPrimaryNavigationEvents
        {
            get { return true; }
        }

        public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value); }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            bool refreshUser;
            // Without the key, refreshUser stays false and only the cache is read.
            parameters.TryGet(NavParameters.RefreshUser, out refreshUser);

            IsBusy = true;

            if (refreshUser)
            {
                var userResponse = await dataService.GetUserAsync();
                // A failed refresh only shows an error; the code still reads the cache below.
                if (userResponse.ConvertToDerivedResponseCode() != "Success")
                {
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                }
            }
        
            user = await dataService.GetCachedUserAsync();
            // With a null user this yields a single space, and UserName becomes null.
            Name = $"{user?.FirstName} {user?.LastName}";
            UserName = user?.Email;

            await CheckLocalAuth();

            IsBusy = false;
        }

        private async Task CheckLocalAuth()
        {
            var faceAuth = await deviceCapabilityService.CanDoFaceAuthentication();
            // The non-short-circuit "|" means the touch check always runs. When both checks pass,
            // face wins for the label and icon.
            CanDoLocalAuthentication = faceAuth | await deviceCapabilityService.CanDoTouchAuthentication();
            if(CanDoLocalAuthentication)
            {
                if(faceAuth)
                {
                    LocalAuthenticationLabel = AppResources.Profile_Button_FaceLoginPrefs;
                    LocalAuthenticationIcon = "profileFace.png";
                }
                else
                {
                    LocalAuthenticationLabel = AppResources.Profile_Button_TouchLoginPrefs;
                    LocalAuthenticationIcon = "profileFingerprint.png";
                }

                // A missing stored value becomes empty and does not equal "True", so the toggle
                // stays as it is; a stored "False" likewise changes nothing.
                var enabled = simpleStorage.GetValue("EnableFingerprintLogin") ?? string.Empty;
                if(enabled.Equals(true.ToString()))
                {
                    // sets initial value of backing field to remove trigger of SetProperty
                    localAuthenticationEnabled = true;
                    RaisePropertyChanged(nameof(LocalAuthenticationEnabled));
                }
            }
        }

        private async Task LogoutAsync()
        {
            // Nothing happens unless the user accepts the logout dialog.
            if (await DialogService.DisplayAlertAsync(AppResources.PrimaryNav_Logout_Title, AppResources.PrimaryNav_Logout_Message, AppResources.PrimaryNav_Logout_AcceptButton, AppResources.PrimaryNav_Logout_CancelButton))
            {
                await dataService.LogoutAsync();
                // The absolute path with NavigationMode.New replaces the current navigation stack
                // with the login page.
                await NavigateSafeAsync("/CustomNavigationPage/LoginPage", null, null, true, false, NavigationMode.New);
            }
        }

        private void ToggleLocalAuthEnabled()
        {
            IsBusy = true;
            // The setter's callback persists the new value, so storage follows each toggle.
            LocalAuthenticationEnabled = !LocalAuthenticationEnabled;
            IsBusy = false;

            // The analytics key depends on the icon chosen in CheckLocalAuth, and the value is the
            // state after toggling, for example "True" under "face_enabled".
            var localAuthTypeKey = LocalAuthenticationIcon == "profileFace.png" ? "face_enabled" : "touch_enabled";
            AnalyticsService.SetUserProperty(localAuthTypeKey, localAuthenticationEnabled.ToString());
        }
    }
}
