/*
 * Holds the state of an add-absence form. Each input is a ValidatableProperty, and most of them
 * get a callback that reruns IsValid(false). The reason, lunch/dinner, overtime and leave fields
 * instead get handlers that first update indicator flags or the PFL message, then validate.
 * IsValid checks each field group against required-value, range and ordering rules, writes
 * per-field Error text, and collects only the start and end date/time errors into ErrorString and
 * ShowErrorBox. Derived properties turn the raw text into codes and into date-time values or
 * strings built from a day field plus an "h:mm tt" time. IsDirty, AcceptChanges, ClearErrors and
 * ResetToInitialState each list the properties by hand, so a new field must be added to each of
 * them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Calvovo.Mobile.App.Customer.Views;

using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Models
{
    /// <summary>
    /// Each instance keeps its validation state in the properties below plus the errorList and
    /// speedUp fields. The static reason labels are read from AppResources once, when the type is
    /// first initialized.
    /// </summary>
    internal class AddAbsence
    {
        /// <summary>
        /// These are the labels AbsenceReasonCode compares AbsenceReason against. Being static
        /// readonly, they hold whatever AppResources returned at type initialization, whereas
        /// OnAbsenceReasonChange and IsValid read AppResources at call time.
        /// </summary>
        private static readonly string AbsenceReasonBonding = AppResources.AddAbsence_AbsenceReason_Bonding;
        private static readonly string AbsenceReasonEpisode = AppResources.AddAbsence_AbsenceReason_Episode;
        private static readonly string AbsenceReasonGeneral = AppResources.AddAbsence_AbsenceReason_General;
        private static readonly string AbsenceReasonTreatment = AppResources.AddAbsence_AbsenceReason_Treatment;
        private static readonly string AbsenceReasonOther = AppResources.AddAbsence_AbsenceReason_Other;

        /// <summary>
        /// Inclusive bounds for the break hours and minutes checks in IsValid, also passed to the
        /// error messages as format arguments. HoursMax additionally caps the allowed gap between
        /// start and end.
        /// </summary>
        public const int HoursMin = 0;
        public const int HoursMax = 24;
        public const int MinutesMin = 0;
        public const int MinutesMax = 59;

        /// <summary>
        /// Codes returned by IncludeLunchDinnerCode and IncludeOvertimeCode for the Yes and No
        /// labels.
        /// </summary>
        public const string IncludeCodeYes = "Y";
        public const string IncludeCodeNo = "N";

        /// <summary>
        /// Codes returned by AbsenceReasonCode, one per reason label.
        /// </summary>
        public const string AbsenceReasonCodeBonding = "10504";
        public const string AbsenceReasonCodeEpisode = "10505";
        public const string AbsenceReasonCodeGeneral = "10506";
        public const string AbsenceReasonCodeTreatment = "10507";
        public const string AbsenceReasonCodeOther = "8188";

        /// <summary>
        /// Rebuilt on each IsValid run that is not skipped, from the start and end date/time errors
        /// only, then joined into ErrorString.
        /// </summary>
        private List<string> errorList;
        private int counter;
        /// <summary>
        /// While true, IsValid skips every check and only returns the result for the errors already
        /// set. It is true from construction until the end of ResetToInitialState, so the value
        /// assignments made during that reset do not run the checks.
        /// </summary>
        private bool speedUp;

        /// <summary>
        /// Every property must exist before ResetToInitialState runs, because the reset and the
        /// callbacks reach across the whole set; a property still null at that point would throw.
        /// </summary>
        public AddAbsence()
        {
            // AbsenceReason, IncludeLunchDinner, IncludeOvertime and SelectedLeave get handlers
            // that update flags or the PFL message before validating. The other input fields call
            // IsValid(false) directly.
            AbsenceReason     = new ValidatableProperty<string>(OnAbsenceReasonChange);
            AppointmentTime   = new ValidatableProperty<string>(() => this.IsValid(false));
            BreakHours        = new ValidatableProperty<string>(() => this.IsValid(false));
            BreakMinutes      = new ValidatableProperty<string>(() => this.IsValid(false));
            EndDate           = new ValidatableProperty<string>(() => this.IsValid(false));
            EndDateDay        = new ValidatableProperty<string>(() => this.IsValid(false));
            EndDateTime       = new ValidatableProperty<string>(() => this.IsValid(false));
            EpisodeReason     = new ValidatableProperty<string>(() => this.IsValid(false));
            // ErrorString, ShowErrorBox and the bool flags get no callback; this class writes them
            // as outputs.
            ErrorString       = new ValidatableProperty<string>();
            IncludeLunchDinner = new ValidatableProperty<string>(OnIncludeLunchDinnerChange);
            IncludeOvertime     = new ValidatableProperty<string>(OnIncludeOvertimeChange);
            OtherReason       = new ValidatableProperty<string>(() => this.IsValid(false));
            OvertimeBeginTime = new ValidatableProperty<string>(() => this.IsValid(false));
            OvertimeEndTime   = new ValidatableProperty<string>(() => this.IsValid(false));
            PFLMessage        = new ValidatableProperty<string>(() => this.IsValid(false));
            ProviderName      = new ValidatableProperty<string>(() => this.IsValid(false));
            SelectedLeave     = new ValidatableProperty<KeyValuePair<string, ClaimListItem>>(OnSelectedLeaveChange);
            ShowErrorBox      = new ValidatableProperty<bool>();
            StartDate         = new ValidatableProperty<string>(() => this.IsValid(false));
            StartDateDay      = new ValidatableProperty<string>(() => this.IsValid(false));
            StartDateTime     = new ValidatableProperty<string>(() => this.IsValid(false));
            TypeOfCare        = new ValidatableProperty<string>(() => this.IsValid(false));
            AbsenceReasonIndicatorBonding    = new ValidatableProperty<bool>();
            AbsenceReasonIndicatorEpisode    = new ValidatableProperty<bool>();
            AbsenceReasonIndicatorGeneral    = new ValidatableProperty<bool>();
            AbsenceReasonIndicatorTreatment  = new ValidatableProperty<bool>();
            AbsenceReasonIndicatorOther      = new ValidatableProperty<bool>();
            DisplayPFLMessage                = new ValidatableProperty<bool>();
            IncludeLunchDinnerIndicator      = new ValidatableProperty<bool>();
            IncludeOvertimeIndicator = new ValidatableProperty<bool>();

            // Set before the reset below so that its assignments do not validate a
            // half-initialized form; the reset clears it again at its end.
            this.speedUp = true;

            this.ResetToInitialState();
        }

        public ValidatableProperty<string> AbsenceReason { get; }
        public ValidatableProperty<string> AppointmentTime { get; }
        public ValidatableProperty<string> BreakHours { get; }
        public ValidatableProperty<string> BreakMinutes { get; }
        public ValidatableProperty<string> EndDate { get; }
        public ValidatableProperty<string> EndDateDay { get; }
        public ValidatableProperty<string> EndDateTime { get; }
        public ValidatableProperty<string> EpisodeReason { get; }
        public ValidatableProperty<string> ErrorString { get; }
        public ValidatableProperty<string> IncludeLunchDinner { get; }
        public ValidatableProperty<string> IncludeOvertime { get; }
        public ValidatableProperty<string> OtherReason { get; }
        public ValidatableProperty<string> OvertimeBeginTime { get; }
        public ValidatableProperty<string> OvertimeEndTime { get; }
        public ValidatableProperty<string> PFLMessage { get; }
        public ValidatableProperty<string> ProviderName { get; }
        /// <summary>
        /// Key is the label of the chosen leave and Value its claim item; a Key equal to
        /// AppResources.Text_Select means nothing is chosen.
        /// </summary>
        public ValidatableProperty<KeyValuePair<string, ClaimListItem>> SelectedLeave { get; }
        public ValidatableProperty<bool> ShowErrorBox { get; }
        public ValidatableProperty<string> StartDate { get; }
        public ValidatableProperty<string> StartDateDay { get; }
        public ValidatableProperty<string> StartDateTime { get; }
        public ValidatableProperty<string> TypeOfCare { get; }

        /// <summary>
        /// These flags are set by the change handlers, not by user input. IsDirty, AcceptChanges
        /// and the ResetToOriginalValue calls do not cover them, so ResetToInitialState writes them
        /// directly.
        /// </summary>
        public ValidatableProperty<bool> IncludeLunchDinnerIndicator { get; }
        public ValidatableProperty<bool> IncludeOvertimeIndicator { get; }
        public ValidatableProperty<bool> AbsenceReasonIndicatorBonding { get; }
        public ValidatableProperty<bool> AbsenceReasonIndicatorEpisode { get; }
        public ValidatableProperty<bool> AbsenceReasonIndicatorGeneral { get; }
        public ValidatableProperty<bool> AbsenceReasonIndicatorTreatment { get; }
        public ValidatableProperty<bool> AbsenceReasonIndicatorOther { get; }
        public ValidatableProperty<bool> DisplayPFLMessage { get; }

        /// <summary>
        /// Maps the displayed reason label to its code by exact string comparison; for example, a
        /// value equal to the Treatment label yields "10507". An empty, Select or unknown value, or
        /// a null property, gives an empty string.
        /// </summary>
        public string AbsenceReasonCode
        {
            get
            {
                if ( this.AbsenceReason?.Value == AddAbsence.AbsenceReasonBonding )
                {
                    return AbsenceReasonCodeBonding;
                }

                if ( this.AbsenceReason?.Value == AddAbsence.AbsenceReasonEpisode )
                {
                    return AbsenceReasonCodeEpisode;
                }

                if ( this.AbsenceReason?.Value == AddAbsence.AbsenceReasonGeneral )
                {
                    return AbsenceReasonCodeGeneral;
                }

                if ( this.AbsenceReason?.Value == AddAbsence.AbsenceReasonTreatment )
                {
                    return AbsenceReasonCodeTreatment;
                }

                if ( this.AbsenceReason?.Value == AddAbsence.AbsenceReasonOther )
                {
                    return AbsenceReasonCodeOther;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Combines the day from EndDateDay (not StartDateDay) with the time of AppointmentTime.
        /// For "1:05 PM" the time of day is 13:05, so a parsed day D gives D at 13:05:00.000. If
        /// either parse fails, its out value is DateTime.MinValue, which contributes year 0001 or a
        /// midnight time.
        /// </summary>
        public string AppointmentTimeString
        {
            get
            {
                // DateTime.TryParse uses the current culture, so the accepted day format follows
                // the device settings; the success result of the Try call is not checked.
                DateTime.TryParse( this.EndDateDay.Value, out DateTime endDateDay );
                DateTime.TryParseExact( this.AppointmentTime.Value, "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime appointmentTime );

                endDateDay += appointmentTime.TimeOfDay;

                // The Z is literal text in the pattern and no conversion to UTC is made, so the
                // digits are the parsed day and the entered time.
                return endDateDay.ToString( "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'" );
            }
        }

        /// <summary>
        /// The start and end instants are used by the ordering checks in IsValid and to fill
        /// EndDate and StartDate. A missing or unparsable time adds zero, so an empty time reads as
        /// midnight of the day.
        /// </summary>
        public DateTime EndDateDateTime
        {
            get
            {
                DateTime.TryParse( this.EndDateDay.Value, out DateTime endDateDay );
                DateTime.TryParseExact( this.EndDateTime.Value, "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime endDateTime );

                return endDateDay + endDateTime.TimeOfDay;
            }
        }

        /// <summary>
        /// Built the same way as EndDateDateTime, from StartDateDay and StartDateTime.
        /// </summary>
        public DateTime StartDateDateTime
        {
            get
            {
                DateTime.TryParse( this.StartDateDay.Value, out DateTime startDateDay );
                DateTime.TryParseExact( this.StartDateTime.Value, "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime startDateTime );

                return startDateDay + startDateTime.TimeOfDay;
            }
        }

        /// <summary>
        /// The Yes label gives IncludeCodeYes and the No label gives IncludeCodeNo. Anything else,
        /// including empty, gives an empty string; the labels are read from AppResources at call
        /// time.
        /// </summary>
        public string IncludeLunchDinnerCode
        {
            get
            {
                if ( this.IncludeLunchDinner?.Value == AppResources.Text_Yes )
                {
                    return IncludeCodeYes;
                }

                if ( this.IncludeLunchDinner?.Value == AppResources.Text_No )
                {
                    return IncludeCodeNo;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Same mapping as IncludeLunchDinnerCode, applied to IncludeOvertime.
        /// </summary>
        public string IncludeOvertimeCode
        {
            get
            {
                if ( this.IncludeOvertime?.Value == AppResources.Text_Yes )
                {
                    return IncludeCodeYes;
                }

                if ( this.IncludeOvertime?.Value == AppResources.Text_No )
                {
                    return IncludeCodeNo;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Time of day of the overtime start. An empty or unparsable value gives TimeSpan.Zero, and
        /// IsValid compares that value against the end span as it stands.
        /// </summary>
        public TimeSpan OvertimeBeginTimeSpan
        {
            get
            {
                DateTime.TryParseExact( this.OvertimeBeginTime.Value, "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime overtimeBeginTime );

                return overtimeBeginTime.TimeOfDay;
            }
        }

        /// <summary>
        /// Places the overtime start on the end day, formatted like AppointmentTimeString with a
        /// literal Z.
        /// </summary>
        public string OvertimeBeginTimeString
        {
            get
            {
                DateTime.TryParse( this.EndDateDay.Value, out DateTime endDateDay );

                endDateDay += this.OvertimeBeginTimeSpan;

                return endDateDay.ToString( "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'" );
            }
        }

        /// <summary>
        /// Same parsing as OvertimeBeginTimeSpan; for example, "11:30 PM" gives 23:30.
        /// </summary>
        public TimeSpan OvertimeEndTimeSpan
        {
            get
            {
                DateTime.TryParseExact( this.OvertimeEndTime.Value, "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime overtimeEndTime );

                return overtimeEndTime.TimeOfDay;
            }
        }

        /// <summary>
        /// Both overtime strings use EndDateDay, so an overtime range is expressed on the absence's
        /// end day.
        /// </summary>
        public string OvertimeEndTimeString
        {
            get
            {
                DateTime.TryParse( this.EndDateDay.Value, out DateTime endDateDay );

                endDateDay += this.OvertimeEndTimeSpan;

                return endDateDay.ToString( "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'" );
            }
        }

        /// <summary>
        /// True when any user input property differs from its accepted value. ErrorString,
        /// PFLMessage, ShowErrorBox and the flags are not considered, so writing them does not mark
        /// the form as changed.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return
                    this.AbsenceReason.IsDirty ||
                    this.AppointmentTime.IsDirty ||
                    this.BreakHours.IsDirty ||
                    this.BreakMinutes.IsDirty ||
                    this.EndDate.IsDirty ||
                    this.EndDateDay.IsDirty ||
                    this.EndDateTime.IsDirty ||
                    this.EpisodeReason.IsDirty ||
                    this.IncludeLunchDinner.IsDirty ||
                    this.IncludeOvertime.IsDirty ||
                    this.OtherReason.IsDirty ||
                    this.OvertimeBeginTime.IsDirty ||
                    this.OvertimeEndTime.IsDirty ||
                    this.ProviderName.IsDirty ||
                    this.SelectedLeave.IsDirty ||
                    this.StartDate.IsDirty ||
                    this.StartDateDay.IsDirty ||
                    this.StartDateTime.IsDirty ||
                    this.TypeOfCare.IsDirty;
            }
        }

        /// <summary>
        /// Parsed break hours for the range check. A value int.TryParse rejects, such as an empty
        /// string or the Select label, reads as 0.
        /// </summary>
        private int BreakHoursInt
        {
            get
            {
                int.TryParse( this.BreakHours.Value, out int breakHoursInt );

                return breakHoursInt;
            }
        }

        /// <summary>
        /// Parsed break minutes, with the same fallback to 0 as BreakHoursInt.
        /// </summary>
        private int BreakMinutesInt
        {
            get
            {
                int.TryParse( this.BreakMinutes.Value, out int breakMinutesInt );

                return breakMinutesInt;
            }
        }

        /// <summary>
        /// Decides whether the date/time blocks run in a partial IsValid. They run when all four
        /// day and time fields have changed since the last accept, or when one of them already
        /// carries an error that needs rechecking. Changing only one or two of them does not
        /// trigger the check.
        /// </summary>
        private bool DateTimeErrors
        {
            get
            {
                return
                    (
                        this.StartDateDay.IsDirty &&
                        this.StartDateTime.IsDirty &&
                        this.EndDateDay.IsDirty &&
                        this.EndDateTime.IsDirty
                    ) ||
                    this.DateTimeHasErrors;
            }
        }

        /// <summary>
        /// Reads each property's HasError flag, whereas HasAnyErrors reads the Error text.
        /// </summary>
        private bool DateTimeHasErrors
        {
            get
            {
                return
                    this.StartDateDay.HasError ||
                    this.StartDateTime.HasError ||
                    this.EndDateDay.HasError ||
                    this.EndDateTime.HasError;
            }
        }

        /// <summary>
        /// Gives IsValid its result: any input field holding non-blank error text. The "empty"
        /// marker counts as an error here even though ErrorString leaves it out. PFLMessage,
        /// ErrorString and ShowErrorBox are not checked.
        /// </summary>
        private bool HasAnyErrors
        {
            get
            {
                return
                    !string.IsNullOrWhiteSpace( this.AbsenceReason.Error ) ||
                    !string.IsNullOrWhiteSpace( this.AppointmentTime.Error ) ||
                    !string.IsNullOrWhiteSpace( this.BreakHours.Error ) ||
                    !string.IsNullOrWhiteSpace( this.BreakMinutes.Error ) ||
                    !string.IsNullOrWhiteSpace( this.EndDate.Error ) ||
                    !string.IsNullOrWhiteSpace( this.EndDateDay.Error ) ||
                    !string.IsNullOrWhiteSpace( this.EndDateTime.Error ) ||
                    !string.IsNullOrWhiteSpace( this.EpisodeReason.Error ) ||
                    !string.IsNullOrWhiteSpace( this.IncludeLunchDinner.Error ) ||
                    !string.IsNullOrWhiteSpace( this.IncludeOvertime.Error ) ||
                    !string.IsNullOrWhiteSpace( this.OtherReason.Error ) ||
                    !string.IsNullOrWhiteSpace( this.OvertimeBeginTime.Error ) ||
                    !string.IsNullOrWhiteSpace( this.OvertimeEndTime.Error ) ||
                    !string.IsNullOrWhiteSpace( this.ProviderName.Error ) ||
                    !string.IsNullOrWhiteSpace( this.SelectedLeave.Error ) ||
                    !string.IsNullOrWhiteSpace( this.StartDate.Error ) ||
                    !string.IsNullOrWhiteSpace( this.StartDateDay.Error ) ||
                    !string.IsNullOrWhiteSpace( this.StartDateTime.Error ) ||
                    !string.IsNullOrWhiteSpace( this.TypeOfCare.Error );
            }
        }

        /// <summary>
        /// Makes the current values the baseline for IsDirty on each value property; the bool flags
        /// are left out.
        /// </summary>
        public void AcceptChanges()
        {
            this.AbsenceReason.AcceptChanges();
            this.AppointmentTime.AcceptChanges();
            this.BreakHours.AcceptChanges();
            this.BreakMinutes.AcceptChanges();
            this.EndDate.AcceptChanges();
            this.EndDateDay.AcceptChanges();
            this.EndDateTime.AcceptChanges();
            this.EpisodeReason.AcceptChanges();
            this.ErrorString.AcceptChanges();
            this.IncludeLunchDinner.AcceptChanges();
            this.IncludeOvertime.AcceptChanges();
            this.OtherReason.AcceptChanges();
            this.OvertimeBeginTime.AcceptChanges();
            this.OvertimeEndTime.AcceptChanges();
            this.PFLMessage.AcceptChanges();
            this.ProviderName.AcceptChanges();
            this.SelectedLeave.AcceptChanges();
            this.ShowErrorBox.AcceptChanges();
            this.StartDate.AcceptChanges();
            this.StartDateDay.AcceptChanges();
            this.StartDateTime.AcceptChanges();
            this.TypeOfCare.AcceptChanges();
        }

        /// <summary>
        /// Sets each field's Error to null without touching values, ErrorString or ShowErrorBox, so
        /// the error box keeps its state until the next IsValid run.
        /// </summary>
        public void ClearErrors()
        {
            this.AbsenceReason.Error = null;
            this.AppointmentTime.Error = null;
            this.BreakHours.Error = null;
            this.BreakMinutes.Error = null;
            this.EndDate.Error = null;
            this.EndDateDay.Error = null;
            this.EndDateTime.Error = null;
            this.EpisodeReason.Error = null;
            this.IncludeLunchDinner.Error = null;
            this.IncludeOvertime.Error = null;
            this.OtherReason.Error = null;
            this.OvertimeBeginTime.Error = null;
            this.OvertimeEndTime.Error = null;
            this.PFLMessage.Error = null;
            this.ProviderName.Error = null;
            this.SelectedLeave.Error = null;
            this.StartDate.Error = null;
            this.StartDateDay.Error = null;
            this.StartDateTime.Error = null;
            this.TypeOfCare.Error = null;
        }

        /// <summary>
        /// With fullValidation false, each block runs only when its own field is dirty. The
        /// date/time blocks instead follow DateTimeErrors, and SelectedLeave also runs when it
        /// already has an error. Fields whose block is skipped keep whatever Error they had. With
        /// fullValidation true every block runs. The return value reflects all errors held after
        /// the checks, including ones set by earlier runs.
        /// </summary>
        public bool IsValid(bool fullValidation = true)
        {
            // Cleared first, so that a run skipped by speedUp, or a run with no date/time errors,
            // ends with an empty message.
            this.ErrorString.Value = string.Empty;

            // Do not trigger dirty checks since we do not
            // want to validate every single time a field
            // is being updated
            if ( !this.speedUp )
            {
                // DateTimeErrors is read again for the end block below, so an error set here on
                // the start fields makes the end block run as well.
                if ( this.DateTimeErrors || fullValidation )
                {
                    // StartDate is refreshed only when both day and time are present; otherwise it
                    // keeps its previous value.
                    if ( !string.IsNullOrEmpty( this.StartDateDay.Value ) && !string.IsNullOrWhiteSpace( this.StartDateTime.Value ) )
                    {
                        this.StartDate.Value = this.StartDateDateTime.ToString( "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'" );
                    }

                    if ( string.IsNullOrWhiteSpace( this.StartDateDay.Value ) )
                    {
                        this.StartDateDay.Error = AppResources.AddAbsence_ValidationError_StartDateDay_Required;
                    }
                    else
                    {
                        this.StartDateDay.Error = null;
                    }

                    if ( string.IsNullOrWhiteSpace( this.StartDateTime.Value ) )
                    {
                        this.StartDateTime.Error = AppResources.AddAbsence_ValidationError_StartDateTime_Required;
                    }
                    else
                    {
                        this.StartDateTime.Error = null;
                    }
                }

                if ( this.DateTimeErrors || fullValidation )
                {
                    if ( !string.IsNullOrEmpty( this.EndDateDay.Value ) && !string.IsNullOrWhiteSpace( this.EndDateTime.Value ) )
                    {
                        this.EndDate.Value = this.EndDateDateTime.ToString( "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'" );
                    }

                    // EndDateDay.Error is reset on every run of this block, which also clears an
                    // "empty" marker left by an earlier run before the checks below may set it
                    // again.
                    if ( string.IsNullOrWhiteSpace( this.EndDateDay.Value ) )
                    {
                        this.EndDateDay.Error = AppResources.AddAbsence_ValidationError_EndDateDay_Required;
                    }
                    else
                    {
                        this.EndDateDay.Error = null;
                    }

                    // The checks run in order and the first match wins. Start on day D at 8:00 AM
                    // and end on D+1 at 9:00 AM is 25 hours, beyond
                    // StartDateDateTime.AddHours(24), so the over-24-hours message is set; exactly
                    // 24 hours passes. An end equal to or before the start gets its own message.
                    if (string.IsNullOrWhiteSpace(this.EndDateTime.Value))
                    {
                        this.EndDateTime.Error = AppResources.AddAbsence_ValidationError_EndDateTime_Required;
                    }
                    else if (this.EndDateDateTime > this.StartDateDateTime.AddHours(24))
                    {
                        // "empty" puts a non-blank error on the end day so that HasAnyErrors
                        // fails, without adding a second line to ErrorString; the errorList step
                        // skips this exact text.
                        this.EndDateDay.Error  = "empty";
                        // The message is formatted with HoursMax, which is 24.
                        this.EndDateTime.Error = string.Format(AppResources.AddAbsence_ValidationError_EndDate_GreaterThan_24Hours, HoursMax);
                    }
                    else if (this.EndDateDateTime == this.StartDateDateTime)
                    {
                        this.EndDateTime.Error = AppResources.AddAbsence_ValidationError_EndDate_SameAs_StartDate;
                    }
                    else if (this.EndDateDateTime < this.StartDateDateTime)
                    {
                        this.EndDateDay.Error  = "empty";
                        this.EndDateTime.Error = AppResources.AddAbsence_ValidationError_EndDate_Invalid;
                    }
                    else
                    {
                        this.EndDateTime.Error = null;
                    }
                }

                // Either Yes or No clears this error; only a blank answer is rejected.
                if ( this.IncludeLunchDinner.IsDirty || fullValidation )
                {
                    if ( string.IsNullOrWhiteSpace( this.IncludeLunchDinner.Value ) )
                    {
                        this.IncludeLunchDinner.Error = AppResources.AddAbsence_ValidationError_IncludeLunchDinner_Required;
                    }
                    else
                    {
                        this.IncludeLunchDinner.Error = null;
                    }
                }

                if ( this.BreakHours.IsDirty || fullValidation )
                {
                    // Hours are required only when lunch/dinner is Yes, and the Select placeholder
                    // counts as missing. With No or a blank answer, any value, placeholder
                    // included, clears the error.
                    if ( ( string.IsNullOrWhiteSpace( this.BreakHours.Value ) || this.BreakHours.Value == AppResources.Text_Select ) &&
                        this.IncludeLunchDinner.Value == AppResources.Text_Yes )
                    {
                        this.BreakHours.Error = AppResources.AddAbsence_ValidationError_BreakHours_Required;
                    }
                    else if (
                        ( this.BreakHoursInt < HoursMin ||
                        this.BreakHoursInt > HoursMax ) &&
                        this.IncludeLunchDinner.Value == AppResources.Text_Yes
                    )
                    {
                        // The range is 0 to 24 inclusive. "25" parses to 25 and fails, while a
                        // non-numeric value parses to 0 and passes.
                        this.BreakHours.Error = string.Format( AppResources.AddAbsence_ValidationError_BreakHours_Invalid, HoursMin, HoursMax );
                    }
                    else
                    {
                        this.BreakHours.Error = null;
                    }
                }

                // Same rules as BreakHours with the range 0 to 59, so "60" fails.
                if ( this.BreakMinutes.IsDirty || fullValidation )
                {
                    if ( ( string.IsNullOrWhiteSpace( this.BreakMinutes.Value ) || this.BreakMinutes.Value == AppResources.Text_Select ) &&
                        this.IncludeLunchDinner.Value == AppResources.Text_Yes )
                    {
                        this.BreakMinutes.Error = AppResources.AddAbsence_ValidationError_BreakMinutes_Required;
                    }
                    else if (
                        ( this.BreakMinutesInt < AddAbsence.MinutesMin ||
                        this.BreakMinutesInt > AddAbsence.MinutesMax ) &&
                        this.IncludeLunchDinner.Value == AppResources.Text_Yes
                    )
                    {
                        this.BreakMinutes.Error = string.Format( AppResources.AddAbsence_ValidationError_BreakMinutes_Invalid, AddAbsence.MinutesMin, AddAbsence.MinutesMax );
                    }
                    else
                    {
                        this.BreakMinutes.Error = null;
                    }
                }

                if ( this.IncludeOvertime.IsDirty || fullValidation )
                {
                    if ( string.IsNullOrWhiteSpace( this.IncludeOvertime.Value ) )
                    {
                        this.IncludeOvertime.Error = AppResources.AddAbsence_ValidationError_IncludeOvertime_Required;
                    }
                    else
                    {
                        this.IncludeOvertime.Error = null;
                    }
                }

                if ( this.OvertimeBeginTime.IsDirty || fullValidation )
                {
                    // Overtime begin and end times are required only when IncludeOvertime is Yes.
                    if ( string.IsNullOrWhiteSpace( this.OvertimeBeginTime.Value ) && this.IncludeOvertime.Value == AppResources.Text_Yes )
                    {
                        this.OvertimeBeginTime.Error = AppResources.AddAbsence_ValidationError_OvertimeBeginTime_Required;
                    }
                    else
                    {
                        this.OvertimeBeginTime.Error = null;
                    }
                }

                // End is compared with begin by time of day only, on the same day. "5:00 PM" to
                // "5:00 PM" is rejected as equal and "9:00 PM" to "6:00 PM" as earlier, so a range
                // cannot cross midnight. An empty begin reads as midnight, so any end after
                // midnight passes this comparison.
                if ( this.OvertimeEndTime.IsDirty || fullValidation )
                {
                    if ( string.IsNullOrWhiteSpace( this.OvertimeEndTime.Value ) && this.IncludeOvertime.Value == AppResources.Text_Yes )
                    {
                        this.OvertimeEndTime.Error = AppResources.AddAbsence_ValidationError_OvertimeEndTime_Required;
                    }
                    else if (this.OvertimeBeginTimeSpan == this.OvertimeEndTimeSpan && this.IncludeOvertime.Value == AppResources.Text_Yes)
                    {
                        this.OvertimeEndTime.Error = AppResources.AddAbsence_ValidationError_OvertimeEndTime_Equals_OvertimeBeginTime;
                    }
                    else if (this.OvertimeEndTimeSpan < this.OvertimeBeginTimeSpan && this.IncludeOvertime.Value == AppResources.Text_Yes)
                    {
                        this.OvertimeEndTime.Error = AppResources.AddAbsence_ValidationError_OvertimeEndTime_LessThan_OvertimeBeginTime;
                    }
                    else
                    {
                        this.OvertimeEndTime.Error = null;
                    }
                }

                if ( this.AbsenceReason.IsDirty || fullValidation )
                {
                    // A missing reason is reported only on full validation; a partial run clears
                    // this error.
                    if ( fullValidation &&
                        (
                            string.IsNullOrWhiteSpace( this.AbsenceReason.Value ) ||
                            this.AbsenceReason.Value == AppResources.Text_Select
                        )
                    )
                    {
                        this.AbsenceReason.Error = AppResources.AddAbsence_ValidationError_AbsenceReason_Required;
                    }
                    else
                    {
                        this.AbsenceReason.Error = null;
                    }

                }

                // Each follow-up field below is required for one reason only: EpisodeReason for
                // Episode, TypeOfCare for General, ProviderName and AppointmentTime for Treatment,
                // and OtherReason for Other. Under any other reason an empty value is accepted and
                // an earlier error is cleared the next time that block runs.
                if ( this.EpisodeReason.IsDirty || fullValidation )
                {
                    if ( string.IsNullOrWhiteSpace( this.EpisodeReason.Value ) && this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_Episode )
                    {
                        this.EpisodeReason.Error = AppResources.AddAbsence_ValidationError_EpisodeReason_Required;
                    }
                    else
                    {
                        this.EpisodeReason.Error = null;
                    }
                }

                if ( this.TypeOfCare.IsDirty || fullValidation )
                {
                    if ( string.IsNullOrWhiteSpace( this.TypeOfCare.Value ) && this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_General )
                    {
                        this.TypeOfCare.Error = AppResources.AddAbsence_ValidationError_TypeOfCare_Required;
                    }
                    else
                    {
                        this.TypeOfCare.Error = null;
                    }
                }

                if ( this.ProviderName.IsDirty || fullValidation )
                {
                    if ( string.IsNullOrWhiteSpace( this.ProviderName.Value ) && this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_Treatment )
                    {
                        this.ProviderName.Error = AppResources.AddAbsence_ValidationError_ProviderName_Required;
                    }
                    else
                    {
                        this.ProviderName.Error = null;
                    }
                }

                if ( this.AppointmentTime.IsDirty || fullValidation )
                {
                    if ( string.IsNullOrWhiteSpace( this.AppointmentTime.Value ) && this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_Treatment )
                    {
                        this.AppointmentTime.Error = AppResources.AddAbsence_ValidationError_AppointmentTime_Required;
                    }
                    else
                    {
                        this.AppointmentTime.Error = null;
                    }
                }

                if ( this.OtherReason.IsDirty || fullValidation )
                {
                    if ( string.IsNullOrWhiteSpace( this.OtherReason.Value ) && this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_Other )
                    {
                        this.OtherReason.Error = AppResources.AddAbsence_ValidationError_OtherReason_Required;
                    }
                    else
                    {
                        this.OtherReason.Error = null;
                    }
                }

                // The extra Error check rechecks a leave error on every partial run until it is
                // resolved, even when SelectedLeave itself has not changed.
                if ( this.SelectedLeave.IsDirty || fullValidation || this.SelectedLeave.Error != null )
                {
                    // The reset value has a Key equal to the Select label, which counts as no
                    // selection.
                    if ( string.IsNullOrWhiteSpace( this.SelectedLeave.Value.Key ) || this.SelectedLeave.Value.Key.Equals( AppResources.Text_Select ) )
                    {
                        this.SelectedLeave.Error = AppResources.AddAbsence_ValidationError_SelectedLeave_Required;
                    }
                    else
                    {
                        this.SelectedLeave.Error = null;
                    }
                }

                // Only the four date/time errors go into the summary text. Errors on other fields
                // affect the return value but not ErrorString.
                this.errorList = new List<string>();

                if ( this.StartDateDay.Error != null )
                {
                    this.errorList.Add( this.StartDateDay.Error );
                }

                if ( this.StartDateTime.Error != null )
                {
                    this.errorList.Add( this.StartDateTime.Error );
                }

                // The "empty" marker is left out, so those cases show only the EndDateTime
                // message.
                if ( this.EndDateDay.Error != null && this.EndDateDay.Error != "empty")
                {
                    this.errorList.Add( this.EndDateDay.Error );
                }

                if ( this.EndDateTime.Error != null )
                {
                    this.errorList.Add( this.EndDateTime.Error );
                }

                // Messages are joined with Environment.NewLine, one per line, with start errors
                // before end errors.
                if ( this.errorList.Count > 0 )
                {
                    this.ErrorString.Value = string.Join( Environment.NewLine, this.errorList );
                }

                // ShowErrorBox follows the summary text, so errors on non-date fields alone do not
                // show the box.
                if ( this.ErrorString.Value != null && this.ErrorString.Value != string.Empty )
                {
                    this.ShowErrorBox.Value = true;
                }
                else
                {
                    this.ShowErrorBox.Value = false;
                }
            }

            // Reached even when speedUp skipped the checks; in that case it reports the errors
            // already present.
            return !this.HasAnyErrors;
        }

        /// <summary>
        /// Reverts each value property, then overwrites it with a blank value. SelectedLeave gets
        /// the Select placeholder and ShowErrorBox gets false. The result is then accepted as the
        /// new baseline, so IsDirty is false afterwards.
        /// </summary>
        public void ResetToInitialState()
        {
            this.AbsenceReason.ResetToOriginalValue();
            this.AppointmentTime.ResetToOriginalValue();
            this.BreakHours.ResetToOriginalValue();
            this.BreakMinutes.ResetToOriginalValue();
            this.EndDate.ResetToOriginalValue();
            this.EndDateDay.ResetToOriginalValue();
            this.EndDateTime.ResetToOriginalValue();
            this.EpisodeReason.ResetToOriginalValue();
            this.ErrorString.ResetToOriginalValue();
            this.IncludeLunchDinner.ResetToOriginalValue();
            this.IncludeOvertime.ResetToOriginalValue();
            this.OtherReason.ResetToOriginalValue();
            this.OvertimeBeginTime.ResetToOriginalValue();
            this.OvertimeEndTime.ResetToOriginalValue();
            this.PFLMessage.ResetToOriginalValue();
            this.ProviderName.ResetToOriginalValue();
            this.SelectedLeave.ResetToOriginalValue();
            this.ShowErrorBox.ResetToOriginalValue();
            this.StartDate.ResetToOriginalValue();
            this.StartDateDay.ResetToOriginalValue();
            this.StartDateTime.ResetToOriginalValue();
            this.TypeOfCare.ResetToOriginalValue();

            this.AbsenceReason.Value = string.Empty;
            this.AppointmentTime.Value = string.Empty;
            this.IncludeLunchDinner.Value = string.Empty;
            this.IncludeOvertime.Value = string.Empty;
            this.BreakHours.Value = string.Empty;
            this.BreakMinutes.Value = string.Empty;
            this.EndDate.Value = string.Empty;
            this.EndDateDay.Value = string.Empty;
            this.EndDateTime.Value = string.Empty;
            this.EpisodeReason.Value = string.Empty;
            this.ErrorString.Value = string.Empty;
            this.OtherReason.Value = string.Empty;
            this.OvertimeBeginTime.Value = string.Empty;
            this.OvertimeEndTime.Value = string.Empty;
            this.PFLMessage.Value = string.Empty;
            this.ProviderName.Value = string.Empty;
            // A fresh ClaimListItem keeps SelectedLeave.Value.Value non-null, which
            // OnSelectedLeaveChange dereferences.
            this.SelectedLeave.Value = new KeyValuePair<string, ClaimListItem>( AppResources.Text_Select, new ClaimListItem() );
            this.ShowErrorBox.Value = false;
            this.StartDate.Value = string.Empty;
            this.StartDateDay.Value = string.Empty;
            this.StartDateTime.Value = string.Empty;
            this.TypeOfCare.Value = string.Empty;

            this.IncludeLunchDinnerIndicator.Value = false;
            this.IncludeOvertimeIndicator.Value = false;
            this.DisplayPFLMessage.Value = false;

            // The flags are not covered by the ResetToOriginalValue calls above, so they are
            // written directly.
            this.ClearIndicators();

            // Accepting after the writes makes the blank values, not the earlier originals, the
            // baseline for IsDirty.
            this.AcceptChanges();

            // Only the constructor sets speedUp to true, so a later reset runs its assignments
            // with speedUp already false.
            this.speedUp = false;
        }

        /// <summary>
        /// Clears all five reason flags, so at most one is true after OnAbsenceReasonChange.
        /// </summary>
        private void ClearIndicators()
        {
            this.AbsenceReasonIndicatorBonding.Value   = false;
            this.AbsenceReasonIndicatorEpisode.Value   = false;
            this.AbsenceReasonIndicatorGeneral.Value   = false;
            this.AbsenceReasonIndicatorTreatment.Value = false;
            this.AbsenceReasonIndicatorOther.Value     = false;
        }

        /// <summary>
        /// Sets the single flag that matches the reason label, leaving all of them false for an
        /// empty, Select or unknown label, then validates partially.
        /// </summary>
        private void OnAbsenceReasonChange()
        {
            this.ClearIndicators();

            if ( this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_Bonding )
            {
                this.AbsenceReasonIndicatorBonding.Value = true;
            }
            else if ( this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_Episode )
            {
                this.AbsenceReasonIndicatorEpisode.Value = true;
            }
            else if ( this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_General )
            {
                this.AbsenceReasonIndicatorGeneral.Value = true;
            }
            else if ( this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_Treatment )
            {
                this.AbsenceReasonIndicatorTreatment.Value = true;
            }
            else if ( this.AbsenceReason.Value == AppResources.AddAbsence_AbsenceReason_Other )
            {
                this.AbsenceReasonIndicatorOther.Value = true;
            }

            this.IsValid( false );
        }

        /// <summary>
        /// IncludeLunchDinnerIndicator is true only for Yes; No and a blank answer both give false.
        /// </summary>
        private void OnIncludeLunchDinnerChange()
        {
            if ( this.IncludeLunchDinner.Value == AppResources.Text_Yes )
            {
                this.IncludeLunchDinnerIndicator.Value = true;
            }
            else
            {
                this.IncludeLunchDinnerIndicator.Value = false;
            }

            // This partial run rechecks lunch/dinner itself. The break fields are rechecked only
            // when they are dirty, so their errors from an earlier Yes remain until they change or
            // a full run clears them.
            this.IsValid( false );
        }

        /// <summary>
        /// Same pattern as OnIncludeLunchDinnerChange, applied to overtime and its begin and end
        /// fields.
        /// </summary>
        private void OnIncludeOvertimeChange()
        {
            if ( this.IncludeOvertime.Value == AppResources.Text_Yes )
            {
                this.IncludeOvertimeIndicator.Value = true;
            }
            else
            {
                this.IncludeOvertimeIndicator.Value = false;
            }

            this.IsValid( false );
        }

        private void OnSelectedLeaveChange()
        {
            // Matches ProductPackage exactly against "PFL", case-sensitively; a null
            // ProductPackage is treated as not PFL through the ?? false.
            if ( this.SelectedLeave.Value.Value.ProductPackage?.Equals( "PFL" ) ?? false )
            {
                // PFLMessage is not part of IsDirty or HasAnyErrors, so setting it does not make
                // the form dirty or invalid.
                this.PFLMessage.Value = AppResources.AddAbsence_Header_Message_PFL;
                this.DisplayPFLMessage.Value = true;
            }
            else
            {
                this.PFLMessage.Value = string.Empty;
                this.DisplayPFLMessage.Value = false;
            }

            this.IsValid( false );
        }
    }
}
