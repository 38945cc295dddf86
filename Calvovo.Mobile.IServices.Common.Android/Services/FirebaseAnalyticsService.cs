/*
 * Forwards the user ID, user properties and events to Firebase Analytics. Each call fetches the
 * FirebaseAnalytics instance for the application context.
 */
using Android.App;
using Firebase.Analytics;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Services;

namespace Calvovo.Mobile.IServices.Common.Android.Services
{
    public class FirebaseAnalyticsService : BaseAnalyticsService
    {
        public override void SetUserId(string userId)
        {
            FirebaseAnalytics fireAnalytics = FirebaseAnalytics.GetInstance(Application.Context);
            fireAnalytics.SetUserId(userId);
        }

        public override void SetUserProperty(string name, string value)
        {
            FirebaseAnalytics fireAnalytics = FirebaseAnalytics.GetInstance(Application.Context);
            fireAnalytics.SetUserProperty(name, value);
        }

        public override void TrackEvent(TrackableEvent eventInfo)
        {
            var eventData = new global::Android.OS.Bundle();

            // Each event property is passed through the base class's PrepareKeyValue and stored as
            // a string entry in the bundle. The bundle is then logged under the event's name.
            foreach (var item in eventInfo.Properties)
            {
                (string key, string value) = PrepareKeyValue(item.Key, item.Value);
                eventData.PutString(key, value);
            }

            FirebaseAnalytics fireAnalytics = FirebaseAnalytics.GetInstance(Application.Context);
            fireAnalytics.LogEvent(eventInfo.Name, eventData);
        }
    }
}
