/*
 * Shows a claim's recent activity list and flags its first entry. Items come from the navigation
 * parameters when the caller passes them, otherwise from a claim detail fetch. Back navigation
 * keeps what is already loaded. After any of these paths the first item is marked, and
 * HasRecentActivity is set from whether the list has any items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    internal class RecentActivityPageViewModel : PageViewModelBase
    {
        public static class NavParameters
        {
            public const string RecentActivityItems = "RecentActivityItems";
        }

        private bool hasRecentActivity;
        private bool uiTestFix;

        private IAppDataService dataService;

        public RecentActivityPageViewModel(
            IAnalyticsService analyticsService, 
            IAppDataService dataService, 
            IPageDialogService dialogService, 
            INavigationService navigationService,
            IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
        }
        
        /// <summary>
        /// Starts as an empty list so the Any() check at the end of navigation never sees null.
        /// </summary>
        public List<RequestedInfoItem> RecentActivityItems { get; private set; } = new List<RequestedInfoItem>();

        public bool HasRecentActivity
        {
            get { return hasRecentActivity; }
            // SetProperty raises change notification only when the value actually changes.
            private set { SetProperty(ref hasRecentActivity, value); }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            //UITest
            if (uiTestFix)
            {
                RecentActivityItems = new List<RequestedInfoItem>();
                HasRecentActivity = true;
                uiTestFix = false;
                RaisePropertyChanged(nameof(RecentActivityItems));
            }


            // Returning to the page reuses the current list, but the first-item marking at the end
            // still runs.
            if (parameters.IsBackNavigation())
            {
                // do no more work
            }
            else if (parameters.TryGet(NavParameters.RecentActivityItems, out List<RequestedInfoItem> recentActivityItems))
            {
                // The caller's list is copied into a new list, so later changes to the caller's
                // list do not alter the bound one.
                RecentActivityItems = new List<RequestedInfoItem>(recentActivityItems);
                RaisePropertyChanged(nameof(RecentActivityItems));
            }
            else
            {
                IsBusy = true;
                var claimDetailResponse = await dataService.GetClaimDetail(ClaimContext, "CALVOVO_CUSTOMER_EE");
                IsBusy = false;

                if (claimDetailResponse.ConvertToDerivedResponseCode() == "Success")
                {
                    // The list is replaced only when the count is positive and the list itself is
                    // present; otherwise the current list, which starts empty, stays as it is.
                    if (claimDetailResponse.Content?.ClaimDetail?.RecentActivityCount > 0 && claimDetailResponse.Content?.ClaimDetail?.RecentActivity != null)
                    {
                        RecentActivityItems = new List<RequestedInfoItem>(claimDetailResponse.Content.ClaimDetail.RecentActivity);
                        RaisePropertyChanged(nameof(RecentActivityItems));
                    }
                }
                else
                {
                    // No return follows, so after navigating away the flag update below still runs
                    // on the current list.
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                    await NavigateSafeAsync();
                }
            }

            // indicate that the first item in the recent activity list is the most recent
            if (RecentActivityItems.Any())
            {
                HasRecentActivity = true;
                // Only index 0 is set here; the other items keep whatever IsFirst value they
                // already have.
                RecentActivityItems[0].IsFirst = true;
            }
            else
            {
                HasRecentActivity = false;
            }
        }
    }
}
