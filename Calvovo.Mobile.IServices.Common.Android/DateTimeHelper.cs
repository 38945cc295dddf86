using System;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.IServices.Common.Android
{
    public class DateTimeHelper : IDateTimeHelper
    {
        public DateTime ConvertFromTimeZoneToLocal(DateTime dateTime, string timeZoneId)
        {
            // ConvertTime throws when a Utc- or Local-kind value is paired with a source zone that
            // does not match its kind, so the kind is cleared and the value read as wall-clock
            // time in timeZoneId.
            if (dateTime.Kind != DateTimeKind.Unspecified)
            {
                dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            }
            
            return TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.FindSystemTimeZoneById(timeZoneId), TimeZoneInfo.Local);
        }
    }
}
