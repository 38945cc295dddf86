/*
 * Holds a text messaging preference code and a phone number as validatable properties and checks
 * them against each other. The callbacks given to both properties call IsValid(false). The
 * preference code's callback first raises PropertyChanged for the three derived flags, so bound
 * views refresh before the errors are recomputed. The phone number is required, and checked
 * against its pattern, only when the code marks opt-in.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Calvovo.Mobile.App.Customer.Abstractions;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class TextMessagingCommunicationPreference : BaseValidatableModel, INotifyPropertyChanged
    {
        #region RegEx

        /// <summary>
        /// Requires the parenthesised form: for example, (123)456-7890 matches while 123-456-7890
        /// does not.
        /// </summary>
        private const string PhoneNumberRegex = @"\([0-9][0-9][0-9]\)[0-9][0-9][0-9]-[0-9][0-9][0-9][0-9]";

        #endregion
        private readonly List<IValidatableProperty> fullPropertyList;

        public TextMessagingCommunicationPreference()
        {
            PhoneNumber = new ValidatableProperty<string>(() => { IsValid(false); }, nameof(PhoneNumber));
            TextMessagingPreferenceCode = new ValidatableProperty<string>(TextMessagingPreferenceCodeChanged, nameof(TextMessagingPreferenceCode));

            // Both properties are listed so callers such as TrackValidationFailure can walk them
            // together through FullPropertyList.
            fullPropertyList = new List<IValidatableProperty>
            {
                PhoneNumber,
                TextMessagingPreferenceCode
            };

            // Both start as empty strings, which IsValid treats as a missing preference code.
            PhoneNumber.Value = string.Empty;
            TextMessagingPreferenceCode.Value = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override List<IValidatableProperty> FullPropertyList
        {
            get { return fullPropertyList; }
        }

        /// <summary>
        /// True for null, empty, or any code other than the two recognised ones, since both flags
        /// below fall back to false when the value is null.
        /// </summary>
        public bool IsTextMessagingPreferenceNotSet => !IsTextMessagingPreferenceOptIn && !IsTextMessagingPreferenceOptOut;

        public bool IsTextMessagingPreferenceOptIn => TextMessagingPreferenceCode.Value?.Equals("8449") ?? false;

        public bool IsTextMessagingPreferenceOptOut => TextMessagingPreferenceCode.Value?.Equals("8450") ?? false;

        public override string ModelName
        {
            get { return "TextMessagingCommunicationPreference"; }
        }

        public ValidatableProperty<string> PhoneNumber { get; }

        public ValidatableProperty<string> TextMessagingPreferenceCode { get; }

        public bool IsValid(bool fullValidation = true)
        {
            // With fullValidation false, the code is rechecked only once its IsDirty flag is set,
            // so an untouched form shows no required-code error.
            if (fullValidation || TextMessagingPreferenceCode.IsDirty)
            {
                if (string.IsNullOrWhiteSpace(TextMessagingPreferenceCode.Value) || IsTextMessagingPreferenceNotSet)
                {
                    TextMessagingPreferenceCode.Error = Views.AppResources.CommunicationPreferencesInterrupter_ValidationError_TextPreferenceRequired;
                }
                else
                {
                    TextMessagingPreferenceCode.Error = null;
                }
            }

            // Checking again whenever the phone number already has an error lets a stale error
            // clear when the preference moves away from opt-in, even if the number was never
            // edited.
            if (fullValidation || PhoneNumber.IsDirty || PhoneNumber.Error != null)
            {
                if (!IsTextMessagingPreferenceOptIn)
                {
                    PhoneNumber.Error = null;
                }
                else if (string.IsNullOrWhiteSpace(PhoneNumber.Value))
                {
                    PhoneNumber.Error = Views.AppResources.CommunicationPreferencesDelivery_ValidationError_PhoneNumber_Required;
                }
                else if (!Regex.IsMatch(PhoneNumber.Value, PhoneNumberRegex))
                {
                    PhoneNumber.Error = Views.AppResources.CommunicationPreferencesDelivery_ValidationError_PhoneNumber;
                }
                else
                {
                    PhoneNumber.Error = null;
                }
            }

            return !HasAnyErrors;
        }

        private void RaisePropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void TextMessagingPreferenceCodeChanged()
        {
            RaisePropertyChanged(nameof(IsTextMessagingPreferenceNotSet));
            RaisePropertyChanged(nameof(IsTextMessagingPreferenceOptIn));
            RaisePropertyChanged(nameof(IsTextMessagingPreferenceOptOut));

            IsValid(false);
        }
    }
}
