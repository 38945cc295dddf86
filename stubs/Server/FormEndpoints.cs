// Stands in for the insurer's backend API: e-authorization forms (list, HTML, submit).
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    internal static class FormEndpoints
    {
        private static readonly string[] FormKeys =
        {
            "FormName", "FormDisplayName", "FormDescription", "IsFormSubmittedOnline", "IsOnlineSubmissionAllowed", "DocumentCategoryIdentifier"
        };

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/MobileServices/v1/EAuth/GetEAuthFormList", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                lock (store.Sync)
                {
                    var claim = Store.FindClaim(user, Http.Field(body, "Identifier"));
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    var groups = ((JArray)claim["Forms"]).OfType<JObject>().Select(g =>
                    {
                        var group = Http.Pick(g, new[] { "FormDisplayGroupName", "FormDisplayGroupDescription", "FormDisplayGroupDisclaimer", "Forms" });
                        group["Forms"] = new JArray(((JArray)g["Forms"]).OfType<JObject>().Select(f => Http.Pick(f, FormKeys)));
                        return group;
                    });
                    return Http.Json(new JArray(groups));
                }
            }));

            // ?formName=…: the form's HTML, written from its data (seed: display name, description, Text).
            app.MapGet("/MobileServices/v1/EAuth/GetEAuthForm", Http.Protected(store, async (context, user) =>
            {
                var formName = context.Request.Query["formName"].ToString();
                lock (store.Sync)
                {
                    var found = user.Claims.OfType<JObject>()
                        .SelectMany(c => ((JArray)c["Forms"]).OfType<JObject>())
                        .SelectMany(g => ((JArray)g["Forms"]).OfType<JObject>().Select(f => (Group: g, Form: f)))
                        .FirstOrDefault(x => (string)x.Form["FormName"] == formName);
                    if (found.Form == null)
                    {
                        return Http.NotFound("form");
                    }
                    var html = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\">" +
                               $"<title>{Encode(found.Form["FormDisplayName"])}</title></head><body>" +
                               $"<h1>{Encode(found.Form["FormDisplayName"])}</h1>" +
                               $"<p>{Encode(found.Form["FormDescription"])}</p>" +
                               $"<p>{Encode(found.Form["Text"])}</p>" +
                               $"<p><em>{Encode(found.Group["FormDisplayGroupDisclaimer"])}</em></p>" +
                               $"<p>{Encode(found.Form["FormName"])}</p></body></html>";
                    return Http.Text(html, 200, "text/html; charset=utf-8");
                }
            }));

            // The accepted form is marked submitted, kept as a document from the customer, and closes Forms tasks
            // once no form of the claim is left to sign.
            app.MapPost("/MobileServices/v1/EAuth/SubmitForm", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var name = Http.Field(body, "Name");
                var ssn = Http.Field(body, "SSN") ?? string.Empty;
                if (string.IsNullOrWhiteSpace(name))
                {
                    return Http.BadRequest("Name is required");
                }
                if (!Regex.IsMatch(ssn, @"^([0-9]{4}|[0-9]{3}-?[0-9]{2}-?[0-9]{4})$"))
                {
                    return Http.BadRequest("SSN must be the full number or its last four digits");
                }
                lock (store.Sync)
                {
                    var claim = Store.FindClaim(user, Http.Field(body, "Identifier"));
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    var forms = ((JArray)claim["Forms"]).OfType<JObject>().SelectMany(g => ((JArray)g["Forms"]).OfType<JObject>()).ToList();
                    var form = forms.FirstOrDefault(f => (string)f["FormName"] == Http.Field(body, "FormName"));
                    if (form == null)
                    {
                        return Http.NotFound("form");
                    }
                    if (!string.Equals((string)form["IsOnlineSubmissionAllowed"], "true", StringComparison.OrdinalIgnoreCase))
                    {
                        return Http.BadRequest("this form cannot be submitted online");
                    }
                    form["IsFormSubmittedOnline"] = "true";
                    form["Submission"] = body;
                    var id = store.NewId("OMF");
                    ((JArray)claim["Correspondence"]["FromYou"]["UploadedDocuments"]).Add(new JObject
                    {
                        ["Category"] = Http.Field(body, "DocumentCategoryIdentifier") ?? (string)form["DocumentCategoryIdentifier"],
                        ["FileName"] = (string)form["FormName"] + ".pdf",
                        ["FileUploadOmfId"] = id,
                        ["ImageFormat"] = "8849",
                        ["Notes"] = $"{form["FormDisplayName"]} signed online by {name} ({Http.Field(body, "InsuredRelationCode")}) on {Http.Field(body, "TransactionDate")}",
                        ["UploadDateTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)
                    });
                    if (forms.All(f => string.Equals((string)f["IsFormSubmittedOnline"], "true", StringComparison.OrdinalIgnoreCase) ||
                                       !string.Equals((string)f["IsOnlineSubmissionAllowed"], "true", StringComparison.OrdinalIgnoreCase)))
                    {
                        Store.RemoveTasks(claim, t => Store.HasLinkAction(t, "Forms"));
                    }
                    return Http.Ok();
                }
            }));
        }

        private static string Encode(JToken value)
        {
            return WebUtility.HtmlEncode((string)value ?? string.Empty);
        }
    }
}
