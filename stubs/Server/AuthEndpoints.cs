// Stands in for the insurer's backend API: sign-in token, revoke, directory user, security answer, password reset, eligibility, remote config.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    internal static class AuthEndpoints
    {
        /// <summary>The directory attributes UserUpdate stages.</summary>
        private static readonly string[] Attributes = { "mail", "userpassword", "uniquequestion", "uniqueanswer", "mobileeulaversionsigned", "mobiledateeulasigned" };

        public static void Map(WebApplication app, Store store)
        {
            // OAuth2 password grant (form fields). 400 + ErrorCode 52e = bad credentials, 533 = locked.
            app.MapPost("/v2/auth/oauth/v2/token", async (HttpContext context) =>
            {
                var values = await Http.ReadParameters(context);
                var username = Http.First(values, "username");
                var password = Http.First(values, "password");
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                {
                    return TokenError("invalid_request", "000", "username and password are required");
                }
                lock (store.Sync)
                {
                    var user = store.FindUser(username);
                    if (user == null)
                    {
                        return TokenError("invalid_grant", "52e", "invalid credentials");
                    }
                    if (user.Locked)
                    {
                        return TokenError("invalid_grant", "533", "account locked");
                    }
                    if (user.Password != password)
                    {
                        user.FailedLogins++;
                        if (user.FailedLogins >= Store.MaxFailedLogins)
                        {
                            user.Locked = true;
                            return TokenError("invalid_grant", "533", "account locked");
                        }
                        return TokenError("invalid_grant", "52e", "invalid credentials");
                    }
                    user.FailedLogins = 0;
                    var session = store.StartSession(user);
                    return Http.Json(new JObject
                    {
                        ["access_token"] = session.AccessToken,
                        ["expires_in"] = (int)Store.TokenLifetime.TotalSeconds,
                        ["refresh_token"] = session.RefreshToken
                    });
                }
            });

            // RFC 7009 style: the token in the query; access or refresh token.
            app.MapPost("/v2/auth/oauth/v2/token/revoke", async (HttpContext context) =>
            {
                var values = await Http.ReadParameters(context);
                var token = Http.First(values, "token");
                lock (store.Sync)
                {
                    foreach (var session in store.Sessions.Values.Where(s => s.AccessToken == token || s.RefreshToken == token).ToList())
                    {
                        store.Sessions.Remove(session.AccessToken);
                    }
                }
                return Http.Ok();
            });

            app.MapGet("/directory/v1/user", Http.Protected(store, async (context, user) =>
            {
                lock (store.Sync)
                {
                    return Http.Json(UserJson(user));
                }
            }));

            app.MapPatch("/directory/v1/user", Http.Protected(store, async (context, user) =>
            {
                var changes = ReadUpdate(Http.ParseJson(await Http.ReadBody(context)));
                if (changes == null || changes.Count == 0)
                {
                    return Http.BadRequest("no attributes to modify");
                }
                var unknown = changes.Keys.FirstOrDefault(k => !Attributes.Contains(k));
                if (unknown != null)
                {
                    return Http.BadRequest("Modification of attributes failed: unknown attribute " + unknown);
                }
                lock (store.Sync)
                {
                    if (changes.TryGetValue("mail", out var mail))
                    {
                        if (string.IsNullOrWhiteSpace(mail))
                        {
                            return Http.BadRequest("Modification of attributes failed: mail is required");
                        }
                        var owner = store.FindUser(mail);
                        if (owner != null && owner != user)
                        {
                            // The client reads this text in a 2xx reply as "user name already exists".
                            return Http.Text("LDAP: error code 1 - Entry already exists: " + mail.Trim());
                        }
                    }
                    if (changes.TryGetValue("userpassword", out var password))
                    {
                        if (string.IsNullOrEmpty(password))
                        {
                            return Http.BadRequest("Modification of attributes failed: password is required");
                        }
                        if (password == user.Password || user.PasswordHistory.Contains(password))
                        {
                            return Http.BadRequest("Modification of attributes failed: the password is in the password history");
                        }
                    }
                    string eulaDate = null;
                    if (changes.TryGetValue("mobiledateeulasigned", out var dateText))
                    {
                        if (!DateTime.TryParse(dateText, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                        {
                            return Http.BadRequest("Modification of attributes failed: mobiledateeulasigned is not a date");
                        }
                        eulaDate = date.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                    }

                    if (mail != null)
                    {
                        user.Email = mail.Trim();
                    }
                    if (password != null)
                    {
                        user.PasswordHistory.Add(user.Password);
                        user.Password = password;
                        user.MustChangePassword = false;
                    }
                    if (changes.TryGetValue("uniquequestion", out var question))
                    {
                        user.SecurityQuestion = question;
                    }
                    if (changes.TryGetValue("uniqueanswer", out var answer))
                    {
                        user.SecurityAnswer = answer;
                    }
                    if (changes.TryGetValue("mobileeulaversionsigned", out var version))
                    {
                        user.MobileEulaVersionSigned = version;
                    }
                    if (eulaDate != null)
                    {
                        user.MobileDateEulaSigned = eulaDate;
                    }
                    // Activation sends the password and the security answer together.
                    if (user.MustActivateAccount && password != null && answer != null)
                    {
                        user.MustActivateAccount = false;
                    }
                    return Http.Ok();
                }
            }));

            // 401 + 52f = wrong answer.
            app.MapPost("/directory/v1/user/verifysecurityanswer", Http.Protected(store, async (context, user) =>
            {
                var values = await Http.ReadParameters(context);
                var answer = Http.First(values, "answer");
                lock (store.Sync)
                {
                    if (string.IsNullOrWhiteSpace(answer) || user.SecurityAnswer == null ||
                        !string.Equals(answer.Trim(), user.SecurityAnswer.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return Http.Text("52f: the security answer is incorrect", 401);
                    }
                    return Http.Ok();
                }
            }));

            // Anonymous. A matching e-mail and last four of the SSN unlock the account (the reset mail itself is not
            // sent); otherwise 401 + 52g, which the client also shows as "sent".
            app.MapPost("/directory/v2/lostuser/resetpassword", async (HttpContext context) =>
            {
                var values = await Http.ReadParameters(context);
                var userId = Http.First(values, "userId");
                var last4 = Http.First(values, "last4Ssn");
                lock (store.Sync)
                {
                    var user = store.FindUser(userId);
                    if (user == null || string.IsNullOrEmpty(last4) || user.TaxId == null || !user.TaxId.EndsWith(last4.Trim(), StringComparison.Ordinal) || last4.Trim().Length != 4)
                    {
                        return Http.Text("52g: no matching user", 401);
                    }
                    user.Locked = false;
                    user.FailedLogins = 0;
                    return Http.Ok();
                }
            });

            app.MapPost("/MobileServices/v1/LogonUser/UserEligibility", Http.Protected(store, async (context, user) =>
            {
                lock (store.Sync)
                {
                    return Http.Json(new JObject
                    {
                        ["AgreementIdentifiers"] = new JArray(user.AgreementIdentifiers.ToArray()),
                        ["IsUserEligible"] = user.IsEligible
                    });
                }
            }));

            app.MapGet("/MobileServices/v1/Utility/RemoteConfig", () =>
            {
                lock (store.Sync)
                {
                    return Http.Json(store.RemoteConfig);
                }
            });
        }

        private static IResult TokenError(string error, string code, string description)
        {
            return Http.Json(new JObject
            {
                ["error"] = error,
                ["error_description"] = description,
                ["ErrorCode"] = code
            }, 400);
        }

        /// <summary>The User read.</summary>
        private static JObject UserJson(UserRecord user)
        {
            return new JObject
            {
                ["UserId"] = user.UserId,
                ["FirstName"] = user.FirstName,
                ["LastName"] = user.LastName,
                ["Email"] = user.Email,
                ["SecurityQuestion"] = user.SecurityQuestion,
                ["MustActivateAccount"] = user.MustActivateAccount,
                ["MustChangePassword"] = user.MustChangePassword,
                ["MobileEulaVersionSigned"] = user.MobileEulaVersionSigned,
                ["MobileDateEulaSigned"] = user.MobileDateEulaSigned,
                ["TaxId"] = user.TaxId,
                ["Birthdate"] = user.Birthdate
            };
        }

        /// <summary>A JSON Patch array ([{"op":"replace","path":"/mail","value":…}]); attribute names lower-cased,
        /// leading '/' dropped.</summary>
        private static Dictionary<string, string> ReadUpdate(JToken body)
        {
            var changes = new Dictionary<string, string>();
            if (body is JArray operations)
            {
                foreach (var operation in operations.OfType<JObject>())
                {
                    var path = Http.Field(operation, "path")?.TrimStart('/').ToLowerInvariant();
                    if (!string.IsNullOrEmpty(path))
                    {
                        changes[path] = Http.Field(operation, "value");
                    }
                }
            }
            else
            {
                return null;
            }
            return changes;
        }
    }
}
