/*
 * Shows one correspondence item's main letter and its attachments, and opens the chosen document
 * in ViewDocumentPage. The item arrives as a ToYou under NavParameters.ToYouItem. It is read only
 * on a new navigation, and only when a ClaimContext is present. Both selection handlers build a
 * ViewDocumentRequest from ClaimContext.ClaimId and the item's identifier and image format, with
 * source "Correspondence". They then navigate modally and pass the claim context along. Missing
 * context or a missing parameter leads to bum, which shows a generic error and calls
 * NavigateSafeAsync without a page name or claim context.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class AttachmentsPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// The caller must store the ToYou under this key; any other key leads to the generic error
        /// path.
        /// </summary>
        public static class NavParameters
        {
            public const string ToYouItem = nameof(ToYouItem);
        }

        private readonly DelegateCommand<Attachment> attachmentSelectedCommand;
        private readonly DelegateCommand mainLetterSelectedCommand;

        /// <summary>
        /// Starts as an empty ToYou so bindings have an object before navigation, and is replaced
        /// only by a new navigation carrying ToYouItem.
        /// </summary>
        public ToYou Model { get; private set; } = new ToYou();

        public AttachmentsPageViewModel(IAnalyticsService analyticsService,IPageDialogService dialogService,INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            // The async lambdas become plain Action delegates, so Execute returns at the first
            // await rather than when the handler finishes.
            this.attachmentSelectedCommand = new DelegateCommand<Attachment>(async (Attachment a) => await this.AttachmentSelectedAsync(a));
            this.mainLetterSelectedCommand = new DelegateCommand(async () => await this.MainLetterSelectedAsync());
        }
        public DelegateCommand<Attachment> AttachmentSelectedCommand => this.attachmentSelectedCommand;
        public DelegateCommand MainLetterSelectedCommand => this.mainLetterSelectedCommand;
        /// <summary>
        /// Because this is async void, the navigation pipeline does not wait for the error dialog
        /// or the navigation inside bum.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Checked before reading parameters because both selection handlers read
            // ClaimContext.ClaimId when they build the request.
            if (this.ClaimContext == null)
            {
                await this.bum();
                return;
            }

            // Returning to this page, for example after the modal viewer closes, is not a new
            // navigation, so the current Model is kept.
            if (parameters.IsNewNavigation())
            {
                if (parameters.TryGet(NavParameters.ToYouItem, out ToYou result))
                {
                    this.Model = result;
                    this.RaisePropertyChanged(nameof(this.Model));
                }
                else
                {
                    await this.bum();
                }
            }
        }

        private async Task AttachmentSelectedAsync(Attachment item)
        {
            // A null item or a blank format or ID falls to the unavailable-document alert; the ?.
            // keeps a null item from throwing.
            if (!string.IsNullOrWhiteSpace(item?.ImageFormat) && !string.IsNullOrWhiteSpace(item?.AttachmentID))
            {
                var request = new ViewDocumentRequest(claimId: this.ClaimContext.ClaimId,
                                                      fileName: null,
                                                      source: "Correspondence",
                                                      documentIdentifier: item.AttachmentID,
                                                      imageFormat: item.ImageFormat);

                var navParams = new NavigationParameters
                {
                    { "ViewDocumentRequest", request }
                };

                await this.NavigateSafeAsync(nameof(ViewDocumentPage), navParams,
                                            useModalNavigation: true, sendClaimContext: true);
            }
            else
            {
                await this.DialogService.DisplayAlertAsync(
                        AppResources.LettersAndDocuments_DialogTitle_DocumentUnavailable,
                        AppResources.LettersAndDocuments_DialogMessage_DocumentUnavailable,
                        AppResources.Text_Ok);
            }
        }

        private async Task MainLetterSelectedAsync()
        {
            // Unlike AttachmentSelectedAsync, there is no blank check here; Model's MainLetterID
            // and ImageFormat are sent as they are.
            var request = new ViewDocumentRequest(claimId: this.ClaimContext.ClaimId,
                                                  fileName: null,
                                                  source: "Correspondence",
                                                  documentIdentifier: this.Model.MainLetterID,
                                                  imageFormat: this.Model.ImageFormat);

            var navParams = new NavigationParameters
            {
                { "ViewDocumentRequest", request }
            };

            await this.NavigateSafeAsync(nameof(ViewDocumentPage), navParams,
                                        useModalNavigation: true, sendClaimContext: true);
        }

        /// <summary>
        /// The alert is awaited first, so the navigation starts only after the user dismisses it.
        /// </summary>
        private async Task bum()
        {
            await this.DialogService.DisplayAlertAsync(
                AppResources.Dialog_Title_GenericError,
                AppResources.Dialog_Message_GenericError,
                AppResources.Text_Ok);
            await this.NavigateSafeAsync(useModalNavigation: true, sendClaimContext: false);
        }
    }
}
