// Stands in for the insurer's backend API: texting, benefits-letter and W-2 delivery preferences.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    internal static class PreferenceEndpoints
    {
        private const string Purpose = "Claim Leave Information";
        private const string Medium = "Claim Leave Information Texting";

        public static void Map(WebApplication app, Store store)
        {
            // 404 until a texting preference has been set.
            app.MapGet("/MobileServices/v1/communicationPreferences", Http.Protected(store, async (context, user) =>
            {
                lock (store.Sync)
                {
                    var preferences = user.Preferences;
                    if (preferences.Texting == null)
                    {
                        return Http.NotFound("communication preference");
                    }
                    var option = new JObject
                    {
                        ["communicationPurpose"] = Purpose,
                        ["communicationMedium"] = Medium,
                        ["communicationPreferenceValue"] = preferences.Texting == "8449" ? "Opt-In" : "Opt-Out",
                        ["emails"] = new JArray(new JObject { ["email"] = user.Email })
                    };
                    if (!string.IsNullOrEmpty(preferences.TextPhone))
                    {
                        option["telephones"] = new JArray(new JObject { ["telephone"] = preferences.TextPhone });
                    }
                    return Http.Json(new JObject
                    {
                        ["person"] = new JObject
                        {
                            ["dateOfBirth"] = user.Birthdate?.Length >= 10 ? user.Birthdate.Substring(0, 10) : user.Birthdate,
                            ["enterpriseIdentifier"] = user.EnterpriseIdentifier,
                            ["communicationChannelOptions"] = new JArray(option)
                        }
                    });
                }
            }));

            // 8449 needs a 10-digit phone (400 otherwise); 8450 keeps no phone.
            app.MapPost("/MobileServices/v1/CorrespondencePreference/SetTextingPreference", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var preference = Http.Field(body, "TextMessagePreference");
                var phone = Http.Field(body, "PhoneNumber")?.Trim() ?? string.Empty;
                if (preference != "8449" && preference != "8450")
                {
                    return Http.BadRequest("TextMessagePreference must be 8449 or 8450");
                }
                if (preference == "8449" && phone.Count(char.IsDigit) != 10)
                {
                    return Http.BadRequest("PhoneNumber must have 10 digits");
                }
                lock (store.Sync)
                {
                    user.Preferences.Texting = preference;
                    user.Preferences.TextPhone = preference == "8449" ? phone : null;
                    return Http.Ok();
                }
            }));

            // Letters and W-2 forms: the same read and write, each on its own stored choice (8449 electronic, 8450 mail).
            var correspondence = new (string Name, Func<UserRecord, string> Get, Action<UserRecord, string> Set)[]
            {
                ("CorrespondencePreference", u => u.Preferences.Correspondence, (u, tone) => u.Preferences.Correspondence = tone),
                ("W2CorrespondencePreference", u => u.Preferences.W2, (u, tone) => u.Preferences.W2 = tone),
            };
            foreach (var (name, get, set) in correspondence)
            {
                app.MapPost($"/MobileServices/v1/CorrespondencePreference/Get{name}", Http.Protected(store, async (context, user) =>
                {
                    await Http.ReadBody(context);
                    lock (store.Sync)
                    {
                        return Http.Text(get(user));
                    }
                }));

                app.MapPost($"/MobileServices/v1/CorrespondencePreference/Set{name}", Http.Protected(store, async (context, user) =>
                {
                    var tone = Http.Field(await Http.ReadJsonObject(context), "Tone");
                    if (tone != "8449" && tone != "8450")
                    {
                        return Http.BadRequest("Tone must be 8449 or 8450");
                    }
                    lock (store.Sync)
                    {
                        set(user, tone);
                        return Http.Ok();
                    }
                }));
            }
        }
    }
}
