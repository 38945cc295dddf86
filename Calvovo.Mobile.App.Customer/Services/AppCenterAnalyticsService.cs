/*
 * Sends analytics events and handled exceptions to App Center, which is started in the constructor
 * with its Analytics and Crashes modules. The user id stored by SetUserId is attached as
 * user_identifier to every event and error sent from here. Until SetUserId is called, an empty
 * string is sent.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Services;

namespace Calvovo.Mobile.App.Customer.Services
{
    public class AppCenterAnalyticsService : BaseAnalyticsService
    {
        const int MaxPropertyLength = 125;

        string userId = string.Empty;

        public AppCenterAnalyticsService()
        {
            AppCenter.Start("ios=<APPCENTER_IOS_SECRET>;android=<APPCENTER_ANDROID_SECRET>", typeof(Analytics), typeof(Crashes));
        }
        public override void SetUserId(string userId)
        {
            this.userId = userId;
        }

        public override void SetUserProperty(string name, string value)
        {
            // Forwards the pair as a tuple under the event name set_user_property rather than
            // storing a user attribute.
            TrackEvent("set_user_property", Tuple.Create(name, value));
        }

        public override void TrackEvent(TrackableEvent eventInfo)
        {
            if (eventInfo?.Name == null)
                return;

            // Fills in the caller's own object: a missing dictionary is created, and any caller
            // value under user_identifier is overwritten.
            if (eventInfo.Properties == null)
                eventInfo.Properties = new Dictionary<string, string>();

            eventInfo.Properties["user_identifier"] = userId;

            Analytics.TrackEvent(eventInfo.Name, eventInfo.Properties);
        }

        /// <summary>
        /// When callers omit them, the member name, path and line are filled in at the call site by
        /// the caller-info attributes.
        /// </summary>
        public override void TrackException(
            Exception ex,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0,
            Dictionary<string, string> additionalProperties = null)
        {
            // Keeps the last 125 characters, where the file name sits. A 200-character path
            // becomes its characters from index 75 on.
            var trimmedFilePath =
                   sourceFilePath.Length > MaxPropertyLength
                   ? sourceFilePath.Substring(sourceFilePath.Length - MaxPropertyLength)
                   : sourceFilePath;

            var properties = new Dictionary<string, string> {
                { "CallerMemberName", memberName },
                { "CallerFilePath", trimmedFilePath },
                { "CallerLineNumber", sourceLineNumber.ToString() },
                { "user_identifier", userId }
            };

            if (additionalProperties != null && additionalProperties.Any())
            {
                // Extra properties are added after the standard four.
                properties.AddRange(additionalProperties);
            }

            Crashes.TrackError(ex, properties);
        }
    }
}
