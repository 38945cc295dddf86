/*
 * Checks the optional last four SSN digits and user id of a forgot-password form. Either field may
 * be left blank without error. A value that is present is trimmed, and must then be four digits or
 * match the email pattern. Each property's callback runs IsValid() with full validation, so every
 * run rechecks both fields. The constructor creates the properties before ResetToInitialState,
 * which blanks and then accepts them.
 */
using System;
using System.Text.RegularExpressions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class ForgotPassword
    {
        const string EmailRegexPattern = "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$";

        public ForgotPassword()
        {
            Last4SSN = new ValidatableProperty<string>(() => IsValid(), null);
            UserId = new ValidatableProperty<string>(() => IsValid(), null);
            ResetToInitialState();
        }

        public ValidatableProperty<string> Last4SSN { get; }

        public ValidatableProperty<string> UserId { get; }

        public bool IsDirty
        {
            get
            {
                return Last4SSN.IsDirty || UserId.IsDirty;
            }
        }

        public bool HasAnyErrors
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Last4SSN.Error) ||
                    !string.IsNullOrWhiteSpace(UserId.Error);
            }
        }

        public void AcceptChanges()
        {
            Last4SSN.AcceptChanges();
            UserId.AcceptChanges();
        }

        public void ClearErrors()
        {
            Last4SSN.Error = null;
            UserId.Error = null;
        }

        public bool IsValid(bool fullValidation = true)
        {
            if (Last4SSN.IsDirty || fullValidation)
            {
                // Blank or whitespace-only input clears the error, so the field is optional.
                if (string.IsNullOrEmpty(Last4SSN.Value?.Trim()))
                {
                    Last4SSN.Error = null;
                }
                else if (!Regex.IsMatch(Last4SSN.Value?.Trim(), "^[0-9]{4}$"))
                {
                    // After trimming, exactly four digits pass: ' 1234 ' is accepted, while '123'
                    // or '12a4' set an error. The message is the required-field text with this
                    // field's label.
                    Last4SSN.Error = string.Format(AppResources.ValidationError_Required, AppResources.ForgotPassword_Label_Last4SSN);
                }
                else
                {
                    Last4SSN.Error = null;
                }
            }

            if (UserId.IsDirty || fullValidation)
            {
                if (string.IsNullOrEmpty(UserId.Value?.Trim()))
                {
                    UserId.Error = null;
                }
                else if (!Regex.IsMatch(UserId.Value?.Trim(), EmailRegexPattern, RegexOptions.IgnoreCase))
                {
                    // The trimmed value must match the email pattern, ignoring case. A mismatch
                    // gets the required-field message with the user id label.
                    UserId.Error = string.Format(AppResources.ValidationError_Required, AppResources.ForgotPassword_Label_UserId);
                }
                else
                {
                    UserId.Error = null;
                }
            }

            return !HasAnyErrors;
        }

        public void ResetToInitialState()
        {
            Last4SSN.ResetToOriginalValue();
            UserId.ResetToOriginalValue();

            // Blanks are set after the reset and accepted last, so the accepted state is empty.
            Last4SSN.Value = string.Empty;
            UserId.Value = string.Empty;

            AcceptChanges();
        }
    }
}
