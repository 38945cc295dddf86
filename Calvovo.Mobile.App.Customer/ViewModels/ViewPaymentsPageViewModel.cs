/*
 * Lists the payments made on a claim and opens the payment document viewer on request. On any
 * navigation other than back, payments come from a passed claim detail or, if none is passed, from
 * a claim detail fetch. A failed fetch shows a generic error and navigates away. The first payment
 * starts expanded, and HasPayments is derived from the list.
 */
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

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ViewPaymentsPageViewModel : PageViewModelBase
    {
        public static class NavParameters
        {
            public const string ClaimDetail = "ClaimDetail";
        }

        private readonly IAppDataService dataService;
        private readonly DelegateCommand downloadCommand;

        public ViewPaymentsPageViewModel(
            IAnalyticsService analyticsService,
            IAppDataService dataService,
            IPageDialogService dialogService,
            INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            downloadCommand = new DelegateCommand(async () => await Download());
        }

        public List<Payment> Payments { get; private set; }

        /// <summary>
        /// Computed from Payments, so it has no notification of its own and must be raised by hand
        /// after the list changes.
        /// </summary>
        public bool HasPayments => Payments?.Any() == true;

        public DelegateCommand DownloadCommand => downloadCommand;

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (!parameters.IsBackNavigation())
            {
                var claimDetail = new ClaimDetail();
                // A new list is created on each forward navigation, so payments never build up
                // across visits.
                Payments = new List<Payment>();
                if (parameters.TryGetValue(NavParameters.ClaimDetail, out ClaimDetail claimDetailParam))
                {
                    claimDetail = claimDetailParam;
                }
                else
                {
                    IsBusy = true;
                    var response = await dataService.GetClaimDetail(ClaimContext, "CALVOVO_CUSTOMER_EE");
                    IsBusy = false;
                    if (response.ConvertToDerivedResponseCode().Equals("Success"))
                    {
                        // With the null-conditional, a success response without content leaves
                        // claimDetail null, which the AddRange below turns into no payments.
                        claimDetail = response.Content?.ClaimDetail;
                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                        await NavigateSafeAsync();
                        return;
                    }
                }

                // A null claim detail or a null payment list adds nothing, which leaves
                // HasPayments false.
                Payments.AddRange(claimDetail?.Payments ?? new List<Payment>());

                if (HasPayments)
                {
                    // Only the first payment is expanded; with three payments, the first opens and
                    // the other two keep their own ExpandedView values.
                    Payments.First().ExpandedView = true;
                }

                RaisePropertyChanged(nameof(HasPayments));
                RaisePropertyChanged(nameof(Payments));
            }
        }

        private async Task Download()
        {
            // IsBusy is held for the whole navigation call and cleared once it completes.
            IsBusy = true;

            var navParameters = new NavigationParameters();
            // The viewer receives only this flag, stored as the string "True", and no document
            // request.
            navParameters.Add("ViewPaymentIndicator", bool.TrueString);

            await NavigateSafeAsync(nameof(ViewDocumentPage), navParameters, null, true, false, NavigationMode.New);
            IsBusy = false;
        }
    }
}
