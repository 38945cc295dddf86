using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Xamarin.Essentials;
using NavigationMode = Prism.Navigation.NavigationMode;
using IAnalyticsService = Calvovo.Mobile.IServices.Common.Abstractions.IAnalyticsService;
using IMedia = Plugin.Media.Abstractions.IMedia;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    using Extensions;

    /// <summary>
    /// Defines a view-model that can be used to upload documents
    /// </summary>
    internal class UploadDocumentPageViewModel : PageViewModelBaseMedia, IConfirmNavigationAsync
    {
        /// <summary>
        /// Reference to the global AppDataService
        /// </summary>
        private readonly IAppDataService dataService;

        /// <summary>
        /// The app's event aggregator, which is used for publishing and subscribing to application events.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Field for the ReviewPhotosCommand property. This field is read-only.
        /// </summary>
        private readonly DelegateCommand reviewPhotosCommand;

        /// <summary>
        /// Backing field for the <see cref="UploadDocumentCommand" /> property.
        /// </summary>
        private readonly DelegateCommand uploadDocumentCommand;

        /// <summary>
        /// Backing field for the <see cref="PickDocumentCommand" /> property.
        /// </summary>
        private readonly DelegateCommand pickDocumentCommand;

        /// <summary>
        /// Backing field for the <see cref="PickImageCommand" /> property.
        /// </summary>
        private readonly DelegateCommand pickImageCommand;

        /// <summary>
        /// Backing field for the <see cref="SelectedCategory" /> property.
        /// </summary>
        private string selectedCategory;

        /// <summary>
        /// Backing field for the <see cref="Model" /> property.
        /// </summary>
        private UploadFile model;

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadDocumentPageViewModel"/> class.
        /// </summary>
        /// <param name="analyticsService">The analytics service responsible for recording activity within the app.</param>
        /// <param name="dialogService">The dialog service used to display modal dialogs.</param>
        /// <param name="navigationService">The navigation service responsible for moving users through the app.</param>
        /// <param name="dataService">The data service.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="media">The media.</param>
        /// <param name="appDocumentHelper">App document helper</param>
        /// <param name="simpleStorage">The storage.</param>
        public UploadDocumentPageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDataService dataService,
            IMedia media,
            IAppDocumentHelper appDocumentHelper,
            ISimpleStorage simpleStorage,
            IEventAggregator eventAggregator,
            IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService, media, appDocumentHelper, simpleStorage, deviceService)
        {
            // Reviewing is enabled only while HasPhotos is true.
            this.reviewPhotosCommand = new DelegateCommand(async () => await this.ReviewPhotos())
                .ObservesCanExecute(() => this.HasPhotos);
            // CanUploadDocument enables the upload command. The 1 to 10 limit is checked again
            // inside UploadDocument.
            this.uploadDocumentCommand = new DelegateCommand(async () => await this.UploadDocument())
                .ObservesCanExecute(() => this.CanUploadDocument);
            // Both pickers share CanAddPhoto, so they are enabled and disabled together.
            this.pickDocumentCommand = new DelegateCommand(async () => await this.PickDocument())
                .ObservesCanExecute(() => this.CanAddPhoto);
            this.pickImageCommand = new DelegateCommand(async () => await this.PickImage())
                .ObservesCanExecute(() => this.CanAddPhoto);

            this.model = new UploadFile();

            // Any change to the notes refreshes the remaining-characters label.
            this.model.Notes.PropertyChanged += (sender, e) =>
            {
                this.RaisePropertyChanged(nameof(this.NoteCharsRemainingText));
            };

            this.dataService = dataService;
            this.eventAggregator = eventAggregator;

            // Called in the constructor so a new instance starts from the same empty state that a
            // finished upload returns to.
            this.CleanUp();
        }

        #region Properties

        /// <summary>
        /// Gets the list of <see cref="Categories"/>.
        /// </summary>
        public List<string> Categories => Calvovo.Mobile.App.Customer.Constants.Maps.DocumentCategory.Select(t => t.Item1).ToList();

        /// <summary>
        /// Gets a value indicating the <see cref="NoteCharsRemainingText"/> value
        /// </summary>
        public string NoteCharsRemainingText
        {
            get
            {
                var remainingChars = string.Empty;

                // The hint is empty for empty notes and also once the length reaches
                // MaxNotesCharacters. For example, with a limit of 500 and 480 characters typed,
                // the text reports 20 remaining.
                if (!string.IsNullOrEmpty(this.model.Notes.Value) && this.model.Notes.Value.Length < MaxNotesCharacters)
                {
                    remainingChars = string.Format(AppResources.UploadDocs_Label_CharactersRemaining, (MaxNotesCharacters - this.model.Notes.Value.Length).ToString());
                }

                return remainingChars;
            }
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public UploadFile Model
        {
            get { return this.model; }
        }

        /// <summary>
        /// Gets a command that when executed, will take the document and display information about it
        /// </summary>
        public DelegateCommand ReviewPhotosCommand
        {
            get { return this.reviewPhotosCommand; }
        }

        /// <summary>
        /// Gets or sets the selected category
        /// </summary>
        public string SelectedCategory
        {
            get
            {
                return this.selectedCategory;
            }

            set
            {
                this.SetProperty(ref this.selectedCategory, value);

                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Maps the display name to its code with an exact, case-sensitive match. A
                    // value missing from Maps.DocumentCategory would make Find return the default
                    // tuple, and reading Item2 from it would fail.
                    this.Model.DocumentCategory.Value = Calvovo.Mobile.App.Customer.Constants.Maps.DocumentCategory.ToList().Find(c => c.Item1.Equals(value)).Item2.ToString();
                }
            }
        }

        /// <summary>
        /// Gets a command that when executed, will upload the document to the back-end service
        /// </summary>
        public DelegateCommand UploadDocumentCommand
        {
            get { return this.uploadDocumentCommand; }
        }

        /// <summary>
        /// Gets a command that when executed, will use the phones's media picker to add a document the layout.
        /// </summary>
        public DelegateCommand PickDocumentCommand
        {
            get { return this.pickDocumentCommand; }
        }

        /// <summary>
        /// Gets a command that when executed, will use the phones's media picker to add a image the layout.
        /// </summary>
        public DelegateCommand PickImageCommand
        {
            get { return this.pickImageCommand; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Determines if the current page can be navigated away from.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        /// <returns><c>true</c> if the page can be navigated away from; otherwise, <c>false</c>.</returns>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // Only back navigation is guarded. Forward navigation, such as opening the review
            // page, never asks for confirmation.
            if (parameters.IsBackNavigation())
            {
                // user is navigating back with the native back button
                if (this.Model.IsDirty || this.PhotoList.Count > 0)
                {
                    // Returns the user's answer: Yes allows leaving and discards the entry, No
                    // keeps the user on the page.
                    return await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericConfirmCancel, AppResources.Dialog_Message_GenericConfirmCancel, AppResources.Text_Yes, AppResources.Text_No);
                }
            }

            return true;
        }

        /// <summary>
        /// Called when the <seealso cref="NavigationService" /> is navigating to this instance of the page view model.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            
            if (!string.IsNullOrWhiteSpace(this.ClaimContext?.TaskTitleText))
            {
                // The task title prefills the notes. AcceptChanges then makes that prefill the
                // clean baseline, so it alone does not count as unsaved input for the
                // back-navigation prompt.
                this.Model.Notes.Value = this.ClaimContext.TaskTitleText;
                this.Model.AcceptChanges();
            }
        }

        /// <summary>
        /// Takes initial document and displays information about it including data class, information provided, and claim info
        /// </summary>
        /// <returns>A task to perform the operation.</returns>
        private async Task ReviewPhotos()
        {
            var parameters = new NavigationParameters();
            parameters.Add("PhotoList", this.PhotoList);

            await this.NavigateSafeAsync("ReviewPhotosPage", parameters, null, true, false, NavigationMode.New);
        }

        /// <summary>
        /// Uploads a document to the back-end
        /// </summary>
        private async Task UploadDocument()
        {
            // Accepts 1 to 10 photos inclusive, so an empty list and an 11th file both stop here
            // before any validation or upload; the 1 and 10 passed into the message are the same
            // bounds.
            if (this.PhotoList.Count > 10 || this.PhotoList.Count < 1)
            {
                await this.DialogService.DisplayAlertAsync(AppResources.UploadDocs_Dialog_Photo_Limits_Title, string.Format(AppResources.UploadDocs_Dialog_Photo_Limits_Message, 1.ToString(), 10.ToString()), AppResources.Text_Ok);
                return;
            }

            // Checked once without files before any upload, so a bad category or notes shows the
            // generic validation dialog instead of failing file by file.
            if (this.Model.IsValid(false))
            {
                int numFilesUploaded = 0;
                int numFilesNotUpload = 0;
                this.IsBusy = true;

                // Only files not yet marked IsUploaded are sent, so when the user returns from the
                // review page and uploads again, files that already succeeded are skipped and only
                // the failed ones are retried. ToList takes a snapshot, so the loop is not
                // affected if PhotoList is replaced while it awaits.
                foreach (var fileToUpload in this.PhotoList.Where(f => f.IsUploaded == false).ToList())
                {
                    // One shared Model is reused for every file, so Filename and File are
                    // overwritten on each pass and hold the last file attempted when the loop
                    // ends.
                    this.Model.Filename.Value = fileToUpload.FileName;
                    this.Model.File.Value = this.GetFinalDocument(fileToUpload.FilePath);

                    // Re-validated with the current file attached. A file that fails this check is
                    // neither counted nor marked, so it stays not uploaded and without an error
                    // flag.
                    if (this.Model.IsValid(true))
                    {
                        // Clears IsDirty after the values set above, so the entry reads as saved
                        // once an upload has been attempted.
                        this.Model.AcceptChanges(); // needed to set IsDirty = false after validation checks.

                        var result = await this.dataService.UploadFile(this.ClaimContext, this.Model, fileToUpload.MediaType);
                        var derivedResponse = result.ConvertToDerivedResponseCode<string>();

                        if (derivedResponse.Equals("Success"))
                        {
                            ++numFilesUploaded;
                            fileToUpload.ResultDescription = AppResources.UploadDocs_File_Sucessfully_Uploaded_Message;
                            fileToUpload.IsUploaded = true;
                            fileToUpload.HasError = false;

                            // Events and analytics fire only on the first success in this run, so
                            // five successful files still raise DocumentUploadedEvent once. On a
                            // retry run, the first newly uploaded file publishes again.
                            if (numFilesUploaded == 1)
                            {
                                // Cannot send multiple events
                                this.eventAggregator.GetEvent<DocumentUploadedEvent>().Publish();

                                // if there is an Identifier, then this is an outstanding item
                                // make sure to publish that the item was submitted
                                if (!string.IsNullOrWhiteSpace(this.ClaimContext?.TaskIdentifier))
                                {
                                    this.eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Publish();
                                }

                                // The count is the whole PhotoList, including files uploaded
                                // earlier or failing in this run, not the number sent
                                // successfully.
                                this.AnalyticsService.TrackEvent("uploaded_document", this.ClaimContext, Tuple.Create("count", PhotoList.Count.ToString()), Tuple.Create("type", this.Model.DocumentCategory.Value));
                            }
                        }
                        else
                        {
                            ++numFilesNotUpload;
                            fileToUpload.ResultDescription = AppResources.UploadDocs_File_Failed_Message;
                            fileToUpload.HasError = true;

                            // The exception is built only to carry the response code and body to
                            // analytics. It is never thrown, so the loop continues with the next
                            // file.
                            var e = new Exception("Service Error");
                            e.Data.Add("response_code", derivedResponse);
                            e.Data.Add("response_content", result.Content);

                            this.AnalyticsService.TrackException(e);
                        }                        
                    }
                }

                var cleanUpAndGoBack = true;

                // With no failures there are two messages: a single-file message when exactly one
                // file was uploaded, and otherwise a message with the count. If every file was
                // skipped by the per-file validation, both counts are 0, and that case takes the
                // failure message instead, so the files are kept.
                if (numFilesNotUpload == 0 && numFilesUploaded > 0)
                {
                    if (numFilesUploaded == 1)
                    { 
                        await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_Upload_Success, AppResources.UploadDocs_Dialog_Finalize_Success_Message, AppResources.Text_Ok);
                    }
                    else
                    {
                        await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_Upload_Success, string.Format(AppResources.UploadDocs_Dialog_Finalize_Success_Multiple_Docs_Message, numFilesUploaded), AppResources.Text_Ok);
                    }
                }
                else
                {
                    // A Yes answer means the user wants to review and retry, so cleanUpAndGoBack
                    // becomes false and the photos are kept. A No answer discards them and
                    // navigates back.
                    var cleanUpData = await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_Upload_Failed, AppResources.UploadDocs_Dialog_Finalize_Fails_Multiple_Docs_Message, AppResources.Text_Yes, AppResources.Text_No);
                    cleanUpAndGoBack = !cleanUpData;
                }

                if (cleanUpAndGoBack)
                {
                    // Clears the photos and the model before leaving, so a later visit to this
                    // page does not start with the old files or a dirty model that would trigger
                    // the cancel prompt.
                    this.CleanUp();

                    // We call this here so that we navigate back to the upload documents page
                    await this.NavigateSafeAsync(null, null, null, true, false, NavigationMode.Back);
                }
                else
                {
                    await this.ReviewPhotos();
                }

                // Set only after the dialogs and navigation finish. Any exception thrown above,
                // including one from an upload call, leaves IsBusy true.
                this.IsBusy = false;
            }
            else
            {
                this.AnalyticsService.TrackValidationFailure(this.Model);
                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }

        private void RefreshPhotoList(List<DocumentResult> documentsResultList)
        {
            // Assigns a new list instance so that anything bound to PhotoList sees a changed
            // reference and redraws. The documentsResultList argument is not read.
            this.PhotoList = this.PhotoList.ToList();
            this.RaisePropertiesChanged();
        }

        /// <summary>
        /// Using the device's native document picker to load a document
        /// </summary>
        /// <returns>A task to perform the operation.</returns>
        private async Task PickDocument()
        {
            var customFileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>()
            {
                { DevicePlatform.iOS, new[] { "public.image", "com.microsoft.word.doc", "org.openxmlformats.wordprocessingml.document", "com.adobe.pdf", "public.rtf", "public.plain-text" } },
                { DevicePlatform.Android, new[] { "image/*", "application/msword", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "application/pdf", "application/rtf", "text/plain" } },
            });
            // The user may pick several files. A cancelled picker returns null, and in that case
            // only the list refresh runs.
            var fileResult = await FilePicker.PickMultipleAsync(new PickOptions { PickerTitle = "Select the Files to Upload", FileTypes = customFileType });
            var documentsResultList = new List<DocumentResult>();

            if (fileResult != null)
            {
                foreach (FileResult file in fileResult)
                {
                    // Each picked file is opened and handed to AddFileToPhotoListAsync one at a
                    // time, in picker order.
                    var stream = await file.OpenReadAsync();
                    documentsResultList.Add(await this.AddFileToPhotoListAsync(stream, file.FileName));
                }
            }

            this.RefreshPhotoList(documentsResultList);
        }

        /// <summary>
        /// Using the device's native media picker to load 1 image
        /// </summary>
        /// <returns>A task to perform the operation.</returns>
        private async Task PickImage()
        {
            // Picks exactly one photo. A null result means the user cancelled.
            var result = await MediaPicker.PickPhotoAsync(new MediaPickerOptions
            {
                Title = "Select the Image to Upload"
            });

            var documentsResultList = new List<DocumentResult>();

            if (result != null)
            {
                var stream = await result.OpenReadAsync();
                documentsResultList.Add(await this.AddFileToPhotoListAsync(stream, result.FileName));
            }

            this.RefreshPhotoList(documentsResultList);
        }

        #endregion
    }
}
