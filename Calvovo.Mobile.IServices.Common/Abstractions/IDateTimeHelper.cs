using System;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    /// <summary>
    /// The result depends on the device's own time zone, so the same input can give different
    /// values on different devices.
    /// </summary>
    public interface IDateTimeHelper
    {
        /// <summary>
        /// Converts the given time from the given time zone to the timezone of the device
        /// </summary>
        /// <param name="dateTime">the <see cref="DateTime"/> representing the time in <paramref name="timeZoneId"/>'s local time</param>
        /// <param name="timeZoneId">the identifier string of the source timezone</param>
        /// <exception cref="TimeZoneNotFoundException">Thrown when <paramref name="timeZoneId"/> is not found</exception>
        /// <exception cref="ArgumentException">Thrown when the <paramref name="timeZoneId"/> does not contain time zone information</exception>
        DateTime ConvertFromTimeZoneToLocal(DateTime dateTime, string timeZoneId);
    }
}
