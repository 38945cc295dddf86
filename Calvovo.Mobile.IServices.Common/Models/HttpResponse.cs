using System;
using System.Net;

namespace Calvovo.Mobile.IServices.Common.Models
{
    /// <summary>
    /// The result of one HTTP call. StatusCode is null when no reply arrived; Exception then holds
    /// the failure.
    /// </summary>
    public class HttpResponse<T>
    {
        public HttpResponse(HttpStatusCode? statusCode, T content = default(T))
        {
            StatusCode = statusCode;
            Content = content;
        }

        public HttpStatusCode? StatusCode { get; }

        public T Content { get; }

        public Exception Exception { get; set; }

        public bool IsSuccessStatusCode => StatusCode.HasValue && (int)StatusCode.Value >= 200 && (int)StatusCode.Value <= 299;
    }
}
