/*
 * Shows either a local photo or a PDF fetched from the data service, choosing the source from the
 * navigation parameters when the page is navigated to. A photo path is wrapped in a small HTML
 * page for the bound web view. A payment report or a requested document is downloaded, checked for
 * the PDF signature and written to a working folder that is emptied before each download; its file
 * path is then exposed through DocumentPath. A failure at any step goes through LoadError, which
 * logs an exception, shows a generic alert and navigates away. The web view's load result is
 * handled the same way, and the loaded path can be sent to the print service.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ViewDocumentPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// Format string whose single placeholder receives the photo path as the image source, with
        /// the image scaled to the full view width.
        /// </summary>
        private const string HtmlPhoto = "<html><head></head><body><img style=\"width: 100%;\" src=\"{0}\"></body></html>";
        /// <summary>
        /// Folder under the documents folder where downloaded PDFs are written; it is emptied
        /// before each download.
        /// </summary>
        private const string WorkingDirectory = "viewWorking";
        private static readonly byte[] PDFHeader = { 0x25, 0x50, 0x44, 0x46 }; //The signature of a pdf file in bytes is '%PDF'


        #region Nav Params
        /// <summary>
        /// OnNavigatingTo checks these keys in order: PhotoPath, then ViewPaymentIndicator, then
        /// ViewDocumentRequest.
        /// </summary>
        public static class NavParameters
        {
            public const string PhotoPath = "PhotoPath";
            public const string ViewDocumentRequest = "ViewDocumentRequest";
            public const string ViewPaymentIndicator = "ViewPaymentIndicator";
        }

        #endregion

        private readonly IAppDataService dataService;
        private readonly IAppDocumentHelper documentHelper;
        private readonly IPrintService printService;
        private readonly IAppDeviceService deviceService;

        private readonly DelegateCommand<WebNavigatedEventArgs> contentLoadedCommand;
        private readonly DelegateCommand printDocumentCommand;

        private HtmlWebViewSource documentHtml;
        private string documentPath;
        /// <summary>
        /// Stays false for photos and is set true before either PDF load starts.
        /// </summary>
        private bool isPdf;
        /// <summary>
        /// Only LoadViewDocument sets this; it stays null for photos and payment reports, and is
        /// logged as an empty string in that case.
        /// </summary>
        private string documentIdentifier;
        private string title;

        public ViewDocumentPageViewModel(IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDataService dataService,
            IAppDocumentHelper documentHelper, IPrintService printService, IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)

        {
            this.dataService = dataService;
            this.documentHelper = documentHelper;
            this.printService = printService;
            this.deviceService = deviceService;

            //Initial Title
            title = AppResources.ViewDocument_Header_TitlePhoto;

            //Commands
            contentLoadedCommand = new DelegateCommand<WebNavigatedEventArgs>(async e => await OnContentLoaded(e));

            // Print takes no parameter and sends the current DocumentPath, which stays null until
            // a load sets it.
            printDocumentCommand = new DelegateCommand(Print);

        }

        #region ViewBinding Commands and Parameters

        public DelegateCommand<WebNavigatedEventArgs> ContentLoadedCommand => contentLoadedCommand;

        public HtmlWebViewSource DocumentHtml
        {
            get => documentHtml;
            set => SetProperty(ref documentHtml, value);
        }

        public string DocumentPath
        {
            get => documentPath;
            set => SetProperty(ref documentPath, value);
        }

        public bool IsPdf
        {
            get => isPdf;
            set => SetProperty(ref isPdf, value);
        }

        public DelegateCommand PrintDocumentCommand => printDocumentCommand;

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }


        #endregion


        /// <summary>
        /// Initializes the ViewModel with NavigationParameters
        /// </summary>
        /// <param name="parameters">Contains the parameters to use.</param>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // IsBusy is held true for the whole load and cleared at the end; OnContentLoaded also
            // clears it when the web view finishes.
            IsBusy = true;
            // A photo path takes priority. The payment branch runs only when its flag is present
            // and true; otherwise a document request is tried, and if none of these keys is
            // present an error is shown.
            if (parameters.TryGetValue(NavParameters.PhotoPath, out string photoPath))
            {
                DocumentPath = photoPath;
                // The path is inserted as given into the img src attribute.
                string contentHtml = string.Format(HtmlPhoto, DocumentPath);
                DocumentHtml = new HtmlWebViewSource()
                {
                    Html = contentHtml
                };
            }
            else if (parameters.TryGetValue(NavParameters.ViewPaymentIndicator, out bool viewPaymentIndicator) && viewPaymentIndicator)
            {
                await LoadPaymentReport();
            }
            else if (parameters.TryGetValue(NavParameters.ViewDocumentRequest, out ViewDocumentRequest viewDocumentRequest))
            {
                await LoadViewDocument(viewDocumentRequest);
            }
            else
            {
                await LoadError("Unable to use ViewDocumentPageViewModel navigation parameters");
            }

            IsBusy = false;
        }

        /// <summary>
        /// The WorkingDirectory should contain zero files. Try to remove any files found there.
        /// </summary>
        private async Task<bool> CleanupWorking(string workingCleanupPath)
        {
            try
            {
                // Creating the folder first lets the listing succeed on first use, when the folder
                // may not exist yet.
                documentHelper.CreateFolder(workingCleanupPath);
                var documents = documentHelper.GetExistingDocuments(workingCleanupPath);
                documentHelper.DeleteDocuments(documents);
            }
            catch (Exception e)
            {
                // Any failure to create, list or delete shows the error and returns false, and
                // both loaders then stop without downloading.
                await LoadError($"Document Result Failure: Unable to cleanup {WorkingDirectory}, error: {e.Message}");
                return false;
            }

            return true;
        }

        private DocumentResult DumpFile(byte[] file, string workingPath, string documentExtension = "pdf")
        {
            // The file name is the local round-trip timestamp with every non-digit character
            // removed, including the date separators and the offset's sign and colon, followed by
            // the given extension.
            var fileDateKey = Regex.Replace(DateTime.Now.ToString("O"), @"[^0-9]", string.Empty) + $".{documentExtension}";
            var fileDumpPath = Path.Combine(workingPath, fileDateKey);
            // The returned DocumentResult carries the result code and the file path that the
            // callers check.
            return documentHelper.DumpFile(file, fileDumpPath);
        }

        /// <summary>
        /// Checks that the content loaded into a stream starts with the PDF signature.
        /// </summary>
        private bool IsPdfValid(MemoryStream streamContent)
        {
//Load the first 4 bytes and compare items equality. Has to use SequenceEqual because bytes are not references
var firstFourBytes = new byte[4];
// Rewinds first so the check reads from the start, whatever the stream's position is.
streamContent.Seek(0, SeekOrigin.Begin);
// If the content is shorter than four bytes, Read fills fewer slots and the rest stay zero, which
// cannot match the nonzero signature, so short content is rejected.
streamContent.Read(firstFourBytes, 0, firstFourBytes.Length);
if (!firstFourBytes.SequenceEqual(PDFHeader))
{
    return false;
}

return true;
        }

        private async Task LoadError(string errorMessage, string docId = null, string source = null)
        {
            // The exception is built only for analytics and is never thrown; Data always gets both
            // keys, with nulls logged as empty strings.
            var ex = new Exception(errorMessage);
            ex.Data.Add("documentidentifier", docId ?? string.Empty);
            ex.Data.Add("source", source ?? string.Empty);
            AnalyticsService.TrackException(ex);

            await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);

            // After the alert is dismissed, navigates with no target page and no loading
            // indicator.
            await NavigateSafeAsync(showLoading: false, animated: true);

        }

        private async Task LoadPaymentReport()
        {
            // IsPdf is set before the download, so it is already true even when loading then
            // fails.
            IsPdf = true;

            //Initial Title
            Title = AppResources.ViewDocument_Header_TitlePayments;


//Cleanup working directory before loading to substantially reduce files
var workingPath = Path.Combine(documentHelper.GetDocumentsFolder(), WorkingDirectory);
// A failed cleanup has already shown the error and navigated, so the method just returns.
if (!await CleanupWorking(workingPath))
{
    return;
}

            var response = await dataService.GetPaymentReport(ClaimContext);
            // Only a derived response code equal to Success goes on to validation.
            if (response.ConvertToDerivedResponseCode().Equals("Success"))
            {
                // The stream is used only to check the header; the original byte array is what
                // gets written to disk.
                using (MemoryStream ms = new MemoryStream(response.Content))
                {
                    if (IsPdfValid(ms))
                    {
                        var documentResult = DumpFile(response.Content, workingPath);
                        // A null result and a non-success result code are both treated as a
                        // failure to write the file.
                        if (documentResult != null && documentResult.ResultCode == (int)DocumentResultCode.Success)
                        {
                            // On success the written file is exposed through DocumentPath.
                            DocumentPath = documentResult.FilePath;
                        }
                        else
                        {
                            await LoadError($"Document Result Failure: Could not dump a payment report file.");
                        }
                    }
                    else
                    {
                        await LoadError($"Model Validation Error: Payment Report response content is not a PDF");
                    }
                }
            }
        }

        private async Task LoadViewDocument(ViewDocumentRequest viewDocumentRequest)
        {
            IsPdf = true;

            //Initial Title
            Title = AppResources.ViewDocument_Header_Title;

//Cleanup working directory before loading to substantially reduce files
var workingPath = Path.Combine(documentHelper.GetDocumentsFolder(), WorkingDirectory);

// The identifier is kept in a field so OnContentLoaded can attach it to a later web view failure;
// the view event is tracked only when the identifier is non-empty.
documentIdentifier = viewDocumentRequest.DocumentIdentifier;
if (!string.IsNullOrEmpty(documentIdentifier))
{
    AnalyticsService.TrackEvent("view_document",
        new Tuple<string, string>("document_id", documentIdentifier));
}

if (!await CleanupWorking(workingPath))
{
    return;
}

            //Process ViewDocument request
            var response = await dataService.GetDocument(viewDocumentRequest);

            if (response.ConvertToDerivedResponseCode().Equals("Success"))
            {
                using (MemoryStream ms = new MemoryStream(response.Content))
                {
                    if (IsPdfValid(ms))
                    {
                        // Both PDF paths write the same byte array they validated, using the
                        // default pdf extension.
                        var documentResult = DumpFile(response.Content, workingPath);
                        if (documentResult != null && documentResult.ResultCode == (int)DocumentResultCode.Success)
                        {
                            DocumentPath = documentResult.FilePath;
                        }
                        else
                        {
                            // Document errors carry the request's identifier and source into the
                            // logged exception.
                            await LoadError($"Document Result Failure: Unable to save file from ViewDocument response, result text: {documentResult?.ResultCodeText}", viewDocumentRequest?.DocumentIdentifier, viewDocumentRequest?.Source);
                        }
                    }
                    else
                    {
                        await LoadError($"Model Validation Error: Document response content is not a PDF", viewDocumentRequest?.DocumentIdentifier, viewDocumentRequest?.Source);
                    }
                }
            }
            else
            {
                // Any response code other than Success is logged as a web service failure,
                // together with the request's identifier and source.
                await LoadError($"Web Service Failure: ViewDocument response failed", viewDocumentRequest?.DocumentIdentifier, viewDocumentRequest?.Source);
            }
        }

        #region Command methods


        private async Task OnContentLoaded(WebNavigatedEventArgs args)
        {
            // Clears IsBusy whatever the result, because the web view finishing ends the load that
            // OnNavigatingTo began.
            IsBusy = false;
            if (args.Result != WebNavigationResult.Success)
            {
                var ex = new Exception($"WebView Loading Failure: Loading content in ViewDocument failed");
                // Logs whether a PDF or a photo was loading, plus the document identifier when one
                // was set.
                ex.Data.Add("is_pdf", IsPdf);
                ex.Data.Add("documentidentifier", documentIdentifier ?? string.Empty);
                AnalyticsService.TrackException(ex);

                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await NavigateSafeAsync(showLoading: false, animated: true);
            }
            else
            {
                // On Android, a successful load also navigates away at once, with no target page.
                if (deviceService.DeviceRuntimePlatform.Equals(Device.Android))
                {
                    await NavigateSafeAsync(showLoading: false, animated: true);
                }
            }
        }

        private void Print()
        {
            // Sends the current DocumentPath, which holds either the local photo path or the path
            // of the written PDF.
            printService.Print(DocumentPath);
        }
        #endregion
    }
}
