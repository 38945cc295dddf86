/*
 * Data contract for one requested-information or activity entry, with raw status and date strings
 * plus display helpers.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class RequestedInfoItem
    {
        [DataMember(Name = "CompletedDate")]
        public string CompletedDate { get; set; }

        [DataMember(Name = "CreatedDate")]
        public string CreatedDate { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// Parses StatusDate with the invariant culture and shows it with the full month name in
        /// the current culture; null or unparsable text gives the date-error resource instead.
        /// </summary>
        public string FormattedDate
        {
            get
            {
                if (DateTime.TryParse(StatusDate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime statusDate))
                {
                    return statusDate.ToString("MMMM d, yyyy");
                }

                return AppResources.RequestedInfoItem_DateError;
            }
        }

        /// <summary>
        /// Not serialized; ClaimDetail.RecentActivity copies it onto the items it clones.
        /// </summary>
        public bool IsFirst { get; set; }
        /// <summary>
        /// ClaimDetail counts completed claim parts by this test.
        /// </summary>
        public bool IsReceived => StatusV2?.Equals("Received", System.StringComparison.InvariantCultureIgnoreCase) ?? false;

        [DataMember(Name = "Status")]
        public string Status { get; set; }

        [DataMember(Name = "StatusDate")]
        public string StatusDate { get; set; }

        [DataMember(Name = "StatusV2")]
        public string StatusV2 { get; set; }

        [DataMember(Name = "Type")]
        public string Type { get; set; }
    }
}
