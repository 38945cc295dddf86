/*
 * Sends one HttpRequestMessage per ExecuteAsync call through a single HttpClient built on the
 * injected handler, and shapes the reply into an HttpResponse<T>. The body is read as bytes, as
 * raw text or as JSON for T, and the reply message is disposed before returning. Every caught
 * exception first goes to the analytics service's TrackException. Dispose disposes the HttpClient,
 * so later calls fail and come back as exception responses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using Newtonsoft.Json;

namespace Calvovo.Mobile.IServices.Common.Services
{
    /// <summary>
    /// Sends requests through the given handler; relative request URIs are resolved against
    /// BaseAddress, which may change between calls. Failures never throw: a call that got no
    /// reply returns a response with a null StatusCode and the Exception.
    /// </summary>
    public class HttpService : IHttpService
    {
        private readonly HttpClient httpClient;
        private readonly IAnalyticsService analyticsService;

        public HttpService(Uri baseAddress, HttpMessageHandler handler, IAnalyticsService analyticsService)
        {
            BaseAddress = baseAddress;
            this.analyticsService = analyticsService;
            httpClient = new HttpClient(handler);
        }

        public Uri BaseAddress { get; set; }

        public async Task<HttpResponse<T>> ExecuteAsync<T>(HttpRequestMessage request) where T : class
        {
            try
            {
                if (!request.RequestUri.IsAbsoluteUri)
                {
                    request.RequestUri = new Uri(BaseAddress, request.RequestUri);
                }

                using (var message = await httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    object content = null;
                    // A byte[] or string T bypasses JSON entirely. For other types, an empty or
                    // whitespace body leaves Content null while the status code is kept.
                    if (typeof(T) == typeof(byte[]))
                    {
                        content = await message.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    }
                    else
                    {
                        var body = await message.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (typeof(T) == typeof(string))
                        {
                            content = body;
                        }
                        else if (!string.IsNullOrWhiteSpace(body))
                        {
                            try
                            {
                                // Invalid JSON is ignored on an error status. On a success status,
                                // the JsonException reaches the outer catch, so the status code is
                                // lost and the exception is returned instead.
                                content = JsonConvert.DeserializeObject<T>(body);
                            }
                            catch (JsonException) when (!message.IsSuccessStatusCode)
                            {
                                // An error reply need not be JSON; its status code is what counts.
                            }
                        }
                    }

                    return new HttpResponse<T>(message.StatusCode, content as T);
                }
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
                return new HttpResponse<T>(null) { Exception = ex };
            }
        }

        public void Dispose()
        {
            httpClient.Dispose();
        }
    }
}
