/*
 * Holds one absence or leave record and derives display text from it: date and time strings from
 * Start and End, a list subtitle whose shape depends on the classification in LeaveDateType, and a
 * single Status rolled up from the Protections array. Every value is computed on each property
 * read, so setting Start, End or Protections changes all dependent strings with no refresh step.
 * Most date strings use the invariant culture, which fixes English month names and AM/PM markers.
 */
using System;
using System.Linq;
using System.Globalization;
using Calvovo.Mobile.App.Customer.Views.ValueConverters;

namespace Calvovo.Mobile.App.Customer.Models
{
    public class AbsenceHistoryItem
    {
        const string LongMonthFormat = "MMMM";
        const string Meridiem = "tt";
        /// <summary>
        /// Alone, "d" would select the short date pattern, but here it only appears inside longer
        /// formats, where it means day of month without a leading zero.
        /// </summary>
        const string ShortDayFormat = "d";
        const string ShortMonthFormat = "MMM";
        /// <summary>
        /// Hour on a 12-hour clock without a leading zero; the tt designator is added separately to
        /// give AM or PM.
        /// </summary>
        const string ShortTimeFormat = "h:mm";
        const string YearFormat = "yyyy";

        public DateTime End { get; set; }
        public string DetailEndDateShort => End.ToString($"{ShortMonthFormat} {ShortDayFormat}, {YearFormat}", CultureInfo.InvariantCulture);
        public string DetailEndTime => End.ToString($"{ShortTimeFormat} {Meridiem}");
        public string DetailStartDateShort => Start.ToString($"{ShortMonthFormat} {ShortDayFormat}, {YearFormat}", CultureInfo.InvariantCulture);

        public string DetailStartDateTimeLong
        {
            get
            {
                // The day number is run through the suffix converter with the current culture, and
                // a null result becomes an empty string.
                var day = (new DaySuffixConverter()).Convert(Start.Day.ToString(), typeof(string), null, CultureInfo.CurrentCulture)?.ToString() ?? string.Empty;
                // The suffixed day is wrapped in single quotes so the formatter copies it as
                // literal text instead of reading its letters as format specifiers.
                return Start.ToString($"{LongMonthFormat} '{day}', {YearFormat}", CultureInfo.InvariantCulture);
            }
        }
        public string DetailStartTime => Start.ToString($"{ShortTimeFormat} {Meridiem}");
        public string EndShortMonthDate => End.ToString($"{ShortMonthFormat} {ShortDayFormat}", CultureInfo.InvariantCulture);
        /// <summary>
        /// No space sits between the time and the designator, so a time prints as 9:05AM.
        /// </summary>
        public string EndShortMonthDateTime => End.ToString($"{ShortMonthFormat} {ShortDayFormat} {ShortTimeFormat}{Meridiem}", CultureInfo.InvariantCulture);

        /// <summary>
        /// Either Start or End left at DateTime.MinValue gives Invalid. A start at exactly midnight
        /// with an end at 23:59:59 counts as whole days, and the end's milliseconds are not
        /// checked. Such a pair gives StartDateOnly when both fall on the same calendar day and
        /// DatesOnly otherwise. Any other times give DateTimes, so a start at 09:00 gives DateTimes
        /// whatever the end is.
        /// </summary>
        public DateType LeaveDateType
        {
            get
            {
                var start = Start;
                if (start > DateTime.MinValue)
                {
                    var end = End;
                    if (end > DateTime.MinValue)
                    {
                        if (start.Hour == 0 && start.Minute == 0 && start.Second == 0 && start.Millisecond == 0 &&
                            end.Hour == 23 && end.Minute == 59 && end.Second == 59)
                        {
                            if (start.Year == end.Year &&
                                start.Month == end.Month &&
                                start.Day == end.Day)
                            {
                                return DateType.StartDateOnly;
                            }

                            return DateType.DatesOnly;
                        }
                        return DateType.DateTimes;
                    }
                }
                return DateType.Invalid;
            }
        }

        /// <summary>
        /// Chooses the text for a list row from LeaveDateType; an Invalid pair yields null rather
        /// than an empty string.
        /// </summary>
        public string ListSubtitle
        {
            get
            {
                switch (LeaveDateType)
                {
                    case DateType.StartDateOnly:
                        return $"Starting on {StartLongMonthDate}";
                    case DateType.DatesOnly:
                        return $"{StartShortMonthDate} - {EndShortMonthDate}";
                    case DateType.DateTimes:
                        return $"{StartShortMonthDateTime} - {EndShortMonthDateTime}";
                    default:
                        return null;
                }
            }
        }

        public string StartLongMonthDate => Start.ToString($"{LongMonthFormat} {ShortDayFormat}", CultureInfo.InvariantCulture);
        public string StartShortMonthDate => Start.ToString($"{ShortMonthFormat} {ShortDayFormat}", CultureInfo.InvariantCulture);
        public string StartShortMonthDateTime => Start.ToString($"{ShortMonthFormat} {ShortDayFormat} {ShortTimeFormat}{Meridiem}", CultureInfo.InvariantCulture);

        public string Status
        {
            get
            {
                // This default is returned when Protections is null or empty, or when no entry
                // matches approved, pending or denied.
                var status = "Unavailable";

                if (Protections != null)
                {
                    // Is any absence detail pending?
                    bool pending = Protections.Any(p => p.ProtectionStatus.Equals(ProtectionStatusValues.Pending, StringComparison.OrdinalIgnoreCase));

                    // Is any absence detail approved?
                    bool approved = Protections.Any(p => p.ProtectionStatus.Equals(ProtectionStatusValues.Approved, StringComparison.OrdinalIgnoreCase));

                    // If none approved or pending, is any absence detail denied?
                    bool denied = Protections.Any(p => p.ProtectionStatus.Equals(ProtectionStatusValues.Denied, StringComparison.OrdinalIgnoreCase));

                    bool cancelled = Protections.Any(p => p.ProtectionStatus.Equals(ProtectionStatusValues.Cancelled, StringComparison.OrdinalIgnoreCase));

                    // Priority is approved, then pending, then denied, whatever the order of
                    // entries: one Pending entry plus one Approved entry gives Approved.
                    if (approved)
                        status = ProtectionStatusValues.Approved;
                    else if (pending)
                        status = ProtectionStatusValues.Pending;
                    else if (denied)
                        status = ProtectionStatusValues.Denied;
                }

                return status;
            }
        }

        public ProtectionItem[] Protections { get; set; }
        public DateTime Start { get; set; }

        public string Title { get; set; }

        public string LeaveID { get; set; }
        public string LeaveReason { get; set; }
        public string LeaveTypeID { get; set; }
        public string PeriodID { get; set; }
        public string PeriodRequestedDate { get; set; }
        public string AbsenceReason { get; set; }
        public string AbsenceReportedDateTime { get; set; }

        public enum DateType
        {
            StartDateOnly,
            DatesOnly,
            DateTimes,
            Invalid
        }

        private static class ProtectionStatusValues
        {
            public const string Approved = "Approved";
            public const string Cancelled = "Cancelled";
            public const string Denied = "Denied";
            public const string Pending = "Pending";
            public const string Unavailable = "Unavailable";
        }
    }
}
