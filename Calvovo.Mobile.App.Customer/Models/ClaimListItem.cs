/*
 * Holds one claim entry read from a data contract, where flags, amounts and dates arrive as text,
 * and turns that text into the booleans, labels, icon names and display strings a claim list binds
 * to. IsFmlAdaClaim is tested before IsFmlClaim everywhere, so an item flagged as both is handled
 * as an Fml-Ada request, and each item falls into exactly one of the request, leave or claim
 * branches. Saved-for-later and review state from the base type take precedence over product data
 * in the label, icon and removal rules. ToClaimContext and ToClaimType copy this state into other
 * objects. A ClaimName change raises notifications for the two name-based properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    [DataContract]
    internal class ClaimListItem : BenefitBase
    {
        [DataMember(Name = nameof(Archived))]
        public string Archived { get; set; }

        [DataMember(Name = nameof(CardColor))]
        public string CardColor { get; set; }

        [DataMember(Name = nameof(ClaimSourceSystem))]
        public string ClaimSourceSystem { get; set; }

        [DataMember(Name = nameof(DisplayMessage))]
        public string DisplayMessage { get; set; }

        [DataMember(Name = nameof(EventIdentifier))]
        public string EventIdentifier { get; set; }

        /// <summary>
        /// The wire key keeps the plain name while the property takes a String suffix, so the plain
        /// name is free for the parsed bool property below; IsFmlClaim, IsFmlAdaClaim and
        /// MostRecentPaymentDate follow the same pattern.
        /// </summary>
        [DataMember(Name = "IsActiveLeave")]
        public string IsActiveLeaveString { get; set; }

        [DataMember(Name = "IsFmlClaim")]
        public string IsFmlClaimString { get; set; }

        [DataMember(Name = "IsFmlAdaClaim")]
        public string IsFmlAdaClaimString { get; set; }

        [DataMember(Name = nameof(MostRecentPaymentAmount))]
        public string MostRecentPaymentAmount { get; set; }

        [DataMember(Name = "MostRecentPaymentDate")]
        public string MostRecentPaymentDateString { get; set; }

        [DataMember(Name = nameof(MostRecentPaymentMethod))]
        public string MostRecentPaymentMethod { get; set; }

        [DataMember(Name = nameof(MostRecentPaymentStartDate))]
        public string MostRecentPaymentStartDate { get; set; }

        [DataMember(Name = nameof(MostRecentPaymentThruDate))]
        public string MostRecentPaymentThruDate { get; set; }

        /// <summary>
        /// The wire key is spelled OutStandingItems with a capital S. Changing this Name would stop
        /// deserialization from filling the list, while renaming the property alone would not.
        /// </summary>
        [DataMember(Name = "OutStandingItems")]
        public List<OutstandingClaimInformationItem> OutstandingItems { get; set; }

        [DataMember(Name = nameof(OutstandingItemsFlag))]
        public string OutstandingItemsFlag { get; set; }

        [DataMember(Name = nameof(Phone))]
        public string Phone { get; set; }

        [DataMember(Name = nameof(ProductSecondaryDescription))]
        public string ProductSecondaryDescription { get; set; }

        [DataMember(Name = nameof(ReceivedDateLabel))]
        public string ReceivedDateLabel { get; set; }

        [DataMember(Name = nameof(SessionItemId))]
        public string SessionItemId { get; set; }

        public bool CanRemove
        {
            get
            {
                // Only incomplete entries can be removed, and each needs the key that identifies
                // it: ECS saved-for-later entries use SessionItemId, and the others use
                // EventIdentifier. A blank key leaves the result false.
                var canRemove = false;
                if (this.IsSavedForLaterOrEmployerInitiated)
                {
                    if (this.IsECSSavedForLater)
                    {
                        canRemove = !string.IsNullOrWhiteSpace(this.SessionItemId);
                    }
                    else
                    {
                        canRemove = !string.IsNullOrWhiteSpace(this.EventIdentifier);
                    }
                }

                return canRemove;
            }
        }

        public string DisplayedDescription
        {
            // The secondary description is appended after a hyphen only for leave items and for
            // the PFL, STD with DBL, and LMS product cases, and only when it is not blank. Code
            // comparisons here are ordinal and case-sensitive. Fml-Ada items show the secondary
            // text alone, even when it is null. For example, description X, secondary Y and
            // IsFmlClaim true give "X - Y".
            get
            {
                if (this.IsFmlAdaClaim)
                {
                    return this.ProductSecondaryDescription;
                }

                if (this.IsFmlClaim == true && !string.IsNullOrWhiteSpace(this.ProductSecondaryDescription))
                {
                    return $"{this.ProductDescription} - {this.ProductSecondaryDescription}";
                }

                if (this.ProductPackage?.Equals("PFL") == true && !string.IsNullOrWhiteSpace(this.ProductSecondaryDescription))
                {
                    return $"{this.ProductDescription} - {this.ProductSecondaryDescription}";
                }

                if (this.ProductCode?.Equals("STD") == true)
                {
                    if (this.ProductType?.Equals("DBL") == true && !string.IsNullOrWhiteSpace(ProductSecondaryDescription))
                    {
                        return $"{this.ProductDescription} - {this.ProductSecondaryDescription}";
                    }
                }

                if (this.ProductCode?.Equals("LMS") == true && !string.IsNullOrWhiteSpace(this.ProductSecondaryDescription))
                {
                    return $"{this.ProductDescription} - {this.ProductSecondaryDescription}";
                }

                return this.ProductDescription;
            }
        }

        public string DisplayType
        {
            // Request, leave and claim are chosen in the same precedence as ToClaimType, so the
            // label and the type always agree.
            get
            {
                if (this.IsFmlAdaClaim)
                {
                    return AppResources.Text_Request;
                }
                else if (this.IsFmlClaim)
                {
                    return AppResources.Text_Leave;
                }

                return AppResources.Text_Claim;
            }
        }

        public string DisplayTypeAndIdentifier
        {
            get { return $"{this.DisplayType} {this.Identifier}"; }
        }

        public bool HasOutstandingItems
        {
            // A text flag counts as true only when it equals bool.TrueString ignoring case, so
            // "true" and "TRUE" pass, while "Y", "1" or null give false. The other flag wrappers
            // below work the same way.
            get { return this.OutstandingItemsFlag?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) ?? false; }
        }

        public bool HasRecentPayment
        {
            // A missing amount is read as "$0.00". The comparison is exact and ordinal, so only
            // that exact text means there is no recent payment.
            get { return (this.MostRecentPaymentAmount ?? "$0.00").Equals("$0.00") == false; }
        }

        public bool IsActiveLeave
        {
            get { return this.IsActiveLeaveString?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) ?? false; }
        }

        public bool IsArchived
        {
            get
            {
                return this.Archived?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) ?? false;
            }
        }

        public bool IsClaim
        {
            get { return this.IsFmlClaim == false && this.IsFmlAdaClaim == false; }
        }

        public bool IsFmlClaim
        {
            // True when the explicit flag says so, or else when the item is not Fml-Ada and its
            // product description reads Family Medical Leave, ignoring case. Because && binds
            // tighter than ||, the explicit flag wins even for Fml-Ada items.
            get { return (this.IsFmlClaimString?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) ?? false) || this.IsFmlAdaClaim == false && this.ProductDescription?.Equals("Family Medical Leave", StringComparison.OrdinalIgnoreCase) == true; }
        }

        public bool IsFmlAdaClaim
        {
            get { return this.IsFmlAdaClaimString?.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase) ?? false; }
        }

        public DateTime? MostRecentPaymentDate
        {
            // Only the first ten characters are parsed, so any time part after them is dropped.
            // Text shorter than ten characters, or text that TryParse rejects under the current
            // culture, gives null.
            get
            {
                DateTime value;
                if (this.MostRecentPaymentDateString?.Length >= 10 && DateTime.TryParse(this.MostRecentPaymentDateString.Substring(0, 10), out value))
                {
                    return value;
                }

                return null;
            }
        }

        public string NameOrProduct
        {
            // ECS saved-for-later entries with an event date show a started label with that date
            // as MM/dd/yyyy. Otherwise the claim name wins, then the product text. Fml-Ada items
            // use the secondary description, where null becomes empty. EventDate goes through
            // DateTime.Parse, which throws on text it cannot read.
            get
            {
                if (this.IsECSSavedForLater && this.EventDate != null)
                {
                    return $"{AppResources.Text_Started} {DateTime.Parse(this.EventDate).ToString("MM/dd/yyyy")}";
                }
                else if (!string.IsNullOrWhiteSpace(this.ClaimName))
                {
                    return this.ClaimName;
                }

                return this.IsFmlAdaClaim ? this.ProductSecondaryDescription ?? string.Empty : this.ProductDescription;
            }
        }

        public string NameOrProductAndId
        {
            get { return $"{this.NameOrProduct} ({this.Identifier})"; }
        }

        public string ProductIcon
        {
            // Code and description are upper-cased invariantly, so matching ignores case, and the
            // first matching branch wins. The ECS check comes before all product checks. The
            // review check comes last, so a reviewed item with a recognised product still gets
            // that product's icon. For example, code "lms" on an Fml-Ada item gives
            // productLtd.png.
            get
            {
                var productCode = this.ProductCode?.ToUpperInvariant() ?? string.Empty;
                var productDescription = this.ProductDescription?.ToUpperInvariant() ?? string.Empty;

                if (this.IsECSSavedForLater)
                {
                    return "productSand.png";
                }
                else if (productCode == "VLTD")
                {
                    return "productLtd.png";
                }
                else if (productCode == "LMS")
                {
                    if (this.IsFmlAdaClaim)
                    {
                        return "productLtd.png";
                    }

                    return "productFmlaOthers.png";
                }
                else if (productCode == "LMSA")
                {
                    if (this.IsFmlAdaClaim)
                    {
                        return "productLtd.png";
                    }

                    return "productFmlaOthers.png";
                }
                else if (productCode == "HOSIN" || productDescription == "MEDSUPPORT")
                {
                    return "productHospitalBenefit.png";
                }
                else if (productCode == "A&S")
                {
                    return "productStd.png";
                }
                else if (productCode == "STD" || productDescription == "DISABILITY")
                {
                    return "productStd.png";
                }
                else if (productCode == "VWB" || productDescription == "HEALTH SCREENING BENEFIT")
                {
                    return "productCriticalIllness.png";
                }
                else if (productCode == "LTD")
                {
                    return "productLtd.png";
                }
                else if (productCode == "ACC" || productDescription == "ACCIDENT" || productDescription == "ACCIDENT INSURANCE")
                {
                    return "productAccident.png";
                }
                else if (productCode == "HYB" || productCode == "CI" || productDescription == "CRITICAL ILLNESS" || productDescription == "CRITICAL ILLNESS SPECIFIED DISEASE")
                {
                    return "productCriticalIllness.png";
                }
                else if (productCode == "LIFE" || productDescription == "LIFE" || productDescription == "LIF")
                {
                    return "productLife.png";
                }
                else if (this.IsBeingReviewed)
                {
                    return "productSand.png";
                }

                // Default case in situations where no other conditions are met.
                return "productFmla.png";
            }
        }

        public bool Selected { get; set; }

        public string TypeAndIdentifier
        {
            // Incomplete entries never show the identifier, and pending review is checked next. A
            // blank identifier falls back to the not-available label instead of leaving the type
            // with a trailing space.
            get
            {
                if (this.IsSavedForLaterOrEmployerInitiated)
                {
                    if (this.IsECSSavedForLater)
                    {
                        return $"{AppResources.Text_Event} {AppResources.Text_Incomplete}";
                    }
                    else
                    {
                        return $"{this.DisplayType} {AppResources.Text_Incomplete}";
                    }
                }
                else if (this.IsBeingReviewed)
                {
                    return $"{this.DisplayType} {AppResources.Text_Pending}";
                }
                else if (string.IsNullOrWhiteSpace(this.Identifier))
                {
                    return AppResources.Text_NotAvailable;
                }

                return $"{this.DisplayType} {this.Identifier}";
            }
        }

        private bool IsBeingReviewed
        {
            // Both conditions must hold, each ignoring case: status FLCL and the literal
            // identifier text "not yet assigned".
            get { return this.Status?.Equals("FLCL", StringComparison.OrdinalIgnoreCase) == true && this.Identifier?.Equals("not yet assigned", StringComparison.OrdinalIgnoreCase) == true; }
        }

        public ClaimContext ToClaimContext()
        {
            // The context receives the values as they are at the call, including the computed
            // NameOrProduct. ProductSecondaryDescription lands in ProductSecondDescription.
            return new ClaimContext
            {
                ClaimEventIdentifier = this.EventIdentifier,
                ClaimId = this.Identifier,
                ClaimName = this.ClaimName,
                ClaimNameIdentifier = this.ClaimNameIdentifier,
                ClaimSourceSystem = this.ClaimSourceSystem,
                IsECSSavedForLater = this.IsECSSavedForLater,
                MainStatus = this.MainStatus,
                NameOrProduct = this.NameOrProduct,
                ProductCode = this.ProductCode,
                ProductType = this.ProductType,
                ProductDescription = this.ProductDescription,
                ProductSecondDescription = this.ProductSecondaryDescription,
                SessionItemId = this.SessionItemId
            };
        }

        public ClaimType ToClaimType()
        {
            // Exactly one constructor argument is true: the third for Fml-Ada, the second for Fml,
            // and the first otherwise.
            if (this.IsFmlAdaClaim)
            {
                return new ClaimType(false, false, true);
            }
            else if (this.IsFmlClaim)
            {
                return new ClaimType(false, true, false);
            }

            return new ClaimType(true, false, false);
        }

        protected override void OnClaimNameChanged()
        {
            // NameOrProduct and NameOrProductAndId are computed from ClaimName and have no
            // setters, so bound views refresh them only through these notifications.
            RaisePropertyChanged(nameof(this.NameOrProduct));
            RaisePropertyChanged(nameof(this.NameOrProductAndId));
        }
    }
}
