// Stands in for the insurer's backend API: document and payment-report PDFs, and file uploads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    internal static class DocumentEndpoints
    {
        public static void Map(WebApplication app, Store store)
        {
            // {ClaimId, Source: Correspondence|Upload|Fax, DocumentIdentifier, ImageFormat}. An uploaded PDF comes back
            // as it was sent; everything else is written as a PDF from the document's data.
            app.MapPost("/MobileServices/v1/Document/ViewDocument", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                var source = Http.Field(body, "Source");
                var id = Http.Field(body, "DocumentIdentifier");
                lock (store.Sync)
                {
                    var claim = Store.FindClaim(user, Http.Field(body, "ClaimId"));
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    var heading = $"Claim {claim["Identifier"]} - {claim["ProductDescription"]}";
                    var correspondence = (JObject)claim["Correspondence"];
                    if (string.Equals(source, "Correspondence", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (JObject letter in correspondence["ToYou"])
                        {
                            if ((string)letter["MainLetterID"] == id)
                            {
                                return Http.Pdf(Pdf.Write(new[] { (string)letter["MainLetterText"], heading, $"Sent {letter["DateSent"]} to {letter["SentTo"]}", $"Letter {id}", string.Empty, (string)letter["Body"] }));
                            }
                            foreach (JObject attachment in letter["Attachments"] as JArray ?? new JArray())
                            {
                                if ((string)attachment["AttachmentID"] == id)
                                {
                                    return Http.Pdf(Pdf.Write(new[] { (string)attachment["AttachmentText"], heading, $"Attached to: {letter["MainLetterText"]} ({letter["DateSent"]})", $"Attachment {id}" }));
                                }
                            }
                        }
                    }
                    else if (string.Equals(source, "Upload", StringComparison.OrdinalIgnoreCase))
                    {
                        var upload = correspondence["FromYou"]["UploadedDocuments"].OfType<JObject>().FirstOrDefault(u => (string)u["FileUploadOmfId"] == id);
                        if (upload != null)
                        {
                            if (store.Files.TryGetValue(id, out var bytes) && bytes.Length >= 4 && bytes[0] == '%' && bytes[1] == 'P' && bytes[2] == 'D' && bytes[3] == 'F')
                            {
                                return Http.Pdf(bytes);
                            }
                            return Http.Pdf(Pdf.Write(new[] { (string)upload["FileName"], heading, $"Uploaded {upload["UploadDateTime"]}", $"Category {upload["Category"]}", (string)upload["Notes"] }));
                        }
                    }
                    else if (string.Equals(source, "Fax", StringComparison.OrdinalIgnoreCase))
                    {
                        var fax = correspondence["FromYou"]["FaxesReceivedFromYou"].OfType<JObject>().FirstOrDefault(f => (string)f["FaxId"] == id);
                        if (fax != null)
                        {
                            return Http.Pdf(Pdf.Write(new[] { $"Fax {id}", heading, $"Received {fax["ReceivedDateTime"]} from {fax["NumberSentFrom"]}", $"{fax["NumberPages"]} page(s) to {fax["CalledSubscriberIdentifier"]}" }));
                        }
                    }
                    return Http.NotFound("document");
                }
            }));

            app.MapPost("/MobileServices/v1/Payment/GetPaymentReport", Http.Protected(store, async (context, user) =>
            {
                var body = await Http.ReadJsonObject(context);
                lock (store.Sync)
                {
                    var claim = Store.FindClaim(user, Http.Field(body, "Identifier"));
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    var lines = new List<string> { "Payment report", $"Claim {claim["Identifier"]} - {claim["ProductDescription"]}", $"{user.FirstName} {user.LastName}", string.Empty };
                    foreach (JObject payment in ((JArray)claim["Payments"]).OfType<JObject>().OrderByDescending(p => (string)p["PaymentDate"]))
                    {
                        lines.Add($"{payment["PaymentDate"]}: {payment["BenefitAmount"]} by {payment["PaymentMethodDescription"]} to {payment["PayeeName"]}, period {payment["PaymentPeriodStart"]} - {payment["PaymentPeriodEnd"]}");
                        foreach (JObject detail in payment["PaymentDetails"] as JArray ?? new JArray())
                        {
                            lines.Add($"    {detail["Description"]}: {detail["Amount"]}");
                        }
                    }
                    if (lines.Count == 4)
                    {
                        lines.Add("No payments.");
                    }
                    return Http.Pdf(Pdf.Write(lines));
                }
            }));

            // Multipart: a part named "application/json" with the metadata, and the file part (named by its file name).
            app.MapPost("/MobileServices/v1/Document/UploadFile", Http.Protected(store, async (context, user) =>
            {
                if (!context.Request.HasFormContentType)
                {
                    return Http.BadRequest("expected multipart/form-data");
                }
                var form = await context.Request.ReadFormAsync();
                var metadata = Http.ParseJson(form["application/json"].ToString()) as JObject;
                var file = form.Files.FirstOrDefault();
                if (metadata == null || file == null || file.Length == 0)
                {
                    return Http.BadRequest("expected the metadata part and one file");
                }
                byte[] bytes;
                using (var buffer = new MemoryStream())
                {
                    await file.CopyToAsync(buffer);
                    bytes = buffer.ToArray();
                }
                var claimId = Http.Field(metadata, "ClaimIdentifier");
                var eventId = Http.Field(metadata, "ClaimEventId");
                var taskId = Http.Field(metadata, "taskId");
                lock (store.Sync)
                {
                    var claim = !string.IsNullOrEmpty(claimId)
                        ? Store.FindClaim(user, claimId)
                        : user.Claims.OfType<JObject>().FirstOrDefault(c => !string.IsNullOrEmpty(eventId) && (string)c["EventIdentifier"] == eventId);
                    if (claim == null)
                    {
                        return Http.NotFound("claim");
                    }
                    var id = store.NewId("OMF");
                    store.Files[id] = bytes;
                    ((JArray)claim["Correspondence"]["FromYou"]["UploadedDocuments"]).Add(new JObject
                    {
                        ["Category"] = Http.Field(metadata, "DocumentCategoryIdentifier"),
                        ["FileName"] = Http.Field(metadata, "FileName") ?? file.FileName,
                        ["FileUploadOmfId"] = id,
                        ["ImageFormat"] = "8849",
                        ["Notes"] = Http.Field(metadata, "FileDescription"),
                        ["UploadDateTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                        ["ContentType"] = file.ContentType,
                        ["Size"] = bytes.Length
                    });
                    if (!string.IsNullOrEmpty(taskId))
                    {
                        Store.RemoveTasks(claim, t => (string)t["TaskIdentifier"] == taskId);
                    }
                    return Http.Ok();
                }
            }));
        }
    }
}
