/*
 * Handles a web view's load events for a page. Content from file: URLs stays in the web view, and
 * every other URL is cancelled and opened through the device service. A failed load shows a
 * generic error and navigates back, and IsBusy is cleared once any load finishes.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class PrivacyNoticePageViewModel : PageViewModelBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        #region Fields

        private readonly IDeviceService deviceService;

        private readonly DelegateCommand<WebNavigatedEventArgs> externalContentLoadedCommand;

        private readonly DelegateCommand<WebNavigatingEventArgs> externalContentLoadingCommand;

        #endregion

        public PrivacyNoticePageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.deviceService = deviceService;

            // DelegateCommand runs its action synchronously, so the async handler here runs
            // fire-and-forget.
            this.externalContentLoadedCommand = new DelegateCommand<WebNavigatedEventArgs>(async (e) => await this.OnExternalContentLoaded(e));
            this.externalContentLoadingCommand = new DelegateCommand<WebNavigatingEventArgs>((e) => this.OnExternalContentLoading(e));
        }

        public DelegateCommand<WebNavigatedEventArgs> ExternalContentLoadedCommand
        {
            get
            {
                return externalContentLoadedCommand;
            }
        }

        public DelegateCommand<WebNavigatingEventArgs> ExternalContentLoadingCommand
        {
            get
            {
                return externalContentLoadingCommand;
            }
        }

        private async Task OnExternalContentLoaded(WebNavigatedEventArgs args)
        {
            IsBusy = false;

            // Any result other than Success, such as a timeout or failure, triggers the error
            // dialog and a NavigationMode.Back navigation.
            if (args.Result != WebNavigationResult.Success)
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await NavigateSafeAsync(null, null, null, true, false, NavigationMode.Back, true, true);
            }
        }

        private void OnExternalContentLoading(WebNavigatingEventArgs args)
        {
            // The prefix check ignores case, so "FILE:" and "file:" both stay in the web view; an
            // http or https link is cancelled here and handed to the device instead.
            if (!args.Url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                args.Cancel = true;

                // new Uri throws UriFormatException if the URL string is not a valid absolute URI.
                this.deviceService.OpenUri(new Uri(args.Url));
            }
        }
    }
}
