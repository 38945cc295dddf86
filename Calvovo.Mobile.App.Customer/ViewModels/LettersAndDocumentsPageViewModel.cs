/*
 * Lists a claim's correspondence in two groups, items received from the customer and letters sent
 * to them, and sends a tapped item to a document viewer or an attachments page. On a fresh
 * navigation it uses a claim detail passed by the caller or, failing that, fetches one through the
 * data service; either way MapClaimDetail builds both lists. Uploaded documents and received faxes
 * are merged into one from-you list, with a Source tag that is later passed on in the view
 * request. A missing claim context or a failed fetch shows a generic error and navigates away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class LettersAndDocumentsPageViewModel : PageViewModelBase
    {
        public static class NavParameters
        {
            public const string ClaimDetail = "ClaimDetail";
        }

        /// <summary>
        /// Extensions matched case-insensitively against the end of a file name; a from-you item
        /// that matches is reported as unavailable instead of opened.
        /// </summary>
        public static readonly IReadOnlyList<string> NonViewableFileExtensions =
            new List<string> { "bmp", "doc", "docx", "gif", "jpeg", "jpg", "txt", "png" };

        private readonly IAppDataService dataService;
        private readonly DelegateCommand<FromYouItem> fromYouItemSelectedCommand;
        private readonly DelegateCommand<ToYou> toYouItemSelectedCommand;

        public LettersAndDocumentsPageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppDataService dataService,
            IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            // The async handlers are wrapped in commands so the view can bind item taps to them.
            fromYouItemSelectedCommand = new DelegateCommand<FromYouItem>(async (i) => await FromYouItemSelectedAsync(i));
            toYouItemSelectedCommand = new DelegateCommand<ToYou>(async (i) => await ToYouItemSelectedAsync(i));
        }

        public List<FromYouItem> FromYouItems { get; private set; }

        public DelegateCommand<FromYouItem> FromYouItemSelectedCommand => fromYouItemSelectedCommand;

        public List<ToYou> ToYouItems { get; private set; }

        public DelegateCommand<ToYou> ToYouItemSelectedCommand => toYouItemSelectedCommand;

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Every later step needs ClaimContext, either for the claim id or for the fetch, so
            // without it the page shows an error and leaves at once.
            if (ClaimContext == null)
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await NavigateSafeAsync();
                return;
            }

            // Only a fresh navigation loads data; returning to this page keeps the lists already
            // built.
            var isNew = parameters.IsNewNavigation();
            if (isNew)
            {
                if (parameters.TryGet(NavParameters.ClaimDetail, out ClaimDetail claimDetail))
                {
                    MapClaimDetail(claimDetail);
                }
                else
                {
                    await GetClaimDetailAsync();
                }
            }
        }

        private async Task FromYouItemSelectedAsync(FromYouItem item)
        {
            // An item opens only when its identifier is not blank, its file name is not on the
            // excluded list, and its image format is one of the two accepted codes; a null item
            // fails the first test. Faxes mapped below always carry the first code and a .TIF
            // name, so they pass whenever their fax id is not blank.
            if (!string.IsNullOrWhiteSpace(item?.Identifier) && !IsNonViewableFileExtension(item.FileName) &&
                (item.ImageFormat?.Equals("8849") == true || item.ImageFormat?.Equals("9581") == true))
            {
                // The Source set during mapping, Upload or Fax, is passed in the request alongside
                // the identifier and format.
                var viewRequest = new ViewDocumentRequest(ClaimContext.ClaimId, null, item.Source, item.Identifier, item.ImageFormat);
                var navParameters = new NavigationParameters
                {
                    { "ViewDocumentRequest", viewRequest }
                };
                await NavigateSafeAsync(nameof(ViewDocumentPage), navParameters, null, true, false, NavigationMode.New);
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppResources.LettersAndDocuments_DialogTitle_DocumentUnavailable, AppResources.LettersAndDocuments_DialogMessage_DocumentUnavailable, AppResources.Text_Ok);
                return;
            }
        }

        private async Task GetClaimDetailAsync()
        {
            IsBusy = true;
            // IsBusy covers only the fetch itself, so it is cleared before any error dialog
            // appears.
            var response = await dataService.GetClaimDetail(ClaimContext, "CALVOVO_CUSTOMER_EE");
            IsBusy = false;

            // Any derived code other than Success shows the generic error and navigates away
            // without touching the lists.
            if (response.ConvertToDerivedResponseCode().Equals("Success"))
            {
                MapClaimDetail(response.Content.ClaimDetail);
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await NavigateSafeAsync();
            }
        }

        private bool IsNonViewableFileExtension(string fileName)
        {
            // Names without a dot are never excluded. The check is a suffix match, so "Scan.PNG"
            // ends with "png" when case is ignored and returns true.
            if (fileName?.Contains(".") == true)
            {
                foreach (var fileExtension in NonViewableFileExtensions)
                {
                    if (fileName.EndsWith(fileExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void MapClaimDetail(ClaimDetail claimDetail)
        {
            // Both lists are rebuilt from scratch, so a second mapping replaces earlier content; a
            // null Correspondence or null sublist yields an empty list.
            FromYouItems = new List<FromYouItem>();
            ToYouItems = new List<ToYou>(claimDetail.Correspondence?.ToYou ?? new List<ToYou>());

            // map uploaded correspondence to from you items
            foreach (var uploadedCorrespondence in claimDetail.Correspondence?.FromYou?.UploadedDocuments ?? new List<UploadedDocument>())
            {
                // Uploads keep their own file name and format; the upload date becomes the
                // subtitle and the category becomes the title.
                var item = new FromYouItem
                {
                    FileName = uploadedCorrespondence.FileName,
                    Identifier = uploadedCorrespondence.FileUploadOmfId,
                    ImageFormat = uploadedCorrespondence.ImageFormat,
                    Source = "Upload",
                    Subtitle = uploadedCorrespondence.UploadDateTime,
                    Title = uploadedCorrespondence.Category
                };
                FromYouItems.Add(item);
            }

            // map faxed correspondence to from you items
            foreach (var faxedCorrespondence in claimDetail.Correspondence?.FromYou?.FaxesReceivedFromYou ?? new List<Fax>())
            {
                // A fax has no file name, so one is built from its id with a TIF extension (fax id
                // 123 gives "123.TIF"), and its format is fixed to the first accepted code.
                var item = new FromYouItem
                {
                    FileName = $"{faxedCorrespondence.FaxId}.{"TIF"}",
                    Identifier = faxedCorrespondence.FaxId,
                    ImageFormat = "8849",
                    Source = "Fax",
                    Subtitle = faxedCorrespondence.ReceivedDateTime,
                    Title = $"{AppResources.LettersAndDocuments_Label_Fax}: {faxedCorrespondence.NumberSentFrom}"
                };
                FromYouItems.Add(item);
            }

            // Both lists have private setters that raise no notification, so these calls refresh
            // the bound lists.
            RaisePropertyChanged(nameof(FromYouItems));
            RaisePropertyChanged(nameof(ToYouItems));
        }

        private async Task ToYouItemSelectedAsync(ToYou item)
        {
            // A letter with attachments opens the attachments page with the whole item; otherwise
            // its main letter opens directly in the viewer with the source Correspondence.
            if (item.HasAttachments)
            {
                // navigate to attachments page
                var navParameters = new NavigationParameters
                {
                    { "ToYouItem", item }
                };
                await NavigateSafeAsync(nameof(AttachmentsPage), navParameters, null, true, false, NavigationMode.New);
            }
            else
            {
                var viewRequest = new ViewDocumentRequest(ClaimContext.ClaimId, null, "Correspondence", item.MainLetterID, item.ImageFormat);
                var navParameters = new NavigationParameters
                {
                    { "ViewDocumentRequest", viewRequest }
                };
                await NavigateSafeAsync(nameof(ViewDocumentPage), navParameters, null, true, false, NavigationMode.New);
            }
        }
    }
}
