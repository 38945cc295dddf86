/*
 * Drives the benefits list page. It loads the claim list into claimListResponse and rebuilds a
 * grouped list on every read of GroupedBenefitsList, with up to four sections in a fixed order:
 * saved-for-later, claims, leaves, archived. Each section can be collapsed through expandedLists.
 * Because the grouping is computed rather than stored, every change to the response or to
 * expansion state must be followed by RaisePropertyChanged(nameof(GroupedBenefitsList)). Commands
 * route a tapped item to a claim-entry page, a detail page or an alert, toggle sections, reload
 * from the server, and delete saved-for-later items after confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Xamarin.Forms;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class BenefitsPageViewModel : PageViewModelBase
    {
        private readonly IAppDataService dataService;

        private readonly DelegateCommand<ClaimListItem> benefitSelectedCommand;
        private readonly DelegateCommand<Grouping<string, ClaimListItem>> groupSelectedCommand;
        private readonly DelegateCommand refreshCommand;
        private readonly DelegateCommand<ClaimListItem> removeBenefitCommand;

        /// <summary>
        /// Expansion state per section, keyed by the same localized header texts that
        /// GroupedBenefitsList uses as group keys; every section starts expanded.
        /// </summary>
        private readonly Dictionary<string, bool> expandedLists;

        /// <summary>
        /// Keeps saved-for-later and employer-initiated items out of the Claims and Leaves
        /// sections, since they already appear in their own section.
        /// </summary>
        private readonly Func<ClaimListItem, bool> predicateIsNotSavedForLater = c => !c.IsSavedForLaterOrEmployerInitiated;

        /// <summary>
        /// Starts as an empty response and is replaced by each load, or by an empty response when
        /// the load returns no content, so the getter's Any and Where calls always have a response
        /// to read.
        /// </summary>
        private ClaimListResponse claimListResponse;
        
        /// <summary>
        /// Set only as a side effect of reading GroupedBenefitsList, so IsMessageVisible is current
        /// only after the grouping has been read.
        /// </summary>
        private bool anyListItems;

        private bool uiTestFix; //Possible workaround (rough) for https://bugzilla.xamarin.com/show_bug.cgi?id=61699

        public BenefitsPageViewModel
        (
            IAnalyticsService analyticsService,
            IAppDataService dataService,
            IPageDialogService dialogService,
            INavigationService navigationService,
			IAppDeviceService deviceService
        )
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            this.benefitSelectedCommand = new DelegateCommand<ClaimListItem>(async (b) => await this.OnBenefitSelectedAsync(b));
            this.groupSelectedCommand = new DelegateCommand<Grouping<string, ClaimListItem>>(this.OnGroupSelected);
            this.refreshCommand = new DelegateCommand(async () => await this.GetClaimListAsync(true));
            this.removeBenefitCommand = new DelegateCommand<ClaimListItem>(async (b) => await this.OnRemoveBenefitSelectedAsync(b));

            this.claimListResponse = new ClaimListResponse();

            this.expandedLists = new Dictionary<string, bool>
            {
                [AppResources.Text_Archived] = true,
                [AppResources.Text_Claims] = true,
                [AppResources.Text_Leaves] = true,
                [AppResources.Text_SavedForLater] = true,
            };
        }

        public DelegateCommand<ClaimListItem> BenefitSelectedCommand => this.benefitSelectedCommand;

        /// <summary>
        /// A section is added only when it has items. A collapsed section is still added, with an
        /// empty list, so its header stays visible and can be tapped to expand it again.
        /// </summary>
        public List<Grouping<string, ClaimListItem>> GroupedBenefitsList
        {
            get
            {
                var grouping = new List<Grouping<string, ClaimListItem>>();

                if (this.claimListResponse.SavedForLaterOrEmployerInitiated.Any())
                {
                    grouping.Add(new Grouping<string, ClaimListItem>(AppResources.Text_SavedForLater, this.expandedLists[AppResources.Text_SavedForLater] ? this.claimListResponse.SavedForLaterOrEmployerInitiated : new List<ClaimListItem>()));
                }

                // For example, if Claims holds three items and two of them are saved for later,
                // the Claims section shows one item; if all three are, the section is omitted.
                if (this.claimListResponse.Claims.Any(this.predicateIsNotSavedForLater))
                {
                    grouping.Add(new Grouping<string, ClaimListItem>(AppResources.Text_Claims, this.expandedLists[AppResources.Text_Claims] ? this.claimListResponse.Claims.Where(this.predicateIsNotSavedForLater) : new List<ClaimListItem>()));
                }

                if (this.claimListResponse.Leaves.Any(this.predicateIsNotSavedForLater))
                {
                    grouping.Add(new Grouping<string, ClaimListItem>(AppResources.Text_Leaves, this.expandedLists[AppResources.Text_Leaves] ? this.claimListResponse.Leaves.Where(this.predicateIsNotSavedForLater) : new List<ClaimListItem>()));
                }

                if (this.claimListResponse.Archived.Any())
                {
                    grouping.Add(new Grouping<string, ClaimListItem>(AppResources.Text_Archived, this.expandedLists[AppResources.Text_Archived] ? this.claimListResponse.Archived : new List<ClaimListItem>()));
                }

                // The assignment records whether any section exists, and only the first section is
                // flagged First, so the view can style the top header differently.
                if (this.anyListItems = grouping.Any())
                {
                    grouping.First().First = true;
                }
                else if (this.uiTestFix)
                {
                    grouping.Add(new Grouping<string, ClaimListItem>(string.Empty, new List<ClaimListItem>()));
                }

                return grouping;
            }
        }

        public DelegateCommand<Grouping<string, ClaimListItem>> GroupSelectedCommand => this.groupSelectedCommand;

        /// <summary>
        /// Any change to IsBusy also refreshes IsMessageVisible, because the no-benefits message
        /// must stay hidden while a load is running.
        /// </summary>
        public override bool IsBusy
        {
            get { return base.IsBusy; }
            protected set
            {
                base.IsBusy = value;
                this.RaisePropertyChanged(nameof(this.IsMessageVisible));
            }
        }

        /// <summary>
        /// The message shows only when no section was produced and no operation is running.
        /// </summary>
        public bool IsMessageVisible => !this.anyListItems && this.IsNotBusy;

        /// <summary>
        /// Builds the empty-state text from three spans: a semibold heading, a smaller spacer of
        /// two line breaks that controls the gap, and an italic body. Each span has its own size
        /// per device idiom.
        /// </summary>
        public FormattedString MessageText => new FormattedString
        {
            Spans =
            {
                new Span
                {
                    FontFamily = Fonts.OpenSansSemiBoldItalic,
                    FontSize = new OnIdiomExtended<double>
                    {
                        SmallPhone = 13,
                        Phone = 17,
                        SmallTablet = 19.5,
                        Tablet = 26,
                    },
                    Text = AppResources.Benefits_Label_NoBenefits1,
                },
                new Span
                {
                    FontSize = new OnIdiomExtended<double>
                    {
                        SmallPhone = 7,
                        Phone = 9,
                        SmallTablet = 10.125,
                        Tablet = 13.5,
                    },

                    Text = Environment.NewLine + Environment.NewLine,
                },
                new Span
                {
                    FontFamily = Fonts.OpenSansItalic,
                    FontSize = new OnIdiomExtended<double>
                    {
                        SmallPhone = 11,
                        Phone = 15,
                        SmallTablet = 18,
                        Tablet = 24,
                    },
                    Text = AppResources.Benefits_Label_NoBenefits2,
                }
            }
        };

        public override bool ReceivesPrimaryNavigationEvents => true;

        public DelegateCommand RefreshCommand => this.refreshCommand;

        public DelegateCommand<ClaimListItem> RemoveBenefitCommand => this.removeBenefitCommand;

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // OnBenefitSelectedAsync sets ClaimContext before leaving this page; clearing it on
            // return means a later action does not reuse a previously chosen item.
            this.ClaimContext = null;
        }

        /// <summary>
        /// Each navigation to the page reloads the list. The RefreshList parameter chooses whether
        /// to go to the server, and the load uses the cached path when the parameter is absent.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (this.uiTestFix)
            {
                this.uiTestFix = false;
                this.RaisePropertyChanged(nameof(this.GroupedBenefitsList));
            }

            if (parameters.TryGet(NavParameters.RefreshList, out bool shouldRefreshList))
            {
                await this.GetClaimListAsync(shouldRefreshList);
            }
            else
            {
                await this.GetClaimListAsync(false);
            }
        }

        /// <summary>
        /// Loads the claim list and republishes the derived properties. The list is raised before
        /// the final IsBusy = false, so anyListItems is recomputed by the grouping read before
        /// IsMessageVisible is re-evaluated.
        /// </summary>
        private async Task GetClaimListAsync(bool refreshFromServer)
        {
            this.IsBusy = true;

            var claimListResponse = await this.dataService.GetClaimList(refreshFromServer, "CALVOVO_CUSTOMER_EE");
            // The response is replaced even when the call fails, so a failed load shows an empty
            // or partial list rather than the previous one.
            this.claimListResponse = claimListResponse.Content ?? new ClaimListResponse();

            if (claimListResponse.ConvertToDerivedResponseCode() != "Success")
            {
                // The busy indicator is cleared before the error alert so it does not sit behind
                // the dialog; it is cleared again at the end for the success path.
                this.IsBusy = false;

                await this.DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericError,
                    AppResources.Dialog_Message_GenericError,
                    AppResources.Text_Ok
                );
            }

            this.RaisePropertyChanged(nameof(this.GroupedBenefitsList));
            this.RaisePropertyChanged(nameof(this.MessageText));
            this.IsBusy = false;
        }

        private async Task OnBenefitSelectedAsync(ClaimListItem item)
        {
            // Saved-for-later or employer-initiated items that still carry an event or session
            // identifier resume in a claim-entry page. That page is NewEBSPage for ECS
            // saved-for-later items and NewClaimPage otherwise, and the navigation stack is
            // cleared.
            if (item.IsSavedForLaterOrEmployerInitiated && (!string.IsNullOrWhiteSpace(item.EventIdentifier) || !string.IsNullOrWhiteSpace(item.SessionItemId)))
            {
                var navigationPath = "NewClaimPage";

                if (item.IsECSSavedForLater)
                {
                    navigationPath = "NewEBSPage";
                }

                this.ClaimContext = item.ToClaimContext();
                await this.NavigateSafeAsync(navigationPath, clearNavigationStack: true);
            }
            else if (item.ShouldPreventBenefitDetailNavigation)
            {
                // When detail navigation is blocked for the item, only its own message is shown
                // and the page stays put.
                await this.DialogService.DisplayAlertAsync(
                    string.Empty,
                    item.DisplayMessage,
                    AppResources.Text_Ok
                );
            }
            else
            {
                // The default route passes the tapped item under the key "ClaimListItem" to
                // BenefitDetailPage, after setting ClaimContext from it.
                var parameters = new NavigationParameters
                {
                    { nameof(ClaimListItem), item },
                };
                
                this.ClaimContext = item.ToClaimContext();
                await this.NavigateSafeAsync("BenefitDetailPage", parameters);
            }
        }

        private void OnGroupSelected(Grouping<string, ClaimListItem> item)
        {
            // Taps on a group whose key is not one of the four known headers are ignored; a known
            // header flips between expanded and collapsed and the grouping is rebuilt.
            if (this.expandedLists.ContainsKey(item.Key))
            {
                this.expandedLists[item.Key] = !this.expandedLists[item.Key];
                this.RaisePropertyChanged(nameof(this.GroupedBenefitsList));
            }
        }

        private async Task OnRemoveBenefitSelectedAsync(ClaimListItem item)
        {
            var yes = await this.DialogService.DisplayAlertAsync(
                AppResources.Benefits_Dialog_Title_DeleteSavedforLater,
                AppResources.Benefits_Dialog_Message_DeleteSavedforLater,
                AppResources.Text_Yes,
                AppResources.Text_No
            );

            // Answering No leaves the list and the server untouched.
            if (!yes)
            {
                return;
            }

            this.IsBusy = true;

            // The server removal uses the item's session identifier and source; the local list
            // changes only after a successful response.
            var removeSavedForLaterResponse = await this.dataService.RemoveSavedForLater(item.SessionItemId, item.Source);

            if (removeSavedForLaterResponse.ConvertToDerivedResponseCode() == "Success")
            {
                // The item is dropped from Leaves when it is an FML claim, otherwise from Claims,
                // and the grouping is rebuilt from the changed response without another fetch.
                if (item.IsFmlClaim)
                {
                    this.claimListResponse.Leaves.Remove(item);
                }
                else
                {
                    this.claimListResponse.Claims.Remove(item);
                }

                this.RaisePropertyChanged(nameof(this.GroupedBenefitsList));
            }
            else
            {
                // Cleared before the alert so the busy indicator is gone while the dialog is open.
                this.IsBusy = false;
                
                await this.DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericError,
                    AppResources.Dialog_Message_GenericError,
                    AppResources.Text_Ok
                );
            }
            
            this.IsBusy = false;
        }

        public static class NavParameters
        {
            public const string RefreshList = "refreshList";
        }
    }
}
