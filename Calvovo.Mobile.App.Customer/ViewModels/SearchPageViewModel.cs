/*
 * Filters the app's navigation items by typed text and navigates to the chosen one. On forward
 * navigation, OnNavigatingTo fetches the claim list to pick the suggested list and to limit
 * searchable items to matching claim types. It then sorts them, restores recently searched items
 * from storage, and drops the local authentication page when neither touch nor face authentication
 * is available. Typing runs SearchTextChanged, which matches descriptions and tags. NavigateToItem
 * keeps the recent list at four entries and saves it as JSON keys, then either publishes a modal
 * event after going back or defers to the base navigation.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Constants;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class SearchPageViewModel : PageViewModelBaseNav
    {
        #region Constants

        /// <summary>
        /// Longer text is cut in SearchTextChanged; for example, 25 typed characters filter on the
        /// first 20.
        /// </summary>
        private const int MaxLengthSearchText = 20;

        #endregion

        #region Fields

        private readonly DelegateCommand clearSearchTextCommand;

        private readonly DelegateCommand<NavigationItem> navigateToRecentSearchItemCommand;

        private readonly DelegateCommand<NavigationItem> navigateToResultSearchItemCommand;

        private readonly DelegateCommand<NavigationItem> navigateToSuggestedSearchItemCommand;

        private readonly DelegateCommand suggestNewTermCommand;

        private readonly IAppDataService dataService;

        private readonly IDeviceCapabilityService deviceCapabilityService;

        private readonly IEventAggregator eventAggregator;

        private readonly ISimpleStorage simpleStorage;

        private List<NavigationItem> filteredList;

        /// <summary>
        /// False when the active claim types select no suggested list.
        /// </summary>
        private bool hasSuggested;

        private List<NavigationItem> recentlySearchedList;

        /// <summary>
        /// Items the user can find; built and sorted in OnNavigatingTo and filtered in
        /// SearchTextChanged.
        /// </summary>
        private List<NavigationItem> searchList;

        private string searchText;

        private List<NavigationItem> suggestedList;

        #endregion

        #region Constructors

        public SearchPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService,
            INavigationService navigationService, IEnvironmentConfiguration configuration,
            IAppDataService dataService, ISimpleStorage simpleStorage, IDeviceCapabilityService deviceCapabilityService,
            IEventAggregator eventAggregator) : base(analyticsService, dialogService, navigationService, configuration)
        {
            this.dataService = dataService;
            this.deviceCapabilityService = deviceCapabilityService;
            this.eventAggregator = eventAggregator;
            this.simpleStorage = simpleStorage;

            filteredList = new List<NavigationItem>();
            recentlySearchedList = new List<NavigationItem>();
            searchList = new List<NavigationItem>();
            searchText = string.Empty;
            // Default suggestions until OnNavigatingTo reads the active claim types.
            suggestedList = AppNavigationConfiguration.SuggestedSearchListClaimsOnly;

            // Clearing goes through the SearchText setter so the filter and flags are recomputed.
            clearSearchTextCommand = new DelegateCommand(() => SearchText = string.Empty);

            navigateToRecentSearchItemCommand = new DelegateCommand<NavigationItem>(async (item) => { await NavigateToRecentItem(item); });
            navigateToResultSearchItemCommand = new DelegateCommand<NavigationItem>(async (item) => { await NavigateToResultItem(item); });
            navigateToSuggestedSearchItemCommand = new DelegateCommand<NavigationItem>(async (item) => { await NavigateToSuggestedItem(item); });
            suggestNewTermCommand = new DelegateCommand(async () => await SuggestNewTerm());
        }

        #endregion

        #region Properties

        public DelegateCommand ClearSearchTextCommand
        {
            get
            {
                return clearSearchTextCommand;
            }
        }

        public List<NavigationItem> FilteredList
        {
            get
            {
                return filteredList;
            }
            private set
            {
                SetProperty(ref filteredList, value);
                RaisePropertyChanged(nameof(HasValuesFilteredList));
            }
        }

        public bool HasSearchTextWithNoResults
        {
            get
            {
                return HasValueSearchText && !HasValuesFilteredList;
            }
        }

        public bool HasSuggested
        {
            get
            {
                return hasSuggested;
            }
            private set
            {
                SetProperty(ref hasSuggested, value);
            }
        }

        public bool HasValueSearchText
        {
            get
            {
                // Uses the untrimmed length, so whitespace-only text such as two spaces counts as
                // a value while SearchTextChanged leaves FilteredList empty, making
                // HasSearchTextWithNoResults true.
                return SearchText.Length > 0;
            }
        }

        public bool HasValuesFilteredList
        {
            get
            {
                return filteredList.Count > 0;
            }
        }

        public bool HasValuesRecentlySearched
        {
            get
            {
                return recentlySearchedList?.Count > 0;
            }
        }

        public DelegateCommand<NavigationItem> NavigateToRecentSearchItemCommand
        {
            get
            {
                return navigateToRecentSearchItemCommand;
            }
        }

        public DelegateCommand<NavigationItem> NavigateToResultSearchItemCommand
        {
            get
            {
                return navigateToResultSearchItemCommand;
            }
        }

        public DelegateCommand<NavigationItem> NavigateToSuggestedSearchItemCommand
        {
            get
            {
                return navigateToSuggestedSearchItemCommand;
            }
        }

        public List<NavigationItem> RecentlySearchedList
        {
            get
            {
                return recentlySearchedList;
            }
            private set
            {
                SetProperty(ref recentlySearchedList, value);
                RaisePropertyChanged(nameof(HasValuesRecentlySearched));
            }
        }

        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                // Only Environment.NewLine sequences are removed before storing; a null value
                // throws from Replace.
                SetProperty(ref searchText, value.Replace(Environment.NewLine, string.Empty));
                // Runs even when SetProperty saw no change, so the filter is recomputed on every
                // assignment.
                SearchTextChanged();
            }
        }

        public List<NavigationItem> SuggestedList
        {
            get
            {
                return suggestedList;
            }
            private set
            {
                SetProperty(ref suggestedList, value);
            }
        }

        public DelegateCommand SuggestNewTermCommand
        {
            get
            {
                return suggestNewTermCommand;
            }
        }

        #endregion

        #region Methods

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            IsBusy = true;

            // On back navigation the lists from the earlier visit are kept and nothing is
            // reloaded.
            if (!parameters.IsBackNavigation())
            {
                var claimListResponse = await this.dataService.GetClaimList();
                if (claimListResponse.ConvertToDerivedResponseCode().Equals(DerivedHttpResponseCodes.Success))
                {
                    var claimTypes = claimListResponse.Content.ActiveClaimTypes;

                    HasSuggested = true;
                    // Claim only, leave only, and both each choose their own list. ADARequest is
                    // checked only when neither Claim nor Leave is set. When nothing matches, the
                    // final branch sets HasSuggested back to false and SuggestedList keeps its
                    // earlier value.
                    if (claimTypes.Claim && !claimTypes.Leave)
                    {
                        SuggestedList = AppNavigationConfiguration.SuggestedSearchListClaimsOnly;
                    }
                    else if (claimTypes.Leave && !claimTypes.Claim)
                    {
                        SuggestedList = AppNavigationConfiguration.SuggestedSearchListLeavesOnly;
                    }
                    else if (claimTypes.Leave && claimTypes.Claim)
                    {
                        SuggestedList = AppNavigationConfiguration.SuggestedSearchListClaimsAndLeaves;
                    }
                    else if (claimTypes.ADARequest)
                    {
                        SuggestedList = AppNavigationConfiguration.SuggestedSearchListADARequestOnly;
                    }
                    else
                    {
                        HasSuggested = false;
                    }

                    // Keeps items whose RequiredClaimTypes match the active types; on a failed
                    // response the match is against ClaimType(false, false, false) instead.
                    searchList = AppNavigationConfiguration.List.Where(i => i.RequiredClaimTypes.Matches(claimTypes)).ToList();
                }
                else
                {
                    searchList = AppNavigationConfiguration.List.Where(i => i.RequiredClaimTypes.Matches(new ClaimType(false, false, false))).ToList();
                }

                // Ordinal comparison orders by character code, so "Zone" sorts before "apple".
                searchList.Sort((x, y) => string.Compare(x.Description, y.Description, StringComparison.Ordinal));

                // The stored value is a JSON array of navigation keys, written by NavigateToItem.
                var recentlySearchedItemsJson = this.simpleStorage.GetValue(PersistentStringStorageKeys.RecentlySearchedItems);
                if (!string.IsNullOrWhiteSpace(recentlySearchedItemsJson))
                {
                    var newList = new List<NavigationItem>();

                    try
                    {
                        var items = JsonConvert.DeserializeObject<List<string>>(recentlySearchedItemsJson);

                        foreach (var item in items)
                        {
                            // Keys are resolved against the full AppNavigationConfiguration.List,
                            // not the claim-filtered searchList.
                            var result = AppNavigationConfiguration.List.Find((i) => item.Equals(i.NavigationKey));

                            if (result != null)
                            {
                                newList.Add(result);
                            }
                            else
                            {
                                // An unknown key is logged and the whole stored entry removed, but
                                // the loop goes on, so known keys still reach newList for this
                                // visit.
                                this.AnalyticsService.TrackException(new Exception($"Unable to find recently searched item for key: {item}"));
                                await this.simpleStorage.RemoveValueAsync(PersistentStringStorageKeys.RecentlySearchedItems);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Unparsable JSON is logged and the stored entry removed; newList keeps
                        // whatever was added before the exception.
                        this.AnalyticsService.TrackException(e);
                        await this.simpleStorage.RemoveValueAsync(PersistentStringStorageKeys.RecentlySearchedItems);
                    }

                    RecentlySearchedList = newList;
                }

                // The authentication page is removed only when both touch and face authentication
                // are unavailable.
                var removeAuthentication = !await this.deviceCapabilityService.CanDoTouchAuthentication();
                
                if (removeAuthentication)
                {
                    removeAuthentication = !await this.deviceCapabilityService.CanDoFaceAuthentication();
                }
                if (removeAuthentication)
                {
                    // Find yields null when the page is absent, and List.Remove(null) then just
                    // returns false.
                    searchList.Remove(searchList.Find((i) => i.NavigationKey == nameof(Views.LocalAuthenticationPage)));
                    RecentlySearchedList.Remove(RecentlySearchedList.Find((i) => i.NavigationKey == nameof(Views.LocalAuthenticationPage)));
                }
            }

            IsBusy = false;
        }

        protected async override Task NavigateToItem(NavigationItem item, NavigationParameters claimContextParameters
            = null, bool relativeToPage = false)
        {
            IsBusy = true;

            // An item that must have a claim chosen is recorded only once claim context parameters
            // are supplied; without them it goes straight to the base navigation.
            if (!item.MustChooseClaim || claimContextParameters != null)
            {

                // Matching is by Description; an item already present keeps its position rather
                // than moving to the front.
                var result = RecentlySearchedList.Find((i) => i.Description == item.Description);

                if (result == null)
                {
                    RecentlySearchedList.Insert(0, item);
                }

                // At most one item is inserted per call, so dropping the last entry keeps four:
                // four stored plus one new gives five, and the oldest is removed.
                if (RecentlySearchedList.Count > 4)
                {
                    RecentlySearchedList.Remove(RecentlySearchedList.Last());
                }

                // The list is changed in place, so no setter runs and the changes are raised by
                // hand.
                RaisePropertyChanged(nameof(HasValuesRecentlySearched));
                RaisePropertyChanged(nameof(RecentlySearchedList));

                // Only keys are saved; OnNavigatingTo resolves them back to items.
                var listKeys = RecentlySearchedList.Select(i => i.NavigationKey).ToList();

                var json = JsonConvert.SerializeObject(listKeys);

                await this.simpleStorage.SetValueAsync(PersistentStringStorageKeys.RecentlySearchedItems, json);

                // Modal items navigate back, wait 250 ms, then publish NavigateModalEvent with the
                // item's Uri and true, returning before the base navigation.
                if (item.Modal)
                {
                    await NavigateSafeAsync(null, null, null, true, false, NavigationMode.Back, true, true);
                    await Task.Delay(250);

                    this.eventAggregator.GetEvent<NavigateModalEvent>().Publish(Tuple.Create(item.Uri, true));

                    return;
                }
            }

            await base.NavigateToItem(item, claimContextParameters, relativeToPage);
            IsBusy = false;
        }

        /// <summary>
        /// The recent, result and suggested handlers differ only in the analytics type they record.
        /// </summary>
        private async Task NavigateToRecentItem(NavigationItem item)
        {
            this.TrackAnalytics(item.Description, "recent");

            await NavigateToItem(item);
        }

        private async Task NavigateToResultItem(NavigationItem item)
        {
            this.TrackAnalytics(item.Description, "result");

            await NavigateToItem(item);
        }

        private async Task NavigateToSuggestedItem(NavigationItem item)
        {
            this.TrackAnalytics(item.Description, "suggested");

            await NavigateToItem(item);
        }

        private async Task SuggestNewTerm()
        {
            // The term is recorded before the text is cleared, then a dialog is shown.
            this.AnalyticsService.TrackEvent("suggest", Tuple.Create("search_term", this.SearchText));
            this.SearchText = string.Empty;

            await this.DialogService.DisplayAlertAsync(AppResources.Search_Label_SuggestATerm, AppResources.Search_Dialog_SuggestATerm_Message, AppResources.Text_Ok);
        }

        private void SearchTextChanged()
        {
            // Whitespace-only text gives an empty result list.
            if (SearchText.Trim().Equals(string.Empty))
            {
                FilteredList = new List<NavigationItem>();
            }
            else
            {
                if (SearchText.Length > MaxLengthSearchText)
                {
                    // Writes the field directly, so no change notification is raised for
                    // SearchText by the cut; the truncated value is what the filter below reads.
                    searchText = searchText.Substring(0, MaxLengthSearchText);
                }

                // An item matches when its description or any of its tags contains the text,
                // ignoring case under the current culture.
                FilteredList = searchList.FindAll(s => s.Description.Contains(SearchText, StringComparison.CurrentCultureIgnoreCase) || s.TagList.FindAll((t) => t.Contains(SearchText, StringComparison.CurrentCultureIgnoreCase)).Count > 0);
            }

            RaisePropertyChanged(nameof(HasValuesFilteredList));
            RaisePropertyChanged(nameof(HasValueSearchText));
            RaisePropertyChanged(nameof(HasSearchTextWithNoResults));
        }

        private void TrackAnalytics(string description, string typePropertyValue)
        {
            this.AnalyticsService.TrackEvent("navigate_to_search_item", Tuple.Create("description", description), Tuple.Create("type", typePropertyValue));
        }

        #endregion
    }
}
