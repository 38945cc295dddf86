/*
 * Data-contract classes describe the shape of a customer's correspondence: items sent from the
 * customer (faxes and uploaded documents), letters sent to the customer with attachments, and
 * payment lines. Each DataMember maps a property to a fixed serialized member name, and nearly
 * every value is kept as a raw string. Only ToYou and PaymentDetail add logic. ToYou derives
 * HasAttachments and IsRecent from its data, and PaymentDetail builds a display label from two of
 * its fields.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContract]
    class FromYou
    {
        #region public properties
        [DataMember(Name = "FaxesReceivedFromYou")]
        public List<Fax> FaxesReceivedFromYou { get; set; }

        [DataMember(Name = "UploadedDocuments")]
        public List<UploadedDocument> UploadedDocuments { get; set; }
		#endregion
    }

    [DataContract]
    class ToYou
    {
        /// <summary>
        /// Backing field for DateSent, so the setter can recompute IsRecent each time the value is
        /// assigned.
        /// </summary>
        string dateSent;
        #region public properties
        public bool HasAttachments
        {
            get
            {
                // False both when Attachments is null and when the list is empty.
                return Attachments?.Any() == true;
            }
        }

        [DataMember(Name = "DateSent")]
        public string DateSent
        {
            get
            {
                return dateSent;
            }

            set
            {
                this.dateSent = value;
                DateTime temp;
                // Only the first 10 characters are parsed, with the current culture, so any time
                // part is dropped and the parsed value is midnight of that day. A null value or
                // one shorter than 10 characters skips the parse and ends as not recent.
                if(value?.Length>=10 && DateTime.TryParse (this.DateSent.Substring(0, 10), out temp))
                {                    
                    // The cutoff is midnight seven days ago, and the test is strictly greater. A
                    // letter dated six days ago is recent. One dated exactly seven days ago equals
                    // the cutoff and is not recent. The result is fixed when the value is set, not
                    // re-checked later as time passes.
                    this.IsRecent = temp > DateTime.Now.AddDays(-7).Date;
                    return;
                }
                this.IsRecent = false;
            }
        }

        [DataMember(Name = "Attachments")]
        public List<Attachment> Attachments { get; set; }

        [DataMember(Name = "ImageFormat")]
        public string ImageFormat { get; set; }

        /// <summary>
        /// Not a data member, so it is never read from the serialized data. Its only writer is the
        /// DateSent setter.
        /// </summary>
        public bool IsRecent { get; private set; }


        [DataMember(Name = "MainLetterID")]
        public string MainLetterID { get; set; }

        [DataMember(Name = "MainLetterText")]
        public string MainLetterText { get; set; }

        [DataMember(Name = "SentTo")]
        public string SentTo { get; set; }
		#endregion
	}

    [DataContract]
    class Fax
    {
        #region public properties
        [DataMember(Name = "FaxId")]
        public string FaxId { get; set; }

        [DataMember(Name = "CalledSubscriberIdentifier")]
        public string CalledSubscriberIdentifier { get; set; }

        [DataMember(Name = "NumberPages")]
        public string NumberPages { get; set; }

        [DataMember(Name = "NumberSentFrom")]
        public string NumberSentFrom { get; set; }

        [DataMember(Name = "ReceivedDateTime")]
        public string ReceivedDateTime { get; set; }
		#endregion
	}

    [DataContract]
    class UploadedDocument
    {
        #region public properties
        [DataMember(Name = "Category")]
        public string Category { get; set; }

        [DataMember(Name = "FileName")]
        public string FileName { get; set; }

        [DataMember(Name = "FileUploadOmfId")]
        public string FileUploadOmfId { get; set; }

        [DataMember(Name = "ImageFormat")]
        public string ImageFormat { get; set; }

        [DataMember(Name = "Notes")]
        public string Notes { get; set; }

        [DataMember(Name = "UploadDateTime")]
        public string UploadDateTime { get; set; }
		#endregion
	}

    [DataContract]
    class PaymentDetail
    {
        #region public properties
        [DataMember(Name = "Amount")]
        public string Amount { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        [DataMember(Name = "Type")]
        public string Type { get; set; }

        public string DescriptionAndPrice
        {
            get
            {
                // Both parts must be non-null, otherwise the label is empty. For example,
                // Description "Visit" and Amount "20.00" give "Visit: 20.00".
                if (this.Description != null && this.Amount != null)
                {
                    return string.Format ("{0}: {1}",this.Description, this.Amount);
                }

                return string.Empty;
            }
        
        }
		#endregion
	}

    [DataContract]
    class Attachment
    {
        #region public properties
        [DataMember(Name = "AttachmentID")]
        public string AttachmentID { get; set; }

        [DataMember(Name = "AttachmentText")]
        public string AttachmentText { get; set; }

        [DataMember(Name = "ImageFormat")]
        public string ImageFormat { get; set; }
		#endregion
	}
}
