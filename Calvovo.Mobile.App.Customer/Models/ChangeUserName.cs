/*
 * Validates a user name change. The new name must be present, differ from the current UserName and
 * match an email pattern; the confirmation must repeat it exactly; and the current password must
 * be given. All four properties sit in a stored list, so BaseValidatableModel handles dirty,
 * error, accept and reset work. Each property's callback runs IsValid(false) to recheck only
 * changed fields. UserName only supplies the current name for comparison and is never given an
 * error here.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class ChangeUserName : BaseValidatableModel
    {
        /// <summary>
        /// Matched with IgnoreCase, so upper-case letters pass the lower-case classes in the
        /// pattern.
        /// </summary>
        const string EmailRegexPattern = "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$";

        readonly List<Abstractions.IValidatableProperty> fullPropertyList;

        public ChangeUserName()
        {
            ConfirmNewUserName = new ValidatableProperty<string>(() => IsValid(false), "ConfirmNewUserName");
            NewUserName = new ValidatableProperty<string>(() => IsValid(false), "NewUserName");
            Password = new ValidatableProperty<string>(() => IsValid(false), "Password");
            UserName = new ValidatableProperty<string>(() => IsValid(false), "UserName");

            // FullPropertyList returns this same list instance every time.
            fullPropertyList = new List<Abstractions.IValidatableProperty>
            {
                ConfirmNewUserName,
                NewUserName,
                Password,
                UserName
            };

            // Every field starts as an empty string rather than null.
            ConfirmNewUserName.Value = string.Empty;
            NewUserName.Value = string.Empty;
            Password.Value = string.Empty;
            UserName.Value = string.Empty;
        }

        public ValidatableProperty<string> ConfirmNewUserName { get; }
        public override List<Abstractions.IValidatableProperty> FullPropertyList
        {
            get
            {
                return fullPropertyList;
            }
        }

        public override string ModelName
        {
            get
            {
                return nameof(ChangeUserName);
            }
        }

        public ValidatableProperty<string> NewUserName { get; }
        public ValidatableProperty<string> Password { get; }
        public ValidatableProperty<string> UserName { get; }

        public bool IsValid(bool fullValidation = true)
        {
            if (fullValidation || NewUserName.IsDirty)
            {
                if (string.IsNullOrWhiteSpace(NewUserName.Value))
                {
                    NewUserName.Error = string.Format(AppResources.ValidationError_Required, AppResources.ChangeUserName_Label_NewUserName);
                }
                else if (NewUserName.Value.Equals(UserName.Value))
                {
                    // Equals is ordinal and case-sensitive, so a new name that differs from the
                    // current one only in letter case passes this step and goes on to the pattern
                    // check.
                    NewUserName.Error = AppResources.ChangeUserName_ValidationError_UserName_NotEqualTo_NewUserName;
                }
                else if (!Regex.IsMatch(NewUserName.Value, EmailRegexPattern, RegexOptions.IgnoreCase))
                {
                    NewUserName.Error = AppResources.ValidationError_InvalidUserName;
                }
                else
                {
                    NewUserName.Error = null;
                }
            }

            // Checked after NewUserName so it compares against the value just validated. A partial
            // pass reruns this only when the confirmation itself is dirty, so editing NewUserName
            // alone leaves the earlier result in place.
            if (fullValidation || ConfirmNewUserName.IsDirty)
            {
                if (string.IsNullOrWhiteSpace(ConfirmNewUserName.Value))
                {
                    ConfirmNewUserName.Error = string.Format(AppResources.ValidationError_Required, AppResources.ChangeUserName_Label_ConfirmNewUserName);
                }
                else if (!NewUserName.Value.Equals(ConfirmNewUserName.Value))
                {
                    // Requires an exact, case-sensitive match with NewUserName.
                    ConfirmNewUserName.Error = AppResources.ChangeUserName_ValidationError_NewUserName_EqualTo_ConfirmNewUserName;
                }
                else
                {
                    ConfirmNewUserName.Error = null;
                }
            }

            if (fullValidation || Password.IsDirty)
            {
                // The password is only required here; its content is not checked.
                if (string.IsNullOrWhiteSpace(Password.Value))
                {
                    Password.Error = AppResources.ValidationError_CurrentPassword_Required_ForUserNameChange;
                }
                else
                {
                    Password.Error = null;
                }
            }

            // Counts errors on all four listed properties, UserName included.
            return !HasAnyErrors;
        }
    }
}
