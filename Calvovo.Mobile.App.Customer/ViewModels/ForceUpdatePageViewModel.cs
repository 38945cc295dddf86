/*
 * Backs the forced-update screen, whose single action opens an app store link. OnNavigatedTo reads
 * the link from the StoreUri navigation parameter and logs a navigate event. UpdateCommand then
 * opens that link through the device service.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.IServices.Common.Abstractions;
using System;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ForceUpdatePageViewModel : PageViewModelBase
    {
        private readonly DelegateCommand updateCommand;
        private string storeUri;

        public ForceUpdatePageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.updateCommand = new DelegateCommand(() =>
            {
                // The Uri is built and opened inside TryAndTrack, so a missing or malformed link
                // never reaches the device service and produces no dialog.
                this.AnalyticsService.TryAndTrack(() =>
                {
                    deviceService.OpenUri(new Uri(this.storeUri));
                });
            });
        }

        public DelegateCommand UpdateCommand
        {
            get { return this.updateCommand; }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The link is replaced only when the parameter is present. Otherwise it keeps its
            // earlier value, which is null on first use.
            if (parameters.ContainsKey(NavParameters.StoreUri))
            {
                this.storeUri = (string)parameters[NavParameters.StoreUri];
            }

            // The event is logged on each arrival at the page, whether or not a link was passed.
            AnalyticsService.TrackEvent("navigate", Tuple.Create("new_key", "ForceUpdatePage"));
        }

        public static class NavParameters
        {
            public const string StoreUri = "StoreUri";
        }
    }
}
