// Stands in for the insurer's backend API: absence history, adding absences, the PTO alert and available leave time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    internal static class AbsenceEndpoints
    {
        private static readonly string[] AbsenceKeys =
        {
            "Start", "End", "Protections", "Title", "LeaveID", "LeaveReason", "LeaveTypeID", "PeriodID", "PeriodRequestedDate",
            "AbsenceReason", "AbsenceReportedDateTime"
        };

        private static readonly Dictionary<string, string> Reasons = new Dictionary<string, string>
        {
            ["10504"] = "Bonding",
            ["10505"] = "Episode",
            ["10506"] = "General care",
            ["10507"] = "Treatment",
            ["8188"] = "Other"
        };

        private const string LocalFormat = "yyyy-MM-ddTHH:mm:ss";

        public static void Map(WebApplication app, Store store)
        {
            // dateFrom/dateTo yyyy-MM-dd, both days included.
            app.MapGet("/MobileServices/v1/Absence/History", Http.Protected(store, async (context, user) =>
            {
                if (!TryDay(context.Request.Query["dateFrom"], out var from) || !TryDay(context.Request.Query["dateTo"], out var to))
                {
                    return Http.BadRequest("dateFrom and dateTo must be yyyy-MM-dd");
                }
                var end = to.AddDays(1);
                lock (store.Sync)
                {
                    var found = user.Absences.OfType<JObject>()
                        .Where(a => Start(a) < end && End(a) >= from)
                        .OrderBy(Start)
                        .Select(a => Http.Pick(a, AbsenceKeys));
                    return Http.Json(new JArray(found));
                }
            }));

            // A JSON array of absences; each names an active leave of the user.
            app.MapPost("/MobileServices/v1/Absence/AddAbsence", Http.Protected(store, async (context, user) =>
            {
                var body = Http.ParseJson(await Http.ReadBody(context));
                var requests = (body as JArray)?.OfType<JObject>().ToList() ?? (body is JObject single ? new List<JObject> { single } : null);
                if (requests == null || requests.Count == 0)
                {
                    return Http.BadRequest("expected an array of absences");
                }
                lock (store.Sync)
                {
                    var added = new List<JObject>();
                    foreach (var request in requests)
                    {
                        var leave = Store.FindClaim(user, Http.Field(request, "LegacyClaimId"));
                        if (leave == null || !Store.IsTrue(leave["IsActiveLeave"]))
                        {
                            return Http.BadRequest("LegacyClaimId is not an active leave");
                        }
                        if (!TryWallClock(Http.Field(request, "StartDate"), out var start) || !TryWallClock(Http.Field(request, "EndDate"), out var stop) || stop <= start)
                        {
                            return Http.BadRequest("StartDate and EndDate must be dates, the end after the start");
                        }
                        var reasonCode = Http.Field(request, "AbsenceReason") ?? string.Empty;
                        if (!Reasons.TryGetValue(reasonCode, out var reason))
                        {
                            return Http.BadRequest("unknown AbsenceReason");
                        }
                        var hours = SpanHours(start, stop);
                        if (Http.Field(request, "IncludeLunchDinner") == "Y")
                        {
                            hours -= ToInt(Http.Field(request, "BreakHours")) + ToInt(Http.Field(request, "BreakMinutes")) / 60.0;
                        }
                        var now = DateTime.Now.ToString(LocalFormat, CultureInfo.InvariantCulture);
                        added.Add(new JObject
                        {
                            ["Start"] = start.ToString(LocalFormat, CultureInfo.InvariantCulture),
                            ["End"] = stop.ToString(LocalFormat, CultureInfo.InvariantCulture),
                            ["Protections"] = new JArray((leave["LeaveProtections"] as JArray ?? new JArray()).Select(name => new JObject
                            {
                                ["ProtectionName"] = (string)name,
                                ["ProtectionStatus"] = "Pending",
                                ["ProtectionStatusReason"] = null,
                                ["Identifier"] = store.NewId("PR")
                            })),
                            ["Title"] = (string)leave["ProductDescription"],
                            ["LeaveID"] = (string)leave["Identifier"],
                            ["LeaveReason"] = (string)leave["ProductSecondaryDescription"],
                            ["LeaveTypeID"] = (string)leave["LeaveTypeID"],
                            ["PeriodID"] = store.NewId("P"),
                            ["PeriodRequestedDate"] = now,
                            ["AbsenceReason"] = reason,
                            ["AbsenceReportedDateTime"] = now,
                            ["Hours"] = Math.Max(0, Math.Round(hours, 2)),
                            ["Request"] = request.DeepClone()
                        });
                    }
                    foreach (var absence in added)
                    {
                        user.Absences.Add(absence);
                    }
                    return Http.Json(new JObject { ["ConfirmationNumber"] = store.NewId("ABS") });
                }
            }));

            app.MapPost("/mobileservices/v1/Absence/ShowPTOAlert", Http.Protected(store, async (context, user) =>
            {
                await Http.ReadBody(context);
                lock (store.Sync)
                {
                    return Http.Json(new JObject { ["Message"] = user.PtoAlertMessage });
                }
            }));

            // Form: ClaimIdentifier, BalanceEffectiveDate (yyyy-MM-dd or empty). Each time account of the leave
            // (seed: TimeAccounts with EntitledHours) less the hours of its absences up to that date.
            app.MapPost("/benefits/v1/AvailableProtectionTime", Http.Protected(store, async (context, user) =>
            {
                var form = await Http.ReadForm(context);
                var dateText = form["BalanceEffectiveDate"].ToString();
                DateTime? asOf = null;
                if (!string.IsNullOrEmpty(dateText))
                {
                    if (!TryDay(dateText, out var day))
                    {
                        return Http.BadRequest("BalanceEffectiveDate must be yyyy-MM-dd");
                    }
                    asOf = day.AddDays(1);
                }
                lock (store.Sync)
                {
                    var leave = Store.FindClaim(user, form["ClaimIdentifier"].ToString());
                    if (leave == null)
                    {
                        return Http.NotFound("claim");
                    }
                    var accounts = leave["TimeAccounts"] as JArray;
                    if (accounts == null)
                    {
                        return Http.Json(new JObject { ["Completion"] = new JObject { ["Successful"] = false }, ["AvailableProtectionTime"] = new JArray() });
                    }
                    var absences = user.Absences.OfType<JObject>()
                        .Where(a => (string)a["LeaveID"] == (string)leave["Identifier"] && (asOf == null || Start(a) < asOf))
                        .ToList();
                    var items = new JArray();
                    foreach (JObject account in accounts)
                    {
                        var name = (string)account["Name"];
                        var used = absences.Where(a => Protected(a, name)).Sum(Hours);
                        var entitled = (double?)account["EntitledHours"] ?? 0;
                        items.Add(new JObject
                        {
                            ["Account"] = new JObject
                            {
                                ["TimeAccountBalance"] = Math.Max(0, entitled - used).ToString("0.0#", CultureInfo.InvariantCulture),
                                ["TimeAccountUtilized"] = used.ToString("0.0#", CultureInfo.InvariantCulture)
                            },
                            ["TimeAccount"] = new JObject { ["TypeID"] = account["TypeID"]?.DeepClone(), ["Name"] = name }
                        });
                    }
                    return Http.Json(new JObject { ["Completion"] = new JObject { ["Successful"] = true }, ["AvailableProtectionTime"] = items });
                }
            }));
        }

        /// <summary>An absence counts against a time account when a protection of that name is not denied or cancelled.</summary>
        private static bool Protected(JObject absence, string accountName)
        {
            return (absence["Protections"] as JArray)?.OfType<JObject>().Any(p =>
                (string)p["ProtectionName"] == accountName &&
                (string)p["ProtectionStatus"] != "Denied" && (string)p["ProtectionStatus"] != "Cancelled") == true;
        }

        /// <summary>Stored hours, or the span: a whole day (00:00 to 23:59:59) counts as 8 hours a day.</summary>
        private static double Hours(JObject absence)
        {
            return absence["Hours"] != null ? (double)absence["Hours"] : SpanHours(Start(absence), End(absence));
        }

        private static double SpanHours(DateTime start, DateTime end)
        {
            if (start.TimeOfDay == TimeSpan.Zero && end.Hour == 23 && end.Minute == 59)
            {
                return 8 * ((end.Date - start.Date).Days + 1);
            }
            return (end - start).TotalHours;
        }

        private static DateTime Start(JObject absence) => Parse((string)absence["Start"]);

        private static DateTime End(JObject absence) => Parse((string)absence["End"]);

        private static DateTime Parse(string text)
        {
            DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value);
            return value;
        }

        private static bool TryDay(string text, out DateTime day)
        {
            return DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day);
        }

        /// <summary>The client writes device wall-clock time with a literal Z; keep the wall-clock time.</summary>
        private static bool TryWallClock(string text, out DateTime value)
        {
            value = default;
            return text != null && text.Length >= 19 &&
                   DateTime.TryParseExact(text.Substring(0, 19), LocalFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
        }

        private static int ToInt(string text)
        {
            int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value);
            return value;
        }
    }
}
