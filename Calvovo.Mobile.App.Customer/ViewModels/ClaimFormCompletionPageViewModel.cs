/*
 * Shows how far a claim form has been filled in, using the claim detail handed over in the
 * navigation parameters rather than fetching one. On navigation it copies the form parts, works
 * out the completed fraction and picks a progress image from the completed count. It then raises
 * change notifications so the bound view refreshes. If no claim detail is passed, the properties
 * keep their previous values.
 */
using System.Collections.Generic;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ClaimFormCompletionPageViewModel : PageViewModelBase
    {
        public static class NavParameters
        {
            public const string ClaimDetail = "ClaimDetail";
        }

        public ClaimFormCompletionPageViewModel(IAnalyticsService analyticsService,
                                                IPageDialogService dialogService,
                                                INavigationService navigationService,
                                                IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
        }

        public List<RequestedInfoItem> ClaimFormParts { get; private set; } = new List<RequestedInfoItem>();

        public string ClaimFormCompletionProgressIcon { get; private set; }

        public double ProgressPercentage { get; private set; }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.TryGet(NavParameters.ClaimDetail, out ClaimDetail claimDetail))
            {
                ClaimFormParts = new List<RequestedInfoItem>(claimDetail.ClaimFormParts);
                // Multiplying by 1.0 forces floating-point division, so 3 of 4 parts completed
                // gives 0.75 rather than the integer result 0.
                ProgressPercentage = 1.0 * claimDetail.ClaimFormPartsCompleted / claimDetail.ClaimFormParts.Count;

                var icon = "claimFormCompletion0.png";
                // Only counts 1, 2 and 3 change the image; 0 and any other count keep the
                // zero-progress image set just above.
                switch(claimDetail.ClaimFormPartsCompleted)
                {
                    case 0: icon = "claimFormCompletion0.png"; break;
                    case 1: icon = "claimFormCompletion25.png"; break;
                    case 2: icon = "claimFormCompletion50.png"; break;
                    case 3: icon = "claimFormCompletion75.png"; break;
                }
                ClaimFormCompletionProgressIcon = icon;

                // These properties have private setters that raise no notification, so these calls
                // are what update the bound view.
                RaisePropertyChanged(nameof(ClaimFormParts));
                RaisePropertyChanged(nameof(ClaimFormCompletionProgressIcon));
                RaisePropertyChanged(nameof(ProgressPercentage));
            }
        }
    }
}
