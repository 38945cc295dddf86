using System;
using System.Collections;
using System.Collections.Generic;

namespace Calvovo.Mobile.IServices.Common.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Type, message, stack trace and Data entries of one exception, each key suffixed with
        /// errorCount (e.g. "message_1") so the levels of an inner-exception chain stay apart.
        /// </summary>
        public static Dictionary<string, string> GetExceptionDetails(this Exception exception, int errorCount)
        {
            var details = new Dictionary<string, string>
            {
                { $"type_{errorCount}", exception.GetType().FullName },
                { $"message_{errorCount}", exception.Message },
                { $"stacktrace_{errorCount}", exception.StackTrace }
            };

            foreach (DictionaryEntry entry in exception.Data)
            {
                details[$"{entry.Key}_{errorCount}"] = entry.Value?.ToString();
            }

            return details;
        }
    }
}
