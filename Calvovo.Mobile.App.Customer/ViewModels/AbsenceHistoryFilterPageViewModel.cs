/*
 * Lets the user choose which leaves the absence history list shows. The list page pushes its leave
 * list here, where it is bound as LeaveList, and Submit hands that same list back on a back
 * navigation; the list page then keeps only absences whose leave is still Selected. A missing list
 * on a new push produces a generic error, a tracked exception and a return to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class AbsenceHistoryFilterPageViewModel : PageViewModelBase
    {
        private readonly IAppDeviceService deviceService;
        private readonly DelegateCommand submitCommand;
        private List<ClaimListItem> leaveList;
        private bool uiTestFix;

        public AbsenceHistoryFilterPageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.deviceService = deviceService;
            // The async lambda lets the synchronous command start Submit without awaiting it; no
            // can-execute check is given, so the command is always enabled.
            submitCommand = new DelegateCommand(async () => await Submit());
        }

        public List<ClaimListItem> LeaveList
        {
            get => leaveList;
            set => SetProperty(ref leaveList, value);
        }

        public DelegateCommand SubmitCommand => submitCommand;

        #region NavParameters
        public static class NavParameters
        {
            public const string LeaveList = "LeaveList";
        }
        #endregion

        #region OnNavigatedTo
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Back navigation onto this page skips the whole block, so the current LeaveList is
            // neither reset nor replaced.
            if (parameters.GetNavigationMode().Equals(NavigationMode.New))
            {
                // Reinitialize the item list to force a UI refresh if necessary.
                // This is a strange fix for how the UI operates during the UI test
                if (uiTestFix)
                {
                    uiTestFix = false;
                    LeaveList = new List<ClaimListItem>();
                }

                // Retreive Leave List information from AbsenceHistoryPage
                if (parameters.TryGetValue(NavParameters.LeaveList, out List<ClaimListItem> list))
                {
                    // Submit sends back leaveList itself, so any change made to its items'
                    // Selected flags while the page is open is what the list page filters by.
                    LeaveList = list;
                }
                else
                {
                    await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericError,
                        AppResources.Dialog_Message_GenericError,
                        AppResources.Text_Ok);
                    AnalyticsService.TrackException(new Exception("Absence History Filter No List Provided"));
                    NavigateBackCommand.Execute();
                }
            }
        }
        #endregion

        #region DelegateCommand Handlers
        // Pass back filtered leave list back to AbsenceHistoryPage
        // It filters based off selected values in this list
        private async Task Submit()
        {
            // The list page's key holds the same text as this page's own, and its OnNavigatingTo
            // replaces its leave list with the value and reloads. For example, with three leaves
            // and one cleared, HasActiveFilter there becomes true and its filter label gains the
            // on text.
            NavigationParameters parameters = new NavigationParameters
            {
                { AbsenceHistoryListPageViewModel.NavParameters.LeaveList, leaveList }
            };

            await NavigateSafeAsync(null, parameters, navigationMode: NavigationMode.Back);
        }
        #endregion
    }
}
