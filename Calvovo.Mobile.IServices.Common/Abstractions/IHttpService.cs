using System;
using System.Net.Http;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    /// <summary>
    /// Disposable, so whoever creates it must dispose it. T must be a reference type, which lets
    /// string bodies through.
    /// </summary>
    public interface IHttpService : IDisposable
    {
    	Uri BaseAddress { get; set; }

    	/// <summary>
    	/// Makes an http request
    	/// </summary>
    	/// <param name="request">the configured <see cref="HttpRequestMessage"/> to execute</param>
    	/// <typeparam name="T">the type of <see cref="HttpResponse{T}"/></typeparam>
    	/// <returns>an <see cref="HttpResponse{T}"/> object containing the result of the call
    	/// note that if the call succeeds, the <typeparamref name="T" /> will have the object type of the response</returns>
    	Task<HttpResponse<T>> ExecuteAsync<T>(HttpRequestMessage request) where T : class;
    }
}
