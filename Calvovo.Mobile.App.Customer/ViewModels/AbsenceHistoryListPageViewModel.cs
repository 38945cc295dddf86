using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Constants;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    // The purpose of this page is to present a list of absence history items that are associated with
    // the logged in customer. The list is presented according to month and year, and these are filtered
    // according to the leaves that the claims api presents.
    internal class AbsenceHistoryListPageViewModel : PageViewModelBase
    {
        // Notfication text when a leave's id is not yet assigned
        private const string NotYetAssigned = "Not yet assigned";

        // Abstractions that we need more than once in this page view model
        private readonly IEnvironmentConfiguration configuration;
        private readonly IAppDataService dataService;
        private readonly IAppDeviceService deviceService;

        // Fields for our properties
        private readonly DelegateCommand<AbsenceHistoryItem> absenceHistorySelectedCommand;
        private readonly DelegateCommand filterCommand;
        private readonly DelegateCommand refreshCommand;
        private readonly double minSecondsToShowLoadingScreen;

        private List<AbsenceHistoryItem> absenceHistoryList;
        private List<ClaimListItem> leaveList;
        private string noItemsText;
        private string selectedMonth;
        private string selectedYear;
        private bool shouldDisplayLoadingOnStatusInfoScreen;
        private bool showStatusInfo;
        private Stopwatch stopwatch;
        private bool uiTestFix;

        public AbsenceHistoryListPageViewModel(
            IAnalyticsService analyticsService,
            IAppDataService dataService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IEnvironmentConfiguration configuration,
            IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.configuration = configuration;
            this.dataService = dataService;
            this.deviceService = deviceService;

            absenceHistorySelectedCommand = new DelegateCommand<AbsenceHistoryItem>(async
                b => await OnAbsenceHistorySelectedAsync(b));
            filterCommand = new DelegateCommand(async () => await Filter());
            refreshCommand = new DelegateCommand(async () => await GetAbsenceHistoryListAsync());

            DateTime now = DateTime.Now;

            absenceHistoryList = new List<AbsenceHistoryItem>();
            // Parsed once here with the current culture, so a missing or non-numeric
            // "BenefitDetailLoadingMinSeconds" setting throws while the page is being built.
            minSecondsToShowLoadingScreen = double.Parse(this.configuration["BenefitDetailLoadingMinSeconds"]);
            // The page opens on the current month and year, as text in the current culture, and
            // GetAbsenceHistoryListAsync parses these strings back into dates.
            selectedYear = now.ToString("yyyy");
            selectedMonth = now.ToString("MMMM");
            shouldDisplayLoadingOnStatusInfoScreen = true;
            showStatusInfo = true;
            stopwatch = new Stopwatch();

            SetNoItemsText();

            // An empty list means the leaves have not been fetched yet, so the first load requests
            // them from the claims API.
            leaveList = new List<ClaimListItem>();
        }

        public List<AbsenceHistoryItem> AbsenceHistoryList
        {
            get => absenceHistoryList;
            set => SetProperty(ref absenceHistoryList, value);
        }

        public DelegateCommand<AbsenceHistoryItem> AbsenceHistorySelectedCommand => absenceHistorySelectedCommand;

        public DelegateCommand FilterCommand => filterCommand;

        public string FilterText
        {
            get
            {
                return HasActiveFilter
                    ? $"{AppResources.Text_Filter.ToLower()}: {AppResources.Text_On.ToLower()}"
                    : $"{AppResources.Text_Filter.ToLower()}";
            }
        }

        /// <summary>
        /// A filter counts as active when at least one leave is deselected, so with every leave
        /// selected the label shows no "on" suffix.
        /// </summary>
        public bool HasActiveFilter => leaveList.Any(l => l.Selected == false);

        /// <summary>
        /// Null-conditional comparison gives false for a null list, so a null list reads as having
        /// no items.
        /// </summary>
        public bool HasItems => absenceHistoryList?.Count > 0;

        public bool HasLeaves => leaveList?.Count > 0;

        public string NoItemsText
        {
            get => noItemsText;
            set => SetProperty(ref noItemsText, value);
        }

        public DelegateCommand RefreshCommand => refreshCommand;

        public string SelectedMonth
        {
            get => selectedMonth;
            set => SetProperty(ref selectedMonth, value);
        }

        public string SelectedYear
        {
            get => selectedYear;
            set => SetProperty(ref selectedYear, value);
        }

        public bool ShouldDisplayLoadingOnStatusInfoScreen
        {
            get => shouldDisplayLoadingOnStatusInfoScreen;
            set => SetProperty(ref shouldDisplayLoadingOnStatusInfoScreen, value);
        }

        public bool ShowStatusInfo
        {
            get => showStatusInfo;
            set => SetProperty(ref showStatusInfo, value);
        }

        #region NavParameters
        public static class NavParameters
        {
            public const string LeaveList = "LeaveList";
        }
        #endregion

        #region OnNavigatedTo
        /// <summary>
        /// async void, so an exception thrown while loading is not seen by the caller that
        /// navigates here.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Reinitialize the item list to force a UI refresh if necessary.
            // This is a strange fix for how the UI operates during the UI test
            if (uiTestFix)
            {
                uiTestFix = false;
                AbsenceHistoryList = new List<AbsenceHistoryItem>();
            }

            // Retrieve information from a navigation parameter passed in
            if (parameters.TryGetValue(NavParameters.LeaveList, out List<ClaimListItem> tempLeaveList))
            {
                // The list that comes back from the filter page replaces the current one, and its
                // Selected flags then decide which absences are shown.
                leaveList = tempLeaveList;
            }

            // Load the screen
            await GetAbsenceHistoryListAsync();
        }
        #endregion

        #region DelegateCommand Handlers
        private async Task Filter()
        {
            NavigationParameters parameters = new NavigationParameters
            {
                { AbsenceHistoryFilterPageViewModel.NavParameters.LeaveList, leaveList }
            };
            await NavigateSafeAsync(nameof(Views.AbsenceHistoryFilterPage), parameters);
        }
        #endregion

        #region Private Helpers
        // Method to use HTTP calls to our backend services to retrieve absence history and leave information
        private async Task GetAbsenceHistoryListAsync()
        {
            ShouldDisplayLoadingOnStatusInfoScreen = true;
            stopwatch.Restart();
            IsBusy = true;

            // Calculate dates from and to
            DateTime firstOfTheMonth = DateTime.Parse(selectedMonth + " 1, " + selectedYear);
            DateTime dateFrom = new DateTime(firstOfTheMonth.Year, firstOfTheMonth.Month, 1);
            // dateTo is the last day of the month, so the request covers the whole month; absences
            // are then kept by the month test further down.
            DateTime dateTo = new DateTime(firstOfTheMonth.Year, firstOfTheMonth.Month, 1).AddMonths(1).AddDays(-1);

            // Set stand by default values for our response objects
            HttpResponse<List<AbsenceHistoryItem>> ahResponse = new HttpResponse<List<AbsenceHistoryItem>>(HttpStatusCode.NoContent, null);
            HttpResponse<ClaimListResponse> cResponse = new HttpResponse<ClaimListResponse>(HttpStatusCode.NoContent, null);

            // Make HTTP requests concurrently
            await Task.WhenAll(Task.Run(async () => ahResponse = await dataService.GetAbsenceHistory(dateFrom.ToString("yyyy-MM-dd"), dateTo.ToString("yyyy-MM-dd"))),
                Task.Run(async () => { if (!HasLeaves) { cResponse = await dataService.GetClaimList(); } }));
            stopwatch.Stop();

            // Check API calls for failure
            if (ahResponse.ConvertToDerivedResponseCode() != DerivedHttpResponseCodes.Success || (!HasLeaves && cResponse?.ConvertToDerivedResponseCode() != DerivedHttpResponseCodes.Success))
            {
                AbsenceHistoryList = new List<AbsenceHistoryItem>();
                ShouldDisplayLoadingOnStatusInfoScreen = false;
                IsBusy = false;
                await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericError,
                    AppResources.Dialog_Message_GenericError,
                    AppResources.Text_Ok);
                RaisePropertyChanged(nameof(HasItems));
                RaisePropertyChanged(nameof(FilterText));
                SetNoItemsText();
                IsBusy = false;
                return;
            }

            // List for filtered absence history
            List<AbsenceHistoryItem> filteredAbsenceHistory = new List<AbsenceHistoryItem>();

            // Make leave list
            if (leaveList.Count == 0)
            {
                // Every leave starts out selected, so the first load shows everything. The Select
                // sets the flag on the received objects themselves.
                leaveList = cResponse.Content.Leaves
                    .Select(c =>
                    {
                        c.Selected = true;
                        return c;
                    })
                    .ToList();

                // Remove leaves that have ids that we don't want to show 
                leaveList = leaveList.Where(l => !l.Identifier.Equals(NotYetAssigned) && !l.Identifier.Trim().Equals(string.Empty)).ToList();
            }

            // Apply filtering and add details if necessary
            if (ahResponse.Content != null)
            {
                // This lookup depends on DateValues.Months containing the month name exactly as it
                // appears in SelectedMonth.
                int month = DateValues.Months[SelectedMonth];
                DateTime start = new DateTime(int.Parse(selectedYear), month, 1);
                // end is exclusive. For March 2024 the window is 1 March up to, but not including,
                // 1 April.
                DateTime end = new DateTime(int.Parse(selectedYear), month, 1).AddMonths(1);
                int badDataCount = 0;

                foreach (AbsenceHistoryItem ah in ahResponse.Content)
                {
                    // Matching is by exact identifier. An absence with no leave is reported to
                    // analytics and skipped, and it is not included in badDataCount.
                    ClaimListItem leaveFound = leaveList.Find(l => l.Identifier == ah.LeaveID);

                    // Check if we found a matching leave
                    if (leaveFound == null)
                    {
                        Exception ex = new Exception("Absence History Leave Match Failure");
                        AnalyticsService.TrackException(ex);
                        continue;
                    }

                    // Check if leave is selected in filter
                    if (leaveFound.Selected)
                    {
                        // Absences whose protections are all cancelled are excluded
                        bool allProtectionsCancelled = false;
                        // An empty or null protection list leaves the flag false, so the absence
                        // is kept.
                        if (ah.Protections != null && ah.Protections.Any())
                        {
                            allProtectionsCancelled = true;
                            foreach (ProtectionItem protection in ah.Protections)
                            {
                                // Any status that contains "cancel", ignoring case, counts as
                                // cancelled, so values like "Cancelled" or "Pending cancellation"
                                // both match.
                                if (protection.ProtectionStatus.ToLower().IndexOf("cancel", StringComparison.Ordinal) == -1)
                                {
                                    allProtectionsCancelled = false;
                                }
                            }
                        }

                        // Determine if the absence date range is within the selected month/year.
                        // We want to see if absence.Start or absence.End are between the month the user has selected.
                        if ((ah.Start < start && ah.End >= end ||
                            ah.Start >= start && ah.Start < end ||
                            ah.End >= start && ah.End < end) && !allProtectionsCancelled)
                        {
                            // Update leave title
                            ah.Title = leaveFound?.NameOrProductAndId ?? $"Absence ({ah.LeaveID})";
                            filteredAbsenceHistory.Add(ah);
                        }
                        else
                        {
                            // This count covers absences outside the month as well as absences
                            // whose protections are all cancelled. Absences of deselected leaves
                            // are left out without being counted.
                            badDataCount++;
                        }
                    }
                }

                if (badDataCount > 0)
                {
                    AnalyticsService.TrackEvent("absence_history_bad_data", Tuple.Create("absence_history_excluded_count", badDataCount.ToString()));
                }
            }

            AbsenceHistoryList = filteredAbsenceHistory;

            // Check if we want to show the loading screen to make sure users know that data is loading
            if (ShowStatusInfo)
            {
                // Elapsed.Seconds is only the whole-seconds part (0–59), not the total time, so a
                // 1.9 s load counts as 1.
                if (stopwatch.Elapsed.Seconds > minSecondsToShowLoadingScreen)
                {
                    ShowStatusInfo = false;
                }
                else
                {
                    // The timer keeps the status screen up until the configured minimum has
                    // passed. With a 3 s minimum and 1 whole second elapsed, it waits 2 more
                    // seconds. Returning false stops the timer after it runs once.
                    deviceService.StartTimer(TimeSpan.FromSeconds(minSecondsToShowLoadingScreen - stopwatch.Elapsed.Seconds), () =>
                    {
                        ShowStatusInfo = false;
                        return false;
                    });
                }
            }

            RaisePropertyChanged(nameof(HasItems));
            RaisePropertyChanged(nameof(FilterText));
            SetNoItemsText();
            IsBusy = false;
        }

        private async Task OnAbsenceHistorySelectedAsync(AbsenceHistoryItem item)
        {
            NavigationParameters parameters = new NavigationParameters
            {
                { AbsenceHistoryDetailPageViewModel.NavParameters.AbsenceHistoryItem, item }
            };

            await NavigateSafeAsync(nameof(Views.AbsenceHistoryDetailPage), parameters);
        }

        /// <summary>
        /// The text is built from the selected month and year, so it has to be refreshed after
        /// every load.
        /// </summary>
        private void SetNoItemsText()
        {
            NoItemsText = string.Format(
                AppResources.AbsenceHistory_Label_NoItemsText,
                $"{selectedMonth} {selectedYear}");
        }
        #endregion
    }
}
