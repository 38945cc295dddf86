/*
 * Backs the contact-information edit screen, which loads a claim's phone, address, country and
 * jurisdiction into a change-tracked ContactInformation model and sends edits back through
 * IAppDataService. On a new navigation, OnNavigatingTo either maps a ClaimDetail handed in by the
 * caller or fetches one with GetContactInformation. Both paths end in MapClaimDetailToModel, which
 * sets the model's baseline. SubmitCommand runs SubmitAsync, which validates, sends the update and
 * navigates back. CanNavigateAsync guards every exit by asking for confirmation while
 * Model.IsDirty is true.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views.Constants;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using AppResources = Calvovo.Mobile.App.Customer.Views.AppResources;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ContactInformationPageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        /// <summary>
        /// Navigation parameter keys this page reads. A caller that already holds the claim passes
        /// it under ClaimDetail so that no fetch is needed.
        /// </summary>
        public static class NavParameters
        {
            public const string ClaimDetail = "ClaimDetail";
        }

        private readonly IAppDataService dataService;
        private readonly DelegateCommand submitCommand;

        public ContactInformationPageViewModel(IAnalyticsService analyticsService,
                                               IAppDataService dataService,
                                               IPageDialogService dialogService,
                                               INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            // DelegateCommand takes a synchronous Action, so the async lambda returns to the
            // command at its first await while SubmitAsync carries on by itself.
            submitCommand = new DelegateCommand(async () => await SubmitAsync());
        }

        public DelegateCommand SubmitCommand
        {
            get { return submitCommand; }
        }

        /// <summary>
        /// A single model instance for the page's lifetime. It is refilled in place by
        /// MapClaimDetailToModel and never replaced, so bindings to it stay valid.
        /// </summary>
        public ContactInformation Model { get; } = new ContactInformation();

        /// <summary>
        /// Prism calls this before leaving the page, and false cancels the navigation. Because ||
        /// short-circuits, the Yes/No dialog only appears when the model is dirty, and Yes (true)
        /// lets the navigation continue.
        /// </summary>
        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            return !Model.IsDirty
                || await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericConfirmCancel,
                    AppResources.Dialog_Message_GenericConfirmCancel,
                    AppResources.Text_Yes,
                    AppResources.Text_No);
        }

        /// <summary>
        /// Prism does not await an async void override, so the navigation completes while the fetch
        /// below is still running, with IsBusy covering it.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // The model is loaded only when IsNewNavigation reports true, so other arrivals at
            // this page keep the current model.
            if (parameters.IsNewNavigation())
            {
                // see if we already know about this claim
                if (parameters.TryGet(NavParameters.ClaimDetail, out ClaimDetail claimDetail))
                    MapClaimDetailToModel(claimDetail);
                else
                    await GetContactInformation();
            }
        }

        /// <summary>
        /// Fetches the claim detail for the shared ClaimContext. The second argument is passed
        /// through unchanged.
        /// </summary>
        private async Task GetContactInformation()
        {
            IsBusy = true;
            var response = await dataService.GetClaimDetail(ClaimContext, "CALVOVO_CUSTOMER_EE");
            // IsBusy is cleared before the result is inspected, so neither the mapping nor the
            // error dialog runs under the busy state.
            IsBusy = false;

            // Both the "Success" code and a non-null Content are required. Anything else shows a
            // generic error and leaves the page with an absolute back navigation, so the user is
            // never left on an empty form.
            if (response.ConvertToDerivedResponseCode<ClaimDetailResponse>() == "Success"
                && response.Content != null)
            {
                MapClaimDetailToModel(response.Content.ClaimDetail);
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError,
                    AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await NavigateSafeAsync(absoluteBack: true);
            }
        }

        /// <summary>
        /// ResetToInitialState runs first and AcceptChanges runs last, so the freshly mapped server
        /// values become the model's clean baseline rather than counting as user edits.
        /// </summary>
        private void MapClaimDetailToModel(ClaimDetail claimDetail)
        {
            Model.ResetToInitialState();
            Model.PhoneNumber.Value = claimDetail.PhoneNumber;
            // Codeset lookups fall back to null, so a phone type code missing from
            // PhoneNumberTypes leaves the field empty instead of throwing.
            Model.PhoneNumberType.Value = Codesets.PhoneNumberTypes.GetValueOrDefaultExtension(claimDetail.PhoneNumberType, null);
            // Only an exact "Y" gives true. "N", a lowercase "y" or a null value all give false.
            Model.IsPhoneNumberInternational.Value = 
                claimDetail.IsInternationPhoneNumber?.Equals("Y") ?? false;
            Model.AddressLine1.Value = claimDetail.FirstLineAddress;
            Model.AddressLine2.Value = claimDetail.SecondLineAddress;
            Model.City.Value = claimDetail.City;
            Model.PostalCode.Value = claimDetail.PostalCode;
            // Country must be set before the branch below, because that branch reads
            // Model.CountryCode.
            Model.Country.Value = Codesets.Countries.GetValueOrDefaultExtension(claimDetail.CountryCode, null);

            // The jurisdiction is resolved from a codeset for the country. "US" uses
            // JurisdictionsUS, "CA" uses JurisdictionsCAN, and any other country keeps the raw
            // JurisdictionCode text as the value.
            if (Model.CountryCode.Equals("US"))
            {
                Model.Jurisdiction.Value = 
                    Codesets.JurisdictionsUS.GetValueOrDefaultExtension(claimDetail.JurisdictionCode, null);
            }
            else if (Model.CountryCode.Equals("CA"))
            {
                Model.Jurisdiction.Value =
                    Codesets.JurisdictionsCAN.GetValueOrDefaultExtension(claimDetail.JurisdictionCode, null);
            }
            else
            {
                Model.Jurisdiction.Value = claimDetail.JurisdictionCode;
            }

            Model.AcceptChanges();
        }

        /// <summary>
        /// Invalid input never reaches the service and only shows a validation dialog. The update
        /// is sent only after Model.IsValid(true) passes.
        /// </summary>
        private async Task SubmitAsync()
        {
            if (Model.IsValid(true))
            {
                IsBusy = true;
                var response = await dataService.UpdateContactInformation(ClaimContext, Model);
                IsBusy = false;
                // The update response carries a string payload, so only its derived code is
                // checked here.
                if (response.ConvertToDerivedResponseCode<string>() == "Success")
                {
                    await DialogService.DisplayAlertAsync(AppResources.ContactInformation_Title_SubmitSuccess,
                        AppResources.ContactInformation_Message_SubmitSuccess, AppResources.Text_Ok);

                    AnalyticsService.TrackEvent("contact_info_changed", ClaimContext);
                    // AcceptChanges runs before the back navigation, so the model's tracked state
                    // is settled by the time CanNavigateAsync checks IsDirty on the way out.
                    Model.AcceptChanges();
                    await NavigateSafeAsync(absoluteBack: true);
                }
                else
                {
                    // On failure the page stays open with the user's edits intact, so they can
                    // retry.
                    await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError,
                        AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                }
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError,
                    AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }
        }
    }
}
