/*
 * Checks two parts of the common library from outside: how an HttpResponse maps to a derived
 * response code string, and how RemoteConfigService caches the config, keeps dismissals and picks
 * the active outage. The config tests build a real RemoteConfigService over a DataService whose
 * HTTP service, storage and account store are in-memory fakes. Each test therefore sets what the
 * "server" returns and can count the fetches. The cache expiry is passed as a string per test:
 * "60" keeps the first fetch, and "0" makes each call fetch again. Two services share a cache only
 * when a test hands both the same FakeSimpleStorage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Services;
using Calvovo.Mobile.IServices.Common.Utilities;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>
    /// The rules of the common library (Calvovo.Mobile.IServices.Common) that the app's pages rest on: how replies map to
    /// derived response codes, and how the remote config is cached and its outage chosen.
    /// </summary>
    public class CommonLibraryTests
    {
        /// <summary>
        /// The string body decides only on OK and Unauthorized. On OK, an LDAP error code in the
        /// body is expected back upper-cased and cut to its code ("LDAP: ERROR CODE 1"). On 401, a
        /// known code such as 52F comes back lower-cased, and any other body gives "Unauthorized".
        /// A 500 gives "GenericError" whatever the body says.
        /// </summary>
        [Theory]
        [InlineData(HttpStatusCode.OK, "done", "Success")]
        [InlineData(HttpStatusCode.OK, "ldap: Error Code 1 - entry exists", "LDAP: ERROR CODE 1")]
        [InlineData(HttpStatusCode.Unauthorized, "error 52F", "52f")]
        [InlineData(HttpStatusCode.Unauthorized, "no", "Unauthorized")]
        [InlineData(HttpStatusCode.InternalServerError, "oops", "GenericError")]
        public void StringReplyMapsToDerivedCode(HttpStatusCode status, string body, string expected)
        {
            Assert.Equal(expected, new HttpResponse<string>(status, body).ConvertToDerivedResponseCode());
        }

        /// <summary>
        /// For token replies the ErrorCode field decides, not the body. On 400, 52E becomes "52e",
        /// 533 stays as it is, and an unknown code falls to "000". On 401, even a known code gives
        /// GenericError. OK with a null code is still Success.
        /// </summary>
        [Theory]
        [InlineData(HttpStatusCode.OK, null, "Success")]
        [InlineData(HttpStatusCode.BadRequest, "52E", "52e")]
        [InlineData(HttpStatusCode.BadRequest, "533", "533")]
        [InlineData(HttpStatusCode.BadRequest, "other", "000")]
        [InlineData(HttpStatusCode.Unauthorized, "52e", "GenericError")]
        public void TokenReplyMapsToDerivedCode(HttpStatusCode status, string errorCode, string expected)
        {
            var response = new HttpResponse<TokenResponse>(status, new TokenResponse { ErrorCode = errorCode });

            Assert.Equal(expected, response.ConvertToDerivedResponseCode());
        }

        [Fact]
        public void PinFailureMapsToHostPublicKeyValidationError()
        {
            // Both replies are built with a single null argument and carry only an exception. A
            // plain exception on a token reply and a TrustFailure WebException inside an
            // HttpRequestException on a string reply must both map to the same pin-failure code.
            var cancelled = new HttpResponse<TokenResponse>(null) { Exception = new Exception("cancelled") };
            var trustFailure = new HttpResponse<string>(null)
            {
                Exception = new HttpRequestException("ssl", new WebException("trust", WebExceptionStatus.TrustFailure))
            };

            Assert.Equal("HostPublicKeyValidationError", cancelled.ConvertToDerivedResponseCode());
            Assert.Equal("HostPublicKeyValidationError", trustFailure.ConvertToDerivedResponseCode());
        }

        [Fact]
        public async Task RemoteConfigIsFetchedOnceWhileCached()
        {
            // The reply delegate runs once per ExecuteAsync, so FakeHttpService.Calls counts real
            // fetches.
            var http = new FakeHttpService(() => new RemoteConfig { Properties = new Dictionary<string, string> { { "flag", "True" } } });
            var service = NewRemoteConfigService(http, new FakeSimpleStorage(), cacheExpireSeconds: "60");

            await service.GetRemoteConfigAsync();
            await service.GetRemoteConfigAsync();

            // With a 60-second expiry the second call must come from the cache, giving one fetch
            // in total, and the property must then be readable from the local cache.
            Assert.Equal(1, http.Calls);
            Assert.Equal("True", service.GetPropertyValueFromLocalCache("flag"));
        }

        [Fact]
        public async Task DismissalSurvivesRefresh()
        {
            // The alert started an hour ago, the outage begins in one hour and ends in two. It is
            // alerting but not yet begun, so a dismissal today should hide it.
            var times = NewOutage(alertHours: -1, beginHours: 1, endHours: 2);
            var http = new FakeHttpService(() => new RemoteConfig
            {
                Outages = new List<Outage> { new Outage { AlertAfterDateTime = times.AlertAfterDateTime, BeginDateTime = times.BeginDateTime, EndDateTime = times.EndDateTime } }
            });
            // Expiry "0" makes the refresh fetch again, which the count of 2 confirms. The server
            // copy never carries Dismissed, so a matching Dismissed on the refreshed config shows
            // it was carried over from the cache.
            var service = NewRemoteConfigService(http, new FakeSimpleStorage(), cacheExpireSeconds: "0");
            var outage = await service.GetActiveOutageAsync();

            outage.Dismissed = DateTime.Now;
            await service.SetDismissedInCacheAsync(outage);
            var refreshed = await service.GetRemoteConfigAsync();

            Assert.Equal(2, http.Calls);
            Assert.Equal(outage.Dismissed, refreshed.Outages.Single().Dismissed);
            Assert.Null(await service.GetActiveOutageAsync(refreshed));
        }

        [Fact]
        public async Task FailedFetchReturnsCachedConfig()
        {
            var http = new FakeHttpService(() => new RemoteConfig { Properties = new Dictionary<string, string> { { "flag", "True" } } });
            var storage = new FakeSimpleStorage();
            // The first service fills the shared storage with a good config.
            await NewRemoteConfigService(http, storage, "0").GetRemoteConfigAsync();

            // Reply() now returns null, so the fake answers OK with null content. A new service
            // over the same storage is expected to fall back to the stored config.
            http.Reply = () => null;
            var config = await NewRemoteConfigService(http, storage, "0").GetRemoteConfigAsync();

            Assert.Equal("True", config.Properties["flag"]);
        }

        [Theory]
        [InlineData(1, 2, 3, 0, false)]     // alert time not reached
        [InlineData(-3, -2, -1, 0, false)]  // already ended
        [InlineData(-1, 1, 2, 0, true)]     // alerting, never dismissed
        [InlineData(-1, 1, 2, -1, true)]    // dismissed before today
        [InlineData(-1, 1, 2, 1, false)]    // dismissed today, not yet begun
        [InlineData(-2, -1, 2, 1, true)]    // dismissed today but begun: blocking
        public async Task ActiveOutageSelection(int alertHours, int beginHours, int endHours, int dismissed, bool expectActive)
        {
            var outage = NewOutage(alertHours, beginHours, endHours);
            // Encodes the dismissed column: 0 means never (DateTime.MinValue), negative means
            // yesterday, positive means now. For example, row (-2, -1, 2, 1) has begun an hour ago
            // and was dismissed now, yet it is still expected to be active.
            outage.Dismissed = dismissed == 0 ? DateTime.MinValue : dismissed < 0 ? DateTime.Now.AddDays(-1) : DateTime.Now;
            var service = NewRemoteConfigService(new FakeHttpService(() => null), new FakeSimpleStorage(), "60");

            // The config under test is passed in directly, so the fake HTTP reply of null does not
            // enter the choice.
            var active = await service.GetActiveOutageAsync(new RemoteConfig { Outages = new List<Outage> { outage } });

            Assert.Equal(expectActive, active != null);
        }

        /// <summary>
        /// Outage times are built from UTC now, while the tests set Dismissed from local
        /// DateTime.Now.
        /// </summary>
        private static Outage NewOutage(int alertHours, int beginHours, int endHours)
        {
            var now = DateTime.UtcNow;
            return new Outage
            {
                AlertAfterDateTime = now.AddHours(alertHours),
                BeginDateTime = now.AddHours(beginHours),
                EndDateTime = now.AddHours(endHours)
            };
        }

        private static RemoteConfigService NewRemoteConfigService(FakeHttpService http, FakeSimpleStorage storage, string cacheExpireSeconds)
        {
            // A Development environment holding only the two keys these tests read.
            // FakeHttpService never looks at the request, so the localhost URL is never contacted.
            var configuration = new EnvironmentConfiguration(Environments.Development, new Dictionary<string, Dictionary<Environments, string>>
            {
                { "CacheExpireSeconds", new Dictionary<Environments, string> { { Environments.Development, cacheExpireSeconds } } },
                { "UrlRemoteConfig", new Dictionary<Environments, string> { { Environments.Development, "http://localhost:5001/MobileServices/v1/Utility/RemoteConfig" } } }
            });
            var dataService = new DataService(http, new FakeAccountStore(), configuration, storage);

            return new RemoteConfigService(dataService, configuration, storage);
        }

        /// <summary>
        /// Answers every ExecuteAsync with status OK and Reply() cast to T. For any T other than
        /// RemoteConfig, or when Reply returns null, the content is null. Reply has a setter, so a
        /// test can change the server's answer partway through.
        /// </summary>
        private class FakeHttpService : IHttpService
        {
            public FakeHttpService(Func<RemoteConfig> reply)
            {
                Reply = reply;
            }

            public Func<RemoteConfig> Reply { get; set; }

            public int Calls { get; private set; }

            public Uri BaseAddress { get; set; }

            public Task<HttpResponse<T>> ExecuteAsync<T>(HttpRequestMessage request) where T : class
            {
                Calls++;
                return Task.FromResult(new HttpResponse<T>(HttpStatusCode.OK, Reply() as T));
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Storage backed by a dictionary. GetValue returns null for a missing key, and
        /// SetValueAsync overwrites any earlier value.
        /// </summary>
        private class FakeSimpleStorage : ISimpleStorage
        {
            private readonly Dictionary<string, string> values = new Dictionary<string, string>();

            public string GetValue(string key) => values.TryGetValue(key, out var value) ? value : null;

            public Task SetValueAsync(string key, string value)
            {
                values[key] = value;
                return Task.CompletedTask;
            }

            public Task RemoveValueAsync(string key)
            {
                values.Remove(key);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// An account store that finds no accounts and ignores saves and deletes.
        /// </summary>
        private class FakeAccountStore : ISecureStorageAccountStoreService
        {
            public Task DeleteAsync(Account account, string serviceId) => Task.CompletedTask;

            public Task<List<Account>> FindAccountsForServiceAsync(string serviceId) => Task.FromResult(new List<Account>());

            public Task SaveAsync(Account account, string serviceId) => Task.CompletedTask;
        }
    }
}
