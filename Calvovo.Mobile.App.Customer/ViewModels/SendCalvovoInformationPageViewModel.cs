/*
 * Decides whether a page shows a delivery option and whether it treats the claim as archived, both
 * read during navigation. When the caller passes a ClaimDetail the delivery flag comes from it;
 * otherwise the claim detail is fetched for the current claim context, and a failed fetch shows an
 * error and navigates away. The archived flag is applied separately from its own navigation
 * parameter in either case.
 */
using Prism.Commands;
using System;
using Prism.Navigation;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using Prism.Services;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.App.Customer.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class SendCalvovoInformationPageViewModel : PageViewModelBase
    {
        private bool displayDelivery;
        private bool isArchived;
        private IAppDataService dataService;

        public SendCalvovoInformationPageViewModel(
                     IAnalyticsService analyticsService,
                  IAppDataService dataService,
                     IPageDialogService dialogService,
                     INavigationService navigationService)
                     : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
        }

        public bool DisplayDelivery
        {
            get { return displayDelivery; }
            set
            {
                SetProperty(ref displayDelivery, value);
            }
        }

        public bool IsArchived
        {
            get { return isArchived; }
            set
            {
                SetProperty(ref isArchived, value);
            }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // A passed claim detail avoids the network call entirely.
            if (parameters.TryGet(NavParameters.ClaimDetail, out ClaimDetail claimDetail))
            {
                DisplayDelivery = claimDetail.ShouldDisplayDelivery;
            }
            else
            {
                IsBusy = true;
                HttpResponse<ClaimDetailResponse> response;

                // The claim is identified by the inherited ClaimContext.
                response = await dataService.GetClaimDetail(
                    ClaimContext,
                    "CALVOVO_CUSTOMER_EE");


                IsBusy = false;


                var responseCode = response.ConvertToDerivedResponseCode();
                if (responseCode == "Success")
                {
                    // The null-conditional chain means a response without content or claim detail
                    // leaves DisplayDelivery at its current value.
                    if (response?.Content?.ClaimDetail?.ShouldDisplayDelivery != null)
                    {
                        DisplayDelivery = response.Content.ClaimDetail.ShouldDisplayDelivery;
                    }
                }
                else
                {
                    // The error dialog is awaited first, so navigation happens only after the user
                    // dismisses it.
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                    await NavigateSafeAsync();
                }
            }

            // Checked after the delivery branch runs, so the archived flag is set whether or not
            // the detail had to be fetched, and is left unchanged when the parameter is absent.
            if (parameters.TryGet(NavParameters.ArchivedClaim, out bool archivedClaim))
            {
                IsArchived = archivedClaim;
            }
        }

        public static class NavParameters
        {
            public const string ClaimDetail = nameof(ClaimDetail);
            /// <summary>
            /// Keys the caller uses to pass a claim detail and an archived flag; each key's value
            /// is its own name.
            /// </summary>
            public const string ArchivedClaim = nameof(ArchivedClaim);

        }
    }
}
