using System;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.IServices.Common.Android
{
    public class DateTimeHelper : IDateTimeHelper
    {
        public DateTime ConvertFromTimeZoneToLocal(DateTime dateTime, string timeZoneId)
        {
            // ConvertTime throws when a Utc-kind value is paired with a source zone other than
            // UTC, so the kind is cleared and the value read as wall-clock time in timeZoneId.
            if (dateTime.Kind == DateTimeKind.Utc)
            {
                dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            }
            
            return TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.FindSystemTimeZoneById(timeZoneId), TimeZoneInfo.Local);
        }
    }
}
