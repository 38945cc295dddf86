/*
 * Data contract for one benefit's detail, adding to BenefitBase the address, policy, payment,
 * correspondence and requested-item fields read from the service, mostly as raw strings. Computed
 * properties turn those strings and lists into bindable values: flag strings become bools by a
 * case-insensitive match on "True", null lists count as empty, and RequestedInfoItems is split
 * into claim form parts and a recent-activity feed. Every computed member is re-evaluated on each
 * read and keeps no state, so changes to the underlying lists show up on the next read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class ClaimDetail : BenefitBase
    {
        [DataMember(Name = "CardColor")]
        public string CardColor { get; set; }

        [DataMember(Name = "CertifiedThroughDate")]
        public string CertifiedThroughDate { get; set; }
        
        [DataMember(Name = "City")]
        public string City { get; set; }

        [DataMember(Name = "ClaimInformation")]
        public List<OutstandingClaimInformationItem> OutstandingItems { get; set; }

        [DataMember(Name = "Correspondence")]
        public Correspondence Correspondence { get; set; }

        [DataMember(Name = "CountryCode")]
        public string CountryCode { get; set; }

        [DataMember(Name = "DisplayDelivery")]
        public string DisplayDeliveryText { get; set; }
        
        [DataMember(Name = "FirstLineAddress")]
        public string FirstLineAddress { get; set; }
        
        [DataMember(Name = "FundType")]
        public string FundType { get; set; }

        [DataMember(Name = "Gender")]
        public string Gender { get; set; }

        /// <summary>
        /// Kept as text; HasPayments reads it, so only "True" in any case counts, and null, "yes"
        /// or "1" all give false.
        /// </summary>
        [DataMember(Name = "HasPayments")]
        public string HasPaymentsString { get; set; }

        [DataMember(Name = "IsInternationPhoneNumber")]
        public string IsInternationPhoneNumber { get; set; }

        [DataMember(Name = "IsOutOfScope")]
        public string IsOutOfScopeString { get; set; }

        [DataMember(Name = "JurisdictionCode")]
        public string JurisdictionCode { get; set; }

        [DataMember(Name = "LastCloseEntryDate")]
        public string LastCloseEntryDate { get; set; }

        [DataMember(Name = "LastDayWorked")]
        public string LastDayWorked { get; set; }
        
        [DataMember(Name = "LegacyClaimId")]
        public string LegacyClaimId { get; set; }

        [DataMember(Name = "Payments")]
        public List<Payment> Payments { get; set; }

        [DataMember(Name = "PhoneNumber")]
        public string PhoneNumber { get; set; }

        [DataMember(Name = "PhoneNumberType")]
        public string PhoneNumberType { get; set; }

        [DataMember(Name = "PolicyOptOut")]
        public string PolicyOptOut { get; set; }

        [DataMember(Name = "PolicyNumber")]
        public string PolicyNumber { get; set; }

        [DataMember(Name = "PostalCode")]
        public string PostalCode { get; set; }

        [DataMember(Name = "RequestedInfoItems")]
        public List<RequestedInfoItem> RequestedInfoItems { get; set; }

        [DataMember(Name = "SecondLineAddress")]
        public string SecondLineAddress { get; set; }

        [DataMember(Name = "UnderwritingCompanyCode")]
        public string UnderwritingCompanyCode { get; set; }

        /// <summary>
        /// Builds a new list on each read with only items whose Type is "Claim" in any case; a null
        /// RequestedInfoItems or null Type yields no items rather than an exception.
        /// </summary>
        public List<RequestedInfoItem> ClaimFormParts => RequestedInfoItems?.Where(r => r.Type?.Equals("Claim", System.StringComparison.InvariantCultureIgnoreCase) ?? false).ToList() ?? new List<RequestedInfoItem>();
        /// <summary>
        /// Counts the claim parts whose StatusV2 is "Received", re-filtering RequestedInfoItems on
        /// every read; three parts with one received gives 1.
        /// </summary>
        public int ClaimFormPartsCompleted => ClaimFormParts.Where(p => p.IsReceived).Count();
        public bool HasOutstandingItems => OutstandingItems?.Any() ?? false;
        public bool HasFromYouItems => Correspondence?.FromYou?.FaxesReceivedFromYou?.Any() == true || Correspondence?.FromYou?.UploadedDocuments?.Any() == true;
        public bool HasPayments => HasPaymentsString?.Equals(bool.TrueString, System.StringComparison.InvariantCultureIgnoreCase) ?? false;
        public bool HasToYouItems => Correspondence?.ToYou?.Any() == true;
        public bool IsOutOfScope => IsOutOfScopeString?.Equals(bool.TrueString, System.StringComparison.InvariantCultureIgnoreCase) ?? false;
        /// <summary>
        /// Nulls count as zero, so two uploads, one fax and no ToYou list give 3.
        /// </summary>
        public int LettersAndDocumentsCount => (Correspondence?.FromYou?.UploadedDocuments?.Count ?? 0) +
                                               (Correspondence?.FromYou?.FaxesReceivedFromYou?.Count ?? 0) +
                                               (Correspondence?.ToYou?.Count ?? 0);

        /// <summary>
        /// Rebuilt on every read in RequestedInfoItems order; items of any other Type are dropped.
        /// </summary>
        public List<RequestedInfoItem> RecentActivity
        {
            get
            {
                var recentActivity = new List<RequestedInfoItem>();

                foreach (var item in RequestedInfoItems ?? new List<RequestedInfoItem>())
                {
                    // Activity items are added as the same instances, not copies.
                    if (item.Type?.Equals("Activity", System.StringComparison.InvariantCultureIgnoreCase) ?? false)
                    {
                        recentActivity.Add(item);
                    }
                    else if ((item.Type?.Equals("Claim", System.StringComparison.InvariantCultureIgnoreCase) ?? false) && item.StatusDate != null && !item.StatusDate.StartsWith("0001-01-01", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Claim items with no status date, or one starting with the
                        // DateTime.MinValue date, are skipped. Kept ones are copied with all eight
                        // properties, so the original's Description, which ClaimFormParts still
                        // returns, stays unchanged. The copy joins description and StatusV2, e.g.
                        // "Employer form" and "Received" give "Employer form - Received".
                        var claimItem = new RequestedInfoItem { CompletedDate = item.CompletedDate, CreatedDate = item.CreatedDate, Description = string.Format("{0} - {1}", item.Description, item.StatusV2), IsFirst = item.IsFirst, Status = item.Status, StatusDate = item.StatusDate, StatusV2 = item.StatusV2, Type = item.Type };
                        recentActivity.Add(claimItem);
                    }
                }

                return recentActivity;
            }
        }

        /// <summary>
        /// Builds the whole RecentActivity list just to count it, so each read repeats the
        /// filtering and copying.
        /// </summary>
        public int RecentActivityCount => RecentActivity.Count;
        public bool ShouldDisplayDelivery => DisplayDeliveryText?.Equals(bool.TrueString, System.StringComparison.InvariantCultureIgnoreCase) ?? false;
    }
}
