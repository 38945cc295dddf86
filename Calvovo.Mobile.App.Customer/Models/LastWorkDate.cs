/*
 * Models the last-work-date form as nine ValidatableProperty fields on BaseValidatableModel,
 * exposed through FullPropertyList, with HasAnyErrors and AcceptChanges inherited. The constructor
 * gives each property its own name and a callback into IsValid(false). It then assigns blank text,
 * sets NormalScheduleIndicator to true and calls AcceptChanges. IsValid sets each property's
 * Error, routing date checks through GetErrorForDate, which parses with GetDate and tests an
 * inclusive range. The hospital-entry and first-missed dates take their lower bound from LWDDate's
 * current text, and the hospital-exit date takes its bound from HospEnterDate's.
 */
using System;
using System.Collections.Generic;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Views;

namespace Calvovo.Mobile.App.Customer.Models
{
    internal sealed class LastWorkDate : BaseValidatableModel
    {
        #region Constants

        /// <summary>
        /// Inclusive hour bounds for both hour fields, also written into the error messages. A
        /// value of 0 never reaches the range check because it is treated as missing.
        /// </summary>
        public const int HoursLWDMinLength = 1;
        public const int HoursLWDMaxLength = 24;
        public const int HoursScheduledLWDMinLength = 1;
        public const int HoursScheduledLWDMaxLength = 24;
        /// <summary>
        /// Character limits: SurgeryType is always checked, ScheduleDiffDesc only when
        /// NormalScheduleIndicator is false.
        /// </summary>
        public const int SurgeryTypeMaxLength = 1200;
        public const int ScheduleDiffDescMaxLength = 1200;

        #endregion Constants

        #region Constructors

        public LastWorkDate()
        {
            // Each property gets its own name through nameof and a callback that runs the
            // dirty-only form of IsValid.
            LWDDate = new ValidatableProperty<string>(() => IsValid(false), nameof(LastWorkDate.LWDDate));
            HoursLWD = new ValidatableProperty<string>(() => IsValid(false), nameof(LastWorkDate.HoursLWD));
            HoursScheduledLWD = new ValidatableProperty<string>(() => IsValid(false), nameof(LastWorkDate.HoursScheduledLWD));
            ScheduleDiffDesc = new ValidatableProperty<string>(() => IsValid(false), nameof(LastWorkDate.ScheduleDiffDesc));
            NormalScheduleIndicator = new ValidatableProperty<bool>(() => IsValid(false), nameof(LastWorkDate.NormalScheduleIndicator));
            HospEnterDate = new ValidatableProperty<string>(() => IsValid(false), nameof(LastWorkDate.HospEnterDate));
            HospExitDate = new ValidatableProperty<string>(() => IsValid(false), nameof(LastWorkDate.HospExitDate));
            SurgeryType = new ValidatableProperty<string>(() => IsValid(false), nameof(LastWorkDate.SurgeryType));
            FirstScheduledMissedDate = new ValidatableProperty<string>(() => IsValid(false), nameof(LastWorkDate.FirstScheduledMissedDate));

            LWDDate.Value = string.Empty;
            HospEnterDate.Value = string.Empty;
            HospExitDate.Value = string.Empty;
            FirstScheduledMissedDate.Value = string.Empty;
            HoursLWD.Value = string.Empty;
            HoursScheduledLWD.Value = string.Empty;
            SurgeryType.Value = string.Empty;
            ScheduleDiffDesc.Value = string.Empty;
            // Starting true makes ScheduleDiffDesc optional until the flag is cleared.
            NormalScheduleIndicator.Value = true;

            // Runs after the defaults are assigned, so those defaults are what AcceptChanges
            // records.
            AcceptChanges();
        }

        #endregion Constructors

        #region Properties

        public ValidatableProperty<string> LWDDate { get; }
        public ValidatableProperty<string> HoursLWD { get; }
        public ValidatableProperty<string> HoursScheduledLWD { get; }
        public ValidatableProperty<string> ScheduleDiffDesc { get; }
        public override string ModelName => nameof(LastWorkDate);
        public ValidatableProperty<bool> NormalScheduleIndicator { get; }
        public ValidatableProperty<string> HospEnterDate { get; }
        public ValidatableProperty<string> HospExitDate { get; }
        public ValidatableProperty<string> SurgeryType { get; }
        public ValidatableProperty<string> FirstScheduledMissedDate { get; }
        /// <summary>
        /// Builds a new list with all nine properties on every read; a property added to the class
        /// needs adding here too.
        /// </summary>
        public override List<IValidatableProperty> FullPropertyList => new List<IValidatableProperty>()
        {
            LWDDate,
            HoursLWD,
            HoursScheduledLWD,
            ScheduleDiffDesc,
            NormalScheduleIndicator,
            HospEnterDate,
            HospExitDate,
            SurgeryType,
            FirstScheduledMissedDate
        };

        #endregion Properties

        #region Methods

        /// <summary>
        /// With fullValidation false, only dirty properties are rechecked. A field whose bound
        /// comes from another field keeps its old Error when only that other field changes. It is
        /// refreshed once it is dirty itself or a full run happens.
        /// </summary>
        public bool IsValid(bool fullValidation = true)
        {
            #region LWDDate

            if (LWDDate.IsDirty || fullValidation)
            {
                // Required, with no lower bound and an upper bound of DateTime.Now. A date string
                // parses to midnight, so today passes. Non-empty text that fails to parse becomes
                // DateTime.MinValue, which is within range, so no error is set.
                LWDDate.Error = GetErrorForDate(LWDDate.Value, DateTime.MinValue, DateTime.Now, AppResources.LastWorkDate_ValidationError_LWDDate_Required, null, AppResources.LastWorkDate_ValidationError_LWDDate_IncorrectFormat);
            }

            #endregion LWDDate

            #region HoursLWD

            if (HoursLWD.IsDirty || fullValidation)
            {
                // The return value is ignored: a failed parse leaves hoursLWD at 0, so blank,
                // non-numeric and "0" all get the required message.
                int.TryParse(HoursLWD.Value, out int hoursLWD);

                if (hoursLWD == 0)
                {
                    HoursLWD.Error = AppResources.LastWorkDate_ValidationError_HoursLWD_Required;
                }
                else if (hoursLWD < HoursLWDMinLength || hoursLWD > HoursLWDMaxLength)
                {
                    // For example, 25 or -3 gives this message formatted with 1 and 24.
                    HoursLWD.Error = string.Format(AppResources.LastWorkDate_ValidationError_HoursLWD_IncorrectFormat, HoursLWDMinLength, HoursLWDMaxLength);
                }
                else
                {
                    HoursLWD.Error = null;
                }
            }

            #endregion HoursLWD

            #region HoursScheduledLWD

            if (HoursScheduledLWD.IsDirty || fullValidation)
            {
                int.TryParse(HoursScheduledLWD.Value, out int hoursScheduledLWD);

                if (hoursScheduledLWD == 0)
                {
                    HoursScheduledLWD.Error = AppResources.LastWorkDate_ValidationError_HoursScheduledLWD_Required;
                }
                else if (hoursScheduledLWD < HoursLWDMinLength || hoursScheduledLWD > HoursLWDMaxLength)
                {
                    // The range test above uses the HoursLWD bounds while this message uses the
                    // HoursScheduledLWD ones; both pairs are 1 and 24.
                    HoursScheduledLWD.Error = string.Format(AppResources.LastWorkDate_ValidationError_HoursScheduledLWD_IncorrectFormat, HoursScheduledLWDMinLength, HoursScheduledLWDMaxLength);
                }
                else
                {
                    HoursScheduledLWD.Error = null;
                }
            }

            #endregion HoursScheduledLWD

            #region ScheduleDiffDesc

            // When NormalScheduleIndicator is true, the second test reads Value.Length before it
            // checks the flag, so Value must not be null.
            if (ScheduleDiffDesc.IsDirty || fullValidation)
            {
                // Check if value is empty, if NormalScheduleIndicator is "Yes" it's fine if it's empty
                if (string.IsNullOrWhiteSpace(ScheduleDiffDesc.Value) && !NormalScheduleIndicator.Value)
                {
                    ScheduleDiffDesc.Error = AppResources.LastWorkDate_ValidationError_ScheduleDiffDesc_Required;
                }
                // If value is defined (check if it's too long), if NormalScheduleIndicator is "Yes" it does not have to be validated
                else if (ScheduleDiffDesc.Value.Length > ScheduleDiffDescMaxLength && !NormalScheduleIndicator.Value)
                {
                    ScheduleDiffDesc.Error = string.Format(AppResources.LastWorkDate_ValidationError_ScheduleDiffDesc_IncorrectFormat, ScheduleDiffDescMaxLength);
                }
                else
                {
                    ScheduleDiffDesc.Error = null;
                }
            }

            #endregion ScheduleDiffDesc

            #region HospEnterDate

            if (HospEnterDate.IsDirty || fullValidation)
            {
                // Optional, because requiredText is null. The lower bound is the day after
                // LWDDate: with LWDDate on day D, an entry on D fails and D+1 passes. A blank or
                // unparseable LWDDate makes the bound DateTime.MinValue plus one day. Unparseable
                // entry text becomes DateTime.MinValue, which falls below any such bound and gets
                // the after-LWDDate message.
                HospEnterDate.Error = GetErrorForDate(HospEnterDate.Value, GetDate(LWDDate.Value).AddDays(1), DateTime.Now, null, AppResources.LastWorkDate_ValidationError_HospEnterDate_IncorrectFormat_AfterLWDDate, AppResources.LastWorkDate_ValidationError_HospEnterDate_IncorrectFormat);
            }

            #endregion HospEnterDate

            #region HospExitDate

            if (HospExitDate.IsDirty || fullValidation)
            {
                // An empty exit date is allowed and clears any earlier error.
                if (string.IsNullOrWhiteSpace(HospExitDate.Value))
                {
                    HospExitDate.Error = null;
                }
                else
                {
                    // The lower bound is HospEnterDate itself, so an exit on the same day as entry
                    // passes. A blank or unparseable HospEnterDate makes the bound
                    // DateTime.MinValue.
                    HospExitDate.Error = GetErrorForDate(HospExitDate.Value, GetDate(HospEnterDate.Value), DateTime.Now, null, AppResources.LastWorkDate_ValidationError_HospExitDate_IncorrectFormat_AfterEnterDate, AppResources.LastWorkDate_ValidationError_HospExitDate_IncorrectFormat_InPast);
                }
            }

            #endregion HospExitDate

            #region SurgeryType

            if (SurgeryType.IsDirty || fullValidation)
            {
                // The null-conditional makes a null value compare as false, so null passes and
                // only text over 1200 characters fails.
                if (SurgeryType.Value?.Length > SurgeryTypeMaxLength)
                {
                    SurgeryType.Error = string.Format(AppResources.LastWorkDate_ValidationError_SurgeryType_IncorrectFormat, SurgeryTypeMaxLength);
                }
                else
                {
                    SurgeryType.Error = null;
                }
            }

            #endregion SurgeryType

            #region FirstScheduledMissedDate

            if (FirstScheduledMissedDate.IsDirty || fullValidation)
            {
                // Same bounds as HospEnterDate, but required: blank text gets the required
                // message.
                FirstScheduledMissedDate.Error = GetErrorForDate(FirstScheduledMissedDate.Value, GetDate(LWDDate.Value).AddDays(1), DateTime.Now, AppResources.LastWorkDate_ValidationError_FirstScheduledMissedDate_Required, AppResources.LastWorkDate_ValidationError_FirstScheduledMissedDate_IncorrectFormat_AfterLWD, AppResources.LastWorkDate_ValidationError_FirstScheduledMissedDate_IncorrectFormat);
            }

            #endregion FirstScheduledMissedDate
            return !HasAnyErrors;
        }

        /// <summary>
        /// TryParse writes default(DateTime), which is DateTime.MinValue, when it fails. So null,
        /// blank and unparseable text all return DateTime.MinValue. Parsing follows the current
        /// culture.
        /// </summary>
        private DateTime GetDate(string dateString)
        {
            DateTime returnValue = DateTime.MinValue;
            DateTime.TryParse(dateString, out returnValue);
            return returnValue;
        }

        /// <summary>
        /// Tests run in order: blank, then before fromDate, then after toDate, and the first match
        /// wins; both bounds are inclusive. A null message turns that test into a pass, which is
        /// how callers make a date optional or leave a side unbounded. Returns null when nothing
        /// matched.
        /// </summary>
        private string GetErrorForDate(string dateString, DateTime fromDate, DateTime toDate, string requiredText = null, string fromDateInvalidFormatText = null, string toDateInvalidFormatText = null)
        {
            string error = null;
            // Parsed before the blank test; for blank input the result is DateTime.MinValue and
            // goes unused.
            DateTime inputDate = GetDate(dateString);

            if (string.IsNullOrWhiteSpace(dateString))
            {
                error = requiredText;
            }
            // Min date, respectively start date
            else if (inputDate < fromDate)
            {
                error = fromDateInvalidFormatText;
            }
            // Max date, respectively end date
            else if (inputDate > toDate)
            {
                error = toDateInvalidFormatText;
            }

            return error;
        }

        #endregion Methods
    }
}
