/*
 * Validates a change-password form made of three validatable fields and turns an accepted new
 * password into a staged user update. Each field is built with a callback that calls IsValid with
 * fullValidation off, so an edit re-checks only fields already marked dirty, while a caller
 * passing true checks all three. Rule results go into each field's Error, and IsValid reports
 * success from the base model's HasAnyErrors. The static IsPasswordComplex holds the
 * character-class rules, and IsValid reuses it for the new password.
 */
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Xamarin.Forms;
using Calvovo.Mobile.IServices.Common.Models;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AppResources = Calvovo.Mobile.App.Customer.Views.AppResources;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class ChangePassword : BaseValidatableModel
    {
        public const int NewPasswordMinLength = 8;
        public const int NewPasswordMaxLength = 25;

        //Regex constants
        public const string LowerCaseRegex = @"(?=.*[a-z].*)";
        public const string NumericRegex = @"(?=.*[0-9].*)";
        public const string SpecialCharactersRegex = @"(?=.+[~!@#$%\^&*()])";
        public const string UpperCaseRegex = @"(?=.*[A-Z].*)";
        /// <summary>
        /// Each pattern is an unanchored lookahead, so Regex.IsMatch tries it at every position;
        /// this one matches when any character falls outside letters, digits and the listed
        /// symbols, so a space or an accented letter fails the password.
        /// </summary>
        public const string UnacceptableCharactersRegex = @"(?=[^A-Za-z0-9~!@#$%\^&*()])";

        /// <summary>
        /// Returned through the FullPropertyList override; it lists the three password fields.
        /// </summary>
        readonly List<IValidatableProperty> fullPropertyList;

        /// <summary>
        /// Starts as an empty User; IsValid reads its FirstName and LastName and skips either one
        /// that is null.
        /// </summary>
        public User User { get; } = new User();

        public ChangePassword()
        {
            ConfirmNewPassword = new ValidatableProperty<string>(() => IsValid(fullValidation: false), nameof(ConfirmNewPassword));
            CurrentPassword = new ValidatableProperty<string>(() => IsValid(fullValidation: false), nameof(CurrentPassword));
            NewPassword = new ValidatableProperty<string>(() => IsValid(fullValidation: false), nameof(NewPassword));
            Username = string.Empty;

            fullPropertyList = new List<IValidatableProperty>
            {
                ConfirmNewPassword,
                CurrentPassword,
                NewPassword
            };

            ConfirmNewPassword.Value = string.Empty;
            CurrentPassword.Value = string.Empty;
            NewPassword.Value = string.Empty;
        }

        public ValidatableProperty<string> ConfirmNewPassword { get; }

        public ValidatableProperty<string> CurrentPassword { get; }

        public override List<IValidatableProperty> FullPropertyList => fullPropertyList;

        public override string ModelName => nameof(ChangePassword);

        public ValidatableProperty<string> NewPassword { get; }

        public string Username { get; set; }

        /// <summary>
        /// Builds errorMessage as a base message followed by one suffix for each missing class:
        /// upper case, lower case, digit and special symbol. A password with any unacceptable
        /// character gets only that message, and no class checks run. For example, abcdefgh misses
        /// upper case, digit and symbol, so three suffixes are appended and false is returned. On
        /// success errorMessage is reset to an empty string.
        /// </summary>
        public static bool IsPasswordComplex(string password, out string errorMessage)
        {
            int numberOfComplexityViolations = 0;

            //Check for invalid characters in password
            if (Regex.IsMatch(password, UnacceptableCharactersRegex))
            {
                errorMessage = AppResources.ValidationError_InvalidPassword_UnacceptableCharacters;
                numberOfComplexityViolations++;
            }else
            {
                errorMessage = AppResources.ValidationError_InvalidPassword;

                if (!Regex.IsMatch(password, UpperCaseRegex))
                {
                    errorMessage += AppResources.ValidationError_InvalidPassword_UpperCase;
                    numberOfComplexityViolations++;
                }

                if (!Regex.IsMatch(password, LowerCaseRegex))
                {
                    errorMessage += AppResources.ValidationError_InvalidPassword_LowerCase;
                    numberOfComplexityViolations++;
                }

                if (!Regex.IsMatch(password, NumericRegex))
                {
                    errorMessage += AppResources.ValidationError_InvalidPassword_Numeric;
                    numberOfComplexityViolations++;
                }

                if (!Regex.IsMatch(password, SpecialCharactersRegex))
                {
                    errorMessage += AppResources.ValidationError_InvalidPassword_Special;
                    numberOfComplexityViolations++;
                }
            }
            if(numberOfComplexityViolations == 0)
            {
                errorMessage = string.Empty;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks each field in turn and writes its Error, setting it to null when the field
        /// passes. For the new password the first failing rule wins, in this order: required,
        /// length 8 to 25, differs from the current password, complexity, not the username, and not
        /// containing the first or last name.
        /// </summary>
        public bool IsValid(bool fullValidation = true)
        {
            //-------------------- CurrentPassword
            if (fullValidation || CurrentPassword.IsDirty)
            {
                if (string.IsNullOrWhiteSpace(CurrentPassword.Value))
                    CurrentPassword.Error = string.Format(AppResources.ValidationError_Required, AppResources.ChangePassword_Label_CurrentPassword);
                else
                    CurrentPassword.Error = null;
            }

            //-------------------- NewPassword
            if (fullValidation || NewPassword.IsDirty)
            {
                if (string.IsNullOrWhiteSpace(NewPassword.Value))
                {
                    NewPassword.Error = string.Format(AppResources.ValidationError_Required, AppResources.ChangePassword_Label_NewPassword);
                }
                else if (NewPassword.Value.Length < NewPasswordMinLength)
                {
                    NewPassword.Error = string.Format(AppResources.ValidationError_LengthTooShort, NewPasswordMinLength);
                }
                else if (NewPassword.Value.Length > NewPasswordMaxLength)
                {
                    NewPassword.Error = string.Format(AppResources.ValidationError_LengthTooLong, NewPasswordMaxLength);
                }
                else if (NewPassword.Value.Equals(CurrentPassword.Value))
                {
                    NewPassword.Error = AppResources.ValidationError_NewPassword_NotEqualTo_CurrentPassword;
                }
                else if (IsPasswordComplex(NewPassword.Value, out string errorMessage) == false)
                {
                    NewPassword.Error = errorMessage;
                }
                else if (NewPassword.Value.Equals(Username ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                {
                    NewPassword.Error = AppResources.ValidationError_InvalidPassword_Username;
                }
                else if ((User.FirstName != null && StringExtensions.Contains(NewPassword.Value, User.FirstName, StringComparison.OrdinalIgnoreCase)) ||
                         (User.LastName != null && StringExtensions.Contains(NewPassword.Value, User.LastName, StringComparison.OrdinalIgnoreCase)))
                {
                    NewPassword.Error = AppResources.ValidationError_InvalidPassword_Name;
                }
                else
                {
                    NewPassword.Error = null;
                }
            }

            //-------------------- ConfirmNewPassword
            if (fullValidation || ConfirmNewPassword.IsDirty)
            {
                if (string.IsNullOrWhiteSpace(ConfirmNewPassword.Value))
                {
                    ConfirmNewPassword.Error = string.Format(AppResources.ValidationError_Required, AppResources.ChangePassword_Label_ConfirmNewPassword);
                }
                else if (!ConfirmNewPassword.Value.Equals(NewPassword.Value))
                {
                    ConfirmNewPassword.Error = AppResources.ValidationError_NewPassword_EqualTo_ConfirmNewPassword;
                }
                else
                {
                    ConfirmNewPassword.Error = null;
                }
            }

            return !HasAnyErrors;
        }

        /// <summary>
        /// Returns an update with nothing staged unless the new password is dirty; the password is
        /// then staged under the userpassword key with backslashes and double quotes escaped.
        /// </summary>
        public UserUpdate GetUserUpdateObject()
        {
            var userUpdate = new UserUpdate();

            if (NewPassword.IsDirty)
            {
                var password = NewPassword.Value;
                // Backslashes are doubled before quotes are escaped, so the backslash added for a
                // quote stays single: a"b becomes a\"b.
                if (password.Contains("\\"))
                {
                    // For example, a\b becomes a\\b.
                    password = password.Replace("\\", "\\\\");
                }
                if (password.Contains("\""))
                {
                    password = password.Replace("\"", "\\\"");
                }
                userUpdate.StagePropertyUpdate("userpassword", password);
            }

            return userUpdate;
        }
    }
}
