/*
 * Builds the app's settings table, keyed first by setting name and then by deployment environment,
 * with every value held as a string. Build creates a new outer dictionary on each call, fills it
 * with a fixed run of Add calls, and returns it, so nothing is cached or shared between calls. The
 * isAndroid flag only changes the host placed in the few Development and DevEnv entries built from
 * localHost and localPort. Most entries are service paths whose environment variants differ only
 * by one extra segment. The rest are full URLs, timing numbers, contact details and client
 * credentials, all for the same eight Environments members.
 */
using System.Collections.Generic;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.Utilities
{
	/// <summary>
	/// Static and internal, with no fields, so it keeps no state between calls and can be reached
	/// only from inside this assembly. Every result comes from the one Build method below.
	/// </summary>
	internal static class ConfigurationBuilder
	{
		/// <summary>
		/// Returns a two-level map: the outer key is the setting name and the inner key is an
		/// Environments member. For example, config["UrlUser"][Environments.AcceptanceTest] yields
		/// "/directory/v1/user/itest1". Callers that leave out the flag get the default false, and
		/// with it the "localhost" host.
		/// </summary>
		public static Dictionary<string, Dictionary<Environments, string>> Build(bool isAndroid = false)
		{
			// Created fresh on every call, so each caller owns its own result. Dictionary.Add
			// throws ArgumentException on a key it already holds, so adding a setting name a
			// second time below makes Build fail instead of overwriting the first entry.
			var configuration = new Dictionary<string, Dictionary<Environments, string>>();

			// Only the Development and DevEnv rows of CacheExpireSeconds read this local; the
			// other six environments carry a literal "30". Editing this value changes those two
			// rows and nothing else.
			var cacheDays = "5";
			var localHost = isAndroid ? "10.0.2.2" : "localhost";
			// Only the Development and DevEnv rows of LoginExpireSeconds read this local; the
			// other six environments hold "120".
			var loginExpireMinutes = "10";
			var localPort = "5001";

			// Client identifiers per environment. Development, DevEnv and BusinessTest share one
			// value, Localhost and ProductionMaintenance hold "0", and the other three each have
			// their own. Each inner collection initializer also calls Add once per pair, so a
			// repeated Environments key in any block throws as well.
			configuration.Add("ApiClientId", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "<api-client-id-dev>" },
				{ Environments.DevEnv, "<api-client-id-dev>" },
				{ Environments.BusinessTest, "<api-client-id-dev>" },
				{ Environments.Localhost, "0" },
				{ Environments.AcceptanceTest, "<api-client-id-acpt>" },
				{ Environments.ProductionMaintenance, "0" },
				{ Environments.ProductionUAT, "<api-client-id-ua>" },
				{ Environments.Production, "<api-client-id-prod>" }
			});

			// Pairs with ApiClientId, one row per environment. Its grouping matches that table row
			// for row: three environments share a value, two hold "0" and three are distinct.
			// Changing one of the two tables does not touch the other.
			configuration.Add("ApiClientSecret", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "<api-client-secret-dev>" },
				{ Environments.DevEnv, "<api-client-secret-dev>" },
				{ Environments.BusinessTest, "<api-client-secret-dev>" },
				{ Environments.Localhost, "0" },
				{ Environments.AcceptanceTest, "<api-client-secret-acpt>" },
				{ Environments.ProductionMaintenance, "0" },
				{ Environments.ProductionUAT, "<api-client-secret-ua>" },
				{ Environments.Production, "<api-client-secret-prod>" }
			});

			// Numbers stored as text, so any reader has to parse them before using them as
			// numbers. Development and DevEnv get "2" and the six other environments get "3".
			configuration.Add("BenefitDetailLoadingMinSeconds", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "2" },
				{ Environments.DevEnv, "2" },
				{ Environments.BusinessTest, "3" },
				{ Environments.Localhost, "3" },
				{ Environments.AcceptanceTest, "3" },
				{ Environments.ProductionMaintenance, "3" },
				{ Environments.ProductionUAT, "3" },
				{ Environments.Production, "3" }
			});

			// The Development and DevEnv rows take the cacheDays local ("5") by reference to that
			// variable, so they change when the variable does, not when this block alone is
			// edited. The other six rows are literal "30" strings.
			configuration.Add("CacheExpireSeconds", new Dictionary<Environments, string>()
			{
				{ Environments.Development, cacheDays },
				{ Environments.DevEnv, cacheDays },
				{ Environments.BusinessTest, "30" },
				{ Environments.Localhost, "30" },
				{ Environments.AcceptanceTest, "30" },
				{ Environments.ProductionMaintenance, "30" },
				{ Environments.ProductionUAT, "30" },
				{ Environments.Production, "30" }
			});

			// The contact address is shared by seven environments, and only Production has a value
			// of its own. ProductionUAT therefore shows the same contact as the test environments.
			configuration.Add("ContactEmail", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "ibilltest@company.example" },
				{ Environments.DevEnv, "ibilltest@company.example" },
				{ Environments.BusinessTest, "ibilltest@company.example" },
				{ Environments.Localhost, "ibilltest@company.example" },
				{ Environments.AcceptanceTest, "ibilltest@company.example" },
				{ Environments.ProductionMaintenance, "ibilltest@company.example" },
				{ Environments.ProductionUAT, "ibilltest@company.example" },
				{ Environments.Production, "customerservices@company.example" }
			});

			// Follows the ContactEmail pattern: seven environments share one number, and
			// Production alone holds a different one.
			configuration.Add("ContactTelephone", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "5550100001" },
				{ Environments.DevEnv, "5550100001" },
				{ Environments.BusinessTest, "5550100001" },
				{ Environments.Localhost, "5550100001" },
				{ Environments.AcceptanceTest, "5550100001" },
				{ Environments.ProductionMaintenance, "5550100001" },
				{ Environments.ProductionUAT, "5550100001" },
				{ Environments.Production, "5550100002" }
			});

			// Unlike ContactTelephone, ProductionUAT and Production each have their own number
			// here, while the other six environments share the value that also appears in the two
			// contact tables above.
			configuration.Add("IvrTelephone", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "5550100001" },
				{ Environments.DevEnv, "5550100001" },
				{ Environments.BusinessTest, "5550100001" },
				{ Environments.Localhost, "5550100001" },
				{ Environments.AcceptanceTest, "5550100001" },
				{ Environments.ProductionMaintenance, "5550100001" },
				{ Environments.ProductionUAT, "5550100003" },
				{ Environments.Production, "5550100004" }
			});

			// The Development and DevEnv rows take the loginExpireMinutes local ("10") and the
			// rest hold "120". Values are stored exactly as given; this method does no unit
			// conversion or parsing.
			configuration.Add("LoginExpireSeconds", new Dictionary<Environments, string>()
			{
				{ Environments.Development, loginExpireMinutes },
				{ Environments.DevEnv, loginExpireMinutes },
				{ Environments.BusinessTest, "120" },
				{ Environments.Localhost, "120" },
				{ Environments.AcceptanceTest, "120" },
				{ Environments.ProductionMaintenance, "120" },
				{ Environments.ProductionUAT, "120" },
				{ Environments.Production, "120" }
			});

			// This is the only table where Development and DevEnv differ: Development holds "0"
			// and every other environment, DevEnv included, holds "500".
			configuration.Add("NavigationDelay", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "0" },
				{ Environments.DevEnv, "500" },
				{ Environments.BusinessTest, "500" },
				{ Environments.Localhost, "500" },
				{ Environments.AcceptanceTest, "500" },
				{ Environments.ProductionMaintenance, "500" },
				{ Environments.ProductionUAT, "500" },
				{ Environments.Production, "500" }
			});

			// This is the first of the MobileServices paths, which all follow one scheme.
			// Development, DevEnv, ProductionUAT and Production share the plain path.
			// BusinessTest, Localhost, AcceptanceTest and ProductionMaintenance insert dev1, dev2,
			// itest1 and itest2 right after the first segment. For example, AcceptanceTest gets
			// /MobileServices/itest1/v1/Absence/AddAbsence. None of these paths carries a scheme
			// or host.
			configuration.Add("UrlAddAbsence", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Absence/AddAbsence" },
				{ Environments.DevEnv, "/MobileServices/v1/Absence/AddAbsence" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Absence/AddAbsence" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Absence/AddAbsence" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Absence/AddAbsence" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Absence/AddAbsence" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Absence/AddAbsence" },
				{ Environments.Production, "/MobileServices/v1/Absence/AddAbsence" }
			});

			// This is the host root per environment. The Development and DevEnv rows are
			// interpolated once, while Build runs, so the isAndroid value passed to that call is
			// fixed into the strings. BusinessTest through ProductionUAT share one https host and
			// Production has its own. Every value ends in a slash.
			configuration.Add("UrlBase", new Dictionary<Environments, string>()
			{
				{ Environments.Development, $"http://{localHost}:{localPort}/" },
				{ Environments.DevEnv, $"http://{localHost}:{localPort}/" },
				{ Environments.BusinessTest, "https://acpt-connect.company.example/" },
				{ Environments.Localhost, "https://acpt-connect.company.example/" },
				{ Environments.AcceptanceTest, "https://acpt-connect.company.example/" },
				{ Environments.ProductionMaintenance, "https://acpt-connect.company.example/" },
				{ Environments.ProductionUAT, "https://acpt-connect.company.example/" },
				{ Environments.Production, "https://connect.company.example/" }
			});

			// Uses the same inserted-segment scheme as UrlAddAbsence. Here the path is the v1
			// communicationPreferences resource, so Localhost reads
			// /MobileServices/dev2/v1/communicationPreferences.
			configuration.Add("UrlGetCommunicationPreference", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/communicationPreferences" },
				{ Environments.DevEnv, "/MobileServices/v1/communicationPreferences" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/communicationPreferences" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/communicationPreferences" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/communicationPreferences" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/communicationPreferences" },
				{ Environments.ProductionUAT, "/MobileServices/v1/communicationPreferences" },
				{ Environments.Production, "/MobileServices/v1/communicationPreferences" }
			});

			// A v2 path. The environment segment still sits between /MobileServices and the
			// version, so BusinessTest reads /MobileServices/dev1/v2/ClaimDetail rather than
			// /MobileServices/v2/dev1/ClaimDetail.
			configuration.Add("UrlClaimDetail", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v2/ClaimDetail" },
				{ Environments.DevEnv, "/MobileServices/v2/ClaimDetail" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v2/ClaimDetail" },
				{ Environments.Localhost, "/MobileServices/dev2/v2/ClaimDetail" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v2/ClaimDetail" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v2/ClaimDetail" },
				{ Environments.ProductionUAT, "/MobileServices/v2/ClaimDetail" },
				{ Environments.Production, "/MobileServices/v2/ClaimDetail" }
			});

			// Shares the v2 layout and environment segments with UrlClaimDetail. Only the last
			// segment differs, so the two rows for any environment stay parallel.
			configuration.Add("UrlClaimList", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v2/ClaimList" },
				{ Environments.DevEnv, "/MobileServices/v2/ClaimList" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v2/ClaimList" },
				{ Environments.Localhost, "/MobileServices/dev2/v2/ClaimList" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v2/ClaimList" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v2/ClaimList" },
				{ Environments.ProductionUAT, "/MobileServices/v2/ClaimList" },
				{ Environments.Production, "/MobileServices/v2/ClaimList" }
			});

			// Absence history path using the inserted-segment scheme, v1 version, same
			// environment-to-segment mapping as UrlAddAbsence.
			configuration.Add("UrlGetAbsenceHistory", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Absence/History" },
				{ Environments.DevEnv, "/MobileServices/v1/Absence/History" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Absence/History" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Absence/History" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Absence/History" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Absence/History" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Absence/History" },
				{ Environments.Production, "/MobileServices/v1/Absence/History" }
			});

			// Paths under /benefits place the environment segment differently: it is appended at
			// the end instead of inserted. For example, Localhost gets
			// /benefits/v1/AvailableProtectionTime/dev2. A single string rule for adding the
			// segment therefore does not fit both families of keys in this table.
			configuration.Add("UrlGetAvailableProtectionTime", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/benefits/v1/AvailableProtectionTime" },
				{ Environments.DevEnv, "/benefits/v1/AvailableProtectionTime" },
				{ Environments.BusinessTest, "/benefits/v1/AvailableProtectionTime/dev1" },
				{ Environments.Localhost, "/benefits/v1/AvailableProtectionTime/dev2" },
				{ Environments.AcceptanceTest, "/benefits/v1/AvailableProtectionTime/itest1" },
				{ Environments.ProductionMaintenance, "/benefits/v1/AvailableProtectionTime/itest2" },
				{ Environments.ProductionUAT, "/benefits/v1/AvailableProtectionTime" },
				{ Environments.Production, "/benefits/v1/AvailableProtectionTime" }
			});

			// Correspondence preference read path using the inserted-segment scheme, paired with
			// UrlSetCorrespondencePreference further down, which differs only in its last segment.
			configuration.Add("UrlGetCorrespondencePreference", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/CorrespondencePreference/GetCorrespondencePreference" },
				{ Environments.DevEnv, "/MobileServices/v1/CorrespondencePreference/GetCorrespondencePreference" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/CorrespondencePreference/GetCorrespondencePreference" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/CorrespondencePreference/GetCorrespondencePreference" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/CorrespondencePreference/GetCorrespondencePreference" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/CorrespondencePreference/GetCorrespondencePreference" },
				{ Environments.ProductionUAT, "/MobileServices/v1/CorrespondencePreference/GetCorrespondencePreference" },
				{ Environments.Production, "/MobileServices/v1/CorrespondencePreference/GetCorrespondencePreference" }
			});

			// Single-form read path; its list counterpart, UrlGetEAuthFormList, sits just below
			// and follows the same segment placement for all eight rows.
			configuration.Add("UrlGetEAuthForm", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/EAuth/GetEAuthForm" },
				{ Environments.DevEnv, "/MobileServices/v1/EAuth/GetEAuthForm" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/EAuth/GetEAuthForm" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/EAuth/GetEAuthForm" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/EAuth/GetEAuthForm" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/EAuth/GetEAuthForm" },
				{ Environments.ProductionUAT, "/MobileServices/v1/EAuth/GetEAuthForm" },
				{ Environments.Production, "/MobileServices/v1/EAuth/GetEAuthForm" }
			});

			// List path for the same EAuth resource as UrlGetEAuthForm, with identical environment
			// segments.
			configuration.Add("UrlGetEAuthFormList", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/EAuth/GetEAuthFormList" },
				{ Environments.DevEnv, "/MobileServices/v1/EAuth/GetEAuthFormList" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/EAuth/GetEAuthFormList" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/EAuth/GetEAuthFormList" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/EAuth/GetEAuthFormList" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/EAuth/GetEAuthFormList" },
				{ Environments.ProductionUAT, "/MobileServices/v1/EAuth/GetEAuthFormList" },
				{ Environments.Production, "/MobileServices/v1/EAuth/GetEAuthFormList" }
			});

			// IVR call token path using the inserted-segment scheme. The phone number it goes with
			// is held separately in IvrTelephone, whose rows are not tied to these.
			configuration.Add("UrlGetIvrToken", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/ContactCalvovo/GetIvrCallToken" },
				{ Environments.DevEnv, "/MobileServices/v1/ContactCalvovo/GetIvrCallToken" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/ContactCalvovo/GetIvrCallToken" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/ContactCalvovo/GetIvrCallToken" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/ContactCalvovo/GetIvrCallToken" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/ContactCalvovo/GetIvrCallToken" },
				{ Environments.ProductionUAT, "/MobileServices/v1/ContactCalvovo/GetIvrCallToken" },
				{ Environments.Production, "/MobileServices/v1/ContactCalvovo/GetIvrCallToken" }
			});

			// Message retrieval path. The send-side Message paths (SendMessage, SendPregnancyInfo,
			// SendLastWorkedDateInfo, SendReturnToWorkInfo) below use the same layout.
			configuration.Add("UrlGetMessage", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Message/GetMessages" },
				{ Environments.DevEnv, "/MobileServices/v1/Message/GetMessages" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Message/GetMessages" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Message/GetMessages" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Message/GetMessages" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Message/GetMessages" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Message/GetMessages" },
				{ Environments.Production, "/MobileServices/v1/Message/GetMessages" }
			});

			// Payment report path, following the inserted-segment scheme with v1 as the version
			// segment.
			configuration.Add("UrlGetPaymentReport", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Payment/GetPaymentReport" },
				{ Environments.DevEnv, "/MobileServices/v1/Payment/GetPaymentReport" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Payment/GetPaymentReport" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Payment/GetPaymentReport" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Payment/GetPaymentReport" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Payment/GetPaymentReport" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Payment/GetPaymentReport" },
				{ Environments.Production, "/MobileServices/v1/Payment/GetPaymentReport" }
			});

			// W2 read path, paired with UrlSetW2CorrespondencePreference; both live under the
			// CorrespondencePreference segment alongside the plain correspondence and texting
			// entries.
			configuration.Add("UrlGetW2CorrespondencePreference", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/CorrespondencePreference/GetW2CorrespondencePreference" },
				{ Environments.DevEnv, "/MobileServices/v1/CorrespondencePreference/GetW2CorrespondencePreference" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/CorrespondencePreference/GetW2CorrespondencePreference" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/CorrespondencePreference/GetW2CorrespondencePreference" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/CorrespondencePreference/GetW2CorrespondencePreference" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/CorrespondencePreference/GetW2CorrespondencePreference" },
				{ Environments.ProductionUAT, "/MobileServices/v1/CorrespondencePreference/GetW2CorrespondencePreference" },
				{ Environments.Production, "/MobileServices/v1/CorrespondencePreference/GetW2CorrespondencePreference" }
			});

			// Another /benefits path, so the environment segment is appended at the end, giving
			// for example /benefits/v1/OutstandingClaimInformation/itest2 for
			// ProductionMaintenance.
			configuration.Add("UrlOutstandingClaimInformation", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/benefits/v1/OutstandingClaimInformation" },
				{ Environments.DevEnv, "/benefits/v1/OutstandingClaimInformation" },
				{ Environments.BusinessTest, "/benefits/v1/OutstandingClaimInformation/dev1" },
				{ Environments.Localhost, "/benefits/v1/OutstandingClaimInformation/dev2" },
				{ Environments.AcceptanceTest, "/benefits/v1/OutstandingClaimInformation/itest1" },
				{ Environments.ProductionMaintenance, "/benefits/v1/OutstandingClaimInformation/itest2" },
				{ Environments.ProductionUAT, "/benefits/v1/OutstandingClaimInformation" },
				{ Environments.Production, "/benefits/v1/OutstandingClaimInformation" }
			});

			// Full URLs rather than paths. Development and DevEnv point at the same host as
			// ProductionUAT. The four test environments use hosts carrying their dev1, dev2,
			// itest1 or itest2 label, and Production has its own host.
			configuration.Add("UrlPortalHome", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "https://uaservices.company.example" },
				{ Environments.DevEnv, "https://uaservices.company.example" },
				{ Environments.BusinessTest, "https://dev1-services.company.example" },
				{ Environments.Localhost, "https://dev2-services.company.example" },
				{ Environments.AcceptanceTest, "https://itest1-services.company.example" },
				{ Environments.ProductionMaintenance, "https://itest2-services.company.example" },
				{ Environments.ProductionUAT, "https://uaservices.company.example" },
				{ Environments.Production, "https://services.company.example" }
			});

			// Holds the same URL in all eight environments, so the environment chosen has no
			// effect on this setting.
			configuration.Add("UrlPortalAccessibility", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "https://www.company.example/hello/accessibility-for-all" },
				{ Environments.DevEnv, "https://www.company.example/hello/accessibility-for-all" },
				{ Environments.BusinessTest, "https://www.company.example/hello/accessibility-for-all" },
				{ Environments.Localhost, "https://www.company.example/hello/accessibility-for-all" },
				{ Environments.AcceptanceTest, "https://www.company.example/hello/accessibility-for-all" },
				{ Environments.ProductionMaintenance, "https://www.company.example/hello/accessibility-for-all" },
				{ Environments.ProductionUAT, "https://www.company.example/hello/accessibility-for-all" },
				{ Environments.Production, "https://www.company.example/hello/accessibility-for-all" }
			});

			// Development, DevEnv and BusinessTest share the dev1 host, and the other environments
			// each use their own host. All eight carry the same SessionClient query value.
			configuration.Add("UrlPortalEBSChoice", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "https://dev1-services.company.example/clmstts/startclaim?SessionClient=CalvovoCustomer" },
				{ Environments.DevEnv, "https://dev1-services.company.example/clmstts/startclaim?SessionClient=CalvovoCustomer" },
				{ Environments.BusinessTest, "https://dev1-services.company.example/clmstts/startclaim?SessionClient=CalvovoCustomer" },
				{ Environments.Localhost, "https://dev2-services.company.example/clmstts/startclaim?SessionClient=CalvovoCustomer" },
				{ Environments.AcceptanceTest, "https://itest1-services.company.example/clmstts/startclaim?SessionClient=CalvovoCustomer" },
				{ Environments.ProductionMaintenance, "https://itest2-services.company.example/clmstts/startclaim?SessionClient=CalvovoCustomer" },
				{ Environments.ProductionUAT, "https://uaservices.company.example/clmstts/startclaim?SessionClient=CalvovoCustomer" },
				{ Environments.Production, "https://services.company.example/clmstts/startclaim?SessionClient=CalvovoCustomer" }
			});

			// {0} is a composite-format slot, so the string is not usable as a URL until it is
			// filled. The ampersands are written as %26, their percent-encoded form. After
			// decoding, sessionItem and SessionClient therefore end up inside the value of source
			// instead of being separate parameters. Formatting with 42 places 42 right after
			// sessionItem= in every row.
			configuration.Add("UrlPortalEBSSavedForLater", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "https://dev1-services.company.example/CLMSTTS/Home/CompleteClaimSubmission?source=ECS%26sessionItem={0}%26SessionClient=CalvovoCustomer" },
				{ Environments.DevEnv, "https://dev1-services.company.example/CLMSTTS/Home/CompleteClaimSubmission?source=ECS%26sessionItem={0}%26SessionClient=CalvovoCustomer" },
				{ Environments.BusinessTest, "https://dev1-services.company.example/CLMSTTS/Home/CompleteClaimSubmission?source=ECS%26sessionItem={0}%26SessionClient=CalvovoCustomer" },
				{ Environments.Localhost, "https://dev2-services.company.example/CLMSTTS/Home/CompleteClaimSubmission?source=ECS%26sessionItem={0}%26SessionClient=CalvovoCustomer" },
				{ Environments.AcceptanceTest, "https://itest1-services.company.example/CLMSTTS/Home/CompleteClaimSubmission?source=ECS%26sessionItem={0}%26SessionClient=CalvovoCustomer" },
				{ Environments.ProductionMaintenance, "https://itest2-services.company.example/CLMSTTS/Home/CompleteClaimSubmission?source=ECS%26sessionItem={0}%26SessionClient=CalvovoCustomer" },
				{ Environments.ProductionUAT, "https://uaservices.company.example/CLMSTTS/Home/CompleteClaimSubmission?source=ECS%26sessionItem={0}%26SessionClient=CalvovoCustomer" },
				{ Environments.Production, "https://services.company.example/CLMSTTS/Home/CompleteClaimSubmission?source=ECS%26sessionItem={0}%26SessionClient=CalvovoCustomer" }
			});

			// The host mapping matches UrlPortalEBSChoice (dev1 for the first three environments),
			// and the string has no format slot, so it can be used as stored.
			configuration.Add("UrlPortalFileAClaim", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "https://dev1-services.company.example/CLMEVENT/fw_default.aspx?SessionClient=CalvovoCustomer" },
				{ Environments.DevEnv, "https://dev1-services.company.example/CLMEVENT/fw_default.aspx?SessionClient=CalvovoCustomer" },
				{ Environments.BusinessTest, "https://dev1-services.company.example/CLMEVENT/fw_default.aspx?SessionClient=CalvovoCustomer" },
				{ Environments.Localhost, "https://dev2-services.company.example/CLMEVENT/fw_default.aspx?SessionClient=CalvovoCustomer" },
				{ Environments.AcceptanceTest, "https://itest1-services.company.example/CLMEVENT/fw_default.aspx?SessionClient=CalvovoCustomer" },
				{ Environments.ProductionMaintenance, "https://itest2-services.company.example/CLMEVENT/fw_default.aspx?SessionClient=CalvovoCustomer" },
				{ Environments.ProductionUAT, "https://uaservices.company.example/CLMEVENT/fw_default.aspx?SessionClient=CalvovoCustomer" },
				{ Environments.Production, "https://services.company.example/CLMEVENT/fw_default.aspx?SessionClient=CalvovoCustomer" }
			});

			// Also has a {0} slot, but here it fills a path segment before the query string,
			// unlike UrlPortalEBSSavedForLater, where the slot sits inside an encoded query value.
			configuration.Add("UrlPortalSavedForLater", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "https://dev1-services.company.example/CLMSTTS/Home/CompleteClaimSubmission/{0}?SessionClient=CalvovoCustomer" },
				{ Environments.DevEnv, "https://dev1-services.company.example/CLMSTTS/Home/CompleteClaimSubmission/{0}?SessionClient=CalvovoCustomer" },
				{ Environments.BusinessTest, "https://dev1-services.company.example/CLMSTTS/Home/CompleteClaimSubmission/{0}?SessionClient=CalvovoCustomer" },
				{ Environments.Localhost, "https://dev2-services.company.example/CLMSTTS/Home/CompleteClaimSubmission/{0}?SessionClient=CalvovoCustomer" },
				{ Environments.AcceptanceTest, "https://itest1-services.company.example/CLMSTTS/Home/CompleteClaimSubmission/{0}?SessionClient=CalvovoCustomer" },
				{ Environments.ProductionMaintenance, "https://itest2-services.company.example/CLMSTTS/Home/CompleteClaimSubmission/{0}?SessionClient=CalvovoCustomer" },
				{ Environments.ProductionUAT, "https://uaservices.company.example/CLMSTTS/Home/CompleteClaimSubmission/{0}?SessionClient=CalvovoCustomer" },
				{ Environments.Production, "https://services.company.example/CLMSTTS/Home/CompleteClaimSubmission/{0}?SessionClient=CalvovoCustomer" }
			});

			// The host mapping again matches UrlPortalEBSChoice: dev1 for Development, DevEnv and
			// BusinessTest, then one host per remaining environment.
			configuration.Add("UrlPortalTokenLogin", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "https://dev1-services.company.example/_fwLogin/TokenLogin.aspx" },
				{ Environments.DevEnv, "https://dev1-services.company.example/_fwLogin/TokenLogin.aspx" },
				{ Environments.BusinessTest, "https://dev1-services.company.example/_fwLogin/TokenLogin.aspx" },
				{ Environments.Localhost, "https://dev2-services.company.example/_fwLogin/TokenLogin.aspx" },
				{ Environments.AcceptanceTest, "https://itest1-services.company.example/_fwLogin/TokenLogin.aspx" },
				{ Environments.ProductionMaintenance, "https://itest2-services.company.example/_fwLogin/TokenLogin.aspx" },
				{ Environments.ProductionUAT, "https://uaservices.company.example/_fwLogin/TokenLogin.aspx" },
				{ Environments.Production, "https://services.company.example/_fwLogin/TokenLogin.aspx" }
			});

			// The host choice differs from the neighbouring portal tables: Development and DevEnv
			// use the dev2 host, the same as Localhost, while BusinessTest keeps dev1.
			configuration.Add("UrlRegister", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "https://dev2-services.company.example/SelfReg/SelfReg_Claimant.aspx" },
				{ Environments.DevEnv, "https://dev2-services.company.example/SelfReg/SelfReg_Claimant.aspx" },
				{ Environments.BusinessTest, "https://dev1-services.company.example/SelfReg/SelfReg_Claimant.aspx" },
				{ Environments.Localhost, "https://dev2-services.company.example/SelfReg/SelfReg_Claimant.aspx" },
				{ Environments.AcceptanceTest, "https://itest1-services.company.example/SelfReg/SelfReg_Claimant.aspx" },
				{ Environments.ProductionMaintenance, "https://itest2-services.company.example/SelfReg/SelfReg_Claimant.aspx" },
				{ Environments.ProductionUAT, "https://uaservices.company.example/SelfReg/SelfReg_Claimant.aspx" },
				{ Environments.Production, "https://services.company.example/SelfReg/SelfReg_Claimant.aspx" }
			});

			// Development and DevEnv call a service path on localHost and localPort. The others
			// fetch a JSON file whose name carries the environment label, and Production reads the
			// file with no label at all.
			configuration.Add("UrlRemoteConfig", new Dictionary<Environments, string>()
			{
				{ Environments.Development, $"http://{localHost}:{localPort}/MobileServices/v1/Utility/RemoteConfig" },
				{ Environments.DevEnv, $"http://{localHost}:{localPort}/MobileServices/v1/Utility/RemoteConfig" },
				{ Environments.BusinessTest, "https://remote-config.company.example/v2/config-dev1.json" },
				{ Environments.Localhost, "https://remote-config.company.example/v2/config-dev2.json" },
				{ Environments.AcceptanceTest, "https://remote-config.company.example/v2/config-itest1.json" },
				{ Environments.ProductionMaintenance, "https://remote-config.company.example/v2/config-itest2.json" },
				{ Environments.ProductionUAT, "https://remote-config.company.example/v2/config-ua.json" },
				{ Environments.Production, "https://remote-config.company.example/v2/config.json" }
			});

			// A directory path with the environment label appended at the end, as in the /benefits
			// entries, for example /directory/v2/lostuser/resetpassword/dev1 for BusinessTest.
			configuration.Add("UrlResetPassword", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/directory/v2/lostuser/resetpassword" },
				{ Environments.DevEnv, "/directory/v2/lostuser/resetpassword" },
				{ Environments.BusinessTest, "/directory/v2/lostuser/resetpassword/dev1" },
				{ Environments.Localhost, "/directory/v2/lostuser/resetpassword/dev2" },
				{ Environments.AcceptanceTest, "/directory/v2/lostuser/resetpassword/itest1" },
				{ Environments.ProductionMaintenance, "/directory/v2/lostuser/resetpassword/itest2" },
				{ Environments.ProductionUAT, "/directory/v2/lostuser/resetpassword" },
				{ Environments.Production, "/directory/v2/lostuser/resetpassword" }
			});

			// Home path using the inserted-segment scheme; UrlRemoveSavedForLater below shares the
			// same Home segment.
			configuration.Add("UrlSaveClaimName", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Home/SaveClaimName" },
				{ Environments.DevEnv, "/MobileServices/v1/Home/SaveClaimName" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Home/SaveClaimName" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Home/SaveClaimName" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Home/SaveClaimName" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Home/SaveClaimName" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Home/SaveClaimName" },
				{ Environments.Production, "/MobileServices/v1/Home/SaveClaimName" }
			});

			// Direct deposit save path, with the environment segment placed after /MobileServices
			// for the four labelled environments.
			configuration.Add("UrlSaveDirectDepositInfo", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/DirectDeposit/SaveDirectDeposit" },
				{ Environments.DevEnv, "/MobileServices/v1/DirectDeposit/SaveDirectDeposit" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/DirectDeposit/SaveDirectDeposit" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/DirectDeposit/SaveDirectDeposit" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/DirectDeposit/SaveDirectDeposit" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/DirectDeposit/SaveDirectDeposit" },
				{ Environments.ProductionUAT, "/MobileServices/v1/DirectDeposit/SaveDirectDeposit" },
				{ Environments.Production, "/MobileServices/v1/DirectDeposit/SaveDirectDeposit" }
			});

			// Message send path for pregnancy information, following the same layout as
			// UrlGetMessage.
			configuration.Add("UrlPregnancyInfo", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Message/SendPregnancyInfo" },
				{ Environments.DevEnv, "/MobileServices/v1/Message/SendPregnancyInfo" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Message/SendPregnancyInfo" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Message/SendPregnancyInfo" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Message/SendPregnancyInfo" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Message/SendPregnancyInfo" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Message/SendPregnancyInfo" },
				{ Environments.Production, "/MobileServices/v1/Message/SendPregnancyInfo" }
			});

			// Texting preference write path under CorrespondencePreference, inserted-segment
			// scheme.
			configuration.Add("UrlSetTextingPreference", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/CorrespondencePreference/SetTextingPreference" },
				{ Environments.DevEnv, "/MobileServices/v1/CorrespondencePreference/SetTextingPreference" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/CorrespondencePreference/SetTextingPreference" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/CorrespondencePreference/SetTextingPreference" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/CorrespondencePreference/SetTextingPreference" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/CorrespondencePreference/SetTextingPreference" },
				{ Environments.ProductionUAT, "/MobileServices/v1/CorrespondencePreference/SetTextingPreference" },
				{ Environments.Production, "/MobileServices/v1/CorrespondencePreference/SetTextingPreference" }
			});

			// Write counterpart of UrlGetCorrespondencePreference; the rows match it except for
			// the final segment.
			configuration.Add("UrlSetCorrespondencePreference", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/CorrespondencePreference/SetCorrespondencePreference" },
				{ Environments.DevEnv, "/MobileServices/v1/CorrespondencePreference/SetCorrespondencePreference" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/CorrespondencePreference/SetCorrespondencePreference" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/CorrespondencePreference/SetCorrespondencePreference" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/CorrespondencePreference/SetCorrespondencePreference" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/CorrespondencePreference/SetCorrespondencePreference" },
				{ Environments.ProductionUAT, "/MobileServices/v1/CorrespondencePreference/SetCorrespondencePreference" },
				{ Environments.Production, "/MobileServices/v1/CorrespondencePreference/SetCorrespondencePreference" }
			});

			// Write counterpart of UrlGetW2CorrespondencePreference, with identical environment
			// segments.
			configuration.Add("UrlSetW2CorrespondencePreference", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/CorrespondencePreference/SetW2CorrespondencePreference" },
				{ Environments.DevEnv, "/MobileServices/v1/CorrespondencePreference/SetW2CorrespondencePreference" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/CorrespondencePreference/SetW2CorrespondencePreference" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/CorrespondencePreference/SetW2CorrespondencePreference" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/CorrespondencePreference/SetW2CorrespondencePreference" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/CorrespondencePreference/SetW2CorrespondencePreference" },
				{ Environments.ProductionUAT, "/MobileServices/v1/CorrespondencePreference/SetW2CorrespondencePreference" },
				{ Environments.Production, "/MobileServices/v1/CorrespondencePreference/SetW2CorrespondencePreference" }
			});

			// Written in lower case as /mobileservices, unlike most MobileServices entries. The
			// environment segment still goes after the first segment.
			configuration.Add("UrlSendFeedback", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/mobileservices/v1/feedbackendpointtbd" },
				{ Environments.DevEnv, "/mobileservices/v1/feedbackendpointtbd" },
				{ Environments.BusinessTest, "/mobileservices/dev1/v1/feedbackendpointtbd" },
				{ Environments.Localhost, "/mobileservices/dev2/v1/feedbackendpointtbd" },
				{ Environments.AcceptanceTest, "/mobileservices/itest1/v1/feedbackendpointtbd" },
				{ Environments.ProductionMaintenance, "/mobileservices/itest2/v1/feedbackendpointtbd" },
				{ Environments.ProductionUAT, "/mobileservices/v1/feedbackendpointtbd" },
				{ Environments.Production, "/mobileservices/v1/feedbackendpointtbd" }
			});

			// Message send path for last-worked-date information, inserted-segment scheme.
			configuration.Add("UrlSendLastWorkDateInfo", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Message/SendLastWorkedDateInfo" },
				{ Environments.DevEnv, "/MobileServices/v1/Message/SendLastWorkedDateInfo" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Message/SendLastWorkedDateInfo" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Message/SendLastWorkedDateInfo" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Message/SendLastWorkedDateInfo" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Message/SendLastWorkedDateInfo" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Message/SendLastWorkedDateInfo" },
				{ Environments.Production, "/MobileServices/v1/Message/SendLastWorkedDateInfo" }
			});

			// Home path for removing a saved-for-later item, using the same segment placement as
			// UrlSaveClaimName.
			configuration.Add("UrlRemoveSavedForLater", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Home/RemoveSaveForLater" },
				{ Environments.DevEnv, "/MobileServices/v1/Home/RemoveSaveForLater" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Home/RemoveSaveForLater" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Home/RemoveSaveForLater" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Home/RemoveSaveForLater" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Home/RemoveSaveForLater" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Home/RemoveSaveForLater" },
				{ Environments.Production, "/MobileServices/v1/Home/RemoveSaveForLater" }
			});

			// Generic message send path, inserted-segment scheme.
			configuration.Add("UrlSendMessage", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Message/SendMessage" },
				{ Environments.DevEnv, "/MobileServices/v1/Message/SendMessage" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Message/SendMessage" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Message/SendMessage" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Message/SendMessage" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Message/SendMessage" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Message/SendMessage" },
				{ Environments.Production, "/MobileServices/v1/Message/SendMessage" }
			});

			// Message send path for return-to-work information, inserted-segment scheme.
			configuration.Add("UrlSendReturnToWorkInfo", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Message/SendReturnToWorkInfo" },
				{ Environments.DevEnv, "/MobileServices/v1/Message/SendReturnToWorkInfo" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Message/SendReturnToWorkInfo" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Message/SendReturnToWorkInfo" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Message/SendReturnToWorkInfo" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Message/SendReturnToWorkInfo" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Message/SendReturnToWorkInfo" },
				{ Environments.Production, "/MobileServices/v1/Message/SendReturnToWorkInfo" }
			});

			// Also lower-case /mobileservices, like UrlSendFeedback, and it sits under the Absence
			// segment with the environment label inserted after the first segment.
			configuration.Add("UrlShowPTOAlert", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/mobileservices/v1/Absence/ShowPTOAlert" },
				{ Environments.DevEnv, "/mobileservices/v1/Absence/ShowPTOAlert" },
				{ Environments.BusinessTest, "/mobileservices/dev1/v1/Absence/ShowPTOAlert" },
				{ Environments.Localhost, "/mobileservices/dev2/v1/Absence/ShowPTOAlert" },
				{ Environments.AcceptanceTest, "/mobileservices/itest1/v1/Absence/ShowPTOAlert" },
				{ Environments.ProductionMaintenance, "/mobileservices/itest2/v1/Absence/ShowPTOAlert" },
				{ Environments.ProductionUAT, "/mobileservices/v1/Absence/ShowPTOAlert" },
				{ Environments.Production, "/mobileservices/v1/Absence/ShowPTOAlert" }
			});

			// EAuth submit path, completing the group with UrlGetEAuthForm and
			// UrlGetEAuthFormList.
			configuration.Add("UrlSubmitEAuthForm", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/EAuth/SubmitForm" },
				{ Environments.DevEnv, "/MobileServices/v1/EAuth/SubmitForm" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/EAuth/SubmitForm" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/EAuth/SubmitForm" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/EAuth/SubmitForm" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/EAuth/SubmitForm" },
				{ Environments.ProductionUAT, "/MobileServices/v1/EAuth/SubmitForm" },
				{ Environments.Production, "/MobileServices/v1/EAuth/SubmitForm" }
			});

			// Development and DevEnv use the interpolated local host and port, so the isAndroid
			// choice applies here too. All other environments share one public URL.
			configuration.Add("UrlTermsOfUse", new Dictionary<Environments, string>()
			{
				{ Environments.Development, $"http://{localHost}:{localPort}/Legal/TermsOfUse" },
				{ Environments.DevEnv, $"http://{localHost}:{localPort}/Legal/TermsOfUse" },
				{ Environments.BusinessTest, "https://www.company.example/Legal/TermsOfUse" },
				{ Environments.Localhost, "https://www.company.example/Legal/TermsOfUse" },
				{ Environments.AcceptanceTest, "https://www.company.example/Legal/TermsOfUse" },
				{ Environments.ProductionMaintenance, "https://www.company.example/Legal/TermsOfUse" },
				{ Environments.ProductionUAT, "https://www.company.example/Legal/TermsOfUse" },
				{ Environments.Production, "https://www.company.example/Legal/TermsOfUse" }
			});

			// The path is the same in all eight environments and has no environment segment,
			// unlike most other relative paths in this table.
			configuration.Add("UrlToken", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/v2/auth/oauth/v2/token" },
				{ Environments.DevEnv, "/v2/auth/oauth/v2/token" },
				{ Environments.BusinessTest, "/v2/auth/oauth/v2/token" },
				{ Environments.Localhost, "/v2/auth/oauth/v2/token" },
				{ Environments.AcceptanceTest, "/v2/auth/oauth/v2/token" },
				{ Environments.ProductionMaintenance, "/v2/auth/oauth/v2/token" },
				{ Environments.ProductionUAT, "/v2/auth/oauth/v2/token" },
				{ Environments.Production, "/v2/auth/oauth/v2/token" }
			});

			// Two composite-format slots: {0} for token and {1} for token_type_hint. string.Format
			// throws FormatException if given fewer arguments than the highest index used. Both
			// values land in a query string, so reserved characters in them need URL encoding.
			configuration.Add("UrlTokenRevoke", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/v2/auth/oauth/v2/token/revoke?token={0}&token_type_hint={1}" },
				{ Environments.DevEnv, "/v2/auth/oauth/v2/token/revoke?token={0}&token_type_hint={1}" },
				{ Environments.BusinessTest, "/v2/auth/oauth/v2/token/revoke?token={0}&token_type_hint={1}" },
				{ Environments.Localhost, "/v2/auth/oauth/v2/token/revoke?token={0}&token_type_hint={1}" },
				{ Environments.AcceptanceTest, "/v2/auth/oauth/v2/token/revoke?token={0}&token_type_hint={1}" },
				{ Environments.ProductionMaintenance, "/v2/auth/oauth/v2/token/revoke?token={0}&token_type_hint={1}" },
				{ Environments.ProductionUAT, "/v2/auth/oauth/v2/token/revoke?token={0}&token_type_hint={1}" },
				{ Environments.Production, "/v2/auth/oauth/v2/token/revoke?token={0}&token_type_hint={1}" }
			});

			// Contact information update path, inserted-segment scheme.
			configuration.Add("UrlUpdateContactInformation", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Information/UpdateInformation" },
				{ Environments.DevEnv, "/MobileServices/v1/Information/UpdateInformation" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Information/UpdateInformation" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Information/UpdateInformation" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Information/UpdateInformation" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Information/UpdateInformation" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Information/UpdateInformation" },
				{ Environments.Production, "/MobileServices/v1/Information/UpdateInformation" }
			});

			// Document upload path; UrlViewDocument at the end uses the same Document segment and
			// placement.
			configuration.Add("UrlUploadFile", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Document/UploadFile" },
				{ Environments.DevEnv, "/MobileServices/v1/Document/UploadFile" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Document/UploadFile" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Document/UploadFile" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Document/UploadFile" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Document/UploadFile" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Document/UploadFile" },
				{ Environments.Production, "/MobileServices/v1/Document/UploadFile" }
			});

			// A directory path with the label appended at the end, for example
			// /directory/v1/user/itest1 for AcceptanceTest.
			configuration.Add("UrlUser", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/directory/v1/user" },
				{ Environments.DevEnv, "/directory/v1/user" },
				{ Environments.BusinessTest, "/directory/v1/user/dev1" },
				{ Environments.Localhost, "/directory/v1/user/dev2" },
				{ Environments.AcceptanceTest, "/directory/v1/user/itest1" },
				{ Environments.ProductionMaintenance, "/directory/v1/user/itest2" },
				{ Environments.ProductionUAT, "/directory/v1/user" },
				{ Environments.Production, "/directory/v1/user" }
			});

			// Eligibility path under LogonUser, inserted-segment scheme.
			configuration.Add("UrlUserEligibility", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/LogonUser/UserEligibility" },
				{ Environments.DevEnv, "/MobileServices/v1/LogonUser/UserEligibility" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/LogonUser/UserEligibility" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/LogonUser/UserEligibility" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/LogonUser/UserEligibility" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/LogonUser/UserEligibility" },
				{ Environments.ProductionUAT, "/MobileServices/v1/LogonUser/UserEligibility" },
				{ Environments.Production, "/MobileServices/v1/LogonUser/UserEligibility" }
			});

			// A directory path with the label appended at the end, after the verifysecurityanswer
			// segment rather than after /directory.
			configuration.Add("UrlVerifySecurityAnswer", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/directory/v1/user/verifysecurityanswer" },
				{ Environments.DevEnv, "/directory/v1/user/verifysecurityanswer" },
				{ Environments.BusinessTest, "/directory/v1/user/verifysecurityanswer/dev1" },
				{ Environments.Localhost, "/directory/v1/user/verifysecurityanswer/dev2" },
				{ Environments.AcceptanceTest, "/directory/v1/user/verifysecurityanswer/itest1" },
				{ Environments.ProductionMaintenance, "/directory/v1/user/verifysecurityanswer/itest2" },
				{ Environments.ProductionUAT, "/directory/v1/user/verifysecurityanswer" },
				{ Environments.Production, "/directory/v1/user/verifysecurityanswer" }
			});

			// Document view path, inserted-segment scheme. It is the last entry, so a new setting
			// added below it still needs a unique outer key.
			configuration.Add("UrlViewDocument", new Dictionary<Environments, string>()
			{
				{ Environments.Development, "/MobileServices/v1/Document/ViewDocument" },
				{ Environments.DevEnv, "/MobileServices/v1/Document/ViewDocument" },
				{ Environments.BusinessTest, "/MobileServices/dev1/v1/Document/ViewDocument" },
				{ Environments.Localhost, "/MobileServices/dev2/v1/Document/ViewDocument" },
				{ Environments.AcceptanceTest, "/MobileServices/itest1/v1/Document/ViewDocument" },
				{ Environments.ProductionMaintenance, "/MobileServices/itest2/v1/Document/ViewDocument" },
				{ Environments.ProductionUAT, "/MobileServices/v1/Document/ViewDocument" },
				{ Environments.Production, "/MobileServices/v1/Document/ViewDocument" }
			});

			// Returned as a mutable Dictionary, so a caller may add, replace or remove entries in
			// its copy. The next call to Build returns a new table without those edits.
			return configuration;		
		}
	}
}
