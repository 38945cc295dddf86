/*
 * Backs the absences page. On each navigation it reads an optional back-button flag from the
 * navigation parameters and loads the claim list through the data service. From that list it
 * exposes whether any leave is active. Both bindable flags notify through SetProperty, so the view
 * updates once the asynchronous load finishes.
 */
using Plugin.Connectivity;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class AbsencesPageViewModel : PageViewModelBase
    {
        private readonly IAppDataService dataService;

        private bool hasActiveLeave;
        private bool showBackButton;

        public AbsencesPageViewModel
        (
            IAnalyticsService analyticsService,
            IAppDataService dataService,
            IPageDialogService dialogService,
            INavigationService navigationService
        )
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
        }

        public bool HasActiveLeave
        {
            get { return this.hasActiveLeave; }
            set { this.SetProperty(ref this.hasActiveLeave, value); }
        }

        public bool ShowBackButton
        {
            get { return this.showBackButton; }
            set { this.SetProperty(ref this.showBackButton, value); }
        }

        public override bool ReceivesPrimaryNavigationEvents => true;

        /// <summary>
        /// The override is async void, so the navigation call returns at the first await and the
        /// fetch completes later; IsBusy is raised only around that fetch.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // The back-button parameter is optional; when it is absent, ShowBackButton keeps its
            // current value, which is false on a new instance.
            if (parameters.TryGet(NavParameters.ShowBackButton, out bool showBackButton))
            {
				ShowBackButton = showBackButton;
            }

            this.IsBusy = true;
            // The first argument is false, the flag that BenefitsPageViewModel names
            // refreshFromServer, so this load does not force a server refresh.
            var claimListResponse = await this.dataService.GetClaimList(false, "CALVOVO_CUSTOMER_EE");
            this.IsBusy = false;

            // On a failed call or null content, HasActiveLeave is left unchanged rather than reset
            // to false.
            if (claimListResponse.ConvertToDerivedResponseCode() == "Success" && claimListResponse.Content != null)
            {
                this.HasActiveLeave = claimListResponse.Content.HasActiveLeaves;
            }
        }

        public static class NavParameters
        {
            public const string ShowBackButton = "showBackButton";
        }
    }
}
