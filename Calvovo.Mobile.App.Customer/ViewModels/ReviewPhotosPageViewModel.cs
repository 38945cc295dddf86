/*
 * Lets the user review the photos held in the inherited PhotoList, toggle a selection on each,
 * delete one photo after a confirmation or all selected photos at once, open a single selected
 * photo, and return the edited list to the previous page. Selection lives in each DocumentResult's
 * Selected flag. SelectedPhotos, HasSelectedPhotos and CanViewPhoto are recomputed from PhotoList
 * on every read. Each action that changes the list or a flag calls RaisePropertiesChanged so the
 * bound view re-reads those derived values. Deleting removes the file on disk through the document
 * helper before the entry is dropped from PhotoList.
 */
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
using Plugin.Media.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ReviewPhotosPageViewModel : PageViewModelBaseMedia
    {
        private readonly IAppDocumentHelper appDocumentHelper;
        private readonly DelegateCommand viewPhotoCommand;
        private readonly DelegateCommand<DocumentResult> deleteCurrentPhotoCommand;
        private readonly DelegateCommand deletePhotosCommand;
        private readonly DelegateCommand goBackCommand;
        private readonly DelegateCommand<DocumentResult> selectPhotoCommand;


        public ReviewPhotosPageViewModel(IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDocumentHelper appDocumentHelper,
            IMedia media,
            ISimpleStorage simpleStorage,
            IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService, media, appDocumentHelper, simpleStorage, deviceService)
        {
            this.appDocumentHelper = appDocumentHelper;

            deleteCurrentPhotoCommand = new DelegateCommand<DocumentResult>(async photo => await DeleteCurrentPhoto(photo));
            deletePhotosCommand = new DelegateCommand(async () => await DeletePhotos());
            goBackCommand = new DelegateCommand(async () => await GoBack());
            selectPhotoCommand = new DelegateCommand<DocumentResult>(photo => SelectPhoto(photo));
            viewPhotoCommand = new DelegateCommand(async () => await ViewPhoto());
        }

        #region ViewBinding objects

        /// <summary>
        /// True only when exactly one photo is selected, which matches the guard in ViewPhoto.
        /// </summary>
        public bool CanViewPhoto => SelectedPhotos.Count.Equals(1);

        public bool HasSelectedPhotos => SelectedPhotos.Count > 0;

        /// <summary>
        /// Builds a new list on each access, so a loop over it is unaffected when PhotoList is
        /// replaced during that loop.
        /// </summary>
        public List<DocumentResult> SelectedPhotos => PhotoList.Where(p => p.Selected).ToList();

        public DelegateCommand<DocumentResult> SelectPhotoCommand => selectPhotoCommand;

        #region Command properties

        /// <summary>
        /// Command to view the photo takene
        /// </summary>
        public DelegateCommand ViewPhotoCommand => viewPhotoCommand;

        public DelegateCommand DeletePhotosCommand => deletePhotosCommand;

        public DelegateCommand<DocumentResult> DeleteCurrentPhotoCommand => deleteCurrentPhotoCommand;

        public DelegateCommand GoBackCommand => goBackCommand;

        #endregion

        /// <summary>
        /// RaisePropertiesChanged set IsBusy because we have to reload the page to refresh the rows.
        /// </summary>
        protected override void RaisePropertiesChanged()
        {
            // IsBusy is always false when this returns, even when a caller had set it true before
            // calling.
            IsBusy = true;

            base.RaisePropertiesChanged();
            RaisePropertyChanged(nameof(CanViewPhoto));
            RaisePropertyChanged(nameof(HasSelectedPhotos));
            RaisePropertyChanged(nameof(SelectedPhotos));

            IsBusy = false;
        }

        #endregion

        #region Methods for resolving View command menu picks

        private void DeleteFile(string filePath)
        {
            appDocumentHelper.DeleteDocuments(new List<string>() { filePath });
        }

        private async Task DeleteCurrentPhoto(DocumentResult photo)
        {
            string fName = photo.FileName;
            var title = AppResources.Dialog_Title_DocUpload_RemoveFile;
            var message = string.Format(AppResources.Dialog_Title_DocUpload_Description, fName);
            var okButtonMessage = AppResources.Text_Yes;
            var cancelButtonMessage = AppResources.Text_No;
            // Asks a yes/no question that names the file; answering No leaves both the file and
            // the list unchanged.
            var confirm = await DialogService.DisplayAlertAsync(title, message, okButtonMessage, cancelButtonMessage);
            if (confirm)
            {
                IsBusy = true;
                DeleteFile(photo.FilePath);
                // Filters by Id rather than by reference, so every entry sharing that Id is
                // removed, and PhotoList is replaced with a new list instead of being edited in
                // place.
                PhotoList = PhotoList.Where(p => p.Id != photo.Id).ToList();
                RaisePropertiesChanged();
                IsBusy = false;
            }
        }

        private Task DeletePhotos()
        {
            IsBusy = true;
            // No confirmation is asked here: each selected photo's file is deleted, and then only
            // the unselected entries are kept.
            foreach (var photo in SelectedPhotos)
            {
                DeleteFile(photo.FilePath);
            }
            PhotoList = PhotoList.Where(p => !p.Selected).ToList();
            RaisePropertiesChanged();
            IsBusy = false;
            // The work completes synchronously; the returned Task exists only so the command
            // lambda can await it.
            return Task.FromResult(true);
        }

        private async Task GoBack()
        {
            // Passes the current, possibly edited, list back under the key PhotoList, so the
            // previous page can pick up the deletions.
            var parameters = new NavigationParameters
            {
                {"PhotoList", PhotoList }
            };

            await NavigateSafeAsync(navigationParameters: parameters, animated: true, showLoading: false, navigationMode: NavigationMode.Back);
        }

        private void SelectPhoto(DocumentResult photo)
        {
            // A null argument toggles nothing but still refreshes the bound properties.
            if (photo != null)
                photo.Selected = !photo.Selected;
            RaisePropertiesChanged();
        }

        private async Task ViewPhoto()
        {
            // With zero or several photos selected, the command does nothing.
            if (SelectedPhotos.Count.Equals(1))
            {
                var parameters = new NavigationParameters
                {
                    {ViewDocumentPageViewModel.NavParameters.PhotoPath, SelectedPhotos[0].FilePath }
                };
                // Opens the viewer modally with the file path under its PhotoPath key, which that
                // view model wraps into an HTML image page.
                await NavigateSafeAsync(nameof(ViewDocumentPage), navigationParameters: parameters, useModalNavigation: true);
            }
        }
        #endregion
    }
}
