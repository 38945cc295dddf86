/*
 * Base view model for pages that gather photos and files into a list and combine them into one
 * final document; the Can* flags treat 10 entries as full. Captured, picked or streamed files are
 * first saved by the document helper into an uploadWorking subfolder of the documents folder. Each
 * saved file is then checked for size and extension and appended to PhotoList. FinalizeDocuments
 * passes the list's file paths to the helper, and its result backs FinalDocumentPath and
 * GetFinalDocument. TakePhoto may detour through an upload splash page, and it resumes when
 * OnNavigatedTo receives the splash-dismissed parameter.
 */
namespace Calvovo.Mobile.App.Customer.ViewModels
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Prism.Commands;

using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Utilities;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;

using FileResult = Plugin.Media.Abstractions.MediaFile;

internal class PageViewModelBaseMedia : PageViewModelBase
{
    #region Nested Types

    /// <summary>
    /// Key under which OnNavigatedTo accepts a replacement photo list from navigation parameters.
    /// </summary>
    public static class MediaNavParameters
    {
        #region Constants

        public const string PhotoList = "PhotoList";

        #endregion
    }

    #endregion

    #region Constants

    protected const int MaxNotesCharacters = 1200;

    /// <summary>
    /// At 10 photos the list counts as full, which disables adding or taking more and dims those
    /// controls; CanUploadDocument accepts 1 to 10 inclusive.
    /// </summary>
    protected const int MaxPhotos = 10;

    protected const int MinPhotos = 1;

    /// <summary>
    /// Subfolder under the documents folder where files are saved before validation; CleanUp
    /// empties it.
    /// </summary>
    private const string WorkingDirectory = "uploadWorking";

    #endregion

    #region Fields

    private readonly IAppDocumentHelper appDocumentHelper;

    private readonly IAppDeviceService deviceService;

    private readonly Plugin.Media.Abstractions.IMedia media;

    private readonly ISimpleStorage simpleStorage;

    private DelegateCommand finalizeDocumentCommand;

    private string documentsFolder;

    private string documentsFolderWorking;

    /// <summary>
    /// Result of the last FinalizeDocuments call; null until then, and a ResultCode of 0 marks
    /// success.
    /// </summary>
    private DocumentResult finalDocumentResult;

    /// <summary>
    /// Starts as an empty list so the count-based properties work before any navigation; navigation
    /// or CleanUp replaces it through the setter.
    /// </summary>
    private List<DocumentResult> photoList = new List<DocumentResult>();

    private DelegateCommand takePhotoCommand;

    #endregion

    public PageViewModelBaseMedia(
        IAnalyticsService analyticsService,
        Prism.Services.IPageDialogService dialogService,
        Prism.Navigation.INavigationService navigationService,
        Plugin.Media.Abstractions.IMedia media,
        IAppDocumentHelper appDocumentHelper,
        ISimpleStorage simpleStorage,
        IAppDeviceService deviceService)
        : base(analyticsService, dialogService, navigationService)
    {
        this.finalizeDocumentCommand = new DelegateCommand(
            async () => await this.FinalizeDocuments());

        // ObservesCanExecute re-queries CanTakePhoto whenever PropertyChanged is raised for it,
        // which RaisePropertiesChanged does, so the command follows list size and capture support.
        this.takePhotoCommand = new DelegateCommand(async () => await this.TakePhoto())
            .ObservesCanExecute(() => this.CanTakePhoto);

        this.appDocumentHelper = appDocumentHelper;
        this.deviceService = deviceService;
        this.media = media;
        this.simpleStorage = simpleStorage;

        // Both folder paths are fixed at construction, with the working folder being the
        // uploadWorking subfolder of the documents folder.
        this.documentsFolder = this.appDocumentHelper.GetDocumentsFolder();
        this.documentsFolderWorking = System.IO.Path.Combine(
            this.documentsFolder, WorkingDirectory);
    }

    #region Public Properties

    public string FinalDocumentPath => this.finalDocumentResult?.FilePath;

    public bool HasPhotos => this.PhotoList.Count > 0;

    /// <summary>
    /// 0 photos gives false, 1 to 10 give true, 11 gives false.
    /// </summary>
    public bool CanUploadDocument =>
        this.PhotoList.Count >= MinPhotos && this.PhotoList.Count <= MaxPhotos;

    public bool CanAddPhoto => !this.IsPhotoListFull;

    public bool CanTakePhoto => this.IsCaptureSupported && !this.IsPhotoListFull;

    public string PhotoCount => this.PhotoList.Count.ToString();

    /// <summary>
    /// Reads the Xamarin.Essentials capture flag, whereas TakePhoto itself checks the Plugin.Media
    /// IsCameraAvailable and IsTakePhotoSupported flags.
    /// </summary>
    public bool IsCaptureSupported => Xamarin.Essentials.MediaPicker.IsCaptureSupported;

    public bool IsPhotoListFull
    {
        get
        {
            // A null list counts as not full.
            return this.PhotoList != null && this.PhotoList.Count >= MaxPhotos;
        }
    }

    public double DocumentOpacity
    {
        get
        {
            if (this.IsPhotoListFull)
            {
                // Half opacity dims the control while the list holds 10 photos.
                return 0.5;
            }
            else
            {
                return 1d;
            }
        }
    }

    public double GalleryOpacity
    {
        get
        {
            if (this.IsPhotoListFull)
            {
                return 0.5;
            }

            return 1d;
        }
    }

    public double TakePhotoOpacity
    {
        get
        {
            // Dimmed when capture isn't supported or the list is full, matching CanTakePhoto.
            return !this.IsCaptureSupported || this.IsPhotoListFull ?
                0.5 : 1d;
        }
    }

    public double ReviewPhotosOpacity
    {
        get
        {
            // Dimmed while there is nothing to review.
            return !this.HasPhotos ?
                0.5 : 1d;
        }
    }

    public List<DocumentResult> PhotoList
    {
        get
        {
            return this.photoList;
        }

        set
        {
            // SetProperty raises PropertyChanged only for PhotoList itself, and only when a
            // different list is assigned; the dependent flags need RaisePropertiesChanged.
            SetProperty(ref this.photoList, value);
        }
    }

    public DelegateCommand TakePhotoCommand => this.takePhotoCommand;

    #endregion

    #region Public Methods

    public byte[] GetFinalDocument()
    {
        // Returns null unless FinalizeDocuments has run and finished with ResultCode 0.
        if (this.finalDocumentResult != null &&
            this.finalDocumentResult.ResultCode == 0)
        {
            return this.appDocumentHelper.GetDocument(this.finalDocumentResult.FilePath);
        }

        return null;
    }

    public byte[] GetFinalDocument(string filePath)
    {
        // A null or empty path yields null without calling the helper.
        if (!string.IsNullOrEmpty(filePath))
        {
            return this.appDocumentHelper.GetDocument(filePath);
        }

        return null;
    }

    /// <summary>
    /// Declared async void to override the navigation callback, so the navigation system does not
    /// wait for any photo capture started here.
    /// </summary>
    public override async void OnNavigatedTo(Prism.Navigation.NavigationParameters parameters)
    {
        this.IsBusy = true;

        base.OnNavigatedTo(parameters);

        string value;
        // True resumes TakePhoto with splashDismissed set, skipping the MarkReadUploadSplash check
        // that would otherwise navigate to UploadSplashPage; any other value does nothing.
        if (parameters.TryGetValue("UploadSplash_Dismissed", out value))
        {
            if (value.Equals(bool.TrueString))
            {
                await this.TakePhoto(true);
            }
        }
        else if (parameters.TryGetValue(
            MediaNavParameters.PhotoList, out List<DocumentResult> returnedPhotos))
        {
            this.PhotoList = returnedPhotos;
        }

        // Raised unconditionally so the flags reflect the current list even when no parameter
        // matched.
        this.RaisePropertiesChanged();
        this.IsBusy = false;
    }

    internal async Task<bool> FinalizeDocuments()
    {
        // Clone returned list so it can be iterated safely
        List<DocumentResult> listClone = new List<DocumentResult>(this.photoList);
        // Paths are gathered on the calling thread, so the background task reads only this string
        // snapshot and not photoList, which may change meanwhile.
        List<string> listFilePathStrings = listClone
                .Select(r => r.FilePath)
                .ToList();

        // The helper's FinalizeDocument runs on a thread-pool thread; the result field is assigned
        // there and read after the await.
        await Task.Run(() =>
        {
            this.finalDocumentResult =
                this.appDocumentHelper.FinalizeDocument(listFilePathStrings);
        });

        // Bindings are refreshed only on ResultCode 0; any other code returns false without
        // raising anything.
        if (this.finalDocumentResult.ResultCode == 0)
        {
            this.RaisePropertiesChanged();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Virtual so derived pages can add their own notifications; overrides should keep these,
    /// because PhotoList is a plain List whose in-place changes raise nothing.
    /// </summary>
    protected virtual void RaisePropertiesChanged()
    {
        this.RaisePropertyChanged(nameof(this.FinalDocumentPath));
        this.RaisePropertyChanged(nameof(this.HasPhotos));
        this.RaisePropertyChanged(nameof(this.PhotoCount));
        this.RaisePropertyChanged(nameof(this.PhotoList));
        this.RaisePropertyChanged(nameof(this.IsBusy));
        this.RaisePropertyChanged(nameof(this.IsNotBusy));
        this.RaisePropertyChanged(nameof(this.DocumentOpacity));
        this.RaisePropertyChanged(nameof(this.GalleryOpacity));
        this.RaisePropertyChanged(nameof(this.TakePhotoOpacity));
        this.RaisePropertyChanged(nameof(this.ReviewPhotosOpacity));
        this.RaisePropertyChanged(nameof(this.IsPhotoListFull));
        this.RaisePropertyChanged(nameof(this.CanAddPhoto));
        this.RaisePropertyChanged(nameof(this.CanTakePhoto));
        this.RaisePropertyChanged(nameof(this.CanUploadDocument));
    }

    protected void CleanUp()
    {
        // The root folder's file list is captured before the working folder is touched, so the
        // root deletion below uses that earlier snapshot.
        this.AnalyticsService.TryAndTrack(() =>
        {
            // Get documents currently in documents root folder
            List<string> rootFiles = this.appDocumentHelper.GetExistingDocuments(this.documentsFolder);

            // Make sure working folder exists, and delete documents in it
            this.appDocumentHelper.CreateFolder(this.documentsFolderWorking);
            // The working folder is created just before it is listed, so the listing runs against
            // an existing folder even on first use.
            List<string> workingFiles = this.appDocumentHelper.GetExistingDocuments(this.documentsFolderWorking);
            this.appDocumentHelper.DeleteDocuments(workingFiles);

            // Delete root folder files
            this.appDocumentHelper.DeleteDocuments(rootFiles);

            // Create new photo list
            this.PhotoList = new List<DocumentResult>();
        });
    }

    /// <summary>
    /// Only results already at ResultCode 0 are checked, size before extension, so an oversized
    /// file with a bad extension reports the size message. Failures are set to -1 on the passed
    /// object itself and shown in an alert with the message and the truncated file name on separate
    /// lines. The MaxPhotos limit is not checked here.
    /// </summary>
    protected async Task CheckAndAddFileToPhotoListAsync(DocumentResult result)
    {
        // Check file size and extension
        if (result.ResultCode == 0)
        {
            if (!CustomFileExtension.IsValidSizeToUpload(result.FileSizeInBytes))
            {
                result.ResultCode = -1;
                result.ResultCodeText = AppResources.UploadDocs_File_Max_Size_Message;
            }
            else if (!CustomFileExtension.IsValidFileExtensionToUpload(result.FileExtension))
            {
                result.ResultCode = -1;
                result.ResultCodeText = AppResources.UploadDocs_File_Unsupported_Message;
            }
            else
            {
                // Adding to the plain List raises nothing, hence the explicit refresh right after.
                this.PhotoList.Add(result);
                this.RaisePropertiesChanged();
            }
        }

        if (result.ResultCode != 0)
        {
            await this.DialogService.DisplayAlertAsync(
                AppResources.Dialog_Title_DocUpload_Error_Loading_File,
                string.Format(
                    "{0}\n{1}",
                    result.ResultCodeText,
                    result.FileNameTruncated),
                AppResources.Text_Ok);
        }
    }

    /// <summary>
    /// Saves a stream into the working folder under a timestamp-prefixed name, validates it, and
    /// returns the result whatever the outcome; callers inspect ResultCode.
    /// </summary>
    protected async Task<DocumentResult> AddFileToPhotoListAsync(
        System.IO.Stream fileStream,
        string fileName)
    {
        string fileExtension = this.appDocumentHelper.GetFileExtension(fileName);

        DocumentResult result;
        // Keeps only the digits of the round-trip ("O") timestamp, e.g. a time part
        // 10:15:30.1234567 contributes 1015301234567, giving a name prefix that differs from call
        // to call.
        string fileNamePartial = Regex.Replace(DateTime.Now.ToString("O"), "[^0-9]", string.Empty) +
            "_" +
            fileName;
        string temporalFilePath = System.IO.Path.Combine(
            fileName, fileExtension, this.documentsFolderWorking, fileNamePartial);
        try
        {
            result = await this.appDocumentHelper.SaveDocumentWithoutProcessing(
                fileName, fileExtension, fileStream, temporalFilePath);
        }
        catch (Exception ex)
        {
            // A save that throws becomes a failed result with size 0 and code -1 that carries the
            // exception message, so the validation below reports it instead of the exception
            // escaping.
            result = new DocumentResult(
                fileName, fileExtension, temporalFilePath, 0, -1, false);
            result.ResultCodeText = ex.Message;
        }

        // The returned task isn't awaited. Validation runs synchronously up to its alert, so a
        // valid file is already in PhotoList when this method returns, while a failure alert may
        // still be showing.
        var response = this.CheckAndAddFileToPhotoListAsync(result);

        return result;
    }

    /// <summary>
    /// Saves a camera or gallery photo into the working folder, validates it and records a
    /// document_result analytics event with the result code, setting IsBusy around the work.
    /// </summary>
    private async Task AddPhotoAsDocumentResult(FileResult photo)
    {
        this.IsBusy = true;

        // Display name built from the local time; the saved file's own name is the digit timestamp
        // plus the extension taken from the photo's path.
        var tempFilename = $"New Photo ({DateTime.Now.ToLocalTime()})";
        var fileExtension = this.appDocumentHelper.GetFileExtension(photo.Path);

        DocumentResult result;
        string fileNamePartial = Regex.Replace(DateTime.Now.ToString("O"), "[^0-9]", string.Empty) + fileExtension;
        string temporalFilePath = System.IO.Path.Combine(this.documentsFolderWorking, fileNamePartial);

        try
        {
            result = await this.appDocumentHelper.SaveDocumentWithoutProcessing(tempFilename, fileExtension, photo.GetStream(), temporalFilePath);
        }
        catch (Exception ex)
        {
            result = new DocumentResult(tempFilename, fileExtension, temporalFilePath, 0, -1, false);
            result.ResultCodeText = ex.Message;
        }
        finally
        {
            // Disposing in finally releases the media file whether the save succeeded or threw.
            photo.Dispose();
        }

        var response = this.CheckAndAddFileToPhotoListAsync(result);

        if (result.ResultCode != 0)
        {
            await this.DialogService.DisplayAlertAsync(
                AppResources.Dialog_Title_Processing_Problem,
                result.ResultCodeText,
                AppResources.Text_Ok);
        }

        // Tracked for every photo, successful or not, tagged with the current ClaimContext.
        this.AnalyticsService.TrackEvent(
            "document_result",
            this.ClaimContext,
            new Tuple<string, string>("result_code", result.ResultCode.ToString()));

        this.IsBusy = false;
    }

    private async Task PickPhoto()
    {
        this.IsBusy = true;

        var photo = await this.media.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions());

        if (photo != null)
        {
            await this.AddPhotoAsDocumentResult(photo);
        }

        this.IsBusy = false;
        this.RaisePropertiesChanged();
    }

    /// <summary>
    /// Runs the camera checks, then the first-use splash, then capture. Each early exit clears
    /// IsBusy itself because it returns before the shared reset at the end.
    /// </summary>
    private async Task TakePhoto(bool splashDismissed = false)
    {
        this.IsBusy = true;

        if (!this.media.IsCameraAvailable)
        {
            await this.DialogService.DisplayAlertAsync(
                AppResources.Media_Dialog_Title_CantTakePhoto,
                AppResources.Media_Dialog_Message_CameraUnavailable,
                AppResources.Text_Ok);
            this.IsBusy = false;
            return;
        }

        if (!this.media.IsTakePhotoSupported)
        {
            await this.DialogService.DisplayAlertAsync(
                AppResources.Media_Dialog_Title_CantTakePhoto,
                AppResources.Media_Dialog_Message_DeviceDoesntTakePhotos,
                AppResources.Text_Ok);
            this.IsBusy = false;
            return;
        }

        // The splash is shown until storage holds exactly the string True under
        // MarkReadUploadSplash. A null, blank or other value routes to UploadSplashPage and ends
        // this call without capturing.
        string markReadUploadSplash =
                    this.simpleStorage.GetValue("MarkReadUploadSplash");

        if (!splashDismissed)
        {
            if (string.IsNullOrWhiteSpace(markReadUploadSplash) ||
                !markReadUploadSplash.Equals(bool.TrueString))
            {
                await this.NavigateSafeAsync(
                    "UploadSplashPage",
                    null,
                    true,
                    true,
                    false,
                    Prism.Navigation.NavigationMode.New,
                    true,
                    true);
                this.IsBusy = false;
                return;
            }
        }

        try
        {
            // Busy is cleared before the camera opens; AddPhotoAsDocumentResult sets it again
            // while saving.
            this.IsBusy = false;

            var photo = await this.media.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions());

            if (photo != null)
            {
                await this.AddPhotoAsDocumentResult(photo);
            }
        }
        catch (TaskCanceledException ex)
        {
            this.AnalyticsService.TrackException(ex);
        }
        catch (Exception ex)
        {
            await this.DialogService.DisplayAlertAsync(
                AppResources.Media_Dialog_Title_CantTakePhoto,
                AppResources.Media_Dialog_Message_CameraAccess,
                AppResources.Text_Ok);

            this.AnalyticsService.TrackException(ex);
        }

        this.IsBusy = false;
        this.RaisePropertiesChanged();
    }

    #endregion
}
}
