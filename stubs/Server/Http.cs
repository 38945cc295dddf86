// Stands in for the insurer's backend API: request reading and reply writing shared by its endpoints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    internal static class Http
    {
        public static IResult Json(JToken body, int status = 200)
        {
            return Results.Text(body.ToString(Formatting.None), "application/json; charset=utf-8", Encoding.UTF8, status);
        }

        /// <summary>Bare text: the client reads these bodies as strings (codes, HTML, error words).</summary>
        public static IResult Text(string body, int status = 200, string contentType = "text/plain; charset=utf-8")
        {
            return Results.Text(body ?? string.Empty, contentType, Encoding.UTF8, status);
        }

        public static IResult Pdf(byte[] bytes)
        {
            return Results.Bytes(bytes, "application/pdf");
        }

        public static IResult Ok() => Text(string.Empty);

        public static IResult BadRequest(string why) => Text(why, 400);

        public static IResult NotFound(string what) => Text(what + " not found", 404);

        /// <summary>Wraps a handler that needs a live Bearer token; without one the reply is 401.</summary>
        public static Func<HttpContext, Task<IResult>> Protected(Store store, Func<HttpContext, UserRecord, Task<IResult>> handler)
        {
            return async context =>
            {
                var user = store.Authenticate(context);
                if (user == null)
                {
                    return Text("invalid_token", 401);
                }
                return await handler(context, user);
            };
        }

        public static async Task<string> ReadBody(HttpContext context)
        {
            using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
            {
                return await reader.ReadToEndAsync();
            }
        }

        /// <summary>JSON as the client wrote it (dates stay strings); null for an empty or non-JSON body.</summary>
        public static JToken ParseJson(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                {
                    return JToken.ReadFrom(reader);
                }
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        public static async Task<JObject> ReadJsonObject(HttpContext context)
        {
            return ParseJson(await ReadBody(context)) as JObject;
        }

        public static async Task<IFormCollection> ReadForm(HttpContext context)
        {
            return context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : FormCollection.Empty;
        }

        /// <summary>Query, form and JSON-object fields in one case-insensitive map.</summary>
        public static async Task<Dictionary<string, string>> ReadParameters(HttpContext context)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in context.Request.Query)
            {
                values[pair.Key] = pair.Value.ToString();
            }
            if (context.Request.HasFormContentType)
            {
                foreach (var pair in await context.Request.ReadFormAsync())
                {
                    values[pair.Key] = pair.Value.ToString();
                }
                return values;
            }
            if (ParseJson(await ReadBody(context)) is JObject obj)
            {
                foreach (var property in obj.Properties())
                {
                    values[property.Name] = property.Value.Type == JTokenType.Null ? null : property.Value.ToString();
                }
            }
            return values;
        }

        public static string First(Dictionary<string, string> values, params string[] keys)
        {
            foreach (var key in keys)
            {
                if (values.TryGetValue(key, out var value) && value != null)
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>A string field of a JSON body, matched case-insensitively; null when absent.</summary>
        public static string Field(JObject body, string key)
        {
            var token = body?.GetValue(key, StringComparison.OrdinalIgnoreCase);
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }

        /// <summary>A copy of the listed keys, in order; absent keys come out as null.</summary>
        public static JObject Pick(JObject source, IEnumerable<string> keys)
        {
            var result = new JObject();
            foreach (var key in keys)
            {
                result[key] = source[key]?.DeepClone() ?? JValue.CreateNull();
            }
            return result;
        }
    }
}
