/*
 * Shows the terms of use in a web view of local content and records the user's acceptance.
 * Acceptance writes two attributes, a fixed EULA version and a local timestamp. During account
 * activation they are staged on the sign-in helper's activation update object; otherwise they go
 * to the server in a new UserUpdate. Any link that isn't local content is opened outside the web
 * view. The accept button's visibility and the sign-in helper both come from navigation
 * parameters. The helper picks the next page and the pages to prune when leaving after sign-in
 * completes.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;

using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using static Calvovo.Mobile.IServices.Common.Extensions.HttpResponseExtensions;

using Resources = Calvovo.Mobile.App.Customer.Views.AppResources;



namespace Calvovo.Mobile.App.Customer.ViewModels
{
    // The set of action commands necessary to render the TermsOfUsePage view.
    internal class TermsOfUsePageViewModel : PageViewModelBase
    {
        // Fields
        private readonly DelegateCommand acceptButtonCommand;
        private readonly IAppDataService dataService;
        private readonly IDeviceService deviceService;
        private readonly IEnvironmentConfiguration environmentConfiguration;
        private readonly DelegateCommand<WebNavigatedEventArgs> externalContentLoadedCommand;
        private readonly DelegateCommand<WebNavigatingEventArgs> externalContentLoadingCommand;
        /// <summary>
        /// Null when no helper parameter arrived; the null checks then take the direct server path
        /// and skip pruning.
        /// </summary>
        private SignInNavigationHelper navHelper;
        /// <summary>
        /// Bound to the view; it stays false unless the showAcceptButton parameter sets it.
        /// </summary>
        private bool showAcceptButton;


        // Ctors
        public TermsOfUsePageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDataService dataService,
            IDeviceService deviceService,
            IEnvironmentConfiguration configuration)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.deviceService = deviceService;
            this.environmentConfiguration = configuration;

            acceptButtonCommand = new DelegateCommand(
                async () => await AcceptAsync()
            );
            externalContentLoadedCommand = new DelegateCommand<WebNavigatedEventArgs>(
                async (e) => await OnExternalContentLoaded(e)
            );
            externalContentLoadingCommand = new DelegateCommand<WebNavigatingEventArgs>(
                (e) => OnExternalContentLoading(e)
            );
        }


        // Commands
        public DelegateCommand AcceptButtonCommand => acceptButtonCommand;

        public DelegateCommand<WebNavigatedEventArgs> ExternalContentLoadedCommand => externalContentLoadedCommand;

        public DelegateCommand<WebNavigatingEventArgs> ExternalContentLoadingCommand => externalContentLoadingCommand;


        // Properties
        public bool ShowAcceptButton
        {
            get => showAcceptButton;
            set => SetProperty(ref showAcceptButton, value);
        }


        // Lifecycle event handlers
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            // Pruning runs only when navigating forward away from this page.
            if (!parameters.IsBackNavigation())
            {
                if (navHelper?.IsSignInComplete ?? false)
                {
                    // Removes the sign-in pages the helper recorded once sign-in is complete, so
                    // back navigation can't reach them.
                    NavigationService.RemoveLastPageWithKeys(navHelper.ReturnedKeys);
                }
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // A missing parameter keeps the current value rather than resetting it.
            if (parameters.TryGet(NavParameters.ShowAcceptButton, out bool show))
            {
                ShowAcceptButton = show;
            }
            if (parameters.TryGet(NavParameters.NavigationHelper, out SignInNavigationHelper helper))
            {
                this.navHelper = helper;
            }
        }

        private async Task AcceptAsync()
        {
            // The version value is sent exactly as written; the first item of each tuple is the
            // attribute name.
            var EULA = new Tuple<string, string>("mobileeulaversionsigned", "5.0");
            // Quoting the separators keeps them literal whatever the current culture, giving
            // year-month-day hours:minutes:seconds.milliseconds in 24-hour local time.
            var timestamp = new Tuple<string, string>("mobiledateeulasigned", DateTime.Now.ToString("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff"));

            // Activation stages both attributes without a request, then moves to the next page.
            if (navHelper?.MustActivateAccount ?? false)
            {
                this.navHelper.ActivationUpdateObject.StagePropertyUpdate(EULA.Item1, EULA.Item2);
                this.navHelper.ActivationUpdateObject.StagePropertyUpdate(timestamp.Item1, timestamp.Item2);
                await NavigateNext();
            }
            else
            {
                var user = new UserUpdate();
                user.StagePropertyUpdate(EULA.Item1, EULA.Item2);
                user.StagePropertyUpdate(timestamp.Item1, timestamp.Item2);

                this.IsBusy = true;
                // Busy stays on only while the request runs; any derived code other than "Success"
                // shows the generic error and stays on the page.
                var statusCode = (await this.dataService.UpdateUserAsync(user)).ConvertToDerivedResponseCode<string>();
                this.IsBusy = false;

                if (statusCode.Equals("Success"))
                {
                    await NavigateNext();
                }
                else
                {
                    await DialogService.DisplayAlertAsync(
                        Resources.Dialog_Title_GenericError, 
                        Resources.Dialog_Message_GenericError, 
                        Resources.Text_Ok
                    );
                }
            }
        }

        private async Task OnExternalContentLoaded(WebNavigatedEventArgs args)
        {
            // Cleared first, so the indicator is off whether or not the load failed.
            IsBusy = false;

            // A failed load shows a generic error and leaves the page.
            if (args.Result != WebNavigationResult.Success) //If we couldn't load the external content, cancel out of the sign in process.
            {
                await DialogService.DisplayAlertAsync(
                    Resources.Dialog_Title_GenericError, 
                    Resources.Dialog_Message_GenericError, 
                    Resources.Text_Ok
                );
                await NavigateSafeAsync();
            }
        }

        private void OnExternalContentLoading(WebNavigatingEventArgs args)
        {
            // file:// schemes indicate that the web view is loading content locally.
            if (!args.Url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                args.Cancel = true;
                deviceService.OpenUri(new Uri(args.Url));
            }
        }

        private Task NavigateNext()
        {
            // The helper maps "TermsOfUsePage" to the next page name and its parameters; navHelper
            // must be set.
            var navInfo = this.navHelper.NextNavigationInfo("TermsOfUsePage");
            return NavigateSafeAsync(navInfo.Item1, navInfo.Item2);
        }

        // Nested Types
        public static class NavParameters
        {
            public const string NavigationHelper = "SignInNavigationHelperKey";
            /// <summary>
            /// Parameter key that OnNavigatingTo reads to set ShowAcceptButton.
            /// </summary>
            public const string ShowAcceptButton = "showAcceptButton";
        }
    }
}
