/*
 * Shows one absence history record picked on the list page: the item arrives as a navigation
 * parameter on a new push, is stored in Model, and the Has flags derived from it tell the view
 * whether a reason exists and which of three date layouts applies. If the item is missing, the
 * user sees a generic error, the failure is tracked, and the page navigates back.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class AbsenceHistoryDetailPageViewModel : PageViewModelBase
    {
        private readonly IAppDeviceService deviceService;
        private AbsenceHistoryItem model;

        public AbsenceHistoryDetailPageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.deviceService = deviceService;
        }

        public bool HasAbsenceReason => !string.IsNullOrWhiteSpace(Model?.AbsenceReason);

        /// <summary>
        /// Model?. makes the comparison a nullable bool, so == true yields false while Model is
        /// null instead of failing.
        /// </summary>
        public bool HasDatesOnly => Model?.LeaveDateType.Equals(AbsenceHistoryItem.DateType.DatesOnly) == true;

        public bool HasDateTimes => Model?.LeaveDateType.Equals(AbsenceHistoryItem.DateType.DateTimes) == true;

        public bool HasStartDateOnly => Model?.LeaveDateType.Equals(AbsenceHistoryItem.DateType.StartDateOnly) == true;

        public AbsenceHistoryItem Model
        {
            get => model;
            set => SetProperty(ref model, value);
        }

        #region NavParameters
        public static class NavParameters
        {
            public const string AbsenceHistoryItem = "AbsenceHistoryItem";
        }
        #endregion

        #region OnNavigatedTo
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Only a new push reads the parameter; returning to this page by back navigation keeps
            // the Model already shown.
            if (parameters.GetNavigationMode().Equals(NavigationMode.New))
            {
                if (parameters.TryGetValue(NavParameters.AbsenceHistoryItem, out AbsenceHistoryItem itm))
                {
                    Model = itm;
                    // SetProperty on Model notifies only for Model, so each computed flag is
                    // raised here; without these calls the view would keep the flags it read while
                    // Model was null, all false.
                    RaisePropertyChanged(nameof(HasAbsenceReason));
                    RaisePropertyChanged(nameof(HasDatesOnly));
                    RaisePropertyChanged(nameof(HasDateTimes));
                    RaisePropertyChanged(nameof(HasStartDateOnly));
                }
                else
                {
                    await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericError,
                        AppResources.Dialog_Message_GenericError,
                        AppResources.Text_Ok);
                    AnalyticsService.TrackException(new Exception("Absence History Detail No Item Provided"));
                    NavigateBackCommand.Execute();
                }
            }
        }
        #endregion
    }
}
