/*
 * Drives an embedded web view through a token-based login into a portal's claim-submission flow,
 * and decides for each URL whether the web view may load it or whether it becomes a native app
 * navigation. The constructor builds custom request headers keyed by the token-login URL.
 * OnNavigatingTo then fills in the target page and access token on a new navigation and sets Url
 * last, which starts the load. Every page load passes through the loading command, which tests the
 * URL against the segment constants in a fixed order, and then the loaded command, which offers a
 * retry on failure. The flags cancelledWebNavigation, didCancel and submissionStarted carry state
 * between those callbacks and into CanNavigateAsync, which confirms back navigation and refreshes
 * the claim list when needed.
 */
using Humanizer;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Models;
using Xamarin.Essentials;
using NavigationMode = Prism.Navigation.NavigationMode;
using Xamarin.Forms;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class NewEBSPageViewModel : PageViewModelBase, IConfirmNavigationAsync, IDestructible
    {
        /// <summary>
        /// External FAQ link that the loading handler opens in the system browser instead of the
        /// web view; it matches only on case-insensitive equality with the whole URL.
        /// </summary>
        private const string CalvovoCovid19FaqsUrl = "https://www.insurer.example/covid-19/faqs#I-Coverage_FAQs_CFF9B87D295B";

        /// <summary>
        /// Header names sent with requests to the token-login URL: token type and source are fixed
        /// in the constructor, while target and token are set in OnNavigatingTo.
        /// </summary>
        public const string HeaderTargetKey = "X-Auth-Target";
        public const string HeaderTokenKey = "X-Auth-Token";
        public const string HeaderTokenSourceKey = "X-Auth-Token-Source";
        public const string HeaderTokenTypeKey = "X-Auth-Token-Type";

        /// <summary>
        /// URL fragments tested with Contains in OnExternalContentLoading; since these are
        /// substring tests taken in branch order, a URL containing several fragments is handled by
        /// whichever branch comes first.
        /// </summary>
        public const string SegmentClaimDocumentUpload = "/ClaimDocumentUpload";
        public const string SegmentClaimEvent = "CLMEVENT";
        public const string SegmentClaimFormSubmit = "/ClaimFormSubmit";
        public const string SegmentClaimStatus = "clmstts/startclaim?SessionClient=CalvovoCustomer";
        public const string SegmentCancel = "/CLMSTTS/Home/RemoveSavedForLaterClaim";
        /// <summary>
        /// Matched case-insensitively anywhere in an http URL and checked before every other
        /// fragment, so any URL containing this word is treated as a failed page.
        /// </summary>
        public const string SegmentError = "Error";
        public const string SegmentLogin = "/_fwLogin/TokenLogin.aspx";
        public const string SegmentLoginSuccess = "/_fwWelc/gateway.aspx";
        public const string SegmentNotAuth = "/AuthNotAuth.aspx";
        public const string SegmentTimeout = "/_fwLogin/fw_default.aspx";
        /// <summary>
        /// Also a prefix of SegmentCancel and SegmentSavedForLater; the completion branch excludes
        /// the cancel URL explicitly, and saved-for-later URLs are caught by an earlier branch.
        /// </summary>
        public const string SegmentComplete = "/CLMSTTS/Home";
        public const string SegmentCompleteInferred = "/clmstts";
        /// <summary>
        /// Unlike most segments, these two coverage URLs are matched case-sensitively because no
        /// StringComparison is passed.
        /// </summary>
        public const string SegmentCoverageHSB = "/CLMEVENT/fw_default.aspx?serviceid=clmevent&covg=HSB";
        public const string SegmentCoverageLife = "/CLMEVENT/fw_default.aspx?serviceid=clmevent&covg=VLIF";
        public const string SegmentEventBasedSubmission = "/CLMEVENT/EventBasedSubmissions";
        public const string SegmentSavedForLater = "/CLMSTTS/Home/CompleteClaimSubmission?source=ECS";
        public const string SegmentSendAMessage = "/CLMSTTS/?expand_panel=send-message";
        /// <summary>
        /// Everything after this fragment is taken as the claim event identifier, e.g.
        /// ".../claimdocumentupload/&amp;claimeventidentifier=ABC" yields "ABC".
        /// </summary>
        public const string SegmentUploadDocument = "/claimdocumentupload/&claimeventidentifier=";
        /// <summary>
        /// Removal of a saved claim is recognized only when the URL contains both this fragment and
        /// SegmentVoidReason.
        /// </summary>
        public const string SegmentRemoveSavedForLaterClaim = "RemoveSavedForLaterClaim";
        public const string SegmentVoidReason = "voidReason";

        private readonly ICookieService cookieService;
        private readonly IEnvironmentConfiguration configuration;
        private readonly IAppDataService dataService;
        private readonly IDeviceService deviceService;
        private readonly IDeviceCapabilityService deviceCapabilityService;
        private readonly IEventAggregator eventAggregator;

        private readonly DelegateCommand customBackCommand;
        private readonly DelegateCommand<WebNavigatedEventArgs> externalContentLoadedCommand;
        private readonly DelegateCommand<WebNavigatingEventArgs> externalContentLoadingCommand;
        /// <summary>
        /// Parameter set that asks the destination to refresh its claim list; Dismiss,
        /// PromptAndRetry and the fallback branch reuse the same instance.
        /// </summary>
        private readonly NavigationParameters refreshClaimListParms;
        /// <summary>
        /// Set whenever the loading handler cancels a navigation itself, so the following navigated
        /// event, which does not report success, does not raise the retry prompt; cleared after
        /// each navigated event.
        /// </summary>
        private volatile bool cancelledWebNavigation;

        /// <summary>
        /// Set once the cancel URL has been seen; after that, any http URL that no earlier branch
        /// matches dismisses the page as completed.
        /// </summary>
        private bool didCancel;
        /// <summary>
        /// Set once the event-based submission URL loads; from then on, back navigation refreshes
        /// the claim list in CanNavigateAsync.
        /// </summary>
        private bool submissionStarted;

        private string url;

        public NewEBSPageViewModel(IAnalyticsService analyticsService,
                                   IPageDialogService dialogService,
                                   INavigationService navigationService,
                                   IAppDataService dataService,
                                   IEnvironmentConfiguration configuration,
                                   IDeviceCapabilityService deviceCapabilityService,
                                   IDeviceService deviceService,
                                   ICookieService cookieService,
                                   IEventAggregator eventAggregator)
            : base(analyticsService, dialogService, navigationService)
        {
            {
                this.cookieService = cookieService;
                this.configuration = configuration;
                this.dataService = dataService;
                this.deviceCapabilityService = deviceCapabilityService;
                this.deviceService = deviceService;
                this.eventAggregator = eventAggregator;

                // The back command passes BackButtonInitiated so that CanNavigateAsync asks the
                // user to confirm before leaving.
                var backCommandParms = new NavigationParameters
                {
                    { NavParameters.BackButtonInitiated, true }
                };
                this.customBackCommand = new DelegateCommand(
                    async () =>
                    {
                        await this.NavigateSafeAsync(null, backCommandParms, null, true);
                    });
                this.externalContentLoadedCommand = new DelegateCommand<WebNavigatedEventArgs>(
                    async (e) =>
                    {
                        await this.OnExternalContentLoaded(e);
                    });
                this.externalContentLoadingCommand = new DelegateCommand<WebNavigatingEventArgs>(
                    async (e) =>
                    {
                        await this.OnExternalContentLoading(e);
                    });
            }

            // Only the token-login URL gets an entry; OnNavigatingTo later mutates its inner
            // dictionary in place, which is why it raises the property change by hand.
            this.CustomHeaders = new Dictionary<string, Dictionary<string, string>>();
            this.CustomHeaders[this.configuration["UrlPortalTokenLogin"]] = new Dictionary<string, string>
            {
                { HeaderTokenTypeKey, "Bearer" },
                { HeaderTokenSourceKey, "1" }
            };

            this.refreshClaimListParms = new NavigationParameters
            {
                { NavParameters.RefreshClaimList, true }
            };

            // Cookies are cleared here and again in Destroy, so the web login starts without
            // cookies left from an earlier session.
            this.cookieService.ClearAllCookies();
        }

        public DelegateCommand CustomBackCommand => this.customBackCommand;

        public Dictionary<string, Dictionary<string, string>> CustomHeaders { get; }

        public DelegateCommand<WebNavigatedEventArgs> ExternalContentLoadedCommand => this.externalContentLoadedCommand;

        public DelegateCommand<WebNavigatingEventArgs> ExternalContentLoadingCommand => this.externalContentLoadingCommand;

        /// <summary>
        /// Not assigned in this class; PromptAndRetry invokes it when the user chooses to retry.
        /// </summary>
        public Action GoBack { get; set; }

        public string Url
        {
            get { return this.url; }
            set { this.SetProperty(ref this.url, value); }
        }

        /// <summary>
        /// A back request from either the custom back command or the hardware back flag needs a
        /// confirmation, and declining returns false, which blocks the navigation. The claim list
        /// is then reloaded and awaited before navigation is allowed, when the parameters ask for a
        /// refresh or when this is a back navigation after submission started. IsBusy is set but
        /// not reset here.
        /// </summary>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            if ((parameters.TryGet(NavParameters.BackButtonInitiated, out bool backButtonInitiated) && backButtonInitiated) ||
                (parameters.TryGet("HardwareBackButtonPressed", out bool hardwareBackButtonInitiated) && hardwareBackButtonInitiated))
            {
                var alertConfirm = await this.DialogService.DisplayAlertAsync(string.Empty, AppResources.NewEBS_GoBack_Text, AppResources.Text_Yes, AppResources.Text_No);
                if (!alertConfirm)
                {
                    return false;
                }
            }

            if ((parameters.TryGet(NavParameters.RefreshClaimList, out bool refreshClaimList) && refreshClaimList) ||
                (parameters.IsBackNavigation() && this.submissionStarted))
            {
                this.IsBusy = true;
                await this.dataService.GetClaimList(true, "CALVOVO_CUSTOMER_EE");
            }

            return true;
        }

        public void Destroy()
        {
            this.cookieService?.ClearAllCookies();
        }

        /// <summary>
        /// Runs its setup only on a new navigation, so returning from a pushed page such as the
        /// upload page does not restart the login.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.IsNewNavigation())
            {
                this.IsBusy = true;

                var customHeader = CustomHeaders[configuration["UrlPortalTokenLogin"]];
                // When the claim context holds a session item id, it fills the saved-for-later
                // target format; otherwise the claim-choice page is the target.
                if (!String.IsNullOrWhiteSpace(this.ClaimContext?.SessionItemId))
                {
                    customHeader[HeaderTargetKey] = string.Format(configuration["UrlPortalEBSSavedForLater"], this.ClaimContext.SessionItemId);
                }
                else
                {
                    customHeader[HeaderTargetKey] = configuration["UrlPortalEBSChoice"];
                }

                // A fresh access token is fetched on every new navigation and stored in the same
                // header dictionary.
                customHeader[HeaderTokenKey] = await this.dataService.GetAccessToken();

                this.RaisePropertyChanged(nameof(CustomHeaders));

                // Setting Url last makes sure the headers are complete before the web view starts
                // loading.
                this.Url = this.configuration["UrlPortalTokenLogin"];
            }
        }

        /// <summary>
        /// Clears the busy state after every load and offers a retry only for failures this class
        /// did not cause by cancelling the navigation itself.
        /// </summary>
        private async Task OnExternalContentLoaded(WebNavigatedEventArgs args)
        {
            this.IsBusy = false;

            // If the web request fails, prompt the user to retry or cancel
            if (args.Result != WebNavigationResult.Success
                && !this.cancelledWebNavigation)
            {
                await PromptAndRetry();
            }

            cancelledWebNavigation = false;
        }

        /// <summary>
        /// Branch order decides the outcome: tel links, then the FAQ link, then http URLs by
        /// segment. Any other scheme matches no branch and loads unchanged.
        /// </summary>
        private async Task OnExternalContentLoading(WebNavigatingEventArgs args)
        {
            // Opening telephone links will make a call to that number
            if (args.Url.StartsWith("tel", StringComparison.OrdinalIgnoreCase))
            {
                // Telephone links are always cancelled in the web view; the dialer opens only on
                // devices that can place calls.
                args.Cancel = true;

                if (deviceCapabilityService.CanMakePhoneCalls())
                {
                    deviceService.OpenUri(new Uri(args.Url));
                }
            }
            // Opening COVID-19 FAQ link will open it in the system-preferred browser
            else if (args.Url.Equals(CalvovoCovid19FaqsUrl, StringComparison.OrdinalIgnoreCase))
            {
                await Browser.OpenAsync(new Uri(CalvovoCovid19FaqsUrl));

                args.Cancel = true;
            }
            else if (args.Url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                // Error and not-authorized URLs - cancel the request
                if (args.Url.Contains(SegmentError, StringComparison.OrdinalIgnoreCase))
                {
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    await PromptAndRetry();
                }
                else if (args.Url.Contains(SegmentNotAuth, StringComparison.OrdinalIgnoreCase))
                {
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_NotAuthorized, string.Empty, AppResources.Text_Ok);
                    await this.NavigateSafeAsync(null, null, null, true);
                }
                else if (args.Url.Contains(SegmentTimeout, StringComparison.OrdinalIgnoreCase))
                {
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_SessionExpired, AppResources.Dialog_Message_SessionExpired, AppResources.Text_Ok);
                    await this.NavigateSafeAsync($"/{nameof(Views.Controls.CustomNavigationPage)}/{nameof(LoginPage)}", null, null, true, false, NavigationMode.New, true);
                }
                // Nothing to do for Login, Welcome, SavedForLater screens. Just indicate busy.
                else if (args.Url.Contains(SegmentLogin, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                }
                else if (args.Url.Contains(SegmentLoginSuccess, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                }
                else if (args.Url.Contains(SegmentSavedForLater, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                }
                else if (args.Url.Contains(SegmentRemoveSavedForLaterClaim, StringComparison.OrdinalIgnoreCase) && args.Url.Contains(SegmentVoidReason, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                    await Dismiss(animated: true, refreshClaimList: true);
                }
                // Exit on completion
                else if ((args.Url.Contains(SegmentComplete, StringComparison.OrdinalIgnoreCase) && !args.Url.Contains(SegmentCancel, StringComparison.OrdinalIgnoreCase)) ||
                         args.Url.TrimEnd('/').EndsWith(SegmentCompleteInferred, StringComparison.OrdinalIgnoreCase) ||
                         this.didCancel)
                {
                    this.IsBusy = true;
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    await Dismiss(animated: true, refreshClaimList: true);
                }
                // Custom modal URL paths
                else if (args.Url.Contains(SegmentSendAMessage, StringComparison.OrdinalIgnoreCase))
                {
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    var url = $"{nameof(SendAMessagePage)}";
                    await this.TriggerModalUrl(url, dismiss: false);
                }
                else if (args.Url.Contains(SegmentCoverageLife))
                {
                    this.IsBusy = true;
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    var url = $"{nameof(NewClaimPage)}?IsLifeClaim={bool.TrueString}";
                    await this.TriggerModalUrl(url);
                }
                else if (args.Url.Contains(SegmentCoverageHSB))
                {
                    this.IsBusy = true;
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    var url = $"{nameof(NewClaimPage)}?IsHSBClaim={bool.TrueString}";
                    await this.TriggerModalUrl(url);
                }
                else if (args.Url.Contains(SegmentUploadDocument, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    // Replaces the current ClaimContext with one holding the identifier from the
                    // URL before pushing the upload page; busy is cleared once that navigation
                    // returns.
                    this.ClaimContext = new ClaimContext { ClaimEventIdentifier = args.Url.Substring(args.Url.IndexOf(SegmentUploadDocument, StringComparison.OrdinalIgnoreCase) + SegmentUploadDocument.Length) };
                    await this.NavigateSafeAsync(nameof(UploadDocumentPage), null, null, true, false, NavigationMode.New);

                    this.IsBusy = false;
                }
                // In case the user taps Cancel prior to submitting the claim
                else if (args.Url.Contains(SegmentCancel, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                    this.didCancel = true;
                }
                // Track if submission was started (submit clicked)
                else if (args.Url.Contains(SegmentEventBasedSubmission, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                    this.submissionStarted = true;
                }
                else if (args.Url.Contains(SegmentClaimStatus, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                }
                else if (args.Url.Contains(SegmentClaimFormSubmit, StringComparison.OrdinalIgnoreCase))
                {
                    this.IsBusy = true;
                }
                else
                {
                    this.cancelledWebNavigation = true;
                    args.Cancel = true;

                    await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_FilingNewBenefitLost,
                                                                AppResources.Dialog_Message_FilingNewBenefitLost,
                                                                AppResources.Text_Ok);
                    await this.NavigateSafeAsync(null, this.refreshClaimListParms, null, true);
                }
            }
        }

        /// <summary>
        /// Yes invokes GoBack; No leaves this page and asks for a claim-list refresh.
        /// </summary>
        private async Task PromptAndRetry()
        {
            var shouldRetry = await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericErrorRetry, AppResources.Text_Yes, AppResources.Text_No);
            if (shouldRetry)
            {
                this.GoBack.Invoke();
            }
            else
            {
                await this.NavigateSafeAsync(null, this.refreshClaimListParms, null, true);
            }
        }

        /// <summary>
        /// With refreshClaimList false, an explicit false parameter is sent instead of the shared
        /// refresh set. Only an animated dismiss publishes the root-tab event with the value 1; the
        /// non-animated dismiss used by TriggerModalUrl skips it.
        /// </summary>
        private async Task Dismiss(bool animated, bool refreshClaimList)
        {
            var navParms = !refreshClaimList ? new NavigationParameters { { NavParameters.RefreshClaimList, false } } : this.refreshClaimListParms;
            await this.NavigateSafeAsync(null, navParms, true, animated);
            if (animated)
            {
                this.eventAggregator.GetEvent<NavigateToRootTabEvent>().Publish(1);
            }
        }

        /// <summary>
        /// When dismiss is true, this page is first closed without animation, then the modal event
        /// is published with the target URL and false.
        /// </summary>
        private async Task TriggerModalUrl(string modalUrl, bool dismiss = true, bool refreshClaimList = false)
        {
            if (dismiss)
            {
                await this.Dismiss(false, refreshClaimList);
            }

            this.eventAggregator.GetEvent<NavigateModalEvent>().Publish(Tuple.Create(modalUrl, false));
        }

        /// <summary>
        /// Navigation parameter keys read by CanNavigateAsync and passed by this page's own
        /// navigations.
        /// </summary>
        public static class NavParameters
        {
            public const string BackButtonInitiated = "backButtonInitiated";
            public const string ClaimIdentifier = "claimIdentifier";
            public const string RefreshClaimList = "refreshClaimList";
        }
    }
}
