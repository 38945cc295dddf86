/*
 * Holds the fields of an authorization form (insured name, SSN, relationship and language,
 * last-four and alert flags) as validatable properties and checks them with IsValid. Each property
 * gets a callback that runs IsValid(false), the partial pass that rechecks only changed fields.
 * Callers pass true for a full check. The constructor must create every property before calling
 * ResetToInitialState, which blanks the values and then accepts them.
 */
using System.Text.RegularExpressions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal class AuthForm
    {
        public AuthForm()
        {
            // Properties are created without a name. The callback captures this instance, so it
            // reads the current values of the other properties whenever it runs.
            InsuredName = new ValidatableProperty<string>(() => IsValid(false), null);
            SSN = new ValidatableProperty<string>(() => IsValid(false), null);
            RelationshipToInsured = new ValidatableProperty<string>(() => IsValid(false), null);
            IsSpanishAuthForm = new ValidatableProperty<bool>(() => IsValid(false), null);
            IsSSNLastFourOnly = new ValidatableProperty<bool>(() => IsValid(false), null);
            DisplayAdditionalAlert = new ValidatableProperty<bool>(() => IsValid(false), null);
            // Runs only after every property exists, because the reset and AcceptChanges both
            // touch five of them.
            ResetToInitialState();
        }

        public ValidatableProperty<bool> DisplayAdditionalAlert { get; }

        public ValidatableProperty<string> InsuredName { get; }

        public ValidatableProperty<bool> IsSpanishAuthForm { get; }

        public ValidatableProperty<bool> IsSSNLastFourOnly { get; }

        public ValidatableProperty<string> RelationshipToInsured { get; }

        public ValidatableProperty<string> SSN { get; }

        /// <summary>
        /// Only the three text fields count, so changing the Spanish, last-four or alert flags
        /// alone leaves this false.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return InsuredName.IsDirty || RelationshipToInsured.IsDirty || SSN.IsDirty;
            }
        }

        /// <summary>
        /// IsValid never checks RelationshipToInsured, but an Error set on it elsewhere still makes
        /// IsValid return false.
        /// </summary>
        private bool HasAnyErrors
        {
            get
            {
                return !string.IsNullOrWhiteSpace(InsuredName.Error) ||
                    !string.IsNullOrWhiteSpace(RelationshipToInsured.Error) ||
                    !string.IsNullOrWhiteSpace(SSN.Error);
            }
        }

        public void AcceptChanges()
        {
            InsuredName.AcceptChanges();
            IsSSNLastFourOnly.AcceptChanges();
            IsSpanishAuthForm.AcceptChanges();
            RelationshipToInsured.AcceptChanges();
            SSN.AcceptChanges();
        }

        public void ClearErrors()
        {
            InsuredName.Error = null;
            RelationshipToInsured.Error = null;
            SSN.Error = null;
        }

        /// <summary>
        /// Each check writes Error on its own field. The result comes from HasAnyErrors, so an
        /// error left by an earlier pass on a field skipped now still makes this return false.
        /// </summary>
        public bool IsValid(bool fullValidation = true)
        {
            if (InsuredName.IsDirty || fullValidation)
            {
                if (string.IsNullOrWhiteSpace(InsuredName.Value))
                {
                    if (IsSpanishAuthForm.Value)
                    {
                        InsuredName.Error = AppResources.AuthForm_ValidationError_InsuredName_Required_Spanish;
                    }
                    else
                    {
                        InsuredName.Error = AppResources.AuthForm_ValidationError_InsuredName_Required;
                    }
                }
                else
                {
                    InsuredName.Error = null;
                }
            }

            // SSN is also rechecked while it already has an error, so a partial pass can clear or
            // update that error even when SSN itself is not dirty.
            if (SSN.IsDirty || fullValidation || SSN.HasError)
            {
                // When SSN is blank, the Spanish message wins over the last-four one: a Spanish
                // form with last-four on gets the Spanish required text.
                if (string.IsNullOrWhiteSpace(SSN.Value))
                {
                    if (IsSpanishAuthForm.Value)
                    {
                        SSN.Error = AppResources.AuthForm_ValidationError_SSN_Required_Spanish;
                    }
                    else if (IsSSNLastFourOnly.Value)
                    {
                        SSN.Error = AppResources.AuthForm_ValidationError_SSN_Required_LastFour;
                    }
                    else
                    {
                        SSN.Error = AppResources.AuthForm_ValidationError_SSN_Required;
                    }
                }
                else if (!IsSSNLastFourOnly.Value && !Regex.IsMatch(SSN.Value, "^\\d{3}[-]\\d{2}[-]\\d{4}$"))
                {
                    // This is reached only for a full SSN, which must be three, two and four
                    // digits joined by hyphens, so 123-45-6789 passes and 123456789 fails.
                    if (IsSpanishAuthForm.Value)
                    {
                        SSN.Error = AppResources.AuthForm_ValidationError_SSN_Invalid_Spanish;
                    }
                    else
                    {
                        SSN.Error = AppResources.AuthForm_ValidationError_SSN_Invalid;
                    }
                }
                else if (IsSSNLastFourOnly.Value && !Regex.IsMatch(SSN.Value, "^[0-9]{4}$"))
                {
                    // In last-four mode exactly four digits are required, so 6789 passes and 678
                    // or 67a9 fail. This message is used whether or not the form is Spanish.
                    SSN.Error = AppResources.AuthForm_ValidationError_SSN_Invalid_LastFour;
                }
                else
                {
                    SSN.Error = null;
                }
            }

            return !HasAnyErrors;
        }

        public void ResetToInitialState()
        {
            InsuredName.ResetToOriginalValue();
            RelationshipToInsured.ResetToOriginalValue();
            IsSpanishAuthForm.ResetToOriginalValue();
            IsSSNLastFourOnly.ResetToOriginalValue();
            SSN.ResetToOriginalValue();

            // Blank values are set after the reset so the form starts empty and unflagged,
            // whatever the original values were.
            InsuredName.Value = string.Empty;
            IsSpanishAuthForm.Value = false;
            IsSSNLastFourOnly.Value = false;
            RelationshipToInsured.Value = string.Empty;
            SSN.Value = string.Empty;

            // Accepting runs last, so it is the blank values that get accepted rather than
            // whatever the reset left.
            AcceptChanges();
        }
    }
}
