/*
 * Declares the customer app's backend calls on top of IDataService's sign-in and user calls. Every
 * call except GetAccessToken returns an HttpResponse. Callers test IsSuccessStatusCode, which
 * holds only for a 2xx status, and then read Content. A null StatusCode with Exception set means
 * no reply came. Many calls carry a ClaimContext beside their request model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.Abstractions
{
    /// <summary>
    /// The app's backend calls on top of the common data service; AppDataService implements them.
    /// </summary>
    internal interface IAppDataService : IDataService
    {
        Task<HttpResponse<AddAbsenceResponse>> AddAbsence(AddAbsence model);

        Task<HttpResponse<GetPreferencesResponse>> CommunicationPreferences();

        /// <summary>
        /// Both dates are passed as strings, so the caller formats them; this signature does not
        /// fix the format.
        /// </summary>
        Task<HttpResponse<List<AbsenceHistoryItem>>> GetAbsenceHistory(string dateFrom, string dateTo);

        /// <summary>
        /// Returns the token as bare text, without the status code and exception that the other
        /// calls wrap their results in.
        /// </summary>
        Task<string> GetAccessToken();

        Task<HttpResponse<GetAvailableProtectionTime>> GetAvailableProtectionTime(string claimIdentifier, string balanceEffectiveDate);

        Task<HttpResponse<string>> GetCorrespondencePreference();

        Task<HttpResponse<string>> GetW2CorrespondencePreference();

        /// <summary>
        /// A caller that omits userPerspective sends "CALVOVO_CUSTOMER_EE"; GetClaimList has the
        /// same default.
        /// </summary>
        Task<HttpResponse<ClaimDetailResponse>> GetClaimDetail(ClaimContext claimContext, string userPerspective = "CALVOVO_CUSTOMER_EE");

        /// <summary>
        /// Called with no arguments, it asks with refreshFromServer set to true.
        /// </summary>
        Task<HttpResponse<ClaimListResponse>> GetClaimList(bool refreshFromServer = true, string userPerspective = "CALVOVO_CUSTOMER_EE");

        /// <summary>
        /// Content holds the file's raw bytes, as it does for GetPaymentReport.
        /// </summary>
        Task<HttpResponse<byte[]>> GetDocument(ViewDocumentRequest viewDocumentRequest);

        Task<HttpResponse<string>> GetEAuthForm(string formName);

        Task<HttpResponse<List<FormGroup>>> GetEAuthFormList(ClaimContext claimContext);

        Task<HttpResponse<IvrTokenResponse>> GetIvrToken(string productCode, string productType, string policyNumber, string sourceSystem);

        Task<HttpResponse<List<SentMessage>>> GetMessages(ClaimContext claimContext);

        Task<HttpResponse<byte[]>> GetPaymentReport(ClaimContext claimContext);

        Task<HttpResponse<UserEligibilityResponse>> GetUserEligibility();

        Task<HttpResponse<string>> RemoveSavedForLater(string sessionItemId, string source);

        Task<HttpResponse<string>> SaveClaimName(ClaimContext claimContext, string newName);

        Task<HttpResponse<string>> SaveDirectDepositInfo(ClaimContext claimContext, DirectDeposit model);

        Task<HttpResponse<string>> SendLastWorkDateInfo(ClaimContext claimContext, LastWorkDate model);

        Task<HttpResponse<string>> SendMessage(SendMessage model);

        /// <summary>
        /// This overload also passes a ClaimContext; the one above sends the model alone.
        /// </summary>
        Task<HttpResponse<string>> SendMessage(ClaimContext claimContext, SendMessage model);

        Task<HttpResponse<string>> SendPregnancyInfo(ClaimContext claimContext, DeliveryDate model);

        Task<HttpResponse<string>> SendReturnToWorkInfo(ClaimContext claimContext, ReturnToWork model);

        Task<HttpResponse<string>> SetTextingPreference(string preference, string phoneNumber);

        Task<HttpResponse<string>> SetCorrespondencePreference(string preference);

        Task<HttpResponse<string>> SetW2CorrespondencePreference(string preference);

        /// <summary>
        /// Takes both the filled AuthForm model and the Form it was filled from.
        /// </summary>
        Task<HttpResponse<string>> SubmitEAuthForm(ClaimContext claimContext, AuthForm model, Form authForm);

        Task<HttpResponse<ShowPTOAlertResponse>> ShowPTOAlert();

        Task<HttpResponse<string>> UpdateContactInformation(ClaimContext claimContext, ContactInformation model);

        /// <summary>
        /// mediaType is passed apart from the UploadFile model, so the caller states the file's
        /// type.
        /// </summary>
        Task<HttpResponse<string>> UploadFile(ClaimContext claimContext, UploadFile uploadFile, string mediaType);
    }
}
