using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Services
{
    public abstract class BaseAnalyticsService : IAnalyticsService
    {
        public abstract void SetUserId(string userId);
        public abstract void SetUserProperty(string name, string value);
        public abstract void TrackEvent(TrackableEvent eventInfo);

        /// <summary>
        /// Track event without instantiating TrackableEvent
        /// Usage: TrackEvent("event_name", Tuple.Create("key", "value"))
        /// </summary>
        /// <param name="name">Event name</param>
        /// <param name="properties">Array of event attributes</param>
        public void TrackEvent(
            string name, 
            params Tuple<string, string>[] properties)
        {
            // Properties must already be initialized by TrackableEvent, since it is filled without
            // being created here.
            var eventInfo = new TrackableEvent
            {
                Name = name
            };

            foreach (var attr in properties)
            {
                // Two tuples with the same key make Add throw.
                eventInfo.Properties.Add(attr.Item1, attr.Item2);
            }

            TrackEvent(eventInfo);
        }

        /// <summary>
        /// Track exception, can be called from the catch block of a try-catch
        /// Also has optional method caller param to gain context of the method
        /// and file where the exception occurred
        /// </summary>
        /// <param name="ex">Exception thrown during operation</param>
        public virtual void TrackException(
            Exception ex, 
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0,
            Dictionary<string, string> additionalProperties = null)
        {
            // Assigning through the indexer replaces existing keys, so the same exception object
            // can be tracked more than once through this method.
            ex.Data["CallerMemberName"] = memberName;
            ex.Data["CallerFilePath"] = sourceFilePath;
            ex.Data["CallerLineNumber"] = sourceLineNumber;

            // errorCount numbers each level's details, so keys from inner exceptions stay apart
            // from the outer one's.
            int errorCount = 0;
            var exception = ex.GetExceptionDetails(errorCount);
            var innerException = ex.InnerException;
            // At most ten inner exceptions are walked, which bounds the work on very deep or
            // cyclic chains.
            while (innerException != null && errorCount < 10)
            {
                errorCount++;
                var innerExceptionDetails = innerException.GetExceptionDetails(errorCount);
                foreach (var innerPair in innerExceptionDetails)
                {
                    // Add throws on a duplicate key, so detail keys must differ per errorCount.
                    exception.Add(innerPair.Key, innerPair.Value);
                }
                innerException = innerException.InnerException;
            }

            if (additionalProperties != null && additionalProperties.Any())
            {
                // Extra properties are merged last, and a key matching a detail key would collide.
                exception.AddRange(additionalProperties);
            }

            TrackEvent(new TrackableEvent
            {
                Name = "application_exception",
                Properties = exception
            });
        }

        /// <summary>
        /// Wrap a method in a try-catch, returns true if no exception occurs
        /// and tracks all exceptions
        /// </summary>
        public bool TryAndTrack(
            Action block, 
            bool throwExceptions = false, 
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            try
            {
                block();
                return true;
            }
            catch (Exception ex)
            {
                // The caller info of TryAndTrack is passed on, so the report names the wrapping
                // caller rather than this method.
                TrackException(ex, memberName, sourceFilePath, sourceLineNumber);
                if (throwExceptions)
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Wrap an async method in a try-catch, returns true if no exception occurs
        /// and tracks all exceptions
        /// </summary>
        public async Task<bool> TryAndTrackAsync(
            Func<Task> block, 
            bool throwExceptions = false, 
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            try
            {
                // Awaiting inside the try makes faults of the returned task reach the catch as
                // well.
                await block();
                return true;
            }
            catch (Exception ex)
            {
                TrackException(ex, memberName, sourceFilePath, sourceLineNumber);
                if (throwExceptions)
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Prepare key value pair because some analytic service providers(App Center)
        /// enforce a 40 char limit on keys and 100 char limit on values
        /// </summary>
        protected Tuple<string, string> PrepareKeyValue(string key, string value)
        {
            // Spaces become underscores and case is lowered before cutting, so "Screen Name"
            // becomes "screen_name".
            var newKey = key.Replace(' ', '_').ToLower();
            // A null value is sent as an empty string.
            var newValue = value ?? string.Empty;

            // Keys longer than 40 characters are cut to the first 40; values past 100 are cut to
            // 100.
            if (newKey.Length > 40)
            {
                newKey = newKey.Substring(0, 40);
            }

            if (newValue.Length > 100)
            {
                newValue = newValue.Substring(0, 100);
            }

            return Tuple.Create(newKey, newValue);
        }
    }
}
