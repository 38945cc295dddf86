/*
 * Data contract for one payment, with amount, payee, mailing address, details and raw date
 * strings. Two computed properties turn those strings into display text by parsing them with the
 * invariant culture and reformatting them. ExpandedView holds unserialized per-item state.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContractAttribute]
    internal class Payment
    {
        [DataMember(Name = "BenefitAmount")]
        public string BenefitAmount { get; set; }

        [DataMember(Name = "MaileeCityName")]
        public string MaileeCityName { get; set; }

        [DataMember(Name = "MaileeFirstLineAddress")]
        public string MaileeFirstLineAddress { get; set; }

        [DataMember(Name = "MaileePostalCode")]
        public string MaileePostalCode { get; set; }

        [DataMember(Name = "MaileeJurisdictionCode")]
        public string MaileeJurisdictionCode { get; set; }

        [DataMember(Name = "PayeeName")]
        public string PayeeName { get; set; }

        [DataMember(Name = "PaymentDate")]
        public string PaymentDate { get; set; }

        [DataMember(Name = "PaymentDetails")]
        public List<PaymentDetail> PaymentDetails { get; set; }

        [DataMember(Name = "PaymentMethodDescription")]
        public string PaymentMethodDescription { get; set; }

        [DataMember(Name = "PaymentPeriodEnd")]
        public string PaymentPeriodEnd { get; set; }

        [DataMember(Name = "PaymentPeriodStart")]
        public string PaymentPeriodStart { get; set; }
        
        /// <summary>
        /// Needs both period strings to be non-null, else returns empty. Each side is parsed on its
        /// own, so an unparsable end gives the label, the start date and a trailing " - " with
        /// nothing after it.
        /// </summary>
        public string PaymentPeriod
        {
            get
            {
                if (PaymentPeriodStart != null && PaymentPeriodEnd != null)
                {
                    string paymentPeriodStartString = string.Empty,
                           paymentPeriodEndString = string.Empty;

                    if (DateTime.TryParse(PaymentPeriodStart, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime paymentPeriodStart))
                    {
                        // In a custom format the "/" is replaced by the current culture's date
                        // separator, so the output is not always slash-separated.
                        paymentPeriodStartString = paymentPeriodStart.ToString("MM/dd/yyyy");
                    }

                    if (DateTime.TryParse(PaymentPeriodEnd, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime paymentPeriodEnd))
                    {
                        paymentPeriodEndString = paymentPeriodEnd.ToString("MM/dd/yyyy");
                    }

                    return string.Format("{0}: {1} - {2}", AppResources.Text_PaymentPeriod, paymentPeriodStartString, paymentPeriodEndString);
                }

                return string.Empty;
            }
        }

        public string PaymentMethod
        {
            get
            {
                // PaymentMethodDescription only has to be non-null; its text is not part of the
                // result, which is the posted label followed by the date.
                if (PaymentMethodDescription != null && PaymentDate != null)
                {
                    string paymentDate = string.Empty;

                    if (DateTime.TryParse(PaymentDate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime formattedDate))
                    {
                        // MMM gives the current culture's abbreviated month name; an unparsable
                        // date leaves only the label and a trailing space.
                        paymentDate = formattedDate.ToString("MMM d, yyyy");
                    }

                    return string.Format("{0} {1}", AppResources.ViewPayments_Text_Posted, paymentDate);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Not a DataMember, so the data contract serializer neither reads nor writes it.
        /// </summary>
        public bool ExpandedView { get; set; }
    }
}
