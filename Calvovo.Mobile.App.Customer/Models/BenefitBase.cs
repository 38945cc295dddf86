/*
 * Carries a benefit or claim summary read through data contract serialization, keeping most
 * service values as raw strings and deriving display values from them. Text flags become booleans
 * by a case-insensitive comparison with "True", and dates are parsed from EventDate or
 * ReceivedDate. The status properties pick their text by one precedence: saved-for-later or
 * employer-initiated claims first, then claims under review, then the secondary and main UI
 * statuses. Only ClaimName raises change notification, through SetProperty, which then calls the
 * overridable OnClaimNameChanged hook.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Calvovo.Mobile.App.Customer.Views;
using Prism.Mvvm;

namespace Calvovo.Mobile.App.Customer.Models
{
	[DataContract]
	internal class BenefitBase : BindableBase
	{
		string claimName;

		/// <summary>
		/// Compared ordinally and with case, so only this exact value marks a claim as saved for
		/// later.
		/// </summary>
		const string ECSSourceType = "ECS";

		public BenefitBase()
		{
		}

		[DataMember(Name = "ClaimName")]
		public string ClaimName
		{
            get { return claimName; }
            // SetProperty stores and notifies only when the value differs, and calls
            // OnClaimNameChanged after the change.
            set { SetProperty(ref claimName, value, OnClaimNameChanged); }
        }

		[DataMember(Name = "ClaimNameIdentifier")]
		public string ClaimNameIdentifier { get; set; }

		[DataMember(Name = "DirectDepositEligible")]
		public string DirectDepositEligible { get; set; }

		[DataMember(Name = "DisabilityType")]
		public string DisabilityType { get; set; }

		[DataMember(Name = "EventDate")]
		public string EventDate { get; set; }

		/// <summary>
		/// Kept as text; HasDirectDeposit turns it into a bool.
		/// </summary>
		[DataMember(Name = "HasDirectDeposit")]
		public string HasDirectDepositString { get; set; }

		[DataMember(Name = "HasDisplayablePayments")]
		public bool HasDisplayablePayments { get; set; }

		[DataMember(Name = "Identifier")]
		public string Identifier { get; set; }

		[DataMember(Name = "IsClaimExtension")]
		public string IsClaimExtensionString { get; set; }

		[DataMember(Name = "MainUIStatus")]
		public string MainUIStatus { get; set; }

		[DataMember(Name = "ProductCode")]
		public string ProductCode { get; set; }

		[DataMember(Name = "ProductDescription")]
		public string ProductDescription { get; set; }

		[DataMember(Name = "ProductPackage")]
		public string ProductPackage { get; set; }

		[DataMember(Name = "ProductType")]
		public string ProductType { get; set; }

		[DataMember(Name = "ReceivedDate")]
		public string ReceivedDate { get; set; }

		[DataMember(Name = "SecondaryUIStatus")]
		public string SecondaryUIStatus { get; set; }

		[DataMember(Name = "SecondaryUIStatusShort")]
		public string SecondaryUIStatusShort { get; set; }

		[DataMember(Name = "Source")]
		public string Source { get; set; }

		[DataMember(Name = "Status")]
		public string Status { get; set; }

		[DataMember(Name = "StatusDescription")]
		public string StatusDescription { get; set; }

		[DataMember(Name = "StatusExplanation")]
		public string StatusExplanation { get; set; }

		[DataMember(Name = "StatusExplanationBold")]
		public string StatusExplanationBold { get; set; }

		/// <summary>
		/// Takes the first 10 characters as the date part, preferring EventDate over ReceivedDate;
		/// a value shorter than 10 characters is used whole.
		/// </summary>
		public DateTime? BenefitDate
		{
			get
			{
                // If EventDate is null, the null-conditional skips Substring, TryParse receives
                // null and fails, and ReceivedDate is tried next. Parsing uses the current
                // culture.
                if (DateTime.TryParse(EventDate?.Substring(0, Math.Min(10, EventDate.Length)), out DateTime eventDate))
				{
					return eventDate;
				}
                else if (DateTime.TryParse(ReceivedDate?.Substring(0, Math.Min(10, ReceivedDate.Length)), out DateTime receivedDate))
				{
					return receivedDate;
				}
				return null;
			}
		}

		public string BenefitDateLabel
		{
			get
			{
				if (BenefitDate.HasValue)
				{
					// In this custom format, '/' becomes the current culture's date separator, and
					// the spaces around it are kept.
					return string.Format("Created {0}", BenefitDate.Value.ToString("M / d / yy"));
				}
				return null;
			}
		}

		public string EventTime
		{
			get
			{
                // Parses the whole EventDate, not its first 10 characters, so the time part
                // survives. A value holding only a date yields 12:00 AM.
                if (!string.IsNullOrEmpty(EventDate) && DateTime.TryParse(EventDate, out DateTime result))
				{
					return result.ToString("h:mm tt", CultureInfo.InvariantCulture);
				}
				return string.Empty;
			}
		}

		public bool HasDirectDeposit
		{
			get
			{
				// Null, or any text other than True in some letter case (such as yes or 1), gives
				// false.
				return HasDirectDepositString?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) ?? false;
			}
		}

		public bool IsClaimExtension
		{
			get
			{
				return IsClaimExtensionString?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) ?? false;
			}
		}

        public bool IsECSSavedForLater
        {
            get
            {
                return Source?.Equals(ECSSourceType) ?? false;
            }
        }

		public bool IsEligibleForDirectDeposit
		{
			get
			{
				return DirectDepositEligible?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) ?? false;
			}
		}

		public bool IsSavedForLaterOrEmployerInitiated
		{
			get
			{
				// Status must equal one of the two phrases apart from letter case. Null gives
				// false.
				return (Status?.Equals("employer initiated", StringComparison.OrdinalIgnoreCase) ?? false) || (Status?.Equals("not yet submitted", StringComparison.OrdinalIgnoreCase) ?? false);
			}
		}

		public string MainStatus
		{
			get
			{
                // Saved or employer-initiated claims show their StatusDescription, claims under
                // review show the localized Open text, and all others show MainUIStatus.
                if (IsSavedForLaterOrEmployerInitiated)
                {
                    return StatusDescription;
                }
                else if (IsBeingReviewed)
                {
                    return AppResources.Text_Open;
                }
				return MainUIStatus;
			}
		}

		public string StatusSummary
		{
			get
			{
                var shortStatus = StatusSummaryShort;
                // Saved and reviewed claims show only the short text, with no secondary line.
                if (IsSavedForLaterOrEmployerInitiated || IsBeingReviewed)
                {
                    return shortStatus;
                }
                else if (shortStatus.Equals(SecondaryUIStatusShort ?? string.Empty))
				{
                    // A null SecondaryUIStatusShort compares as empty, so an empty short status
                    // with no secondary text returns just that empty text.
                    return shortStatus;
                }
                else
                {
                    // Otherwise the result has two lines: with short status A and secondary short
                    // B this yields A, a colon, a newline, then B. A null B leaves the second line
                    // empty.
                    return $"{shortStatus}:{Environment.NewLine}{SecondaryUIStatusShort}";
                }
			}
		}

		public string StatusSummaryShort
		{
			get
			{
                if (IsSavedForLaterOrEmployerInitiated)
				{
					if (IsECSSavedForLater)
					{
						return $"{AppResources.Text_Time_Started}: {EventTime}";
					}
					else if (!string.IsNullOrWhiteSpace(EventDate) && !string.IsNullOrWhiteSpace(EventTime))
					{
						// EventTime is non-empty only when EventDate already parsed with TryParse,
						// so Parse here gets a value known to parse in the same culture.
						return $"{AppResources.Text_Started}: {DateTime.Parse(EventDate).ToString("MM/dd/yy")} - {EventTime}";
					}
					return string.Empty;
				}
				else if (IsBeingReviewed)
				{
					return AppResources.Text_UnderReview;
				}
				else if (!string.IsNullOrWhiteSpace(SecondaryUIStatus))
				{
					return SecondaryUIStatus;
				}
				else if (!string.IsNullOrWhiteSpace(SecondaryUIStatusShort))
				{
					return SecondaryUIStatusShort;
				}
                // The last fallback is an empty string rather than null, which StatusSummary
                // relies on when it calls Equals on the result.
                return MainUIStatus ?? string.Empty;
			}
		}

		public string SecondaryStatusSummary
		{
			get
			{
				if (IsSavedForLaterOrEmployerInitiated)
				{
					return StatusDescription;
				}
				else if (IsBeingReviewed)
				{
					return AppResources.Text_UnderReview;
				}
				return SecondaryUIStatusShort;
			}
		}

		public bool ShouldPreventBenefitDetailNavigation
		{
			get
			{
				// Blank identifiers, saved or employer-initiated claims and claims under review
				// cannot open details. The placeholder identifier used during review is not blank,
				// so only the review check catches that case.
				return string.IsNullOrWhiteSpace(Identifier) ||
					IsSavedForLaterOrEmployerInitiated ||
					IsBeingReviewed;
			}
		}

		private bool IsBeingReviewed
		{
			get
			{
				// Requires both Status FLCL and the placeholder identifier, compared without case.
				// Either one being null gives false.
				return (Status?.Equals("FLCL", StringComparison.OrdinalIgnoreCase) ?? false) &&
					(Identifier?.Equals("not yet assigned", StringComparison.OrdinalIgnoreCase) ?? false);
			}
		}

		/// <summary>
		/// Empty hook for subclasses, run by SetProperty after ClaimName changes.
		/// </summary>
		protected virtual void OnClaimNameChanged()
        {
        }
	}
}
