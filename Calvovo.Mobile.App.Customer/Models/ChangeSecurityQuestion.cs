/*
 * Validates a new security question and answer on top of BaseValidatableModel; each is required
 * and capped at 256 characters. Both properties go into a stored list, so the base class's dirty,
 * error, accept and reset logic covers them. Their callbacks run IsValid(false), which rechecks
 * only changed fields. IsValid writes messages into each property's Error and reads the result
 * back through the base HasAnyErrors.
 */
using System.Collections.Generic;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class ChangeSecurityQuestion : BaseValidatableModel
    {
        public const int SecurityAnswerMaxLength = 256;
        public const int SecurityQuestionMaxLength = 256;

        readonly List<Abstractions.IValidatableProperty> fullPropertyList;

        public ChangeSecurityQuestion()
        {
            SecurityAnswer = new ValidatableProperty<string>(() => IsValid(false), "SecurityAnswer");
            SecurityQuestion = new ValidatableProperty<string>(() => IsValid(false), "SecurityQuestion");

            // The list is built once, after both properties exist, and FullPropertyList returns
            // this same instance on every call.
            fullPropertyList = new List<Abstractions.IValidatableProperty>
            {
                SecurityAnswer,
                SecurityQuestion
            };

            // Both fields start as empty strings rather than null.
            SecurityAnswer.Value = string.Empty;
            SecurityQuestion.Value = string.Empty;
        }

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
                // Returns a fixed class name, so a subclass instance would still report this name,
                // unlike the base GetType().Name.
                return nameof(ChangeSecurityQuestion);
            }
        }

        public ValidatableProperty<string> SecurityAnswer { get; }
        public ValidatableProperty<string> SecurityQuestion { get; }

        public bool IsValid(bool fullValidation = true)
        {
            // The question is checked before the answer. In a partial pass, a field that is not
            // dirty keeps whatever Error it had.
            if (fullValidation || SecurityQuestion.IsDirty)
            {
                if (string.IsNullOrWhiteSpace(SecurityQuestion.Value))
                {
                    SecurityQuestion.Error = string.Format(AppResources.ValidationError_Required, AppResources.ChangeSecurityQuestion_Label_SecurityQuestion);
                }
                else if (SecurityQuestion.Value.Length > SecurityQuestionMaxLength)
                {
                    // Length counts UTF-16 chars: 256 passes, while 257 sets an error that names
                    // the 256 limit.
                    SecurityQuestion.Error = string.Format(AppResources.ValidationError_LengthTooLong, SecurityQuestionMaxLength);
                }
                else
                {
                    SecurityQuestion.Error = null;
                }
            }

            if (fullValidation || SecurityAnswer.IsDirty)
            {
                if (string.IsNullOrWhiteSpace(SecurityAnswer.Value))
                {
                    SecurityAnswer.Error = string.Format(AppResources.ValidationError_Required, AppResources.ChangeSecurityQuestion_Label_SecurityAnswer);
                }
                else if (SecurityAnswer.Value.Length > SecurityAnswerMaxLength)
                {
                    SecurityAnswer.Error = string.Format(AppResources.ValidationError_LengthTooLong, SecurityAnswerMaxLength);
                }
                else
                {
                    SecurityAnswer.Error = null;
                }
            }

            // The result covers every listed property's Error, including errors set by an earlier
            // pass.
            return !HasAnyErrors;
        }
    }
}
