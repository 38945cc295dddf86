/*
 * Loads the claim list for the home page, exposes the payment and to-do counts, picks the
 * call-to-action text, and routes the call-to-action, refresh and to-do buttons. GetClaimListAsync
 * fills the shared to-do list and saved-for-later context, which CallToAction and
 * NavigateToTodoItemsPage later read. OnNavigatingTo loads the cached list on each arrival, and
 * the refresh command reloads it from the server. OnNavigatedTo either resumes a benefit, when
 * arriving with the resume-benefit ContextId, or clears ClaimContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class HomePageViewModel : PageViewModelBase
    {
        private readonly IAppDataService dataService;
        private readonly IEventAggregator eventAggregator;

        private readonly DelegateCommand callToActionCommand;
        private readonly DelegateCommand refreshCommand;
        private readonly DelegateCommand todoItemsCommand;

        private int benefitsWithPaymentsCount;
        /// <summary>
        /// Replaced with a new list on every load, so the to-do page gets the items from the latest
        /// load only.
        /// </summary>
        private List<ClaimListItem> benefitsWithTodoTasks;
        private string callToActionText;
        private bool isInErrorState;
        /// <summary>
        /// Non-null only when the last successful load found exactly one saved-for-later or
        /// employer-initiated item.
        /// </summary>
        private ClaimContext savedForLaterContext;
        private int todoItemCount;

        public HomePageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDataService dataService,
            IEventAggregator eventAggregator) 
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.eventAggregator = eventAggregator;

            // Created here so the to-do command passes an empty list rather than null if it runs
            // before the first load.
            this.benefitsWithTodoTasks = new List<ClaimListItem>();
            this.callToActionCommand = new DelegateCommand(
                async () => await CallToAction());
            this.refreshCommand = new DelegateCommand(async () =>
            {
                AnalyticsService.TrackEvent("home_refresh");
                await GetClaimListAsync(refreshFromServer: true);
            });
            this.todoItemsCommand = new DelegateCommand(
                async () => await NavigateToTodoItemsPage());
        }

        public int BenefitsWithPaymentsCount
        {
            get => this.benefitsWithPaymentsCount;
            private set => SetProperty(ref benefitsWithPaymentsCount, value);
        }

        public DelegateCommand CallToActionCommand => this.callToActionCommand;

        public string CallToActionText
        {
            get => this.callToActionText;
            private set => SetProperty(ref callToActionText, value);
        }

        public bool IsInErrorState
        {
            get => this.isInErrorState;
            private set => SetProperty(ref isInErrorState, value);
        }

        public override bool ReceivesPrimaryNavigationEvents => true;

        public DelegateCommand RefreshCommand => this.refreshCommand;

        public int TodoItemCount
        {
            get => this.todoItemCount;
            private set => SetProperty(ref todoItemCount, value);
        }

        public DelegateCommand TodoItemsCommand => this.todoItemsCommand;

        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A ContextId equal to the resume-benefit text is the same key CallToAction sends to
            // ClaimContextPage, so this branch continues that flow using the ClaimContext already
            // set.
            if (parameters.TryGet($"ContextId", out string contextId) &&
                contextId.Equals(AppResources.Home_Button_ResumeBenefit))
            {
                var pageName = "NewClaimPage";
                // A null context or a false flag both fall through to NewClaimPage, and only an
                // explicit true picks NewEBSPage.
                if (this.ClaimContext?.IsECSSavedForLater == true)
                {
                    pageName = "NewEBSPage";
                }
                await NavigateSafeAsync(
                    pageName: pageName,
                    navigationParameters: null,
                    animated: true,
                    navigationMode: NavigationMode.New);
            }
            else
            {
                // Any other arrival drops the previous context, so an earlier selection is not
                // reused by a later flow.
                this.ClaimContext = null;
            }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Only the refresh command asks for a server refresh; arrival uses the cached list
            // here.
            await GetClaimListAsync(refreshFromServer: false);
        }

        private async Task CallToAction()
        {
            var action = "new_claim";
            // The button's action is chosen by comparing the displayed text with the resource
            // strings that GetClaimListAsync assigned, so both places must use the same resources.
            if (CallToActionText.Equals(AppResources.Home_Button_AddAbsence))
            {
                action = "add_absence";
                await NavigateSafeAsync("AddAbsencePage", navigationMode: NavigationMode.New);
            }
            else if (CallToActionText.Equals(AppResources.Home_Button_ResumeBenefit))
            {
                action = "resume_benefit";

                // With one saved item, the context was prepared during loading and the user goes
                // straight to the form; with several, the user first picks one on
                // ClaimContextPage.
                if (this.savedForLaterContext != null)
                {
                    this.ClaimContext = savedForLaterContext;
                    var pageName = "NewClaimPage";
                    if (ClaimContext?.IsECSSavedForLater == true)
                    {
                        pageName = "NewEBSPage";
                    }
                    await NavigateSafeAsync(
                        pageName: pageName,
                        navigationParameters: null,
                        animated: true,
                        navigationMode: NavigationMode.New);
                }
                else
                {
                    // The predicate travels as a navigation parameter, so ClaimContextPage can
                    // filter its list down to saved-for-later or employer-initiated items.
                    Func<ClaimListItem, bool> listPredicate = l => l.IsSavedForLaterOrEmployerInitiated;
                    var parameters = new NavigationParameters
                    {
                        { "ContextId", AppResources.Home_Button_ResumeBenefit},
                        { "ListPredicate", listPredicate}
                    };

                    await NavigateSafeAsync("ClaimContextPage",
                        navigationParameters: parameters,
                        animated: true,
                        navigationMode: NavigationMode.New);
                }
            }
            else if(CallToActionText.Equals(AppResources.Home_Button_StartBenefit))
            {
                await NavigateSafeAsync("NewEBSPage",
                        animated: true,
                        navigationMode: NavigationMode.New);
            }

            // Logged after any navigation has been awaited, and also when the text matches no
            // branch; in that case nothing navigates but new_claim is still recorded.
            AnalyticsService.TrackEvent(
                "home_call_to_action",
                Tuple.Create("action", action));
        }

        private async Task GetClaimListAsync(bool refreshFromServer)
        {
            // The get_claims endpoint returns these items every time, so
            // make sure we don't show the same records more than once.
            this.benefitsWithTodoTasks = new List<ClaimListItem>();
            // Cleared before the request, so a failed load leaves no context from an earlier
            // successful one.
            this.savedForLaterContext = null;

            IsBusy = true;
            var response = await dataService.GetClaimList(refreshFromServer,"CALVOVO_CUSTOMER_EE");
            IsBusy = false;

            // A missing body becomes an empty response, but its lists are read only in the success
            // branch.
            var content = response.Content ?? new ClaimListResponse();
            if (response.ConvertToDerivedResponseCode() == "Success")
            {
                IsInErrorState = false;
                var savedForLater = content.SavedForLaterOrEmployerInitiated;
                BenefitsWithPaymentsCount = content.BenefitsWithPayments.Count;
                this.benefitsWithTodoTasks.AddRange(content.BenefitsWithTodoItems);
                TodoItemCount = this.benefitsWithTodoTasks.Count;

                // The checks run in priority order: any leave that allows detail navigation gives
                // Add Absence; otherwise saved items give Resume; otherwise Start. For example, no
                // such leaves and two saved items give Resume with savedForLaterContext left null,
                // so the button opens the picker.
                if (content.Leaves.Any(l => !l.ShouldPreventBenefitDetailNavigation))
                {
                    CallToActionText = AppResources.Home_Button_AddAbsence;
                }
                else if (savedForLater.Any())
                {
                    // A context is prepared only for a single item, because with more than one
                    // there is no way to choose for the user.
                    if (savedForLater.Count == 1)
                    {
                        this.savedForLaterContext = savedForLater.First().ToClaimContext();
                    }

                    CallToActionText = AppResources.Home_Button_ResumeBenefit;
                }
                else
                {
                    CallToActionText = AppResources.Home_Button_StartBenefit;
                }
            }
            else
            {
                // On failure, the counts are zeroed and the text falls back to Start Benefit, so
                // no figures from an earlier load remain on screen.
                IsInErrorState = true;
                BenefitsWithPaymentsCount = 0;
                TodoItemCount = 0;
                CallToActionText = AppResources.Home_Button_StartBenefit;

                AnalyticsService.TrackEvent("oops_screen", ClaimContext);
            }

            // Published after both the success and the failure branch, so the navigation bar is
            // shown whatever the outcome.
            this.eventAggregator.GetEvent<ToggleNavVisibilityEvent>().Publish(true);
        }

        private async Task NavigateToTodoItemsPage()
        {
            // Passes the list as loaded, so the to-do page shows what the most recent
            // GetClaimListAsync call collected.
            var parameters = new NavigationParameters
            { { "BenefitsWithTodoItems", this.benefitsWithTodoTasks } };

            await NavigateSafeAsync(
                pageName: "TodoItemsPage",
                navigationParameters: parameters,
                navigationMode: NavigationMode.New);
        }
    }
}
