/*
 * Backs a splash page that shows a list of upload advice and offers two ways to close it. One way
 * just navigates back. The other first records in simple storage that the splash has been read,
 * then goes back the same way. Both ways send a Dismissed flag to the page being returned to.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class UploadSplashPageViewModel : PageViewModelBase
    {
        private readonly ISimpleStorage simpleStorage;

        #region Nav Params


        private DelegateCommand goBackCommand;

        public DelegateCommand GoBackCommand => goBackCommand;

        private DelegateCommand markReadGoBackCommand;

        public DelegateCommand MarkReadGoBackCommand => markReadGoBackCommand;


        public static class NavParameters
        {
            /// <summary>
            /// The value sent under this key is the string form of true, not a bool.
            /// </summary>
            public const string Dismissed = "UploadSplash_Dismissed";
        }

        #endregion


        public UploadSplashPageViewModel(IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            ISimpleStorage simpleStorage)
            : base(analyticsService, dialogService, navigationService)
        {
            this.simpleStorage = simpleStorage;

            goBackCommand = new DelegateCommand(async () => await GoBack());
            markReadGoBackCommand = new DelegateCommand(async () => await MarkReadGoBack());
        }

        /// <summary>
        /// Get. So we can change the language from this source.
        /// </summary>
        public List<string> AdviceList
        {
            // Returns a new list of six resource strings on every read.
            get
            {
                var items = new List<string>();
                items.Add(AppResources.UploadSplash_Label_Advice_1);
                items.Add(AppResources.UploadSplash_Label_Advice_2);
                items.Add(AppResources.UploadSplash_Label_Advice_3);
                items.Add(AppResources.UploadSplash_Label_Advice_4);
                items.Add(AppResources.UploadSplash_Label_Advice_5);
                items.Add(AppResources.UploadSplash_Label_Advice_6);
                return items;
            }
        }
        private async Task GoBack()
        {
            IsBusy = true;

            var parameters = new NavigationParameters();
            parameters.Add(NavParameters.Dismissed, bool.TrueString);
            // Navigates back modally with the Dismissed flag set, so the receiving page can tell
            // that the splash was closed.
            await NavigateSafeAsync(navigationParameters: parameters, useModalNavigation: true, animated: true, showLoading: false, navigationMode: NavigationMode.Back);

            IsBusy = false;
        }

        private async Task MarkReadGoBack()
        {
            IsBusy = true;

            // The flag is stored as the string form of true and is awaited before navigating, so
            // it is saved even if the navigation fails.
            await simpleStorage.SetValueAsync("MarkReadUploadSplash", bool.TrueString);

            await GoBack();

            IsBusy = false;
        }


    }
}
