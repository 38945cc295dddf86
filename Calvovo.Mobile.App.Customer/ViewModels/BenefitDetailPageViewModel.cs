/*
 * Backs a claim's detail page. OnNavigatingTo gets the claim list item from a navigation
 * parameter, or reloads the claim list and finds the item matching ClaimContext.ClaimId. It then
 * fetches the claim detail and raises change notifications for the many display properties derived
 * from ClaimListItem and ClaimDetail. Three event subscriptions are opened in the constructor and
 * closed in Destroy. Two of these events only mark the page for a detail reload the next time it
 * is navigated to. The first detail load shows the status overlay as its loading screen and keeps
 * it up for a minimum time. The commands place an IVR call, open child pages, or open the status
 * summary.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Prism.Events;
using Prism.Navigation;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Xamarin.Forms;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Constants;
using System.Diagnostics;

namespace Calvovo.Mobile.App.Customer.ViewModels {
    internal class BenefitDetailPageViewModel : PageViewModelBase, IDestructible {
        /// <summary>
        /// Key under which callers pass the ClaimListItem that OnNavigatingTo reads.
        /// </summary>
        public static class NavParameters {
            public const string ClaimListItem = "ClaimListItem";
        }

        private readonly IEnvironmentConfiguration configuration;
        private readonly IAppDataService dataService;
        private readonly IAppDeviceService deviceService;
        private readonly IDeviceCapabilityService deviceCapabilityService;
        private readonly IEventAggregator eventAggregator;
        private readonly DelegateCommand callCommand;
        private readonly DelegateCommand<string> navigateCommand;
        private readonly DelegateCommand statusSummaryCommand;
        private readonly SubscriptionToken benefitNameUpdated;
        private readonly SubscriptionToken documentUploadedEvent;
        /// <summary>
        /// Lower bound for how long the status overlay stays up on the first detail load;
        /// GetClaimDetailAsync compares it with the whole-seconds part of the stopwatch.
        /// </summary>
        private readonly double minSecondsToShowLoadingScreen = 1.0;
        private readonly SubscriptionToken outstandingItemSubmittedEventToken;
        /// <summary>
        /// Chooses between the status overlay and the busy indicator for a detail load; cleared
        /// after the first load or after the claim list is reloaded.
        /// </summary>
        private bool isFirstClaimDetailCall;
        /// <summary>
        /// Set by the document-uploaded and outstanding-item-submitted events so the next
        /// OnNavigatingTo reloads the detail even when it is not a new navigation; cleared after
        /// that reload.
        /// </summary>
        private bool refreshOnNextNavigatingTo;
        private bool shouldDisplayLoadingOnStatusInfoScreen;
        private bool showStatusInfo;
        /// <summary>
        /// Times the detail request so the overlay's remaining display time can be worked out.
        /// </summary>
        private Stopwatch stopwatch; 

        public Color BenefitStatusColor1 {
            get {
                // The closed check comes first, so a closed claim that still has outstanding items
                // is shown in Slate rather than BrightSun.
                if (ClaimDetail?.MainUIStatus?.Equals("Closed", StringComparison.OrdinalIgnoreCase) == true) {
                    return Colors.Slate;
                } else if (ClaimDetail?.HasOutstandingItems == true) {
                    return Colors.BrightSun;
                } else {
                    return Colors.CloudyBlue;
                }
            }
        }

        public Color BenefitStatusColor2 {
            get {
                if (ClaimDetail?.MainUIStatus?.Equals("Closed", StringComparison.OrdinalIgnoreCase) == true) {
                    return Colors.LightGreyLight3;
                } else {
                    return Color.White;
                }
            }
        }

        /// <summary>
        /// Builds a bold span followed by a semibold span. The bold text gets a trailing space only
        /// when it is non-empty: bold "A" and explanation "B" render as "A B", while an empty bold
        /// part adds no leading space. It depends only on ClaimListItem, so OnNavigatingTo raises
        /// it.
        /// </summary>
        public FormattedString BenefitStatusExplanation {
            get {
                string semiBoldText = ClaimListItem?.StatusExplanation ?? string.Empty;
                string boldText = ClaimListItem?.StatusExplanationBold ?? string.Empty;
                if (boldText.Length > 0) {
                    boldText += " ";
                }

                var styledLabel = new FormattedString();
                styledLabel.Spans.Add(new Span {
                    FontFamily = Fonts.OpenSansBold,
                    Text = boldText
                });
                styledLabel.Spans.Add(new Span {
                    FontFamily = Fonts.OpenSansSemiBold,
                    Text = semiBoldText
                });

                return styledLabel;
            }
        }

        public DelegateCommand CallCommand => callCommand;

        public ClaimDetail ClaimDetail { get; private set; }
        /// <summary>
        /// Maps 0 to 3 completed parts to quarter-step images; any other count returns an empty
        /// string. For example, 2 completed parts select the 50 image.
        /// </summary>
        public string ClaimFormCompletionProgressIcon {
            get {
                if (ShouldDisplayClaimFormCompletion) {
                    var claimFormParts = ClaimDetail.ClaimFormParts;
                    switch (ClaimDetail.ClaimFormPartsCompleted) {
                        case 0:
                            return "claimFormCompletionSmall0.png";
                        case 1:
                            return "claimFormCompletionSmall25.png";
                        case 2:
                            return "claimFormCompletionSmall50.png";
                        case 3:
                            return "claimFormCompletionSmall75.png";
                        default:
                            break;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Fills the resource's placeholders with completed parts and total parts, e.g. 1 and 4. It
        /// is empty whenever the completion panel is hidden.
        /// </summary>
        public string ClaimFormCompletionProgressLabel => ShouldDisplayClaimFormCompletion ? string.Format(AppResources.BenefitDetail_Label_ClaimFormCompletionProgresss, ClaimDetail.ClaimFormPartsCompleted, ClaimDetail.ClaimFormParts.Count()) : string.Empty;
        public ClaimListItem ClaimListItem { get; private set; }
        public string DirectDepositLabel => ClaimDetail?.HasDirectDeposit == true ? AppResources.BenefitDetail_Button_UpdateDirectDeposit : AppResources.BenefitDetail_Button_DirectDeposit;
        /// <summary>
        /// All FirstBigButton properties check ADA before FML, so an item flagged as both is
        /// treated as ADA. Otherwise the text shows the last payment date as M/d, e.g. March 5
        /// becomes "3/5", or a no-payments label when there is no recent payment or date.
        /// </summary>
        public string FirstBigButtonBottomText {
            get {
                if (ClaimListItem?.IsFmlAdaClaim == true) {
                    return string.Empty;
                } else if (ClaimListItem?.IsFmlClaim == true) {
                    return AppResources.BenefitDetail_Button_PlanAbsence3;
                } else if (ClaimListItem?.HasRecentPayment == true && ClaimListItem?.MostRecentPaymentDate != null) {
                    return string.Format(AppResources.BenefitDetail_Button_RecentPayments3, ClaimListItem.MostRecentPaymentDate.Value.ToString("M/d"));
                } else {
                    return AppResources.BenefitDetail_Label_NoPayments;
                }
            }
        }
        /// <summary>
        /// The returned page name is bound as the NavigateCommand argument and goes through
        /// NavigateAsync.
        /// </summary>
        public string FirstBigButtonCommandParameter {
            get {
                if (ClaimListItem?.IsFmlAdaClaim == true) {
                    return "ADARequestPage";
                } else if (ClaimListItem?.IsFmlClaim == true) {
                    return "AbsencesPage";
                } else {
                    return "ViewPaymentsPage";
                }
            }
        }
        public string FirstBigButtonIcon {
            get {
                if (ClaimListItem?.IsFmlAdaClaim == true) {
                    return "benefitDetailAdaRequest.png";
                } else if (ClaimListItem?.IsFmlClaim == true) {
                    return "benefitDetailAbsence.png";
                } else {
                    return "benefitDetailPayments.png";
                }
            }
        }
        /// <summary>
        /// Comparing with false means a null ClaimListItem yields an empty string. The amount
        /// appears only for a non-FML, non-ADA item with a recent payment.
        /// </summary>
        public string FirstBigButtonNumberText => ClaimListItem?.IsFmlClaim == false && ClaimListItem?.IsFmlAdaClaim == false && ClaimListItem?.HasRecentPayment == true ? ClaimListItem.MostRecentPaymentAmount : string.Empty;
        public string FirstBigButtonTopText1 {
            get {
                if (ClaimListItem?.IsFmlAdaClaim == true) {
                    return AppResources.BenefitDetail_Button_AdaRequest1;
                } else if (ClaimListItem?.IsFmlClaim == true) {
                    return AppResources.BenefitDetail_Button_PlanAbsence1;
                } else {
                    return AppResources.BenefitDetail_Button_RecentPayments1;
                }
            }
        }
        public string FirstBigButtonTopText2 {
            get {
                if (ClaimListItem?.IsFmlAdaClaim == true) {
                    return AppResources.BenefitDetail_Button_AdaRequest2;
                } else if (ClaimListItem?.IsFmlClaim == true) {
                    return AppResources.BenefitDetail_Button_PlanAbsence2;
                } else {
                    return AppResources.BenefitDetail_Button_RecentPayments2;
                }
            }
        }
        public string LettersAndDocsLabel => string.Format(AppResources.BenefitDetail_Button_LettersAndDocs3, ClaimListItem.DisplayType);
        public DelegateCommand<string> NavigateCommand => navigateCommand;
        public string NavigationHeaderText => $"{ClaimListItem?.DisplayType} {AppResources.Text_Detail} - {ClaimListItem?.Identifier}";
        public override bool ReceivesPrimaryNavigationEvents => true;
        public bool ShouldDisplayAddAbsence => ClaimListItem.IsFmlAdaClaim && !ClaimListItem.IsArchived;
        public bool ShouldDisplayCallButton => deviceCapabilityService.CanMakePhoneCalls();
        /// <summary>
        /// Requires all of the following: product STD or LTD; status FLCL or INEVL;
        /// HasOutstandingItems exactly false; at least one requested item of type Claim; and fewer
        /// completed parts than total parts. A null ClaimDetail fails the first test, so the
        /// unguarded ClaimDetail access at the end is never reached in that case.
        /// </summary>
        public bool ShouldDisplayClaimFormCompletion => ((ClaimDetail?.ProductCode?.Equals("STD", StringComparison.OrdinalIgnoreCase) == true || ClaimDetail?.ProductCode?.Equals("LTD", StringComparison.OrdinalIgnoreCase) == true)
            && (ClaimDetail?.Status?.Equals("FLCL", StringComparison.OrdinalIgnoreCase) == true || ClaimDetail?.Status?.Equals("INEVL", StringComparison.OrdinalIgnoreCase) == true)
            && ClaimDetail?.HasOutstandingItems == false
            && ClaimDetail?.RequestedInfoItems?.Any(r => r.Type?.Equals("Claim", StringComparison.OrdinalIgnoreCase) ?? false) == true
            && ClaimDetail.ClaimFormPartsCompleted < ClaimDetail.ClaimFormParts.Count());
        public bool ShouldDisplayDirectDeposit => (ClaimDetail?.IsEligibleForDirectDeposit ?? false) && !ClaimListItem.IsArchived;
        /// <summary>
        /// False only for an archived FML claim that is not ADA.
        /// </summary>
        public bool ShouldDisplayFirstBigButton => !ClaimListItem.IsFmlClaim || ClaimListItem.IsFmlAdaClaim || !ClaimListItem.IsArchived;
        /// <summary>
        /// Forms show for non-archived claims that are either not FML or are ADA.
        /// </summary>
        public bool ShouldDisplayForms => !ClaimListItem.IsArchived && (!ClaimListItem.IsFmlClaim || ClaimListItem.IsFmlAdaClaim) ;
        public bool ShouldDisplayPlanAbsence => ClaimListItem.IsFmlClaim && !ClaimListItem.IsFmlAdaClaim && !ClaimListItem.IsArchived;

        /// <summary>
        /// Drives the status overlay. It is shown on the first detail load and by
        /// StatusSummaryCommand, and hidden after the minimum loading time.
        /// </summary>
        public bool ShowStatusInfo {
            get => showStatusInfo;
            set => SetProperty(ref showStatusInfo, value);
        }

        /// <summary>
        /// True while a detail load uses the overlay; StatusSummaryAsync sets it false so the
        /// overlay shows status rather than loading.
        /// </summary>
        public bool ShouldDisplayLoadingOnStatusInfoScreen {
            get => shouldDisplayLoadingOnStatusInfoScreen;
            set => SetProperty(ref shouldDisplayLoadingOnStatusInfoScreen, value);
        }
        public DelegateCommand StatusSummaryCommand => statusSummaryCommand;

        public BenefitDetailPageViewModel(IAnalyticsService analyticsService,
                                          IAppDataService dataService,
                                          IAppDeviceService deviceService,
                                          IDeviceCapabilityService deviceCapabilityService,
                                          IEnvironmentConfiguration configuration,
                                          IEventAggregator eventAggregator,
                                          Prism.Services.IPageDialogService dialogService,
                                          INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService) {
            this.configuration = configuration;
            this.dataService = dataService;
            this.deviceService = deviceService;
            this.deviceCapabilityService = deviceCapabilityService;
            this.eventAggregator = eventAggregator;
            // Tokens are kept so Destroy can remove exactly these subscriptions.
            benefitNameUpdated = eventAggregator.GetEvent<BenefitNameUpdatedEvent>().Subscribe(OnBenefitNameUpdated);
            documentUploadedEvent = eventAggregator.GetEvent<DocumentUploadedEvent>().Subscribe(OnDocumentUploaded);
            outstandingItemSubmittedEventToken = eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Subscribe(OnOutstandingItemSubmitted);
            stopwatch = new Stopwatch();
            // The first detail load uses the status overlay as its loading screen.
            isFirstClaimDetailCall = true;
            callCommand = new DelegateCommand(OnCall);
            navigateCommand = new DelegateCommand<string>(OnNavigate);
            statusSummaryCommand = new DelegateCommand(OnStatusSummary);
        }

        public void Destroy() {
            eventAggregator.GetEvent<BenefitNameUpdatedEvent>().Unsubscribe(benefitNameUpdated);
            eventAggregator.GetEvent<DocumentUploadedEvent>().Unsubscribe(documentUploadedEvent);
            eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Unsubscribe(outstandingItemSubmittedEventToken);
        }

        /// <summary>
        /// Runs as async void. An explicit ClaimListItem parameter wins. Without one, and with no
        /// identifier already held, the claim list is fetched. The detail is then loaded only for a
        /// new navigation or after a flagged event.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters) {
            base.OnNavigatingTo(parameters);

            if (parameters.TryGet(NavParameters.ClaimListItem, out ClaimListItem claimListItem)) {
                ClaimListItem = claimListItem;
                RaisePropertyChanged(nameof(ClaimListItem));
                RaisePropertyChanged(nameof(BenefitStatusExplanation));
                RaisePropertyChanged(nameof(NavigationHeaderText));
            } else if (string.IsNullOrWhiteSpace(ClaimListItem?.Identifier)) {
                var response = await dataService.GetClaimList();
                if (response.ConvertToDerivedResponseCode().Equals(nameof(DerivedHttpResponseCodes.Success))) {
                    ClaimListItem = response.Content?.GetClaimListItem(c => c.Identifier == ClaimContext.ClaimId) ?? ClaimListItem;
                    RaisePropertyChanged(nameof(ClaimListItem));
                    RaisePropertyChanged(nameof(BenefitStatusExplanation));
                    RaisePropertyChanged(nameof(NavigationHeaderText));
                    isFirstClaimDetailCall = false;
                } else {
                    // On failure the busy state is cleared, an alert is shown, the page navigates
                    // back, and the return skips the detail load.
                    IsBusy = false;
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                    await NavigateSafeAsync(null, null, null, true, false, NavigationMode.Back);
                    return;
                }
            }

            // Coming back from a child page without a flagged event keeps the detail already
            // loaded.
            if (parameters.IsNewNavigation() || refreshOnNextNavigatingTo) {
                await GetClaimDetailAsync();
                isFirstClaimDetailCall = false;
                refreshOnNextNavigatingTo = false;
            }
        }

        /// <summary>
        /// Requests an IVR token for this claim's product, policy and source system, then dials the
        /// configured IvrTelephone number joined to the token by two commas, e.g. "N,,T".
        /// </summary>
        private async Task CallAsync() {
            IsBusy = true;
            var ivrTokenResponse = await dataService.GetIvrToken(ClaimDetail.ProductCode, ClaimDetail.ProductType, ClaimDetail.PolicyNumber, ClaimListItem.ClaimSourceSystem);
            IsBusy = false;

            if (ivrTokenResponse.ConvertToDerivedResponseCode().Equals(nameof(DerivedHttpResponseCodes.Success))) {
                AnalyticsService.TrackEvent("call_about_this_benefit", ClaimContext);

                string phone = $"{configuration["IvrTelephone"]},,{ivrTokenResponse.Content.Token}";
                // When TryAndTrack reports failure, the alert shows the full dial string so the
                // user can dial it by hand.
                if (!AnalyticsService.TryAndTrack(() => deviceService.Call(phone))) {
                    await DialogService.DisplayAlertAsync(Calvovo.Mobile.App.Customer.Views.AppResources.Text_Alert_Title, $"{AppResources.Contact_Alert_Call} {phone}", Calvovo.Mobile.App.Customer.Views.AppResources.Text_Ok);
                }
            } else {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
            }
        }

        /// <summary>
        /// Loads the claim detail behind either the overlay (first call) or the busy indicator
        /// (later calls). On success it refreshes every dependent binding; on failure it alerts and
        /// navigates back.
        /// </summary>
        private async Task GetClaimDetailAsync() {
            ShouldDisplayLoadingOnStatusInfoScreen = true;

            stopwatch.Restart();
            // On the first call the overlay is the only loading visual, so IsBusy stays false.
            ShowStatusInfo = isFirstClaimDetailCall;
            IsBusy = !ShowStatusInfo;
            var claimDetailResponse = await dataService.GetClaimDetail(ClaimContext);
            stopwatch.Stop();

            IsBusy = false;
            if (claimDetailResponse.ConvertToDerivedResponseCode().Equals(nameof(DerivedHttpResponseCodes.Success))) {
                // Every property that reads ClaimDetail or ClaimListItem is re-raised, since none
                // of them notify on their own.
                ClaimDetail = claimDetailResponse.Content.ClaimDetail;
                RaisePropertyChanged(nameof(ClaimDetail));
                RaisePropertyChanged(nameof(BenefitStatusColor1));
                RaisePropertyChanged(nameof(BenefitStatusColor2));
                RaisePropertyChanged(nameof(ClaimFormCompletionProgressIcon));
                RaisePropertyChanged(nameof(ClaimFormCompletionProgressLabel));
                RaisePropertyChanged(nameof(DirectDepositLabel));
                RaisePropertyChanged(nameof(FirstBigButtonBottomText));
                RaisePropertyChanged(nameof(FirstBigButtonCommandParameter));
                RaisePropertyChanged(nameof(FirstBigButtonIcon));
                RaisePropertyChanged(nameof(FirstBigButtonNumberText));
                RaisePropertyChanged(nameof(FirstBigButtonTopText1));
                RaisePropertyChanged(nameof(FirstBigButtonTopText2));
                RaisePropertyChanged(nameof(LettersAndDocsLabel));
                RaisePropertyChanged(nameof(ShouldDisplayAddAbsence));
                RaisePropertyChanged(nameof(ShouldDisplayClaimFormCompletion));
                RaisePropertyChanged(nameof(ShouldDisplayDirectDeposit));
                RaisePropertyChanged(nameof(ShouldDisplayFirstBigButton));
                RaisePropertyChanged(nameof(ShouldDisplayForms));
                RaisePropertyChanged(nameof(ShouldDisplayPlanAbsence));
                if (ShowStatusInfo) {
                    // Elapsed.Seconds is the whole-seconds part only. A 0.8 s request gives 0, so
                    // a 1 s timer runs and the overlay lasts about 1.8 s. A 1.5 s request gives 1,
                    // which is not above 1.0, so a zero timer runs. Only 2 s or more hides the
                    // overlay at once.
                    if (stopwatch.Elapsed.Seconds > minSecondsToShowLoadingScreen) {
                        ShowStatusInfo = false;
                    } else {
                        // The callback returns false so the timer fires once.
                        deviceService.StartTimer(TimeSpan.FromSeconds(minSecondsToShowLoadingScreen - stopwatch.Elapsed.Seconds),
                                          () => {
                                              ShowStatusInfo = false;
                                              return false;
                                          });
                    }
                }
            } else {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await NavigateSafeAsync(null, null, null, true, false, NavigationMode.Back);
            }
        }

        /// <summary>
        /// Builds the parameters each target page reads; most pages get ClaimDetail. Keys matching
        /// no case navigate with an empty parameter set.
        /// </summary>
        private async Task NavigateAsync(string navKey) {
            var parameters = new NavigationParameters();
            switch (navKey) {
                case nameof(AbsencesPage):
                    parameters.Add("showBackButton", true);
                    break;
                case nameof(AddAbsencePage):
                    parameters.Add("ClaimDetail", ClaimDetail);
                    break;
                case nameof(ClaimFormCompletionPage):
                    parameters.Add("ClaimDetail", ClaimDetail);
                    break;
                case nameof(ContactInformationPage):
                    parameters.Add("ClaimDetail", ClaimDetail);
                    break;
                case nameof(LettersAndDocumentsPage):
                    parameters.Add("ClaimDetail", ClaimDetail);
                    break;
                case nameof(SendCalvovoInformationPage):
                    parameters.Add("ClaimDetail", ClaimDetail);
                    // Passes the archived flag along with the detail so the target page can tell
                    // archived claims apart.
                    parameters.Add("ArchivedClaim", ClaimListItem.IsArchived);
                    break;
                case nameof(RecentActivityPage):
                    // Only the recent activity list is passed, not the whole ClaimDetail.
                    parameters.Add("RecentActivityItems", ClaimDetail.RecentActivity);
                    break;
                case nameof(ViewPaymentsPage):
                    parameters.Add("ClaimDetail", ClaimDetail);
                    break;
                case nameof(ADARequestPage):
                    break;
                case nameof(FormsPage):
                    break;
            }

            await NavigateSafeAsync(navKey, parameters);
        }

        /// <summary>
        /// Writes the new name to both the list item and the detail, then rebuilds ClaimContext
        /// from the list item so later requests and analytics carry the new name.
        /// </summary>
        private void OnBenefitNameUpdated(ClaimContext claimContext) {
            ClaimListItem.ClaimName = claimContext.ClaimName;
            ClaimDetail.ClaimName = claimContext.ClaimName;
            ClaimContext = ClaimListItem.ToClaimContext();
            RaisePropertyChanged(nameof(ClaimListItem));
        }

        /// <summary>
        /// Only flags a refresh; the reload happens on the next OnNavigatingTo, i.e. when the user
        /// returns to this page.
        /// </summary>
        private void OnDocumentUploaded() {
            refreshOnNextNavigatingTo = true;
        }

        private void OnOutstandingItemSubmitted() {
            refreshOnNextNavigatingTo = true;
        }

        /// <summary>
        /// With outstanding items it opens the outstanding items page with the detail. Otherwise it
        /// shows the overlay in status mode without the loading display.
        /// </summary>
        private async Task StatusSummaryAsync() {
            if (ClaimDetail?.HasOutstandingItems == true) {
                var parameters = new NavigationParameters { { "ClaimDetail", ClaimDetail } };
                await NavigateSafeAsync(nameof(OutstandingItemsPage), parameters);
            } else {
                ShouldDisplayLoadingOnStatusInfoScreen = false;
                ShowStatusInfo = true;
            }
        }

        /// <summary>
        /// These async void wrappers adapt the Task-returning methods to the Action delegates that
        /// DelegateCommand takes.
        /// </summary>
        private async void OnCall() => await CallAsync();

        private async void OnNavigate(string s) => await NavigateAsync(s);

        private async void OnStatusSummary() => await StatusSummaryAsync();
    }
}
