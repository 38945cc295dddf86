// Stands in for the insurer's backend API: its in-memory state, seeded at start from seed.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    /// <summary>Communication preferences: codes 8449 (electronic / opt-in), 8450 (mail / opt-out), 3 or 0 (not set).</summary>
    public class Preferences
    {
        /// <summary>Texting: "8449", "8450", or null when never set (the read answers 404).</summary>
        public string Texting { get; set; }
        public string TextPhone { get; set; }
        public string Correspondence { get; set; } = "3";
        public string W2 { get; set; } = "0";
    }

    /// <summary>A directory user with the data the API keeps for them. Claims, absences and messages are kept
    /// in the client's wire shape (seed.json shows the keys).</summary>
    public class UserRecord
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public List<string> PasswordHistory { get; set; } = new List<string>();
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string TaxId { get; set; }
        public string Birthdate { get; set; }
        public string SecurityQuestion { get; set; }
        public string SecurityAnswer { get; set; }
        public bool MustActivateAccount { get; set; }
        public bool MustChangePassword { get; set; }
        public string MobileEulaVersionSigned { get; set; }
        public string MobileDateEulaSigned { get; set; }
        public bool IsEligible { get; set; } = true;
        public List<string> AgreementIdentifiers { get; set; } = new List<string>();
        public string EnterpriseIdentifier { get; set; }
        public string PtoAlertMessage { get; set; }
        public Preferences Preferences { get; set; } = new Preferences();
        public JArray Claims { get; set; } = new JArray();
        public JArray Absences { get; set; } = new JArray();
        public JArray Messages { get; set; } = new JArray();
        public int FailedLogins { get; set; }
        public bool Locked { get; set; }
    }

    public class Session
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public UserRecord User { get; set; }
        public DateTime Expires { get; set; }
    }

    public class Store
    {
        public const int MaxFailedLogins = 5;
        public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(8);

        /// <summary>Every handler holds this lock while it reads or writes the state.</summary>
        public readonly object Sync = new object();
        public List<UserRecord> Users { get; }
        public JObject RemoteConfig { get; }
        public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();
        /// <summary>Uploaded file bytes by FileUploadOmfId.</summary>
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();
        private int counter = 1000;

        public static JObject LoadSeed(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        public Store(JObject seed)
        {
            seed = (JObject)seed.DeepClone();
            ResolveDates(seed);
            Users = seed["Users"]?.ToObject<List<UserRecord>>() ?? new List<UserRecord>();
            RemoteConfig = seed["RemoteConfig"] as JObject ?? new JObject { ["Properties"] = new JObject() };
            foreach (var user in Users)
            {
                foreach (JObject claim in user.Claims)
                {
                    Normalize(claim);
                }
            }
        }

        public UserRecord FindUser(string email)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The user of a live Bearer token, or null.</summary>
        public UserRecord Authenticate(HttpContext context)
        {
            var header = context.Request.Headers["Authorization"].ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            var token = header.Substring(7).Trim();
            lock (Sync)
            {
                if (Sessions.TryGetValue(token, out var session) && session.Expires > DateTime.UtcNow)
                {
                    return session.User;
                }
                return null;
            }
        }

        public Session StartSession(UserRecord user)
        {
            var session = new Session { AccessToken = NewToken(), RefreshToken = NewToken(), User = user, Expires = DateTime.UtcNow + TokenLifetime };
            Sessions[session.AccessToken] = session;
            return session;
        }

        public static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
        }

        public string NewId(string prefix)
        {
            return prefix + (++counter).ToString(CultureInfo.InvariantCulture);
        }

        public static JObject FindClaim(UserRecord user, string identifier)
        {
            return user.Claims.OfType<JObject>().FirstOrDefault(c => (string)c["Identifier"] == identifier);
        }

        public static bool IsTrue(JToken token)
        {
            return string.Equals((string)token, bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Removes the claim's open tasks that match; true when any went.</summary>
        public static bool RemoveTasks(JObject claim, Func<JObject, bool> match)
        {
            var items = (JArray)claim["OutStandingItems"];
            var gone = items.OfType<JObject>().Where(match).ToList();
            foreach (var item in gone)
            {
                item.Remove();
            }
            return gone.Count > 0;
        }

        public static bool HasLinkAction(JObject task, string parameter)
        {
            return (task["Actions"] as JArray)?.OfType<JObject>().Any(a =>
                string.Equals((string)a["ActionTypeText"], "Link", StringComparison.OrdinalIgnoreCase) &&
                (string)a["ActionParameterText"] == parameter) == true;
        }

        public static void AddActivity(JObject claim, string description)
        {
            var now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            ((JArray)claim["RequestedInfoItems"]).Insert(0, new JObject
            {
                ["CompletedDate"] = now,
                ["CreatedDate"] = now,
                ["Description"] = description,
                ["Status"] = "Completed",
                ["StatusDate"] = now,
                ["StatusV2"] = "Received",
                ["Type"] = "Activity"
            });
        }

        public static JArray EnsureArray(JObject parent, string key)
        {
            if (!(parent[key] is JArray array))
            {
                parent[key] = array = new JArray();
            }
            return array;
        }

        private static JObject EnsureObject(JObject parent, string key)
        {
            if (!(parent[key] is JObject obj))
            {
                parent[key] = obj = new JObject();
            }
            return obj;
        }

        /// <summary>Gives a claim every list the client iterates, so reads and writes need no null checks.</summary>
        private static void Normalize(JObject claim)
        {
            if (claim["Identifier"] == null || claim["Identifier"].Type == JTokenType.Null)
            {
                claim["Identifier"] = string.Empty;
            }
            EnsureArray(claim, "OutStandingItems");
            EnsureArray(claim, "Payments");
            EnsureArray(claim, "RequestedInfoItems");
            foreach (JObject group in EnsureArray(claim, "Forms"))
            {
                EnsureArray(group, "Forms");
            }
            var correspondence = EnsureObject(claim, "Correspondence");
            var fromYou = EnsureObject(correspondence, "FromYou");
            EnsureArray(fromYou, "FaxesReceivedFromYou");
            EnsureArray(fromYou, "UploadedDocuments");
            EnsureArray(correspondence, "ToYou");
        }

        private static readonly Regex DateToken = new Regex(@"\{today(?<n>[+-]\d+)?\}");

        /// <summary>Seed strings may hold {today}, {today-3}, {today+5}: replaced by that date as yyyy-MM-dd, so
        /// recent letters and current-month absences stay recent. Dates a caller's parser made into DateTime values
        /// go back to ISO strings.</summary>
        private static void ResolveDates(JToken token)
        {
            if (token is JValue value)
            {
                if (value.Value is DateTime date)
                {
                    value.Value = date.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture);
                }
                else if (value.Value is DateTimeOffset offset)
                {
                    value.Value = offset.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture);
                }
                else if (value.Type == JTokenType.String)
                {
                    value.Value = DateToken.Replace((string)value.Value, m =>
                        DateTime.Today.AddDays(m.Groups["n"].Success ? int.Parse(m.Groups["n"].Value, CultureInfo.InvariantCulture) : 0)
                            .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                }
                return;
            }
            foreach (var child in token.Children().ToList())
            {
                ResolveDates(child is JProperty property ? property.Value : child);
            }
        }
    }
}
