/*
 * Sends the customer app's requests to the server and hands back typed responses. Each public
 * method builds a body from a model or a claim context: form-encoded fields, a JSON object or
 * array, or a multipart upload. It looks up the endpoint URL in Configuration using a key from the
 * nested ConfigurationKeys class and passes everything to the inherited ExecuteRequestAsync with
 * throwExceptionOnError set. The only shared state is the cached claim list: GetClaimList stores
 * it, OnBenefitNameUpdated renames a claim inside it, and OnOutstandingItemSubmitted and
 * LogoutAsync clear it. The constructor makes two event subscriptions, and Dispose releases them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Services;
using HttpResponseExtensions = Calvovo.Mobile.IServices.Common.Extensions.HttpResponseExtensions;

namespace Calvovo.Mobile.App.Customer.Services
{
    /// <summary>
    /// Adds the customer endpoints to the shared DataService base, which supplies the HTTP helper,
    /// account store and configuration. The class is internal, so code outside the assembly reaches
    /// it only through IAppDataService.
    /// </summary>
    internal class AppDataService : DataService, IAppDataService
    {
        #region Protected Constants

        /// <summary>
        /// The TIFF overload of UploadFile uses this value twice: as the content type of the file
        /// part and as the media type argument to ExecuteRequestAsync.
        /// </summary>
        protected const string MediaTypeTiff = "image/tiff";
        /// <summary>
        /// Passed as the media type argument for endpoints whose result is read as raw bytes,
        /// namely GetDocument and GetPaymentReport.
        /// </summary>
        protected const string MediaTypeBinary = "application/octet-stream";

        #endregion Protected Constants

        #region Private Variables

        /// <summary>
        /// Token returned when OnBenefitNameUpdated was subscribed. Dispose hands it back to the
        /// same event to unsubscribe, so it must stay the token from the constructor.
        /// </summary>
        private readonly Prism.Events.SubscriptionToken benefitNameUpdated;
        private readonly Prism.Events.IEventAggregator eventAggregator;
        /// <summary>
        /// Token for the OnOutstandingItemSubmitted subscription, kept only so Dispose can
        /// unsubscribe it.
        /// </summary>
        private readonly Prism.Events.SubscriptionToken outstandingItemSubmittedEventToken;
        /// <summary>
        /// With DefaultValueHandling.Ignore, properties holding their type's default (null for
        /// strings and references, false, 0) are left out of the JSON. Only the methods that pass
        /// these settings get that behaviour. The others serialize a null as an explicit JSON null.
        /// </summary>
        private readonly JsonSerializerSettings serializerSettings;

        /// <summary>
        /// The last claim list response whose derived code was "Success". It is null before the
        /// first successful fetch and again after logout or an outstanding-item submission. Callers
        /// of GetClaimList share this object, so the rename in OnBenefitNameUpdated is visible to
        /// anyone already holding it.
        /// </summary>
        private HttpResponse<ClaimListResponse> claimListResponse;

        #endregion Private Variables

        #region Constructors

        public AppDataService(IHttpService httpService, ISecureStorageAccountStoreService accountStore, IEnvironmentConfiguration configuration, ISimpleStorage simpleStorage, Prism.Events.IEventAggregator eventAggregator)
                : base(httpService, accountStore, configuration, simpleStorage)
        {
            // The aggregator is kept in a field because Dispose must look up the same events again
            // to unsubscribe.
            this.eventAggregator = eventAggregator;

            // The subscription starts at construction, so the instance patches its cached list for
            // every benefit rename until it is disposed.
            benefitNameUpdated = this.eventAggregator
                                    .GetEvent<BenefitNameUpdatedEvent>()
                                    .Subscribe(OnBenefitNameUpdated);

            // Clears the claim list cache whenever an outstanding item is submitted, so the next
            // cached read goes back to the server.
            outstandingItemSubmittedEventToken = this.eventAggregator
                .GetEvent<OutstandingItemSubmittedEvent>()
                .Subscribe(OnOutstandingItemSubmitted);

            serializerSettings = new JsonSerializerSettings()
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            };
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Posts one absence as a JSON array holding a single object of string fields. Six fields
        /// are always present, and more are added by the reason code and by the two Yes flags. For
        /// example, reason code "10507" with IncludeOvertime "Yes" adds ProviderName,
        /// AppointmentTime, OvertimeBeginTime and OvertimeEndTime, giving ten keys.
        /// </summary>
        public async Task<HttpResponse<AddAbsenceResponse>> AddAbsence(AddAbsence model)
        {
            // The outer list makes the body serialize as [ { ... } ] rather than a bare object.
            var data = new List<Dictionary<string, string>>();
            // Every key is distinct, and Dictionary.Add would throw on a repeated key, so any new
            // conditional field needs a name not already used here. SelectedLeave and its nested
            // Value must be set before this call, because the identifier is read through them
            // without null checks.
            var postData = new Dictionary<string, string>
            {
                { "AbsenceReason", model.AbsenceReasonCode },
                { "LegacyClaimId", model.SelectedLeave.Value.Value.Identifier },
                { "StartDate", model.StartDate.Value },
                { "EndDate", model.EndDate.Value },
                { "IncludeLunchDinner", model.IncludeLunchDinnerCode },
                { "IncludeOvertime", model.IncludeOvertimeCode }
            };

            // Reason codes are compared as exact strings. The four codes differ, so at most one of
            // these branches adds fields.
            if (model.AbsenceReasonCode == "10505")
            {
                postData.Add("EpisodeReason", model.EpisodeReason.Value);
            }

            if (model.AbsenceReasonCode == "10506")
            {
                postData.Add("TypeOfCare", model.TypeOfCare.Value);
            }

            if (model.AbsenceReasonCode == "10507")
            {
                postData.Add("ProviderName", model.ProviderName.Value);
                postData.Add("AppointmentTime", model.AppointmentTimeString);
            }

            if (model.AbsenceReasonCode == "8188")
            {
                postData.Add("OtherReason", model.OtherReason.Value);
            }

            // The flag is tested on the display value being exactly "Yes" (case-sensitive).
            // IncludeOvertimeCode, sent above, is a separate value and plays no part in this
            // choice.
            if (model.IncludeOvertime.Value == "Yes")
            {
                postData.Add("OvertimeBeginTime", model.OvertimeBeginTimeString);
                postData.Add("OvertimeEndTime", model.OvertimeEndTimeString);
            }

            // Same rule as overtime: the break fields are added only when the display value is
            // exactly "Yes".
            if (model.IncludeLunchDinner.Value == "Yes")
            {
                postData.Add("BreakHours", model.BreakHours.Value);
                postData.Add("BreakMinutes", model.BreakMinutes.Value);
            }
            data.Add(postData);

            // Serialized without serializerSettings. Every dictionary entry is written, including
            // those whose value is null.
            string data1 = JsonConvert.SerializeObject(data);

            var response = await ExecuteRequestAsync<AddAbsenceResponse>(
                HttpMethod.Post,
                Configuration[AppDataService.ConfigurationKeys.UrlAddAbsence],
                new StringContent(data1, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Reads the texting preference with a GET that carries an apikey header. Both query values
        /// are fixed literals.
        /// </summary>
        public async Task<HttpResponse<GetPreferencesResponse>> CommunicationPreferences()
        {
            var headers = new Dictionary<string, string>
            {
                {"apikey", "<API_KEY>" }
            };
            // The literal values are inserted as written, spaces included, and appended after "?"
            // below.
            string properties = string.Format("communicationPurpose={0}&communicationMedium={1}", "Claim Leave Information", "Claim Leave Information Texting");
            var response = await ExecuteRequestAsync<GetPreferencesResponse>(
                HttpMethod.Get,
                Configuration[AppDataService.ConfigurationKeys.UrlCommunicationPreference] + "?" + properties,
                null,
                "application/json",
                throwExceptionOnError: true,
                headers: headers
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Returns null instead of an HttpResponse when either date is null, empty or whitespace,
        /// so callers must check for null before reading the result.
        /// </summary>
        public async Task<HttpResponse<List<AbsenceHistoryItem>>> GetAbsenceHistory(string dateFrom, string dateTo)
        {
            if (string.IsNullOrWhiteSpace(dateFrom) || string.IsNullOrWhiteSpace(dateTo))
            {
                return null;
            }

            // Both dates go into the query string exactly as the caller passed them; no format is
            // applied here.
            string request = $"{Configuration[AppDataService.ConfigurationKeys.UrlGetAbsenceHistory]}?dateFrom={dateFrom}&dateTo={dateTo}";

            var response = await ExecuteRequestAsync<List<AbsenceHistoryItem>>(
                HttpMethod.Get,
                request,
                null,
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Reads the stored access token from the account store, under the owner key of the base
        /// DataService type. Whatever the store returns, including null, is passed through
        /// unchanged.
        /// </summary>
        public async Task<string> GetAccessToken()
        {
            var token = await AccountStore.GetProperty("access_token", "Calvovo.Mobile.IServices.Common.Services.DataService").ConfigureAwait(false);

            return token;
        }

        /// <summary>
        /// Sends the two values as form fields, not JSON, to fetch the protection time balance for
        /// one claim.
        /// </summary>
        public async Task<HttpResponse<GetAvailableProtectionTime>> GetAvailableProtectionTime(string claimIdentifier, string balanceEffectiveDate)
        {
            var postData = new Dictionary<string, string>
            {
                { "ClaimIdentifier", claimIdentifier },
                { "BalanceEffectiveDate", balanceEffectiveDate }
            };

            var data = new FormUrlEncodedContent(postData);
            var response = await ExecuteRequestAsync<GetAvailableProtectionTime>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlGetAvailableProtectionTime],
                data,
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Posts an empty JSON body and returns the server's reply as a plain string.
        /// </summary>
        public async Task<HttpResponse<string>> GetCorrespondencePreference()
        {
            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[AppDataService.ConfigurationKeys.UrlGetCorrespondencePreference],
                new StringContent(string.Empty, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            )
            .ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Identical to GetCorrespondencePreference apart from the configuration key for the W2
        /// endpoint.
        /// </summary>
        public async Task<HttpResponse<string>> GetW2CorrespondencePreference()
        {
            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[AppDataService.ConfigurationKeys.UrlGetW2CorrespondencePreference],
                new StringContent(string.Empty, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            )
            .ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Posts form fields identifying one claim, plus the cached user's tax id. The user
        /// perspective defaults to the customer value unless the caller overrides it.
        /// </summary>
        public async Task<HttpResponse<ClaimDetailResponse>> GetClaimDetail(ClaimContext claimContext, string userPerspective = "CALVOVO_CUSTOMER_EE")
        {
            // The null-conditional means a missing cached user leaves the ssn value null instead
            // of throwing.
            var taxId = (await GetCachedUserAsync())?.TaxId;

            var postData = new Dictionary<string, string>
            {
                { "identifier", claimContext.ClaimId },
                { "claimsourcesystem", claimContext.ClaimSourceSystem },
                { "userperspective", userPerspective },
                { "ssn", taxId }
            };

            var data = new FormUrlEncodedContent(postData);

            var response = await ExecuteRequestAsync<ClaimDetailResponse>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlClaimDetail],
                data,
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// With the default refreshFromServer true, it always calls the server. With false, it
        /// returns the cached response when one exists, for example on a second screen load after a
        /// successful fetch. The cache is not keyed by userPerspective, so a cached read returns
        /// whatever was stored last.
        /// </summary>
        public async Task<HttpResponse<ClaimListResponse>> GetClaimList(bool refreshFromServer = true, string userPerspective = "CALVOVO_CUSTOMER_EE")
        {
            if (!refreshFromServer && claimListResponse != null)
            {
                return claimListResponse;
            }

            var currentUser = await GetCachedUserAsync();

            // Each user field falls back to an empty string when there is no cached user or the
            // field is missing. The birthdate is sent as a four-digit year, two-digit month and
            // two-digit day joined by dashes.
            var postData = new Dictionary<string, string>
                                {
                                    { "ssn", currentUser?.TaxId ?? string.Empty },
                                    { "birthdate", currentUser?.Birthdate?.ToString("yyyy-MM-dd") ?? string.Empty },
                                    { "UserPerspective", userPerspective },
                                    { "iServicesUserId", currentUser?.UserId ?? string.Empty }
                                };

            var data = new FormUrlEncodedContent(postData);

            var response = await ExecuteRequestAsync<ClaimListResponse>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlClaimList],
                data,
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            // Only responses with a "Success" derived code are cached. A failed call leaves any
            // earlier cached list in place.
            if (response.ConvertToDerivedResponseCode().Equals("Success"))
            {
                claimListResponse = response;
            }

            return response;
        }

        /// <summary>
        /// Serializes the caller's request with serializerSettings, so default-valued properties
        /// are omitted, and reads the document back as bytes.
        /// </summary>
        public async Task<HttpResponse<byte[]>> GetDocument(ViewDocumentRequest viewDocumentRequest)
        {
            var content = JsonConvert.SerializeObject(viewDocumentRequest, serializerSettings);
            var response = await ExecuteRequestAsync<byte[]>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlViewDocument],
                new StringContent(content, Encoding.UTF8, "application/json"),
                AppDataService.MediaTypeBinary,
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Fetches one form by name with a GET. formName is appended to the query without escaping,
        /// so it must already be safe to use in a URL.
        /// </summary>
        public async Task<HttpResponse<string>> GetEAuthForm(string formName)
        {
            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Get,
                Configuration[AppDataService.ConfigurationKeys.UrlGetEAuthForm] + "?formName=" + formName,
                null,
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Posts the claim id and source system as JSON to get the grouped list of authorization
        /// forms for that claim.
        /// </summary>
        public async Task<HttpResponse<List<FormGroup>>> GetEAuthFormList(ClaimContext claimContext)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Identifier = claimContext.ClaimId,
                ClaimSourceSystem = claimContext.ClaimSourceSystem
            }, serializerSettings);

            var response = await ExecuteRequestAsync<List<FormGroup>>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlGetEAuthFormList],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Posts the four product and policy values as JSON. Null values are dropped from the body
        /// by serializerSettings.
        /// </summary>
        public async Task<HttpResponse<IvrTokenResponse>> GetIvrToken(string productCode, string productType, string policyNumber, string sourceSystem)
        {
            var content = JsonConvert.SerializeObject(new
            {
                ProductCode = productCode,
                ProductType = productType,
                SourceSystem = sourceSystem,
                PolicyNumber = policyNumber
            }, serializerSettings);

            var response = await ExecuteRequestAsync<IvrTokenResponse>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlGetIvrToken],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Same claim-identifying JSON body as GetEAuthFormList, returning the messages sent on the
        /// claim.
        /// </summary>
        public async Task<HttpResponse<List<SentMessage>>> GetMessages(ClaimContext claimContext)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Identifier = claimContext.ClaimId,
                ClaimSourceSystem = claimContext.ClaimSourceSystem
            }, serializerSettings);

            var response = await ExecuteRequestAsync<List<SentMessage>>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlGetMessage],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Uses form fields like GetClaimDetail, but without the tax id; the user perspective
        /// defaults to the customer value.
        /// </summary>
        public async Task<HttpResponse<GetOutstandingClaimInformationResponse>> GetOutstandingClaimInformation(string claimIdentifier, string userPerspective = "CALVOVO_CUSTOMER_EE")
        {
            var postData = new Dictionary<string, string>
            {
                { "ClaimIdentifier", claimIdentifier },
                { "UserPerspective", userPerspective }
            };

            var data = new FormUrlEncodedContent(postData);

            var response = await ExecuteRequestAsync<GetOutstandingClaimInformationResponse>(
                HttpMethod.Post,
                Configuration[AppDataService.ConfigurationKeys.UrlOutstandingClaimInformation],
                data,
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Same claim body as GetMessages, but the report comes back as bytes, using the binary
        /// media type.
        /// </summary>
        public async Task<HttpResponse<byte[]>> GetPaymentReport(ClaimContext claimContext)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Identifier = claimContext.ClaimId,
                ClaimSourceSystem = claimContext.ClaimSourceSystem
            }, serializerSettings);

            var response = await ExecuteRequestAsync<byte[]>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlGetPaymentReport],
                new StringContent(content, Encoding.UTF8, "application/json"),
                AppDataService.MediaTypeBinary,
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// The account store is read before the body is built, and the value is placed in
        /// IdentityId. Without serializerSettings, a missing id is sent as an explicit null.
        /// </summary>
        public async Task<HttpResponse<UserEligibilityResponse>> GetUserEligibility()
        {
            var content = JsonConvert.SerializeObject(new
            {
                IdentityId = await AccountStore.GetProperty("UserID", "Calvovo.Mobile.IServices.Common.Services.DataService.Credentials").ConfigureAwait(false)
            });

            var response = await ExecuteRequestAsync<UserEligibilityResponse>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlUserEligibility],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Clears the cache before the base logout runs, so a later GetClaimList(false) cannot
        /// return the previous user's claims.
        /// </summary>
        public override Task<HttpResponse<string>> LogoutAsync()
        {
            claimListResponse = null;
            return base.LogoutAsync();
        }

        /// <summary>
        /// The JSON property names are the lower-case anonymous member names as written, because no
        /// naming policy is applied.
        /// </summary>
        public async Task<HttpResponse<string>> RemoveSavedForLater(string sessionItemId, string source)
        {
            var content = JsonConvert.SerializeObject(new
            {
                sessionItemId = sessionItemId,
                source = source
            });

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlRemoveSavedForLater],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// claimNameIdentifier comes from the context, not the caller. Null members are sent as
        /// JSON nulls because serializerSettings is not passed. This call does not update the
        /// cached claim list itself.
        /// </summary>
        public async Task<HttpResponse<string>> SaveClaimName(ClaimContext claimContext, string newName)
        {
            var content = JsonConvert.SerializeObject(new
            {
                claimId = claimContext.ClaimId,
                claimName = newName,
                claimNameIdentifier = claimContext.ClaimNameIdentifier
            });

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlSaveClaimName],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Reads three values through their Value wrappers, so AccountNumber, BankName and
        /// RoutingNumber must all be non-null. Serialized without serializerSettings, so every
        /// field is present in the body.
        /// </summary>
        public async Task<HttpResponse<string>> SaveDirectDepositInfo(ClaimContext claimContext, DirectDeposit model)
        {
            var content = JsonConvert.SerializeObject(new
            {
                accountNumber = model.AccountNumber.Value,
                accountTypeCode = model.AccountTypeCode,
                bankName = model.BankName.Value,
                claimId = claimContext.ClaimId,
                claimSourceSystem = claimContext.ClaimSourceSystem,
                routingNumber = model.RoutingNumber.Value
            });

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlSaveDirectDepositInfo],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Each date goes through GetFormattedDate first, so an unparseable or missing date becomes
        /// an empty string. That empty string is still sent, because this call does not pass
        /// serializerSettings.
        /// </summary>
        public async Task<HttpResponse<string>> SendLastWorkDateInfo(ClaimContext claimContext, LastWorkDate model)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Identifier = claimContext.ClaimId,
                ClaimSourceSystem = claimContext.ClaimSourceSystem,
                LWDDate = GetFormattedDate(model.LWDDate.Value),
                HoursLWD = model.HoursLWD.Value,
                HoursScheduledLWD = model.HoursScheduledLWD.Value,
                ScheduleDifference = model.ScheduleDiffDesc.Value,
                HospitalEnterDate = GetFormattedDate(model.HospEnterDate.Value),
                HospitalExitDate = GetFormattedDate(model.HospExitDate.Value),
                SurgeryType = model.SurgeryType.Value,
                FirstScheduledMissedDate = GetFormattedDate(model.FirstScheduledMissedDate.Value)
            });

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlSendLastWorkDateInfo],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// The feedback text is sent under the appRating property.
        /// </summary>
        public async Task<HttpResponse<string>> SendFeedback(string message)
        {
            var content = JsonConvert.SerializeObject(new
            {
                appRating = message,
            });

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[AppDataService.ConfigurationKeys.UrlSendFeedback],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Delegates with a newly constructed ClaimContext. If its ClaimId is null, the other
        /// overload takes the claim from the selected benefit and puts the subject line in the
        /// text.
        /// </summary>
        public async Task<HttpResponse<string>> SendMessage(SendMessage model)
        {
            var response = await SendMessage(new ClaimContext(), model);

            return response;
        }

        /// <summary>
        /// Chooses where the claim comes from. With no ClaimId in the context, the identifier and
        /// source system come from the selected benefit, and the text is the subject and body
        /// joined by " - ": subject "Leave" and body "Question" give "Leave - Question". Otherwise
        /// the context supplies both, and only the body is sent.
        /// </summary>
        public async Task<HttpResponse<string>> SendMessage(ClaimContext claimContext, SendMessage model)
        {
            string identifer = string.Empty;
            string claimSourceSystem = string.Empty;
            string text = string.Empty;
            if (claimContext.ClaimId == null)
            {
                identifer = model.SelectedBenefit.Value.Value.Identifier;
                claimSourceSystem = model.SelectedBenefit.Value.Value.ClaimSourceSystem;
                text = model.SubjectLine.Value + " - " + model.MessageBody.Value;
            }
            else
            {
                identifer = claimContext.ClaimId;
                claimSourceSystem = claimContext.ClaimSourceSystem;
                text = model.MessageBody.Value;
            }

            // serializerSettings drops a null taskId or taskTypeID, so messages not tied to a task
            // carry neither property.
            string jsonContent = JsonConvert.SerializeObject(new
            {
                Identifier = identifer,
                ClaimSourceSystem = claimSourceSystem,
                MessageBody = text,
                taskId = model.TaskIdentifier,
                taskTypeID = model.TaskTypeID
            }, serializerSettings);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlSendMessage],
                new StringContent(jsonContent, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Every date field is passed through GetFormattedDate. serializerSettings is applied, but
        /// an empty string is not a default value, so unparseable dates are still sent as empty
        /// strings.
        /// </summary>
        public async Task<HttpResponse<string>> SendPregnancyInfo(ClaimContext claimContext, DeliveryDate model)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Identifier = claimContext.ClaimId,
                ClaimSourceSystem = claimContext.ClaimSourceSystem,
                HospitalEnterDate = GetFormattedDate(model.HospEnterDate.Value),
                HospitalExitDate = GetFormattedDate(model.HospExitDate.Value),
                DrAdvisedLWD = GetFormattedDate(model.DrAdvisedLWD.Value),
                ActualDeliveryDate = GetFormattedDate(model.ActualDeliveryDate.Value),
                DeliveryMethod = model.DeliveryMethodCode,
                DeliveryDetails = model.DeliveryDetails.Value,
                FirstScheduledMissedDate = GetFormattedDate(model.FirstScheduledMissedDate.Value),
                LWDDate = GetFormattedDate(model.LWDDate.Value),
                HoursLWD = model.HoursLWD.Value,
                HoursScheduledLWD = model.HoursScheduledLWD.Value
            }, serializerSettings);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlPregnancyInfo],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Builds the return-to-work body; the property names, including their spelling, are sent
        /// exactly as written.
        /// </summary>
        public async Task<HttpResponse<string>> SendReturnToWorkInfo(ClaimContext claimContext, ReturnToWork model)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Identifier = claimContext.ClaimId,
                ClaimSourceSystem = claimContext.ClaimSourceSystem,
                ReturnToWorkDate = GetFormattedDate(model.ReturnToWorkDate.Value),
                ReturnToWorkCode = model.WorkStatusCode,
                isPayNoChange = model.PayUnchangedIndicator.Value.ToString().ToLower(),
                TransitionRetunType = model.NormalWorkScheduleIndicator.Value ? null : model.ExpectedTransitionPlan.Value,
                RestrictionRetunType = model.NormalWorkDutiesIndicator.Value ? null : model.WorkRestrictions.Value
            }, serializerSettings);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlSendReturnToWorkInfo],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Posts the chosen preference and phone number. Either value is left out of the JSON when
        /// null.
        /// </summary>
        public async Task<HttpResponse<string>> SetTextingPreference(string preference, string phoneNumber)
        {
            var content = JsonConvert.SerializeObject(new
            {
                TextMessagePreference = preference,
                PhoneNumber = phoneNumber
            }, serializerSettings);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlSetTextingPreference],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// The preference is sent under the Tone property.
        /// </summary>
        public async Task<HttpResponse<string>> SetCorrespondencePreference(string preference)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Tone = preference
            }, serializerSettings);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[AppDataService.ConfigurationKeys.UrlSetCorrespondencePreference],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Same body shape as SetCorrespondencePreference, sent to the W2 endpoint.
        /// </summary>
        public async Task<HttpResponse<string>> SetW2CorrespondencePreference(string preference)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Tone = preference
            }, serializerSettings);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[AppDataService.ConfigurationKeys.UrlSetW2CorrespondencePreference],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Combines the claim id, the form's category and name, and the signer's entries into one
        /// JSON body.
        /// </summary>
        public async Task<HttpResponse<string>> SubmitEAuthForm(ClaimContext claimContext, AuthForm model, Form authForm)
        {
            var content = JsonConvert.SerializeObject(new
            {
                Identifier = claimContext.ClaimId,
                TransactionDate = DateTime.Now.ToString("yyyy-MM-dd"),
                DocumentCategoryIdentifier = authForm.DocumentCategoryIdentifier,
                FormName = authForm.FormName,
                Name = model.InsuredName.Value,
                InsuredRelationCode = model.RelationshipToInsured.Value,
                SSN = model.SSN.Value
            }, serializerSettings);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlSubmitEAuthForm],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Posts an empty JSON body and reads the alert decision into ShowPTOAlertResponse.
        /// </summary>
        public async Task<HttpResponse<ShowPTOAlertResponse>> ShowPTOAlert()
        {
            var response = await ExecuteRequestAsync<ShowPTOAlertResponse>
                (HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlShowPTOAlert],
                new StringContent(string.Empty, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// The address, phone and claim fields go in one JSON body. Any null code or value is
        /// omitted by serializerSettings.
        /// </summary>
        public async Task<HttpResponse<string>> UpdateContactInformation(ClaimContext claimContext, ContactInformation model)
        {
            var content = JsonConvert.SerializeObject(new
            {
                AddressLine1 = model.AddressLine1.Value,
                AddressLine2 = model.AddressLine2.Value,
                City = model.City.Value,
                Identifier = claimContext.ClaimId,
                ClaimSourceSystem = claimContext.ClaimSourceSystem,
                CountryCode = model.CountryCode,
                IsPhoneNumberInternationalCode = model.IsPhoneNumberInternationalCode,
                JurisdictionCode = model.JurisdictionCode,
                PhoneNumber = model.PhoneNumber.Value,
                PhoneNumberTypeCode = model.PhoneNumberTypeCode,
                PostalCode = model.PostalCode.Value
            }, serializerSettings);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlUpdateContactInformation],
                new StringContent(content, Encoding.UTF8, "application/json"),
                "application/json",
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Sends a multipart form with two parts: a JSON part carrying the claim and file metadata,
        /// then the file bytes labelled as TIFF. The null-coalescing operators turn missing
        /// identifiers into empty strings, but ClaimSourceSystem is sent as it is.
        /// </summary>
        public async Task<HttpResponse<string>> UploadFile(ClaimContext claimContext, UploadFile uploadFile)
        {
            var formDataContent = new MultipartFormDataContent();

            var jsonBody = JsonConvert.SerializeObject(new
            {
                ClaimIdentifier = claimContext.ClaimId ?? string.Empty,
                ClaimEventId = claimContext.ClaimEventIdentifier ?? string.Empty,
                ClaimSourceSystem = claimContext.ClaimSourceSystem,
                DocumentCategoryIdentifier = uploadFile.DocumentCategory.Value,
                FileName = uploadFile.Filename.Value,
                FileDescription = uploadFile.Notes.Value,
                taskId = claimContext.TaskIdentifier ?? string.Empty,
                taskTypeID = claimContext.TaskTypeID ?? string.Empty
            });

            // The content type is set explicitly after construction, so the header reads
            // application/json instead of the StringContent default.
            var jsonContent = new StringContent(jsonBody);
            jsonContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var fileContent = new ByteArrayContent(uploadFile.File.Value);
            fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse(MediaTypeTiff);

            // The metadata part's form field name is the literal "application/json".
            formDataContent.Add(jsonContent, "application/json");
            // The file part uses the file name as both its form field name and its file name.
            formDataContent.Add(fileContent, uploadFile.Filename.Value, uploadFile.Filename.Value);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlUploadFile],
                formDataContent,
                MediaTypeTiff,
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Same request as the TIFF overload, except that mediaType sets both the file part's
        /// content type and the media type argument. MediaTypeHeaderValue.Parse throws
        /// FormatException if mediaType is not a valid media type.
        /// </summary>
        public async Task<HttpResponse<string>> UploadFile(ClaimContext claimContext, UploadFile uploadFile, string mediaType)
        {
            var formDataContent = new MultipartFormDataContent();

            var jsonBody = JsonConvert.SerializeObject(new
            {
                ClaimIdentifier = claimContext.ClaimId ?? string.Empty,
                ClaimEventId = claimContext.ClaimEventIdentifier ?? string.Empty,
                ClaimSourceSystem = claimContext.ClaimSourceSystem,
                DocumentCategoryIdentifier = uploadFile.DocumentCategory.Value,
                FileName = uploadFile.Filename.Value,
                FileDescription = uploadFile.Notes.Value,
                taskId = claimContext.TaskIdentifier ?? string.Empty,
                taskTypeID = claimContext.TaskTypeID ?? string.Empty
            });

            var jsonContent = new StringContent(jsonBody);
            jsonContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            var fileContent = new ByteArrayContent(uploadFile.File.Value);
            fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse(mediaType);

            formDataContent.Add(jsonContent, "application/json");
            formDataContent.Add(fileContent, uploadFile.Filename.Value, uploadFile.Filename.Value);

            var response = await ExecuteRequestAsync<string>(
                HttpMethod.Post,
                Configuration[ConfigurationKeys.UrlUploadFile],
                formDataContent,
                mediaType,
                throwExceptionOnError: true
            ).ConfigureAwait(false);

            return response;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// When disposing is true, it unsubscribes both handlers with their tokens, so the
        /// aggregator no longer calls into this instance. The base Dispose runs in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                eventAggregator.GetEvent<BenefitNameUpdatedEvent>().Unsubscribe(benefitNameUpdated);
                eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Unsubscribe(outstandingItemSubmittedEventToken);
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Parses the input with DateTime.TryParse, which uses the current culture. It writes the
        /// result with milliseconds and a literal trailing Z; the value is not converted to UTC
        /// first. An input read as midnight gives a string ending "T00:00:00.000Z". A null or
        /// unparseable input gives an empty string.
        /// </summary>
        private string GetFormattedDate(string input)
        {
            if (DateTime.TryParse(input, out DateTime value))
            {
                return value.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps the cached list in step with a rename. It does nothing when there is no cache or
        /// no groups. Otherwise it walks the groups in order and renames the first claim whose
        /// Identifier equals the context's ClaimId.
        /// </summary>
        private void OnBenefitNameUpdated(ClaimContext claimContext)
        {
            bool result = false;
            if (claimListResponse != null && claimListResponse.Content?.ClaimLists?.Any() == true)
            {
                foreach (var group in claimListResponse.Content.ClaimLists)
                {
                    // Once a match is found, the result flag lets the next pass of the outer loop
                    // exit, so later groups are not searched.
                    if (result)
                    {
                        break;
                    }
                    foreach (var claim in group.Claims)
                    {
                        if (claim.Identifier.Equals(claimContext.ClaimId))
                        {
                            claim.ClaimName = claimContext.ClaimName;
                            result = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the cache so the next GetClaimList(false) goes back to the server instead of
        /// returning stale claim data.
        /// </summary>
        private void OnOutstandingItemSubmitted()
        {
            claimListResponse = null;
        }

        #endregion Private Methods

        /// <summary>
        /// The new modifier hides the base class's ConfigurationKeys. Inside this class, both
        /// ConfigurationKeys and AppDataService.ConfigurationKeys resolve here. Each constant is
        /// the name of a configuration entry whose value is the endpoint URL.
        /// </summary>
        public new static class ConfigurationKeys
        {
            #region Public Constants

            public const string UrlGetAbsenceHistory = "UrlGetAbsenceHistory";
            public const string UrlAddAbsence = "UrlAddAbsence";
            public const string UrlClaimDetail = "UrlClaimDetail";
            public const string UrlClaimList = "UrlClaimList";
            /// <summary>
            /// The constant name and its value differ here: the entry looked up is
            /// "UrlGetCommunicationPreference".
            /// </summary>
            public const string UrlCommunicationPreference = "UrlGetCommunicationPreference";
            public const string UrlGetAvailableProtectionTime = "UrlGetAvailableProtectionTime";
            public const string UrlGetCorrespondencePreference = "UrlGetCorrespondencePreference";
            public const string UrlGetEAuthForm = "UrlGetEAuthForm";
            public const string UrlGetEAuthFormList = "UrlGetEAuthFormList";
            public const string UrlGetIvrToken = "UrlGetIvrToken";
            public const string UrlGetMessage = "UrlGetMessage";
            public const string UrlGetPaymentReport = "UrlGetPaymentReport";
            public const string UrlGetW2CorrespondencePreference = "UrlGetW2CorrespondencePreference";
            public const string UrlOutstandingClaimInformation = "UrlOutstandingClaimInformation";
            public const string UrlPregnancyInfo = "UrlPregnancyInfo";
            public const string UrlRegister = "UrlRegister";
            public const string UrlRemoveSavedForLater = "UrlRemoveSavedForLater";
            public const string UrlSaveClaimName = "UrlSaveClaimName";
            public const string UrlSaveDirectDepositInfo = "UrlSaveDirectDepositInfo";
            public const string UrlSetTextingPreference = "UrlSetTextingPreference";

            public const string UrlSetCorrespondencePreference = "UrlSetCorrespondencePreference";

            public const string UrlSetW2CorrespondencePreference = "UrlSetW2CorrespondencePreference";

            public const string UrlSendFeedback = "UrlSendFeedback";
            public const string UrlSendLastWorkDateInfo = "UrlSendLastWorkDateInfo";
            public const string UrlSendMessage = "UrlSendMessage";
            public const string UrlSendReturnToWorkInfo = "UrlSendReturnToWorkInfo";
            public const string UrlShowPTOAlert = "UrlShowPTOAlert";
            public const string UrlSubmitEAuthForm = "UrlSubmitEAuthForm";
            public const string UrlUpdateContactInformation = "UrlUpdateContactInformation";
            public const string UrlUploadFile = "UrlUploadFile";
            public const string UrlUserEligibility = "UrlUserEligibility";
            public const string UrlViewDocument = "UrlViewDocument";

            #endregion Public Constants
        }
    }
}
