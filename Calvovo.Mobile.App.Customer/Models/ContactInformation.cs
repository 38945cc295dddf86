/*
 * Backs an editable contact form of nine fields, each wrapped in ValidatableProperty, which tracks
 * its own value, dirty state and error text. Each field is given a callback: all but Country get a
 * partial IsValid run, and Country gets OnCountryValueChanged, which also validates and clears a
 * jurisdiction that no longer fits. Displayed names are turned into codes through
 * Constants.Codesets lookups, and those codes decide which rules apply. Address fields become
 * required once any address part is entered, and the jurisdiction and postal code rules are
 * stricter for the US and Canada. AcceptChanges, ClearErrors and ResetToInitialState pass the same
 * call on to all nine fields.
 */
using System;
using System.Text.RegularExpressions;
using Prism.Mvvm;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class ContactInformation : BindableBase
    {
        public ContactInformation()
        {
            this.AddressLine1 = new ValidatableProperty<string>(() => this.IsValid(false));

            this.AddressLine2 = new ValidatableProperty<string>(() => this.IsValid(false));

            this.City = new ValidatableProperty<string>(() => this.IsValid(false));

            this.Country = new ValidatableProperty<string>(this.OnCountryValueChanged);

            this.IsPhoneNumberInternational = new ValidatableProperty<bool>(() => this.IsValid(false));

            this.Jurisdiction = new ValidatableProperty<string>(() => this.IsValid(false));

            this.PostalCode = new ValidatableProperty<string>(() => this.IsValid(false));

            this.PhoneNumber = new ValidatableProperty<string>(() => this.IsValid(false));

            this.PhoneNumberType = new ValidatableProperty<string>(() => this.IsValid(false));

            // This runs last because it touches all nine fields, which must already exist.
            this.ResetToInitialState();
        }

        public ValidatableProperty<string> AddressLine1 { get; }

        public ValidatableProperty<string> AddressLine2 { get; }

        public ValidatableProperty<string> City { get; }

        public ValidatableProperty<string> Country { get; }

        public string CountryCode
        {
            // Maps the displayed country name back to its code through the Countries codeset,
            // passing an empty string as the fallback and turning a null value into empty before
            // the lookup. The jurisdiction and phone type codes below are looked up the same way.
            get { return Constants.Codesets.Countries.GetKeyOrDefault(this.Country.Value ?? string.Empty, string.Empty); }
        }

        public bool IsCountryUSAOrCanada
        {
            // Ordinal, case-sensitive comparison, so only the exact keys in CountryCodeUS and
            // CountryCodeCAN turn on the US and Canada rules.
            get { return this.CountryCode.Equals(ContactInformation.CountryCodeUS) || this.CountryCode.Equals(ContactInformation.CountryCodeCAN); }
        }

        public bool IsDirty
        {
            // True as soon as any one of the nine fields is dirty.
            get { return this.AddressLine1.IsDirty || this.AddressLine2.IsDirty || this.City.IsDirty || this.Country.IsDirty || this.IsPhoneNumberInternational.IsDirty || this.Jurisdiction.IsDirty || this.PostalCode.IsDirty || this.PhoneNumber.IsDirty || this.PhoneNumberType.IsDirty; }
        }

        public ValidatableProperty<bool> IsPhoneNumberInternational { get; }

        public string IsPhoneNumberInternationalCode
        {
            // Encodes the flag as "Y" or "N".
            get { return this.IsPhoneNumberInternational.Value ? "Y" : "N"; }
        }

        public ValidatableProperty<string> Jurisdiction { get; }

        public string JurisdictionCode
        {
            get
            {
                // The country code is read once, and it picks which jurisdiction codeset applies.
                // For a blank country, or any country other than the US and Canada, the result is
                // empty, so the jurisdiction can never fail the required or length checks there.
                var countryCode = this.CountryCode;

                if (string.IsNullOrWhiteSpace(countryCode))
                {
                    return string.Empty;
                }

                if (countryCode.Equals(ContactInformation.CountryCodeUS))
                {
                    return Constants.Codesets.JurisdictionsUS.GetKeyOrDefault(this.Jurisdiction.Value ?? string.Empty, string.Empty);
                }
                else if (countryCode.Equals(ContactInformation.CountryCodeCAN))
                {
                    return Constants.Codesets.JurisdictionsCAN.GetKeyOrDefault(this.Jurisdiction.Value ?? string.Empty, string.Empty);
                }

                return string.Empty;
            }
        }

        public string JurisdictionLabel
        {
            get
            {
                // Only Canada gets the Province label; every other country, including a blank one,
                // gets State.
                return this.CountryCode.Equals(ContactInformation.CountryCodeCAN) ? AppResources.ContactInformation_Label_Province : AppResources.ContactInformation_Label_State;
            }
        }

        public ValidatableProperty<string> PostalCode { get; }

        public ValidatableProperty<string> PhoneNumber { get; }

        public ValidatableProperty<string> PhoneNumberType { get; }

        public string PhoneNumberTypeCode
        {
            get { return Constants.Codesets.PhoneNumberTypes.GetKeyOrDefault(this.PhoneNumberType.Value ?? string.Empty, string.Empty); }
        }

        private bool HasAnyErrors
        {
            get
            {
                // Reads the stored error on all nine fields, not only the ones IsValid just
                // rechecked, so an error left on an untouched field still fails the result.
                return !string.IsNullOrWhiteSpace(this.AddressLine1.Error) || !string.IsNullOrWhiteSpace(this.AddressLine2.Error) || !string.IsNullOrWhiteSpace(this.City.Error) || !string.IsNullOrWhiteSpace(this.Country.Error) || !string.IsNullOrWhiteSpace(this.IsPhoneNumberInternational.Error) || !string.IsNullOrWhiteSpace(this.Jurisdiction.Error) || !string.IsNullOrWhiteSpace(this.PostalCode.Error) || !string.IsNullOrWhiteSpace(this.PhoneNumber.Error) || !string.IsNullOrWhiteSpace(this.PhoneNumberType.Error);
            }
        }

        public void AcceptChanges()
        {
            this.AddressLine1.AcceptChanges();
            this.AddressLine2.AcceptChanges();
            this.City.AcceptChanges();
            this.Country.AcceptChanges();
            this.IsPhoneNumberInternational.AcceptChanges();
            this.Jurisdiction.AcceptChanges();
            this.PostalCode.AcceptChanges();
            this.PhoneNumber.AcceptChanges();
            this.PhoneNumberType.AcceptChanges();
        }

        /// <summary>
        /// Only the stored errors are cleared. A later partial IsValid skips fields that are
        /// neither dirty nor in error, so those stay clear until a full validation.
        /// </summary>
        public void ClearErrors()
        {
            this.AddressLine1.Error = null;
            this.AddressLine2.Error = null;
            this.City.Error = null;
            this.Country.Error = null;
            this.IsPhoneNumberInternational.Error = null;
            this.Jurisdiction.Error = null;
            this.PostalCode.Error = null;
            this.PhoneNumber.Error = null;
            this.PhoneNumberType.Error = null;
        }

        public bool IsValid(bool fullValidation = true)
        {
            // In partial mode a field is rechecked only when it is dirty or already in error, so
            // untouched fields stay clean while the user types and existing errors can still
            // clear; full mode checks every field. Address fields are required only when
            // hasAddress is true, while phone number and phone type are always required.
            var hasAddress = this.AnyPartOfAddressProvided();
            var countryCode = this.CountryCode;

            if (this.AddressLine1.IsDirty || fullValidation || this.AddressLine1.Error != null)
            {
                if (string.IsNullOrWhiteSpace(this.AddressLine1.Value) && hasAddress)
                {
                    this.AddressLine1.Error = string.Format(AppResources.ValidationError_Required, AppResources.ContactInformation_Label_AddressLine1);
                }
                else if (this.AddressLine1.Value?.Length > ContactInformation.AddressMaxLength)
                {
                    this.AddressLine1.Error = string.Format(AppResources.ValidationError_LengthTooLong, ContactInformation.AddressMaxLength);
                }
                else
                {
                    this.AddressLine1.Error = null;
                }
            }

            if (this.AddressLine2.IsDirty || fullValidation || this.AddressLine2.Error != null)
            {
                // The second address line is never required and is only length-limited.
                if (!string.IsNullOrWhiteSpace(this.AddressLine2.Value) && this.AddressLine2.Value.Length > ContactInformation.AddressMaxLength)
                {
                    this.AddressLine2.Error = string.Format(AppResources.ValidationError_LengthTooLong, ContactInformation.AddressMaxLength);
                }
                else
                {
                    this.AddressLine2.Error = null;
                }
            }

            if (this.City.IsDirty || fullValidation || this.City.Error != null)
            {
                if (string.IsNullOrWhiteSpace(this.City.Value) && hasAddress)
                {
                    this.City.Error = string.Format(AppResources.ValidationError_Required, AppResources.ContactInformation_Label_City);
                }
                else if (this.City.Value?.Length > ContactInformation.CityMaxLength)
                {
                    this.City.Error = string.Format(AppResources.ValidationError_LengthTooLong, ContactInformation.CityMaxLength);
                }
                else
                {
                    this.City.Error = null;
                }
            }

            if (this.Jurisdiction.IsDirty || fullValidation || this.Jurisdiction.Error != null)
            {
                // Required for the US and Canada once an address is started. The entered name must
                // also map to a code, so a name missing from the country's codeset counts as
                // empty.
                if ((string.IsNullOrWhiteSpace(this.Jurisdiction.Value) || string.IsNullOrWhiteSpace(this.JurisdictionCode)) && this.IsCountryUSAOrCanada && hasAddress)
                {
                    this.Jurisdiction.Error = string.Format(AppResources.ValidationError_Required, this.JurisdictionLabel);
                }
                else if (this.JurisdictionCode.Length > ContactInformation.JurisdictionCodeMaxLength)
                {
                    this.Jurisdiction.Error = string.Format(AppResources.ValidationError_LengthTooLong, ContactInformation.JurisdictionCodeMaxLength);
                }
                else
                {
                    this.Jurisdiction.Error = null;
                }
            }

            if (this.PostalCode.IsDirty || fullValidation || this.PostalCode.Error != null)
            {
                // Postal code is required only for the US and Canada with an address started;
                // elsewhere only its length is checked.
                if (string.IsNullOrWhiteSpace(this.PostalCode.Value) && hasAddress && this.IsCountryUSAOrCanada)
                {
                    this.PostalCode.Error = string.Format(AppResources.ValidationError_Required, AppResources.ContactInformation_Label_PostalCode);
                }
                else if (this.PostalCode.Value?.Length > ContactInformation.PostalCodeMaxLength)
                {
                    this.PostalCode.Error = string.Format(AppResources.ValidationError_LengthTooLong, ContactInformation.PostalCodeMaxLength);
                }
                else if (this.CanCheckZipCode() && countryCode.Equals(ContactInformation.CountryCodeUS) && !Regex.IsMatch(this.PostalCode.Value, @"^((\d{5}-\d{4})|(\d{5}))$"))
                {
                    this.PostalCode.Error = AppResources.ContactInformation_ValidationError_PostalCode_US_Invalid;
                }
                else if (this.CanCheckZipCode() && countryCode.Equals(ContactInformation.CountryCodeCAN) && !Regex.IsMatch(this.PostalCode.Value, @"^([A-Za-z]\d[A-Za-z]\s\d[A-Za-z]\d)$"))
                {
                    this.PostalCode.Error = AppResources.ContactInformation_ValidationError_PostalCode_Canada_Invalid;
                }
                else
                {
                    this.PostalCode.Error = null;
                }
            }

            if (this.Country.IsDirty || fullValidation || this.Country.Error != null)
            {
                // A country name with no code in the codeset counts as missing. The length limit
                // applies to the code.
                if ((string.IsNullOrWhiteSpace(this.Country.Value) || string.IsNullOrWhiteSpace(countryCode)) && hasAddress)
                {
                    this.Country.Error = string.Format(AppResources.ValidationError_Required, AppResources.ContactInformation_Label_Country);
                }
                else if (countryCode.Length > ContactInformation.CountryCodeMaxLength)
                {
                    this.Country.Error = string.Format(AppResources.ValidationError_LengthTooLong, ContactInformation.CountryCodeMaxLength);
                }
                else
                {
                    this.Country.Error = null;
                }
            }
            
            if (this.PhoneNumber.IsDirty || fullValidation || this.PhoneNumber.Error != null)
            {
                // The phone number is required even when no address is entered.
                if (string.IsNullOrWhiteSpace(this.PhoneNumber.Value))
                {
                    this.PhoneNumber.Error = string.Format(AppResources.ValidationError_Required, AppResources.ContactInformation_Label_PhoneNumber);
                }
                else if (!this.IsPhoneNumberInternational.Value && this.GetDigits(this.PhoneNumber.Value).Length < ContactInformation.PhoneNumberMinLength)
                {
                    this.PhoneNumber.Error = AppResources.ContactInformation_ValidationError_PhoneNumber_MinLength;
                }
                else if (!this.IsPhoneNumberInternational.Value && this.GetDigits(this.PhoneNumber.Value).Length > ContactInformation.PhoneNumberMaxLength)
                {
                    this.PhoneNumber.Error = AppResources.ContactInformation_ValidationError_PhoneNumber_MaxLength;
                }
                else if (this.IsPhoneNumberInternational.Value && this.PhoneNumber.Value.Length > ContactInformation.InternationalPhoneNumberMaxLength)
                {
                    this.PhoneNumber.Error = string.Format(AppResources.ValidationError_LengthTooLong, ContactInformation.InternationalPhoneNumberMaxLength);
                }
                else
                {
                    this.PhoneNumber.Error = null;
                }
            }
            
            if (this.PhoneNumberType.IsDirty || fullValidation || this.PhoneNumberType.Error != null)
            {
                // A phone type with no code in the codeset counts as missing.
                if (string.IsNullOrWhiteSpace(this.PhoneNumberType.Value) || string.IsNullOrWhiteSpace(this.PhoneNumberTypeCode))
                {
                    this.PhoneNumberType.Error = string.Format(AppResources.ValidationError_Required, AppResources.ContactInformation_Label_PhoneNumberType);
                }
                else
                {
                    this.PhoneNumberType.Error = null;
                }
            }

            return !this.HasAnyErrors;
        }

        public void ResetToInitialState()
        {
            this.AddressLine1.ResetToOriginalValue();
            this.AddressLine2.ResetToOriginalValue();
            this.City.ResetToOriginalValue();
            this.Country.ResetToOriginalValue();
            this.IsPhoneNumberInternational.ResetToOriginalValue();
            this.Jurisdiction.ResetToOriginalValue();
            this.PostalCode.ResetToOriginalValue();
            this.PhoneNumber.ResetToOriginalValue();
            this.PhoneNumberType.ResetToOriginalValue();
        }

        private bool AnyPartOfAddressProvided()
        {
            // Country counts as an address part, so choosing only a country makes AddressLine1 and
            // City required.
            if (!string.IsNullOrWhiteSpace(this.AddressLine1.Value))
            {
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(this.AddressLine2.Value))
            {
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(this.City.Value))
            {
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(this.Jurisdiction.Value))
            {
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(this.PostalCode.Value))
            {
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(this.Country.Value))
            {
                return true;
            }

            return false;
        }

        private bool CanCheckZipCode()
        {
            // Regex checks run only for a non-blank postal code with a US or Canada country. Other
            // countries get the length check alone.
            if (string.IsNullOrWhiteSpace(this.PostalCode.Value) || string.IsNullOrWhiteSpace(this.Country.Value))
            {
                return false;
            }
            else if (!this.IsCountryUSAOrCanada)
            {
                return false;
            }

            return true;
        }

        private string GetDigits(string input)
        {
            // Keeps only ASCII 0 to 9, so spaces, punctuation and other digit characters are
            // dropped. Blank input is returned as is, but IsValid calls this only after ruling out
            // a blank number.
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }

            var output = string.Empty;

            foreach (var value in input)
            {
                if (value >= '0' && value <= '9')
                {
                    output += value;
                }
            }

            return output;
        }

        private void OnCountryValueChanged()
        {
            // Validation runs first. Then a jurisdiction that does not map under the new country
            // is cleared: a move to a country outside the US and Canada always clears it, and a
            // state name absent from the Canadian codeset is cleared on a switch to Canada.
            // IsCountryUSAOrCanada and JurisdictionLabel have no setters, so they get explicit
            // notifications.
            this.IsValid(false);

            if (this.JurisdictionCode.Equals(string.Empty))
            {
                this.Jurisdiction.Value = null;
            }

            RaisePropertyChanged(nameof(this.IsCountryUSAOrCanada));
            RaisePropertyChanged(nameof(this.JurisdictionLabel));
        }

        /// <summary>
        /// The address limit applies to both address lines and is measured on the entered text,
        /// like the city and postal code limits. The country and jurisdiction limits are measured
        /// on looked-up codes.
        /// </summary>
        public const int AddressMaxLength = 50;

        public const int CityMaxLength = 30;

        public const int CountryCodeMaxLength = 5;

        public const int InternationalPhoneNumberMaxLength = 100;

        public const int JurisdictionCodeMaxLength = 2;

        /// <summary>
        /// The domestic minimum and maximum count digits only. The international limit counts every
        /// character.
        /// </summary>
        public const int PhoneNumberMaxLength = 90;

        public const int PhoneNumberMinLength = 10;

        public const int PostalCodeMaxLength = 14;

        public const string CountryCodeUS = "US";

        public const string CountryCodeCAN = "CA";
    }
}
