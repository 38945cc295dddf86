/*
 * Hosts a web view that shows the external registration site and decides, for each page it loads
 * or starts loading, whether to stay, hand a telephone link to the device, or leave the page. The
 * start URL comes from the "UrlRegister" configuration entry, and cookies are cleared both when
 * the view model is built and when it is destroyed. The loading and loaded handlers share the
 * cancelledWebNavigation flag. The loading handler sets it when it cancels a navigation, and the
 * loaded handler reads it so that cancel isn't reported as a load error, then resets it.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;

using Calvovo.Mobile.IServices.Common.Abstractions;

using Resources = Calvovo.Mobile.App.Customer.Views.AppResources;



namespace Calvovo.Mobile.App.Customer.ViewModels
{
    // The set of text properties and action commands necessary to render the
    // RegisterPage view.
    internal class RegisterPageViewModel : PageViewModelBase, IDestructible
    {
        private readonly ICookieService cookieService;
        private readonly IAppDataService dataService;
        private readonly IDeviceService deviceService;
        private readonly IDeviceCapabilityService deviceCapabilityService;
        private readonly DelegateCommand<WebNavigatedEventArgs> externalContentLoadedCommand;
        private readonly DelegateCommand<WebNavigatingEventArgs> externalContentLoadingCommand;

        /// <summary>
        /// Volatile because both web view handlers read and write it; it is true only between a
        /// cancelled navigation and the next loaded event that reaches the end of its handler.
        /// </summary>
        private volatile bool cancelledWebNavigation = false;

        private string sourceUrl;

        public RegisterPageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDataService dataService,
            IEnvironmentConfiguration configuration,
            IDeviceService deviceService,
            IDeviceCapabilityService deviceCapabilityService,
            ICookieService cookieService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.cookieService = cookieService;
            this.dataService = dataService;
            this.deviceCapabilityService = deviceCapabilityService;
            this.deviceService = deviceService;

            externalContentLoadedCommand = new DelegateCommand<WebNavigatedEventArgs>(
                async (e) => await OnExternalContentLoaded(e)
            );
            externalContentLoadingCommand = new DelegateCommand<WebNavigatingEventArgs>(
                async (e) => await OnExternalContentLoading(e)
            );

            this.sourceUrl = configuration["UrlRegister"];

            this.cookieService.ClearAllCookies();
        }


        public DelegateCommand<WebNavigatedEventArgs> ExternalContentLoadedCommand => externalContentLoadedCommand;
        public DelegateCommand<WebNavigatingEventArgs> ExternalContentLoadingCommand => externalContentLoadingCommand;

        public string SourceUrl
        {
            get => sourceUrl;
            set => SetProperty(ref sourceUrl, value);
        }

        public void Destroy()
        {
            this.cookieService?.ClearAllCookies();
        }


        // Lifecycle event handlers
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Turns the busy indicator on for a fresh arrival while the site loads; the compound
            // OR never clears it, which is left to the loaded handler.
            IsBusy |= parameters.IsNewNavigation();
        }


        private bool HandleTelephoneUrl(string url)
        {
            // Matching is a case-insensitive prefix check, so "TEL:" qualifies too; when the
            // device can't place calls, the URL is treated like any other.
            if (url.StartsWith("tel", StringComparison.OrdinalIgnoreCase) && deviceCapabilityService.CanMakePhoneCalls())
            {
                deviceService.OpenUri(new Uri(url));
                return true;
            }
            return false;
        }

        private async Task OnExternalContentLoaded(WebNavigatedEventArgs args)
        {

            // A failed load that this view model did not cancel itself shows a generic error and
            // leaves the page.
            if (args.Result != WebNavigationResult.Success && !cancelledWebNavigation) //If we couldn't load the external content, cancel out of the sign in process.
            {
                await DialogService.DisplayAlertAsync(
                    Resources.Dialog_Title_GenericError, 
                    Resources.Dialog_Message_GenericError, 
                    Resources.Text_Ok
                );
                await NavigateSafeAsync();
                return;
            }
            else if (args.Result == WebNavigationResult.Success && !HandleTelephoneUrl(args.Url) && ShouldCancelAndNavigateBack(args.Url))
            {
                await NavigateSafeAsync();
                return;
            }

            IsBusy = false;
            cancelledWebNavigation = false;
        }

        private async Task OnExternalContentLoading(WebNavigatingEventArgs args)
        {
            if (HandleTelephoneUrl(args.Url))
            {
                cancelledWebNavigation = true;
                args.Cancel = true;
            }
            else if (ShouldCancelAndNavigateBack(args.Url))
            {
                cancelledWebNavigation = true;
                args.Cancel = true;
                await NavigateSafeAsync();
            }
            else
            {
                IsBusy = true;
            }
        }

        private bool ShouldCancelAndNavigateBack(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            // Because && binds tighter than ||, this is (no "SELFREG_CLAIMANT" and no
            // "CONFIRMATION") or contains "_FWLOGIN". For example, ".../selfreg_claimant/step1"
            // gives false and stays, while ".../_fwlogin" gives true and leaves. Upper-casing
            // makes all three checks case-insensitive.
            return !url.ToUpperInvariant().Contains("SELFREG_CLAIMANT")
                && !url.ToUpperInvariant().Contains("CONFIRMATION")
                || url.ToUpperInvariant().Contains("_FWLOGIN");
        }
    }
}
