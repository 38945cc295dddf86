/*
 * Two form models validate user input field by field through ValidatableProperty wrappers:
 * UploadFile covers a document upload's category, file bytes, file name and notes, and
 * DirectDeposit covers bank account details. A wrapper can call back into its owner's IsValid when
 * its value changes, so errors update as the user edits, but partial checks only cover fields that
 * differ from their recorded original. A pass with fullValidation true checks every field
 * regardless. Error text comes from AppResources, and each IsValid returns true only when no field
 * holds an error. DirectDeposit also tracks its own dirty state and can be reset to empty,
 * unchanged fields.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    /// <summary>
    /// Validation on change is wired only to DocumentCategory and Notes. File and Filename are
    /// checked solely when IsValid runs with fullValidation true.
    /// </summary>
    class UploadFile : BaseValidatableModel
    {
        /// <summary>
        /// Notes longer than this many characters fail. Exactly 1200 passes because the check is
        /// strictly greater than.
        /// </summary>
        const int NotesMaxCharacters = 1200;

        public UploadFile()
        {
            DocumentCategory = new ValidatableProperty<string>(() => { IsValid(); }, nameof(DocumentCategory));

            File = new ValidatableProperty<byte[]>(propertyName: nameof(File));

            Filename = new ValidatableProperty<string>(propertyName: nameof(Filename));

            Notes = new ValidatableProperty<string>(() => { IsValid(); }, nameof(Notes));

            // Default set must be after event binding.
            DocumentCategory.Value = string.Empty;
            // These first assignments record string.Empty as each field's original value and
            // trigger IsValid. That call sets no error because the fields are not yet dirty.
            Notes.Value = string.Empty;
        }

        public ValidatableProperty<string> DocumentCategory { get; }

        public ValidatableProperty<byte[]> File { get; set; }

        public ValidatableProperty<string> Filename { get; set; }

        /// <summary>
        /// A new list is built on every read, always holding the four wrapped fields in this order.
        /// </summary>
        public override List<IValidatableProperty> FullPropertyList => new List<IValidatableProperty>
        {
            DocumentCategory,
            File,
            Filename,
            Notes
        };

        public override string ModelName => nameof(UploadFile);

        public ValidatableProperty<string> Notes { get; }

        /// <summary>
        /// Partial validation, the default, rechecks only fields whose value differs from their
        /// original. Full validation checks all four fields and is the only path that checks
        /// Filename and File.
        /// </summary>
        public bool IsValid(bool fullValidation = false)
        {
            if (DocumentCategory.IsDirty || fullValidation)
            {
                // A whitespace-only category such as "   " counts as missing.
                if (string.IsNullOrWhiteSpace(DocumentCategory.Value))
                {
                    DocumentCategory.Error = AppResources.UploadFile_Label_ErrorCategory;
                }
                else
                {
                    DocumentCategory.Error = null;
                }
            }

            if (Notes.IsDirty || fullValidation)
            {
                // A null note is allowed and only length is limited. For example, 1201 characters
                // sets the formatted error with 1200 inserted.
                if (Notes.Value != null && Notes.Value.Length > NotesMaxCharacters)
                {
                    Notes.Error = string.Format(AppResources.UploadFile_Label_ErrorNotes
                        , NotesMaxCharacters);
                }
                else
                {
                    Notes.Error = null;
                }
            }

            if (fullValidation)
            {
                if (string.IsNullOrWhiteSpace(Filename.Value))
                {
                    Filename.Error = "null or whitespace";
                }
                else
                {
                    Filename.Error = null;
                }

                // An empty array fails as well as a missing one, so a zero-byte file cannot pass
                // full validation.
                if (File.Value == null)
                {
                    File.Error = "null";
                }
                else if (File.Value.GetLength(0) == 0)
                {
                    File.Error = "getlength is 0";
                }
                else
                {
                    File.Error = null;
                }
            }

            return !HasAnyErrors;
        }
    }

    /// <summary>
    /// Unlike UploadFile, this class keeps its own HasAnyErrors, IsDirty and AcceptChanges over its
    /// four fields rather than deriving from BaseValidatableModel.
    /// </summary>
    class DirectDeposit
    {
        public DirectDeposit()
        {
            // Every field change runs partial validation, so editing one field also re-checks any
            // other field that is already dirty.
            AccountNumber = new ValidatableProperty<string>(() => { IsValid(false); }, null);
            AccountType = new ValidatableProperty<string>(() => { IsValid(false); }, null);
            BankName = new ValidatableProperty<string>(() => { IsValid(false); }, null);
            RoutingNumber = new ValidatableProperty<string>(() => { IsValid(false); }, null);

            // Sets each field to an empty string and accepts it as the original, leaving the form
            // clean with no errors.
            ResetToInitialState();
        }

        public ValidatableProperty<string> AccountNumber { get; }
        public ValidatableProperty<string> AccountType { get; }

        /// <summary>
        /// Maps the localized account type label to a one-letter code: the checking label gives "C"
        /// and the savings label gives "S". Anything else, including empty text, gives an empty
        /// string, which IsValid treats as a missing account type.
        /// </summary>
        public string AccountTypeCode
        {
            get
            {
                if (AccountType?.Value == AccountTypeChecking)
                {
                    return AccountTypeCodeChecking;
                }
                else if (AccountType?.Value == AccountTypeSavings)
                {
                    return AccountTypeCodeSavings;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public ValidatableProperty<string> BankName { get; }

        /// <summary>
        /// True when any of the four fields differs from its recorded original value.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return AccountNumber.IsDirty
                    || AccountType.IsDirty
                    || BankName.IsDirty
                    || RoutingNumber.IsDirty;
            }
        }

        public ValidatableProperty<string> RoutingNumber { get; }

        /// <summary>
        /// A whitespace-only error message counts as no error here.
        /// </summary>
        bool HasAnyErrors
        {
            get
            {
                return !string.IsNullOrWhiteSpace(AccountNumber.Error)
                    || !string.IsNullOrWhiteSpace(AccountType.Error)
                    || !string.IsNullOrWhiteSpace(BankName.Error)
                    || !string.IsNullOrWhiteSpace(RoutingNumber.Error);
            }
        }

        /// <summary>
        /// Makes the current values the new originals and clears every field's error.
        /// </summary>
        public void AcceptChanges()
        {
            AccountNumber.AcceptChanges();
            AccountType.AcceptChanges();
            BankName.AcceptChanges();
            RoutingNumber.AcceptChanges();
        }

        /// <summary>
        /// Clears messages only; values and dirty state stay as they are.
        /// </summary>
        public void ClearErrors()
        {
            AccountNumber.Error = null;
            AccountType.Error = null;
            BankName.Error = null;
            RoutingNumber.Error = null;
        }

        /// <summary>
        /// Defaults to full validation, unlike UploadFile, so the change callbacks pass false
        /// explicitly. Within each field the rules run in order and the first failing rule sets its
        /// message.
        /// </summary>
        public bool IsValid(bool fullValidation = true)
        {
            if (AccountNumber.IsDirty || fullValidation)
            {
                if (string.IsNullOrWhiteSpace(AccountNumber.Value))
                {
                    AccountNumber.Error = AppResources.DirectDeposit_ValidationError_AccountNumber_Required;
                }
                else if (AccountNumber.Value.Length > AccountNumberMaxLength)
                {
                    AccountNumber.Error = string.Format(AppResources.DirectDeposit_ValidationError_AccountNumber_MaxLength
                        , AccountNumberMaxLength);
                }
                else if (Regex.IsMatch(AccountNumber.Value, "[~`\\$\\(\\)_\\+=\\!@#%\\^\\[\\]\\{\\}\\|<>\\?]"))
                {
                    AccountNumber.Error = AppResources.DirectDeposit_ValidationError_AccountNumber_InvalidCharacters;
                }
                else if (Regex.IsMatch(AccountNumber.Value, "[-]"))
                {
                    AccountNumber.Error = AppResources.DirectDeposit_ValidationError_AccountNumber_ContainsHyphens;
                }
                else
                {
                    AccountNumber.Error = null;
                }
            }

            if (AccountType.IsDirty || fullValidation)
            {
                if (string.IsNullOrWhiteSpace(AccountType.Value)
                    || string.IsNullOrWhiteSpace(AccountTypeCode))
                {
                    AccountType.Error = AppResources.DirectDeposit_ValidationError_AccountType_Required;
                }
                else
                {
                    AccountType.Error = null;
                }
            }

            if (BankName.IsDirty || fullValidation)
            {
                if (string.IsNullOrWhiteSpace(BankName.Value))
                {
                    BankName.Error = AppResources.DirectDeposit_ValidationError_BankName_Required;
                }
                else if (BankName.Value.Length > BankNameMaxLength)
                {
                    BankName.Error = string.Format(AppResources.DirectDeposit_ValidationError_BankName_MaxLength
                        , BankNameMaxLength);
                }
                else if (Regex.IsMatch(BankName.Value, "[~`\\$\\(\\)_\\+=\\!@#%\\^\\[\\]\\{\\}\\|<>\\?]"))
                {
                    BankName.Error = AppResources.DirectDeposit_ValidationError_BankName_InvalidCharacters;
                }
                else
                {
                    BankName.Error = null;
                }
            }

            if (RoutingNumber.IsDirty || fullValidation)
            {
                if (string.IsNullOrWhiteSpace(RoutingNumber.Value))
                {
                    RoutingNumber.Error = AppResources.DirectDeposit_ValidationError_RoutingNumber_Required;
                }
                else if (RoutingNumber.Value.Length != RoutingNumberLength
                    || !Regex.IsMatch(RoutingNumber.Value, "^[0-9]{9}$"))
                {
                    RoutingNumber.Error = string.Format(AppResources.DirectDeposit_ValidationError_RoutingNumber_InvalidFormat
                        , RoutingNumberLength);
                }
                else if (Regex.IsMatch(RoutingNumber.Value, "^[0-9]{9}$"))
                {
                    // Digits are parsed one at a time, and the pattern check just above guarantees
                    // each parse succeeds.
                    var routingNumberDigits = new int[9];

                    for (int i = 0; i <= 8; i++)
                    {
                        _ = int.TryParse(RoutingNumber.Value.Substring(i, 1), out routingNumberDigits[i]);
                    }

                    // The ninth digit must equal the weighted sum of the first eight modulo 10,
                    // with weights 7, 3, 9 repeating. For "123456780": 7×(1+4+7)=84, 3×(2+5+8)=45,
                    // 9×(3+6)=81, giving a total of 210. Since 210 % 10 = 0 matches the last digit
                    // 0, it passes.
                    var isValidRoutingNumber = (routingNumberDigits[8]
                        == ((
                                7 * (
                                    routingNumberDigits[0]
                                   + routingNumberDigits[3]
                                   + routingNumberDigits[6]
                                   )
                             +
                                 3 * (
                                    routingNumberDigits[1]
                                   + routingNumberDigits[4]
                                   + routingNumberDigits[7]
                                   )
                             +
                                 9 * (
                                    routingNumberDigits[2]
                                   + routingNumberDigits[5]
                                   )
                            ) % 10));
                    RoutingNumber.Error = isValidRoutingNumber ? null : AppResources.DirectDeposit_ValidationError_RoutingNumber_InvalidNumber;
                }
                else
                {
                    RoutingNumber.Error = null;
                }
            }

            return !HasAnyErrors;
        }

        /// <summary>
        /// Order matters. Restoring the originals first undoes edits, then assigning empty strings
        /// may briefly raise Required errors through the change callback, and AcceptChanges records
        /// empty as original and clears those errors. On the first call from the constructor the
        /// originals are null, so only the empty assignments fire the callbacks.
        /// </summary>
        public void ResetToInitialState()
        {
            AccountNumber.ResetToOriginalValue();
            AccountType.ResetToOriginalValue();
            BankName.ResetToOriginalValue();
            RoutingNumber.ResetToOriginalValue();

            AccountNumber.Value = string.Empty;
            AccountType.Value = string.Empty;
            BankName.Value = string.Empty;
            RoutingNumber.Value = string.Empty;

            AcceptChanges();
        }

        /// <summary>
        /// These lengths serve both as limits and as the values inserted into the localized
        /// messages.
        /// </summary>
        public const int AccountNumberMaxLength = 20;
        public const int BankNameMaxLength = 60;
        public const int RoutingNumberLength = 9;

        /// <summary>
        /// These are the codes returned by AccountTypeCode.
        /// </summary>
        public const string AccountTypeCodeChecking = "C";
        public const string AccountTypeCodeSavings = "S";

        /// <summary>
        /// Read once when the type is initialized and not re-read afterwards.
        /// </summary>
        static readonly string AccountTypeChecking = AppResources.DirectDeposit_AccountType_Checking;
        static readonly string AccountTypeSavings = AppResources.DirectDeposit_AccountType_Savings;
    }
}
