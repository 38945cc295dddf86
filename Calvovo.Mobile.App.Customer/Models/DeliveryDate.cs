/*
 * Holds the delivery-date form as ten ValidatableProperty fields, each wired at construction to
 * run IsValid(false), the partial form that rechecks only properties reporting IsDirty. IsValid
 * writes an error string onto each property it checks, then gets its result from HasAnyErrors,
 * which reads the Error of all ten properties. An error set on an earlier run therefore still
 * counts until that property is rechecked or ClearErrors runs. The constructor ends with
 * ResetToInitialState, which puts every property back to blank text or false and then calls
 * AcceptChanges. DeliveryMethod holds a flag that DeliveryMethodCode turns into a two-letter code.
 */
using System;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    /// <summary>
    /// Derives from no base model, so dirty tracking, error aggregation and change acceptance are
    /// written out per property. A new property has to be added to IsDirty, HasAnyErrors,
    /// AcceptChanges, ClearErrors and ResetToInitialState.
    /// </summary>
    internal class DeliveryDate
    {
        #region Constants

        /// <summary>
        /// Upper bound on DeliveryDetails length in characters: 1200 passes and 1201 fails.
        /// </summary>
        public const int DeliveryDetailsMaxLength = 1200;
        /// <summary>
        /// HoursLWD excludes the minimum and includes the maximum, so it accepts 1 to 24.
        /// HoursScheduledLWD excludes both ends, so it accepts 1 to 23.
        /// </summary>
        public const int HoursMin = 0;
        public const int HoursMax = 24;
        /// <summary>
        /// Returned by DeliveryMethodCode: the first for a true flag, the second for false.
        /// </summary>
        private static readonly string DeliveryMethodCS = "CS";
        private static readonly string DeliveryMethodVG = "VG";

        #endregion Constants

        #region Constructors

        public DeliveryDate()
        {
            // The name argument is null for every property here. Each callback runs the dirty-only
            // form of IsValid, which sets Error on the properties it checks and returns the
            // overall result.
            ActualDeliveryDate = new ValidatableProperty<string>(() => IsValid(false), null);
            DeliveryDetails = new ValidatableProperty<string>(() => IsValid(false), null);
            DeliveryMethod = new ValidatableProperty<bool>(() => IsValid(false), null);
            DrAdvisedLWD = new ValidatableProperty<string>(() => IsValid(false), null);
            FirstScheduledMissedDate = new ValidatableProperty<string>(() => IsValid(false), null);
            HospEnterDate = new ValidatableProperty<string>(() => IsValid(false), null);
            HospExitDate = new ValidatableProperty<string>(() => IsValid(false), null);
            HoursLWD = new ValidatableProperty<string>(() => IsValid(false), null);
            HoursScheduledLWD = new ValidatableProperty<string>(() => IsValid(false), null);
            LWDDate = new ValidatableProperty<string>(() => IsValid(false), null);
            // Runs only after all ten properties exist, because it dereferences every one of them.
            ResetToInitialState();
        }

        #endregion Constructors

        #region Properties

        public ValidatableProperty<string> ActualDeliveryDate { get; }
        public ValidatableProperty<string> DeliveryDetails { get; }
        public ValidatableProperty<bool> DeliveryMethod { get; }

        /// <summary>
        /// True gives the first code and false gives the second. A null DeliveryMethod also gives
        /// the second, through the ?? false.
        /// </summary>
        public string DeliveryMethodCode => (DeliveryMethod?.Value ?? false) ? DeliveryMethodCS : DeliveryMethodVG;
        public ValidatableProperty<string> DrAdvisedLWD { get; }
        public ValidatableProperty<string> FirstScheduledMissedDate { get; }
        public ValidatableProperty<string> HospEnterDate { get; }
        public ValidatableProperty<string> HospExitDate { get; }
        public ValidatableProperty<string> HoursLWD { get; }
        public ValidatableProperty<string> HoursScheduledLWD { get; }
        /// <summary>
        /// True when any of the ten properties reports a change. Each property is read directly, so
        /// none may be null.
        /// </summary>
        public bool IsDirty => ActualDeliveryDate.IsDirty || DeliveryDetails.IsDirty || DeliveryMethod.IsDirty ||
            DrAdvisedLWD.IsDirty || FirstScheduledMissedDate.IsDirty || HospEnterDate.IsDirty || HospExitDate.IsDirty || 
            HoursLWD.IsDirty || HoursScheduledLWD.IsDirty || LWDDate.IsDirty;

        /// <summary>
        /// Includes DeliveryMethod even though IsValid never sets its Error, so an Error assigned
        /// to it elsewhere still makes IsValid return false.
        /// </summary>
        private bool HasAnyErrors => !string.IsNullOrWhiteSpace(ActualDeliveryDate.Error) ||
            !string.IsNullOrWhiteSpace(DeliveryDetails.Error) ||
            !string.IsNullOrWhiteSpace(DeliveryMethod.Error) ||
            !string.IsNullOrWhiteSpace(DrAdvisedLWD.Error) ||
            !string.IsNullOrWhiteSpace(FirstScheduledMissedDate.Error) ||
            !string.IsNullOrWhiteSpace(HospEnterDate.Error) ||
            !string.IsNullOrWhiteSpace(HospExitDate.Error) ||
            !string.IsNullOrWhiteSpace(HoursLWD.Error) ||
            !string.IsNullOrWhiteSpace(HoursScheduledLWD.Error)||
            !string.IsNullOrWhiteSpace(LWDDate.Error);
        public ValidatableProperty<string> LWDDate { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Forwards AcceptChanges to every property, in the same order that ClearErrors and
        /// ResetToInitialState use.
        /// </summary>
        public void AcceptChanges()
        {
            ActualDeliveryDate.AcceptChanges();
            DeliveryDetails.AcceptChanges();
            DeliveryMethod.AcceptChanges();
            DrAdvisedLWD.AcceptChanges();
            FirstScheduledMissedDate.AcceptChanges();
            HospEnterDate.AcceptChanges();
            HospExitDate.AcceptChanges();
            HoursLWD.AcceptChanges();
            HoursScheduledLWD.AcceptChanges();
            LWDDate.AcceptChanges();
        }

        /// <summary>
        /// Nulls each Error without touching values or dirty state, so HasAnyErrors is false until
        /// IsValid runs again.
        /// </summary>
        public void ClearErrors()
        {
            ActualDeliveryDate.Error = null;
            DeliveryDetails.Error = null;
            DeliveryMethod.Error = null;
            DrAdvisedLWD.Error = null;
            FirstScheduledMissedDate.Error = null;
            HospEnterDate.Error = null;
            HospExitDate.Error = null;
            HoursLWD.Error = null;
            HoursScheduledLWD.Error = null;
            LWDDate.Error = null;
        }

        /// <summary>
        /// With fullValidation true every rule runs. With false, only properties whose IsDirty is
        /// true are rechecked, and the rest keep their previous Error. Date rules compare against
        /// DateTime.Now.Date, so a date equal to today passes and tomorrow fails. Cross-field rules
        /// read the other field's raw text, not its Error, so they apply even when that field is
        /// itself invalid.
        /// </summary>
        public bool IsValid(bool fullValidation = true)
        {
            // Actual Delivery Date validation
            if (ActualDeliveryDate.IsDirty || fullValidation)
            {
                // Blank text gets the required error. A parsed date after today gets the
                // future-date error. Anything else clears the error, including text that TryParse
                // rejects.
                if (string.IsNullOrWhiteSpace(ActualDeliveryDate.Value))
                    ActualDeliveryDate.Error = AppResources.DeliveryDate_ValidationError_ActualDeliveryDate_Required;
                else if (DateTime.TryParse(ActualDeliveryDate.Value, out DateTime actualDeliveryDate) && actualDeliveryDate > DateTime.Now.Date)
                    ActualDeliveryDate.Error = AppResources.DeliveryDate_ValidationError_ActualDeliveryDate_GreaterThan_CurrentDate;
                else
                    ActualDeliveryDate.Error = null;
            }

            // Delivery Details validation
            if (DeliveryDetails.IsDirty || fullValidation)
            {
                // Length is read without a null check, so DeliveryDetails.Value must not be null;
                // ResetToInitialState sets it to an empty string.
                if (DeliveryDetails.Value.Length > DeliveryDetailsMaxLength)
                    DeliveryDetails.Error = AppResources.DeliveryDate_ValidationError_DeliveryDetails_ExceedsMaxLength;
                else
                    DeliveryDetails.Error = null;
            }

            // LWD Date validation
            if (LWDDate.IsDirty || fullValidation)
            {
                if (string.IsNullOrWhiteSpace(LWDDate.Value))
                    LWDDate.Error = AppResources.DeliveryDate_ValidationError_LWDDate_Required;
                else if (DateTime.TryParse(LWDDate.Value, out DateTime lwdDate) && lwdDate > DateTime.Now.Date)
                    LWDDate.Error = AppResources.DeliveryDate_ValidationError_LWDDate_GreaterThan_CurrentDate;
                else
                    LWDDate.Error = null;
            }

            // Hours LWD validation
            if (HoursLWD.IsDirty || fullValidation)
            {
                // Blank text is required. A parsed integer must be above 0 and at most 24, so 0
                // and 25 fail and 24 passes. Text that is not an integer skips the range check and
                // clears the error.
                if (string.IsNullOrWhiteSpace(HoursLWD.Value))
                    HoursLWD.Error = AppResources.DeliveryDate_ValidationError_HoursLWD_Required;
                else if (int.TryParse(HoursLWD.Value, out int value) && (value <= HoursMin || value > HoursMax))
                    HoursLWD.Error = AppResources.DeliveryDate_ValidationError_HoursLWD_OutsideValidHours;
                else
                    HoursLWD.Error = null;
            }

            // Hours Scheduled LWD validation
            if (HoursScheduledLWD.IsDirty || fullValidation)
            {
                // Unlike HoursLWD, the upper end is exclusive here: 23 passes and 24 fails.
                if (string.IsNullOrWhiteSpace(HoursScheduledLWD.Value))
                    HoursScheduledLWD.Error = AppResources.DeliveryDate_ValidationError_HoursScheduledLWD_Required;
                else if (int.TryParse(HoursScheduledLWD.Value, out int hoursScheduleLWDValue) && (hoursScheduleLWDValue <= HoursMin || hoursScheduleLWDValue >= HoursMax))
                    HoursScheduledLWD.Error = AppResources.DeliveryDate_ValidationError_HoursScheduledLWD_OutsideValidHours;
                else
                    HoursScheduledLWD.Error = null;
            }

            // First Scheduled Missed Date validation
            if (FirstScheduledMissedDate.IsDirty || fullValidation)
            {
                if (string.IsNullOrWhiteSpace(FirstScheduledMissedDate.Value))
                    FirstScheduledMissedDate.Error = AppResources.DeliveryDate_ValidationError_FirstScheduledMissedDate_Required;
                else if (DateTime.TryParse(FirstScheduledMissedDate.Value, out DateTime firstScheduledMissedDateValue) && firstScheduledMissedDateValue > DateTime.Now.Date)
                    FirstScheduledMissedDate.Error = AppResources.DeliveryDate_ValidationError_FirstScheduledMissedDate_GreaterThan_CurrentDate;
                else
                    FirstScheduledMissedDate.Error = null;
            }

            // Hosp Enter Date validation
            if (HospEnterDate.IsDirty || fullValidation)
            {
                // The third branch reuses hospEnterDateValue from the second. If HospEnterDate did
                // not parse, that value is DateTime.MinValue, so any parsable LWDDate sets the
                // less-than-LWDDate error. An entry date equal to LWDDate passes because the
                // comparison is strict.
                if (string.IsNullOrWhiteSpace(HospEnterDate.Value))
                    HospEnterDate.Error = AppResources.DeliveryDate_ValidationError_HospEnterDate_Required;
                else if (DateTime.TryParse(HospEnterDate.Value, out DateTime hospEnterDateValue) && hospEnterDateValue > DateTime.Now.Date)
                    HospEnterDate.Error = AppResources.DeliveryDate_ValidationError_HospEnterDate_GreaterThan_CurrentDate;
                else if (DateTime.TryParse(LWDDate.Value, out DateTime hospLWDDateValue) && hospEnterDateValue < hospLWDDateValue)
                    HospEnterDate.Error = AppResources.DeliveryDate_ValidationError_HospEnterDate_LessThan_LWDDate;
                else
                    HospEnterDate.Error = null;
            }

            // Hosp Exit Date validation
            if (HospExitDate.IsDirty || fullValidation)
            {
                // The exit date must be strictly after both HospEnterDate and ActualDeliveryDate,
                // checked only when both parse: with entry and delivery on day D, an exit on D
                // fails and D+1 passes. If the exit text itself fails to parse, hospExitDateValue
                // is DateTime.MinValue, so this branch errors whenever the other two parse. In
                // partial mode, changing only HospEnterDate or ActualDeliveryDate does not refresh
                // this error.
                if (string.IsNullOrWhiteSpace(HospExitDate.Value))
                    HospExitDate.Error = AppResources.DeliveryDate_ValidationError_HospExitDate_Required;
                else if (DateTime.TryParse(HospExitDate.Value, out DateTime hospExitDateValue) && hospExitDateValue > DateTime.Now.Date)
                    HospExitDate.Error = AppResources.DeliveryDate_ValidationError_HospExitDate_GreaterThan_CurrentDate;
                else if (DateTime.TryParse(HospEnterDate.Value, out DateTime hospEnterDate) && DateTime.TryParse(ActualDeliveryDate.Value, out DateTime actualDeliveryDate) && (hospExitDateValue <= hospEnterDate || hospExitDateValue <= actualDeliveryDate))
                    HospExitDate.Error = AppResources.DeliveryDate_ValidationError_HospExitDate_LessThanOrEqualTo_HospEnterDate_Or_ActualDeliveryDate;
                else
                    HospExitDate.Error = null;
            }

            // Dr Advised LWD validation
            if (DrAdvisedLWD.IsDirty || fullValidation)
            {
                if (string.IsNullOrWhiteSpace(DrAdvisedLWD.Value))
                    DrAdvisedLWD.Error = AppResources.DeliveryDate_ValidationError_DrAdvisedLWD_Required;
                else if (DateTime.TryParse(DrAdvisedLWD.Value, out DateTime drAdvisedLWD) && drAdvisedLWD > DateTime.Now.Date)
                    DrAdvisedLWD.Error = AppResources.DeliveryDate_ValidationError_DrAdvisedLWD_GreaterThan_CurrentDate;
                else
                    DrAdvisedLWD.Error = null;
            }

            // Counts every property's Error, not only the ones rechecked above.
            return !HasAnyErrors;
        }

        /// <summary>
        /// Restores the original values first, then assigns the blanks and accepts them, so the
        /// blanks are what remains after the call.
        /// </summary>
        public void ResetToInitialState()
        {
            // Reset all original values
            ActualDeliveryDate.ResetToOriginalValue();
            DeliveryDetails.ResetToOriginalValue();
            DeliveryMethod.ResetToOriginalValue();
            DrAdvisedLWD.ResetToOriginalValue();
            FirstScheduledMissedDate.ResetToOriginalValue();
            HospEnterDate.ResetToOriginalValue();
            HospExitDate.ResetToOriginalValue();
            HoursLWD.ResetToOriginalValue();
            HoursScheduledLWD.ResetToOriginalValue();
            LWDDate.ResetToOriginalValue();

            // Any other new initial values
            ActualDeliveryDate.Value = string.Empty;
            DeliveryDetails.Value = string.Empty;
            // With the flag false, DeliveryMethodCode returns the second code until the flag is
            // set.
            DeliveryMethod.Value = false;
            DrAdvisedLWD.Value = string.Empty;
            FirstScheduledMissedDate.Value = string.Empty;
            HospEnterDate.Value = string.Empty;
            HospExitDate.Value = string.Empty;
            HoursLWD.Value = string.Empty;
            HoursScheduledLWD.Value = string.Empty;
            LWDDate.Value = string.Empty;

            // Runs after all ten blanks are assigned, so AcceptChanges records the blank value for
            // each property.
            AcceptChanges();
        }

        #endregion Methods
    }
}
