/*
 * Page view model with no members of its own; it only passes the analytics, dialog and navigation
 * services through to PageViewModelBase.
 */
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class CommunicationPreferencesPageViewModel : PageViewModelBase
    {
        public CommunicationPreferencesPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
        }
    }
}
