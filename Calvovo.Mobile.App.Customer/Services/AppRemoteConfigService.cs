/*
 * Checks remote configuration for an active outage and a required update, and opens or closes the
 * outage and forced-update pages through modal navigation. CheckAsync fetches the configuration
 * once and passes it to the outage check and then the version check. Both checks share
 * currentOutage and forceUpdate, which record which modal pages are open. This lets each page be
 * pushed only once and popped when its condition clears.
 */
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Services;
using VersionTracking = Plugin.VersionTracking.Abstractions.IVersionTracking;

namespace Calvovo.Mobile.App.Customer.Services
{
    internal class AppRemoteConfigService : RemoteConfigService, IAppRemoteConfigService
    {
        readonly IAppDeviceService deviceService;
        readonly VersionTracking versionTracking;
        /// <summary>
        /// Null means no outage page is open; otherwise holds the last outage shown, set after
        /// navigating or raising OutageUpdated.
        /// </summary>
        Outage currentOutage = null;
        /// <summary>
        /// True while the forced-update page is on the modal stack; stops a repeated check from
        /// pushing it again and tells the outage check an extra page must be popped.
        /// </summary>
        bool forceUpdate = false;

        INavigationService navigationService;

        public AppRemoteConfigService(IAppDataService dataService,
                                      IEnvironmentConfiguration configuration,
                                      ISimpleStorage simpleStorage,
                                      INavigationService navigationService,
                                      IAppDeviceService deviceService,
                                      VersionTracking versionTracking)
            : base(dataService, configuration, simpleStorage)
        {
            this.deviceService = deviceService;
            this.navigationService = navigationService;
            this.versionTracking = versionTracking;
        }

        /// <summary>
        /// Raised instead of navigating when a new outage arrives while the outage page is already
        /// open, so that page can show the newer data.
        /// </summary>
        public event EventHandler<OutageEventArgs> OutageUpdated;

        public async Task CheckAsync()
        {
            var config = await GetRemoteConfigAsync();
            // The outage check runs first: if it pops the update page along with the outage page,
            // the version check that follows can reopen it in the same pass.
            await CheckOutageAsync(config);
            await CheckVersionAsync(config);
        }

        public async Task CheckOutageAsync(RemoteConfig config = null)
        {
            var outage = await GetActiveOutageAsync(config);
            if (outage != null)
            {
                if (currentOutage != null)
                {
                    OutageUpdated?.Invoke(this, new OutageEventArgs(outage));
                }
                else
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("OutageObject", outage);
                    await navigationService.NavigateAsync("OutagePage", parameters, true, true);
                }
                currentOutage = outage;
            }
            else if (currentOutage != null)
            {
                // Pops the outage page; an open update page is closed with it and reopened by the
                // next version check while the update is still required.
                if (forceUpdate)
                {
                    forceUpdate = false;
                    await navigationService.GoBackAsync(animated: true, useModalNavigation: true);
                }
                await navigationService.GoBackAsync(animated: true, useModalNavigation: true);
                // Clearing the stored outage means the next active outage pushes a fresh outage
                // page rather than raising OutageUpdated.
                OutageNotificationDismissed();
            }
        }

        public async Task CheckVersionAsync(RemoteConfig config = null)
        {
            // A null or empty URI means no update is required; any other value is passed to the
            // update page as its store link.
            var uri = await GetStoreUriAsync(deviceService.DeviceRuntimePlatform, versionTracking.CurrentVersion, versionTracking.CurrentBuild, config);
            if (!string.IsNullOrEmpty(uri))
            {
                if (!forceUpdate)
                {
                    forceUpdate = true;
                    var parameters = new NavigationParameters();
                    parameters.Add("StoreUri", uri);
                    await navigationService.NavigateAsync("ForceUpdatePage", parameters, true, true);
                }
            }
            else if (forceUpdate)
            {
                forceUpdate = false;
                await navigationService.GoBackAsync(animated: true, useModalNavigation: true);
            }
        }

        public void OutageNotificationDismissed()
        {
            currentOutage = null;
        }

        /// <summary>
        /// Later checks push and pop pages on the service given here instead of the one injected in
        /// the constructor.
        /// </summary>
        public void SetNavigationService(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }
    }
}
