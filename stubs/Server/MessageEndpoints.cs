// Stands in for the insurer's backend API: messages, and the last-worked, delivery and return-to-work submissions.
using System;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    internal static class MessageEndpoints
    {
        public static void Map(WebApplication app, Store store)
        {
            // Identifier and ClaimSourceSystem are absent for a general question; taskId answers an open task.
            app.MapPost("/MobileServices/v1/Message/SendMessage", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var text = Http.Field(body, "MessageBody");
                if (string.IsNullOrWhiteSpace(text))
                {
                    return Http.BadRequest("MessageBody is required");
                }
                var identifier = Http.Field(body, "Identifier") ?? string.Empty;
                var taskId = Http.Field(body, "taskId");
                lock (store.Sync)
                {
                    var claim = identifier.Length > 0 ? Store.FindClaim(user, identifier) : null;
                    if (identifier.Length > 0 && claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    user.Messages.Add(new JObject
                    {
                        ["ClaimId"] = identifier,
                        ["ErrorMessage"] = null,
                        ["Id"] = store.NewId("M"),
                        ["MessageBody"] = text,
                        ["MessageSendDate"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)
                    });
                    if (!string.IsNullOrEmpty(taskId))
                    {
                        foreach (var c in claim != null ? new[] { claim } : user.Claims.OfType<JObject>().ToArray())
                        {
                            Store.RemoveTasks(c, t => (string)t["TaskIdentifier"] == taskId);
                        }
                    }
                    return Http.Ok();
                }
            }));

            app.MapPost("/MobileServices/v1/Message/GetMessages", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var identifier = Http.Field(body, "Identifier") ?? string.Empty;
                lock (store.Sync)
                {
                    var messages = user.Messages.OfType<JObject>()
                        .Where(m => ((string)m["ClaimId"] ?? string.Empty) == identifier)
                        .Select(m => Http.Pick(m, new[] { "ClaimId", "ErrorMessage", "Id", "MessageBody", "MessageSendDate" }));
                    return Http.Json(new JArray(messages));
                }
            }));

            app.MapPost("/MobileServices/v1/Message/SendLastWorkedDateInfo", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var lastWorked = Day(Http.Field(body, "LWDDate"));
                if (lastWorked == null)
                {
                    return Http.BadRequest("LWDDate is required");
                }
                return KeyDates(store, user, body, "KeyDates_LastDayWorked", claim =>
                {
                    claim["LastDayWorked"] = lastWorked;
                    return $"Last day worked reported: {lastWorked}, {Http.Field(body, "HoursLWD")} of {Http.Field(body, "HoursScheduledLWD")} scheduled hours";
                });
            }));

            app.MapPost("/MobileServices/v1/Message/SendPregnancyInfo", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var delivered = Day(Http.Field(body, "ActualDeliveryDate"));
                if (delivered == null)
                {
                    return Http.BadRequest("ActualDeliveryDate is required");
                }
                return KeyDates(store, user, body, "KeyDates_Delivery", claim =>
                {
                    var lastWorked = Day(Http.Field(body, "LWDDate"));
                    if (lastWorked != null)
                    {
                        claim["LastDayWorked"] = lastWorked;
                    }
                    return $"Delivery reported: {delivered} ({Http.Field(body, "DeliveryMethod")})";
                });
            }));

            app.MapPost("/MobileServices/v1/Message/SendReturnToWorkInfo", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var returned = Day(Http.Field(body, "ReturnToWorkDate"));
                if (returned == null)
                {
                    return Http.BadRequest("ReturnToWorkDate is required");
                }
                return KeyDates(store, user, body, "KeyDates_ReturnToWork", claim =>
                {
                    claim["ReturnToWorkDate"] = returned;
                    return $"Return to work reported: {returned} ({Http.Field(body, "ReturnToWorkCode")})";
                });
            }));
        }

        /// <summary>Records a key-date submission on the claim: applies it, notes it in recent activity, keeps the
        /// request, and closes the claim's open tasks that link to that key-date page.</summary>
        private static Microsoft.AspNetCore.Http.IResult KeyDates(Store store, UserRecord user, JObject body, string taskParameter, Func<JObject, string> apply)
        {
            lock (store.Sync)
            {
                var claim = Store.FindClaim(user, Http.Field(body, "Identifier"));
                if (claim == null)
                {
                    return Http.NotFound("claim");
                }
                Store.AddActivity(claim, apply(claim));
                Store.EnsureArray(claim, "KeyDateSubmissions").Add(body);
                Store.RemoveTasks(claim, t => Store.HasLinkAction(t, taskParameter));
                return Http.Ok();
            }
        }

        /// <summary>yyyy-MM-dd of a client date ("…T…Z" wall-clock), or null when blank or not a date.</summary>
        private static string Day(string text)
        {
            return text != null && text.Length >= 10 &&
                   DateTime.TryParseExact(text.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)
                ? day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : null;
        }
    }
}
