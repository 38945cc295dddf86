/*
 * Lists the user's benefits that have payments, splitting off the one with the latest payment date
 * so it can be shown on its own. The data is loaded only on forward navigation. One predicate
 * decides both whether the direct-deposit button appears and which claims ClaimContextPage is
 * asked to list. Choosing a payment copies its claim into ClaimContext before moving to
 * ViewPaymentsPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class MyPaymentsPageViewModel : PageViewModelBase
    {
        private readonly IAppDataService dataService;

        private readonly DelegateCommand directDepositCommand;
        private readonly DelegateCommand<ClaimListItem> paymentSelectedCommand;

        /// <summary>
        /// Shared by ShouldShowDirectDepositButton and the "ListPredicate" parameter, so the button
        /// appears only when the filtered list would be non-empty. A claim passes only if it is not
        /// archived, is not blocked from detail navigation and is eligible for direct deposit.
        /// </summary>
        private readonly Func<ClaimListItem, bool> directDepositPredicate;

        private List<ClaimListItem> benefitsWithPayments;
        private ClaimListItem benefitWithMostRecentPayment;

        public MyPaymentsPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IAppDataService dataService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            this.directDepositCommand = new DelegateCommand(async () => await DirectDepositAsync());
            this.paymentSelectedCommand = new DelegateCommand<ClaimListItem>(async (ClaimListItem c) => await OnPaymentSelectedAsync(c));

            this.directDepositPredicate = (ClaimListItem c) => !c.IsArchived && !c.ShouldPreventBenefitDetailNavigation && c.IsEligibleForDirectDeposit;

            this.benefitsWithPayments = new List<ClaimListItem>();
            // Starts as an empty item rather than null, so bindings have an object before the
            // first load.
            this.benefitWithMostRecentPayment = new ClaimListItem();
        }

        public List<ClaimListItem> BenefitsWithPayments => this.benefitsWithPayments;

        public ClaimListItem BenefitWithMostRecentPayment => this.benefitWithMostRecentPayment;

        public DelegateCommand<ClaimListItem> PaymentSelectedCommand => this.paymentSelectedCommand;

        /// <summary>
        /// The setter raises no change notification, so GetBenefitsWithPaymentsAsync raises it by
        /// hand.
        /// </summary>
        public bool ShouldShowDirectDepositButton { get; private set; }

        public DelegateCommand DirectDepositCommand => this.directDepositCommand;

        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The ContextId matched here is the same value DirectDepositAsync sends out. When a
            // back navigation carries it, this page moves on to DirectDepositPage and clears the
            // stack.
            if (parameters.IsBackNavigation()
                && parameters.TryGet("ContextId", out string contextId)
                && contextId.Equals(AppResources.MyPayments_Button_UpgradeToDirectDeposit))
            {
                await this.NavigateSafeAsync(nameof(Views.DirectDepositPage), clearNavigationStack: true);
            }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Back navigation keeps the lists already loaded.
            if (!parameters.IsBackNavigation())
                await this.GetBenefitsWithPaymentsAsync();
        }

        private async Task DirectDepositAsync()
        {
            NavigationParameters parameters = new NavigationParameters
            {
                { "ContextId", AppResources.MyPayments_Button_UpgradeToDirectDeposit },
                { "ListPredicate", this.directDepositPredicate }
            };

            await this.NavigateSafeAsync(nameof(Views.ClaimContextPage), parameters, useModalNavigation: true);
        }

        private async Task GetBenefitsWithPaymentsAsync()
        {
            HttpResponse<ClaimListResponse> response = await this.dataService.GetClaimList(false, "CALVOVO_CUSTOMER_EE");

            if (response.ConvertToDerivedResponseCode().Equals("Success"))
            {
                // Get the benefits with the most recent payment date.
                List<ClaimListItem> benefits = response.Content?.BenefitsWithPayments?.OrderByDescending(c => c.MostRecentPaymentDate).ToList();
                // With null or empty content, the previous values of both properties are kept.
                if (benefits?.Any() == true)
                {
                    // Sorted newest first, so the head is the latest payment. For example, three
                    // benefits paid in March, January and February sort to March, February,
                    // January. March becomes the highlighted item, and BenefitsWithPayments holds
                    // February and January.
                    this.benefitWithMostRecentPayment = benefits.First();
                    benefits.RemoveAt(0);
                    this.benefitsWithPayments = new List<ClaimListItem>(benefits);
                }

                this.ShouldShowDirectDepositButton = response.Content?.GetFilteredClaimContextList(this.directDepositPredicate)?.Any() == true;

                // The backing fields were set directly, without SetProperty, so each change is
                // raised here.
                this.RaisePropertyChanged(nameof(this.BenefitWithMostRecentPayment));
                this.RaisePropertyChanged(nameof(this.BenefitsWithPayments));
                this.RaisePropertyChanged(nameof(this.ShouldShowDirectDepositButton));
            }
            else
            {
                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                // On a failed load, an alert is shown first and then the navigation stack is
                // cleared.
                await this.NavigateSafeAsync(clearNavigationStack: true);
            }
        }

        private async Task OnPaymentSelectedAsync(ClaimListItem item)
        {
            // Set before navigating, so the selected claim is already in ClaimContext when
            // ViewPaymentsPage is requested.
            this.ClaimContext = item.ToClaimContext();

            await this.NavigateSafeAsync(nameof(Views.ViewPaymentsPage), clearNavigationStack: true);
        }
    }
}
