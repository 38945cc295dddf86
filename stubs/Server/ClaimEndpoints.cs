// Stands in for the insurer's backend API: claim list and detail, claim name, saved-for-later, direct deposit, contact information, IVR token.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    internal static class ClaimEndpoints
    {
        /// <summary>BenefitBase's DataMember names, shared by list items and detail.</summary>
        private static readonly string[] BenefitKeys =
        {
            "ClaimName", "ClaimNameIdentifier", "DirectDepositEligible", "DisabilityType", "EventDate", "HasDirectDeposit",
            "HasDisplayablePayments", "Identifier", "IsClaimExtension", "MainUIStatus", "ProductCode", "ProductDescription",
            "ProductPackage", "ProductType", "ReceivedDate", "SecondaryUIStatus", "SecondaryUIStatusShort", "Source", "Status",
            "StatusDescription", "StatusExplanation", "StatusExplanationBold"
        };

        /// <summary>ClaimListItem's own DataMember names.</summary>
        private static readonly string[] ListKeys =
        {
            "Archived", "CardColor", "ClaimSourceSystem", "DisplayMessage", "EventIdentifier", "IsActiveLeave", "IsFmlClaim",
            "IsFmlAdaClaim", "MostRecentPaymentAmount", "MostRecentPaymentDate", "MostRecentPaymentMethod",
            "MostRecentPaymentStartDate", "MostRecentPaymentThruDate", "OutStandingItems", "OutstandingItemsFlag", "Phone",
            "ProductSecondaryDescription", "ReceivedDateLabel", "SessionItemId"
        };

        /// <summary>ClaimDetail's own DataMember names (ClaimInformation is filled from the claim's OutStandingItems).</summary>
        private static readonly string[] DetailKeys =
        {
            "CardColor", "CertifiedThroughDate", "City", "ClaimInformation", "Correspondence", "CountryCode", "DisplayDelivery",
            "FirstLineAddress", "FundType", "Gender", "HasPayments", "IsInternationPhoneNumber", "IsOutOfScope", "JurisdictionCode",
            "LastCloseEntryDate", "LastDayWorked", "LegacyClaimId", "Payments", "PhoneNumber", "PhoneNumberType", "PolicyOptOut",
            "PolicyNumber", "PostalCode", "RequestedInfoItems", "SecondLineAddress", "UnderwritingCompanyCode"
        };

        public const string ArchivedTitle = "Archived";
        public const string CurrentTitle = "Current";

        public static void Map(WebApplication app, Store store)
        {
            // Form: ssn, birthdate, UserPerspective, iServicesUserId. The user comes from the token.
            app.MapPost("/MobileServices/v2/ClaimList", Http.Protected(store, async (context, user) =>
            {
                await Http.ReadForm(context);
                lock (store.Sync)
                {
                    var claims = user.Claims.OfType<JObject>().ToList();
                    var groups = new JArray();
                    var current = claims.Where(c => !Store.IsTrue(c["Archived"])).ToList();
                    var archived = claims.Where(c => Store.IsTrue(c["Archived"])).ToList();
                    if (current.Count > 0)
                    {
                        groups.Add(new JObject { ["Title"] = CurrentTitle, ["Claims"] = new JArray(current.Select(ListItem)) });
                    }
                    if (archived.Count > 0)
                    {
                        groups.Add(new JObject { ["Title"] = ArchivedTitle, ["Claims"] = new JArray(archived.Select(ListItem)) });
                    }
                    return Http.Json(new JObject { ["ClaimLists"] = groups });
                }
            }));

            // Form: identifier, claimsourcesystem, userperspective, ssn.
            app.MapPost("/MobileServices/v2/ClaimDetail", Http.Protected(store, async (context, user) =>
            {
                var form = await Http.ReadForm(context);
                lock (store.Sync)
                {
                    var claim = Store.FindClaim(user, form["identifier"].ToString());
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    return Http.Json(new JObject { ["ClaimDetail"] = Detail(claim) });
                }
            }));

            app.MapPost("/MobileServices/v1/Home/SaveClaimName", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var name = Http.Field(body, "claimName");
                if (string.IsNullOrWhiteSpace(name) || name.Length > 25)
                {
                    return Http.BadRequest("claimName must be 1-25 characters");
                }
                lock (store.Sync)
                {
                    var claim = Store.FindClaim(user, Http.Field(body, "claimId"));
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    claim["ClaimName"] = name;
                    claim["ClaimNameIdentifier"] = Http.Field(body, "claimNameIdentifier") ?? (string)claim["ClaimNameIdentifier"] ?? store.NewId("CN");
                    return Http.Ok();
                }
            }));

            app.MapPost("/MobileServices/v1/Home/RemoveSaveForLater", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var sessionItemId = Http.Field(body, "sessionItemId");
                var source = Http.Field(body, "source");
                lock (store.Sync)
                {
                    var claim = user.Claims.OfType<JObject>().FirstOrDefault(c =>
                        !string.IsNullOrEmpty(sessionItemId) && (string)c["SessionItemId"] == sessionItemId &&
                        (source == null || (string)c["Source"] == source));
                    if (claim == null)
                    {
                        return Http.NotFound("saved item");
                    }
                    claim.Remove();
                    return Http.Ok();
                }
            }));

            app.MapPost("/MobileServices/v1/DirectDeposit/SaveDirectDeposit", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var routing = Http.Field(body, "routingNumber") ?? string.Empty;
                var account = Http.Field(body, "accountNumber") ?? string.Empty;
                var type = Http.Field(body, "accountTypeCode");
                var bank = Http.Field(body, "bankName");
                if (!IsRoutingNumber(routing))
                {
                    return Http.BadRequest("invalid routing number");
                }
                if (string.IsNullOrWhiteSpace(account) || account.Length > 20 || (type != "C" && type != "S") || string.IsNullOrWhiteSpace(bank) || bank.Length > 60)
                {
                    return Http.BadRequest("invalid account");
                }
                lock (store.Sync)
                {
                    var claim = Store.FindClaim(user, Http.Field(body, "claimId"));
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    if (!Store.IsTrue(claim["DirectDepositEligible"]))
                    {
                        return Http.BadRequest("claim is not eligible for direct deposit");
                    }
                    claim["HasDirectDeposit"] = bool.TrueString;
                    claim["DirectDeposit"] = new JObject { ["BankName"] = bank, ["AccountTypeCode"] = type, ["RoutingNumber"] = routing, ["AccountNumber"] = account };
                    return Http.Ok();
                }
            }));

            app.MapPost("/MobileServices/v1/Information/UpdateInformation", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                lock (store.Sync)
                {
                    var claim = Store.FindClaim(user, Http.Field(body, "Identifier"));
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    // Null fields are left out by the client, so an absent field is a cleared one.
                    claim["FirstLineAddress"] = Http.Field(body, "AddressLine1");
                    claim["SecondLineAddress"] = Http.Field(body, "AddressLine2");
                    claim["City"] = Http.Field(body, "City");
                    claim["CountryCode"] = Http.Field(body, "CountryCode");
                    claim["JurisdictionCode"] = Http.Field(body, "JurisdictionCode");
                    claim["PostalCode"] = Http.Field(body, "PostalCode");
                    claim["PhoneNumber"] = Http.Field(body, "PhoneNumber");
                    claim["PhoneNumberType"] = Http.Field(body, "PhoneNumberTypeCode");
                    claim["IsInternationPhoneNumber"] = Http.Field(body, "IsPhoneNumberInternationalCode");
                    return Http.Ok();
                }
            }));

            app.MapPost("/MobileServices/v1/ContactCalvovo/GetIvrCallToken", Http.Protected(store, async (context, user) =>
            {
                await Http.ReadJsonObject(context);
                return Http.Json(new JObject { ["Token"] = RandomNumberGenerator.GetInt32(10000000, 100000000).ToString(CultureInfo.InvariantCulture) });
            }));
        }

        /// <summary>ABA check: 9 digits, 3-7-1 weighted sum divisible by 10.</summary>
        private static bool IsRoutingNumber(string routing)
        {
            if (!Regex.IsMatch(routing, "^[0-9]{9}$"))
            {
                return false;
            }
            int[] weights = { 3, 7, 1, 3, 7, 1, 3, 7, 1 };
            return routing.Select((c, i) => (c - '0') * weights[i]).Sum() % 10 == 0;
        }

        private static JObject ListItem(JObject claim)
        {
            var item = Http.Pick(claim, BenefitKeys.Concat(ListKeys));
            SetDerived(claim, item);
            var payments = (JArray)claim["Payments"];
            var latest = payments.OfType<JObject>().OrderByDescending(p => (string)p["PaymentDate"]).FirstOrDefault();
            item["MostRecentPaymentAmount"] = (string)latest?["BenefitAmount"] ?? "$0.00";
            item["MostRecentPaymentDate"] = (string)latest?["PaymentDate"];
            item["MostRecentPaymentMethod"] = (string)latest?["PaymentMethodDescription"];
            item["MostRecentPaymentStartDate"] = (string)latest?["PaymentPeriodStart"];
            item["MostRecentPaymentThruDate"] = (string)latest?["PaymentPeriodEnd"];
            item["OutstandingItemsFlag"] = ((JArray)claim["OutStandingItems"]).Count > 0 ? bool.TrueString : bool.FalseString;
            return item;
        }

        private static JObject Detail(JObject claim)
        {
            var detail = Http.Pick(claim, BenefitKeys.Concat(DetailKeys));
            SetDerived(claim, detail);
            detail["ClaimInformation"] = claim["OutStandingItems"].DeepClone();
            detail["Correspondence"] = Correspondence((JObject)claim["Correspondence"]);
            detail["HasPayments"] = ((JArray)claim["Payments"]).Count > 0 ? bool.TrueString : bool.FalseString;
            return detail;
        }

        private static void SetDerived(JObject claim, JObject result)
        {
            result["HasDisplayablePayments"] = ((JArray)claim["Payments"]).Count > 0;
            result["HasDirectDeposit"] = Store.IsTrue(claim["HasDirectDeposit"]) ? bool.TrueString : bool.FalseString;
        }

        /// <summary>The Correspondence keys only (the server keeps upload notes on the same objects).</summary>
        private static JObject Correspondence(JObject correspondence)
        {
            var fromYou = (JObject)correspondence["FromYou"];
            return new JObject
            {
                ["FromYou"] = new JObject
                {
                    ["FaxesReceivedFromYou"] = new JArray(fromYou["FaxesReceivedFromYou"].OfType<JObject>().Select(f =>
                        Http.Pick(f, new[] { "FaxId", "CalledSubscriberIdentifier", "NumberPages", "NumberSentFrom", "ReceivedDateTime" }))),
                    ["UploadedDocuments"] = new JArray(fromYou["UploadedDocuments"].OfType<JObject>().Select(u =>
                        Http.Pick(u, new[] { "Category", "FileName", "FileUploadOmfId", "ImageFormat", "Notes", "UploadDateTime" })))
                },
                ["ToYou"] = new JArray(correspondence["ToYou"].OfType<JObject>().Select(l =>
                {
                    var letter = Http.Pick(l, new[] { "DateSent", "Attachments", "ImageFormat", "MainLetterID", "MainLetterText", "SentTo" });
                    letter["Attachments"] = new JArray((l["Attachments"] as JArray ?? new JArray()).OfType<JObject>().Select(a =>
                        Http.Pick(a, new[] { "AttachmentID", "AttachmentText", "ImageFormat" })));
                    return letter;
                }))
            };
        }
    }
}
