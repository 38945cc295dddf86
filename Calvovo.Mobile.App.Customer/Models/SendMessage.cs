/*
 * A validatable form model holds the subject, body and chosen benefit of a message. The
 * constructor wraps each of the three values in a ValidatableProperty, giving it a callback that
 * calls IsValid(false). It then assigns defaults and calls AcceptChanges. IsValid sets or clears
 * an Error on each property and reports the base class's HasAnyErrors. With false it checks only
 * properties marked dirty, and with true it checks all three.
 */
using System;
using System.Collections.Generic;

using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Models;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal sealed class SendMessage : BaseValidatableModel
    {
        #region constant fields
        /// <summary>
        /// The limit applies to the body and subject lengths combined. With a 200-character
        /// subject, a body of 997 passes and 998 fails.
        /// </summary>
        public const int MessageBodyMaxLength = 1197;


        #endregion

        #region constructors
        public SendMessage() : base()
        {
            this.MessageBody = new ValidatableProperty<string>(() => this.IsValid(false), nameof(this.MessageBody));
            this.SelectedBenefit = new ValidatableProperty<KeyValuePair<string, ClaimListItem>>(() => this.IsValid(false), nameof(this.SelectedBenefit));
            this.SubjectLine = new ValidatableProperty<string>(() => this.IsValid(false), nameof(this.SubjectLine));

			this.MessageBody.Value = string.Empty;
			// The placeholder key AppResources.Text_Select is what IsValid treats as no benefit
			// chosen, so this default fails validation until the user picks a real item.
			this.SelectedBenefit.Value = new KeyValuePair<string, ClaimListItem>(AppResources.Text_Select, new ClaimListItem());
			this.SubjectLine.Value = string.Empty;

			// Called only after all three defaults are assigned.
			this.AcceptChanges();
        }
        #endregion

        #region public properties

		/// <summary>
		/// Builds a new list on every read. TaskIdentifier and TaskTypeID are not in it and are
		/// never validated.
		/// </summary>
		public override List<IValidatableProperty> FullPropertyList
        {
            get
            {
                List<IValidatableProperty> result = new List<IValidatableProperty>();

                result.Add(this.MessageBody);
                result.Add(this.SelectedBenefit);
                result.Add(this.SubjectLine);

                return result;
            }
        }

        public ValidatableProperty<string> MessageBody { get; }

        public override string ModelName
        {
            get
            {
                return nameof(SendMessage);
            }
        }

        public ValidatableProperty<string> SubjectLine { get; }

        public ValidatableProperty<KeyValuePair<string, ClaimListItem>> SelectedBenefit { get; }

        public string TaskIdentifier { get; set; }

        public string TaskTypeID { get; set; }

        #endregion

        #region public methods

        public bool IsValid(bool fullValidation = true)
        {
            // The length check reads SubjectLine.Value too, but it only re-runs when the body is
            // dirty or on full validation. A longer subject alone does not refresh the body's
            // error in a partial pass.
            if (this.MessageBody.IsDirty || fullValidation)
            {
                if (string.IsNullOrEmpty(this.MessageBody.Value))
                {
                    this.MessageBody.Error = AppResources.SendMessage_ValidationError_MessageBody_Required;
                }
                else if (this.MessageBody.Value.Length + this.SubjectLine.Value.Length > MessageBodyMaxLength)
                {
                    this.MessageBody.Error = string.Format(AppResources.SendMessage_ValidationError_MessageBody_InvalidFormat, MessageBodyMaxLength);
                }
                else
                {
                    this.MessageBody.Error = null;
                }
            }

            if (this.SelectedBenefit.IsDirty || fullValidation)
            {
                // An empty key and the placeholder key both count as missing.
                if (string.IsNullOrEmpty(this.SelectedBenefit.Value.Key) || this.SelectedBenefit.Value.Key.Equals(AppResources.Text_Select))
                {
                    this.SelectedBenefit.Error = AppResources.SendMessage_ValidationError_SelectedBenefit_Required;
                }
                else
                {
                    this.SelectedBenefit.Error = null;
                }
            }

            if (this.SubjectLine.IsDirty || fullValidation)
            {
                if (string.IsNullOrEmpty(this.SubjectLine.Value))
                {
                    this.SubjectLine.Error = AppResources.SendMessage_ValidationError_SubjectLine_Required;
                }
                else
                {
                    this.SubjectLine.Error = null;
                }
            }

            // HasAnyErrors comes from the base class, so errors left by earlier calls on
            // properties not checked in this pass still count.
            return !this.HasAnyErrors;
        }        

		#endregion
    }
}
