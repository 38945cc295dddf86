using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    /// <summary>
    /// Interface that defines expected analytic methods
    /// </summary>
    public interface IAnalyticsService
    {
        /// <summary>
        /// Sets the identifier of the user by the UUID. The Unique User
        /// ID is set here and is then encrypted/hashed and the hash of 
        /// the UUID is sent to analytics
        /// </summary>
        /// <param name="userId">user's UUID</param>
        void SetUserId(string userId);

        /// <summary>
        /// Allows the setting of a property that describes a user
        /// </summary>
        /// <param name="name">name of the property</param>
        /// <param name="value">value of the property</param>
        void SetUserProperty(string name, string value);

        /// <summary>
        /// Tracks a specific event using the passed in event name
        /// </summary>
        /// <param name="name">name of the event</param>
        /// <param name="properties">(OPTIONAL) array of tuples storing additional properties to track </param>
        void TrackEvent(string name, params Tuple<string, string>[] properties);

        /// <summary>
        /// Tracks a specific event using a <see cref="TrackableEvent"/> object
        /// </summary>
        /// <param name="eventInfo">an object containing event information</param>
        void TrackEvent(TrackableEvent eventInfo);

        /// <summary>
        /// Executes the passed in code and tracks any exceptions that occur. Original
        /// exceptions are rethrown.
        /// </summary>
        /// <param name="block">the code to execute</param>
        /// <param name="throwExceptions">(OPTIONAL) whether or not to throw exceptions that occur. False by default</param>
        /// <param name="memberName">(AUTO-POPULATED) the method that started the call to this method</param>
        /// <param name="sourceFilePath">(AUTO-POPULATED) the file path of the caller of this method</param>
        /// <param name="sourceLineNumber">(AUTO-POPULATED)the line number within the file of the caller of this method</param>
        /// <returns><see langword="true"/> if the code was executed and no exception was thrown</returns>
        bool TryAndTrack(Action block, bool throwExceptions = false, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        /// <summary>
        /// Executes the passed in code and tracks any exceptions that occur. Original
        /// exceptions are rethrown
        /// </summary>
        /// <param name="block">the code to execute</param>
        /// <param name="throwExceptions">(OPTIONAL) whether or not to throw exceptions that occur. False by default</param>
        /// <param name="memberName">(AUTO-POPULATED) the method that started the call to this method</param>
        /// <param name="sourceFilePath">(AUTO-POPULATED) the file path of the caller of this method</param>
        /// <param name="sourceLineNumber">(AUTO-POPULATED) the line number within the file of the caller of this method</param>
        /// <returns><see langword="true"/> if the code was executed and no exception was thrown</returns>
        Task<bool> TryAndTrackAsync(Func<Task> block, bool throwExceptions = false, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        /// <summary>
        /// Tracks an exception that occurred
        /// </summary>
        /// <param name="ex">the exception that occurred</param>
        /// <param name="memberName">(AUTO-POPULATED) the method that started the call to this method</param>
        /// <param name="sourceFilePath">(AUTO-POPULATED) the file path of the caller of this method</param>
        /// <param name="sourceLineNumber">(AUTO-POPULATED) the line number within the file of the caller of this method</param>
        /// <param name="additionalProperties">(OPTIONAL) additional properties to track with the exception (ie: fail reason)</param>
        void TrackException(Exception ex, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0, Dictionary<string, string> additionalProperties = null);
    }
}
