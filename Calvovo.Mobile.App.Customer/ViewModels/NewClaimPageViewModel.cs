/*
 * Drives an embedded web view through a claim-filing flow on a web portal. On first navigation it
 * fills a header set for the token-login address with a target page and an access token, then
 * points Url there. OnExternalContentLoading matches each new address against the Segment
 * constants and either lets it load, marks the flow finished, or cancels it and leaves the page.
 * OnExternalContentLoaded clears busy and offers a retry for failures it didn't cause. The
 * cancelledWebNavigation and isFinished flags carry state between these handlers and
 * CanNavigateAsync, which asks before an unfinished claim is abandoned.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    class NewClaimPageViewModel : PageViewModelBase, IConfirmNavigationAsync, IDestructible
    {
        /// <summary>
        /// Keys for navigation parameters; IsLifeClaim and IsHSBClaim are read as strings,
        /// SkipConfirmation as a bool.
        /// </summary>
        public static class NavParameters
        {
            public const string ClaimIdentifier = "claimIdentifier";
            public const string SkipConfirmation = "skipConfirmation";
            public const string IsLifeClaim = "IsLifeClaim";
            public const string IsHSBClaim = "IsHSBClaim";
        }

        /// <summary>
        /// Header names in the per-URL header set; type and source are filled in the constructor,
        /// target and token in OnNavigatingTo.
        /// </summary>
        public const string HeaderTargetKey = "X-Auth-Target";
        public const string HeaderTokenKey = "X-Auth-Token";
        public const string HeaderTokenSourceKey = "X-Auth-Token-Source";
        public const string HeaderTokenTypeKey = "X-Auth-Token-Type";

        /// <summary>
        /// Fragments matched case-insensitively as substrings of web view addresses in
        /// OnExternalContentLoading; the two coverage segments are instead appended, after the
        /// coverage prefix, to the file-a-claim URL.
        /// </summary>
        public const string SegmentClaimDocumentUpload = "/ClaimDocumentUpload";
        public const string SegmentClaimEvent = "CLMEVENT";
        public const string SegmentClaimFormSubmit = "/ClaimFormSubmit";
        public const string SegmentCoverageHSB = "HSB";
        public const string SegmentCoverageLife = "VLIF";
        public const string SegmentCoveragePrefix = "%26covg=";
        public const string SegmentError = "Error";
        public const string SegmentFinished = "RegisteredSplashPage";
        public const string SegmentFinishedFml = "FmlThankYou";
        public const string SegmentLogin = "/_fwLogin/TokenLogin.aspx";
        public const string SegmentLoginSuccess = "/_fwWelc/gateway.aspx";
        public const string SegmentNotAuth = "/AuthNotAuth.aspx";
        public const string SegmentSavedForLater = "/CLMSTTS/Home/CompleteClaimSubmission";
        public const string SegmentTimeout = "/_fwLogin/fw_default.aspx";
        public const string SegmentUploadDocument = "unumcustomer:uploadDocument?eventId=";

        readonly ICookieService cookieService;
        readonly IEnvironmentConfiguration configuration;
        readonly IAppDataService dataService;
        readonly IDeviceCapabilityService deviceCapabilityService;
        readonly DelegateCommand<WebNavigatedEventArgs> externalContentLoadedCommand;
        readonly DelegateCommand<WebNavigatingEventArgs> externalContentLoadingCommand;
        readonly IDeviceService deviceService;

        /// <summary>
        /// Set when the loading handler cancels a navigation itself, so the failed result that
        /// follows in OnExternalContentLoaded does not raise a second retry prompt; it is cleared
        /// after each completed load.
        /// </summary>
        volatile bool cancelledWebNavigation;
        /// <summary>
        /// Becomes true once the portal reaches a finished page; after that CanNavigateAsync lets
        /// the user leave without a confirmation dialog.
        /// </summary>
        bool isFinished;
        /// <summary>
        /// Shared parameter set passed on every programmatic exit, so CanNavigateAsync returns true
        /// at once instead of asking the user.
        /// </summary>
        NavigationParameters skipConfirmationParms;
        string url;

        public NewClaimPageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDataService dataService,
            IEnvironmentConfiguration configuration,
            IDeviceCapabilityService deviceCapabilityService,
            IDeviceService deviceService,
            ICookieService cookieService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.cookieService = cookieService;
            this.configuration = configuration;
            this.dataService = dataService;
            this.deviceCapabilityService = deviceCapabilityService;
            this.deviceService = deviceService;

            // The async lambdas are async void inside the command, so whoever raises the command
            // does not wait for the handler to finish.
            externalContentLoadedCommand = new DelegateCommand<WebNavigatedEventArgs>(
                async (args) => await OnExternalContentLoaded(args));
            externalContentLoadingCommand = new DelegateCommand<WebNavigatingEventArgs>(
                async (args) => await OnExternalContentLoading(args));

            CustomHeaders = new Dictionary<string, Dictionary<string, string>>();
            // Headers are keyed by the token-login URL so they belong to that request only; type
            // and source are fixed here, while target and token are written per navigation.
            CustomHeaders[configuration["UrlPortalTokenLogin"]] = new Dictionary<string, string>()
            {
                { HeaderTokenTypeKey, "Bearer" },
                { HeaderTokenSourceKey, "1" }
            };

            skipConfirmationParms = new NavigationParameters
            {
                { NavParameters.SkipConfirmation, true }
            };

            // Clearing cookies before the first load starts the web session with no cookies from
            // earlier use.
            this.cookieService.ClearAllCookies();
        }

        public Dictionary<string, Dictionary<string, string>> CustomHeaders { get; }

        public DelegateCommand<WebNavigatedEventArgs> ExternalContentLoadedCommand => externalContentLoadedCommand;

        public DelegateCommand<WebNavigatingEventArgs> ExternalContentLoadingCommand => externalContentLoadingCommand;

        /// <summary>
        /// Assigned by the view; PromptAndRetry calls it without a null check, so it must be set
        /// before any load can fail.
        /// </summary>
        public Action GoBack { get; set; }

        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            var shouldNavigateAway = true;

            // An exit that passes SkipConfirmation true returns at once, skipping both the dialog
            // and the claim list refresh below.
            if (parameters.TryGet(NavParameters.SkipConfirmation, out bool skip) && skip)
            {
                return true;
            }
            // Before a finished page is reached, leaving asks Yes/No; No keeps the user on this
            // page.
            if (!isFinished)
            {
                shouldNavigateAway = await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericConfirmCancel,
                    AppResources.Dialog_Message_GenericConfirmCancel,
                    AppResources.Text_Yes,
                    AppResources.Text_No);
            }
            // Only a confirmed back navigation refreshes the claim list, with busy shown while the
            // call runs; other confirmed exits return without refreshing.
            if (shouldNavigateAway && parameters.IsBackNavigation())
            {
                IsBusy = true;
                await dataService.GetClaimList(true, "CALVOVO_CUSTOMER_EE");
            }
            return shouldNavigateAway;
        }

        /// <summary>
        /// Clears cookies again when the page is torn down, matching the constructor.
        /// </summary>
        public void Destroy()
        {
            cookieService?.ClearAllCookies();
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Setup runs only on a new navigation, so returning to this page does not restart the
            // portal session.
            if (parameters.IsNewNavigation())
            {
                IsBusy = true;
                var claimParms = string.Empty;
                var claimHeader = CustomHeaders[configuration["UrlPortalTokenLogin"]];
                // Life takes precedence over HSB. Values are compared with bool.TrueString using
                // ordinal, case-sensitive Equals, so "True" matches but "true" does not; for
                // example IsLifeClaim "True" makes claimParms the coverage prefix followed by
                // VLIF.
                if (parameters.TryGetValue(NavParameters.IsLifeClaim, out string isLifeClaim) && isLifeClaim.Equals(bool.TrueString))
                {
                    claimParms = $"{SegmentCoveragePrefix}{SegmentCoverageLife}";
                }
                else if (parameters.TryGetValue(NavParameters.IsHSBClaim, out string isHSBClaim) && isHSBClaim.Equals(bool.TrueString))
                {
                    claimParms = $"{SegmentCoveragePrefix}{SegmentCoverageHSB}";
                }

                // A coverage claim targets the file-a-claim URL plus suffix; otherwise an existing
                // claim event identifier is formatted into the saved-for-later URL template; with
                // neither the page cannot start.
                if (claimParms != string.Empty)
                {
                    claimHeader[HeaderTargetKey] = $"{configuration["UrlPortalFileAClaim"]}{claimParms}";
                }
                else if (!string.IsNullOrWhiteSpace(ClaimContext?.ClaimEventIdentifier))
                {
                    claimHeader[HeaderTargetKey] = string.Format(configuration["UrlPortalSavedForLater"], ClaimContext.ClaimEventIdentifier);
                }
                else
                {
                    // With no usable context the exception is tracked and the method returns
                    // before Url is set, so the web view never loads.
                    AnalyticsService.TrackException(new Exception("NewClaimPage was navigated to with no proper context"));
                    await NavigateSafeAsync(null, clearNavigationStack: true);
                    return;
                }

                // The token is fetched on each new navigation and written into the shared header
                // set, which is announced before Url is assigned last, so the headers are complete
                // when the address changes.
                claimHeader[HeaderTokenKey] = await dataService.GetAccessToken();
                RaisePropertyChanged(nameof(CustomHeaders));
                Url = configuration["UrlPortalTokenLogin"];
            }
        }

        /// <summary>
        /// Runs after every web view load: busy is cleared, and only a failed load the loading
        /// handler didn't cancel prompts; resetting the flag afterward makes it cover exactly one
        /// load.
        /// </summary>
        async Task OnExternalContentLoaded(WebNavigatedEventArgs args)
        {
            IsBusy = false;
            if (args.Result != WebNavigationResult.Success && !cancelledWebNavigation)
            {
                await PromptAndRetry();
            }
            cancelledWebNavigation = false;
        }

        async Task OnExternalContentLoading(WebNavigatingEventArgs args)
        {
            // Phone links are always cancelled in the web view and opened through the device only
            // when it can place calls; otherwise the tap does nothing. Addresses whose scheme is
            // none of tel, http or the app's custom scheme load without checks.
            if (args.Url.StartsWith("tel", StringComparison.CurrentCultureIgnoreCase))
            {
                args.Cancel = true;
                if (deviceCapabilityService.CanMakePhoneCalls())
                {
                    deviceService.OpenUri(new Uri(args.Url));
                }
            }
            else if (args.Url.StartsWith("http", StringComparison.CurrentCultureIgnoreCase) ||
                args.Url.StartsWith("unumcustomer", StringComparison.CurrentCultureIgnoreCase))
            {
                // Branch order matters: the first fragment found wins, and matching is by
                // substring anywhere in the address, so an address containing Error anywhere is
                // treated as an error even if a later segment also matches.
                if (args.Url.Contains(SegmentError, StringComparison.CurrentCultureIgnoreCase))
                {
                    cancelledWebNavigation = true;
                    // Each branch sets args.Cancel before its first await; since nothing waits on
                    // this task, a later assignment would come after the web view has already
                    // acted on the event.
                    args.Cancel = true;
                    await PromptAndRetry();
                }
                else if (args.Url.Contains(SegmentNotAuth, StringComparison.CurrentCultureIgnoreCase))
                {
                    cancelledWebNavigation = true;
                    args.Cancel = true;
                    await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_NotAuthorized,
                        string.Empty,
                        AppResources.Text_Ok);
                    // Leaves with the skip parameters, so CanNavigateAsync shows no cancel
                    // confirmation.
                    await NavigateSafeAsync(null, skipConfirmationParms, clearNavigationStack: true);
                }
                else if (args.Url.Contains(SegmentTimeout, StringComparison.CurrentCultureIgnoreCase))
                {
                    cancelledWebNavigation = true;
                    args.Cancel = true;
                    await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_SessionExpired,
                        AppResources.Dialog_Message_SessionExpired,
                        AppResources.Text_Ok);
                    // Session timeout sends the user to a modal login page on a cleared stack.
                    await NavigateSafeAsync(
                        $"/{nameof(Views.Controls.CustomNavigationPage)}/{nameof(Views.LoginPage)}", skipConfirmationParms,
                        useModalNavigation: true,
                        clearNavigationStack: true);
                }
                else if (args.Url.Contains(SegmentLogin, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Login and gateway pages are intermediate steps; busy stays on until the next
                    // load completes.
                    IsBusy = true;
                }
                else if (args.Url.Contains(SegmentLoginSuccess, StringComparison.CurrentCultureIgnoreCase))
                {
                    IsBusy = true;
                }
                else if (args.Url.Contains(SegmentFinished, StringComparison.CurrentCultureIgnoreCase) ||
                args.Url.Contains(SegmentFinishedFml, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Reaching either finished page marks the claim done, so later exits skip the
                    // confirmation.
                    IsBusy = true;
                    isFinished = true;
                }
                else if (args.Url.Contains(SegmentUploadDocument, StringComparison.CurrentCultureIgnoreCase))
                {
                    cancelledWebNavigation = true;
                    args.Cancel = true;
                    // The claim event identifier is the address with the upload-document segment
                    // removed; for example that segment followed by 12345 gives 12345. It is
                    // stored in ClaimContext before the modal upload page is opened.
                    ClaimContext = new ClaimContext
                    {
                        ClaimEventIdentifier = args.Url.Replace(SegmentUploadDocument, string.Empty)
                    };

                    await NavigateSafeAsync(
                        nameof(Views.UploadDocumentPage),
                        skipConfirmationParms,
                        useModalNavigation: true,
                        clearNavigationStack: true);
                }
                else if (args.Url.Contains(SegmentClaimEvent, StringComparison.CurrentCultureIgnoreCase) ||
                    args.Url.Contains(SegmentSavedForLater, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Claim event, saved-for-later, document upload and form submit pages are
                    // allowed through with busy shown.
                    IsBusy = true;
                }
                else if (args.Url.Contains(SegmentClaimDocumentUpload, StringComparison.CurrentCultureIgnoreCase) ||
                    args.Url.Contains(SegmentClaimFormSubmit, StringComparison.CurrentCultureIgnoreCase))
                {
                    IsBusy = true;
                }
                else
                {
                    // Any other web address is outside the claim flow: it is blocked, a warning
                    // dialog is shown, and the page is left without confirmation.
                    cancelledWebNavigation = true;
                    args.Cancel = true;
                    await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_FilingNewBenefitLost,
                        AppResources.Dialog_Message_FilingNewBenefitLost,
                        AppResources.Text_Ok);
                    await NavigateSafeAsync(null, skipConfirmationParms, clearNavigationStack: true);
                }
            }
        }

        /// <summary>
        /// Yes invokes GoBack; No leaves the page with the skip parameters so no second dialog
        /// appears.
        /// </summary>
        async Task PromptAndRetry()
        {
            if (await DialogService.DisplayAlertAsync(
                AppResources.Dialog_Title_GenericError,
                AppResources.Dialog_Message_GenericErrorRetry,
                AppResources.Text_Yes,
                AppResources.Text_No))
            {
                GoBack();
            }
            else
            {
                await NavigateSafeAsync(null, skipConfirmationParms, clearNavigationStack: true);
            }
        }
    }
}
