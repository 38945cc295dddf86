using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Constants;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Newtonsoft.Json;

namespace Calvovo.Mobile.IServices.Common.Services
{
    /// <summary>
    /// Sign-in and directory calls, and the request helper the app's data service builds on.
    /// The token is kept in the account store under this class's full name, the sign-in
    /// credentials under the same name plus ".Credentials"; every request carries the token as a
    /// Bearer header once there is one.
    /// </summary>
    public class DataService : IDataService, IDisposable
    {
        private const string AccessTokenKey = "access_token";
        private const string UserIdKey = "UserID";
        private const string UsernameKey = "Username";
        private const string PasswordKey = "Password";
        private static readonly string TokenServiceId = typeof(DataService).FullName;
        private static readonly string CredentialsServiceId = typeof(DataService).FullName + ".Credentials";

        private readonly IHttpService httpService;
        private readonly ISimpleStorage simpleStorage;
        private User cachedUser;

        public DataService(IHttpService httpService, ISecureStorageAccountStoreService accountStore, IEnvironmentConfiguration configuration, ISimpleStorage simpleStorage)
        {
            this.httpService = httpService;
            AccountStore = accountStore;
            Configuration = configuration;
            this.simpleStorage = simpleStorage;
        }

        protected ISecureStorageAccountStoreService AccountStore { get; }

        protected IEnvironmentConfiguration Configuration { get; }

        /// <summary>
        /// Signs in with the OAuth password grant. On success, and when trackSuccessfulLogin is
        /// true, the token becomes the session's token and, when saveCredentials is true, the user
        /// name and password are kept for a later sign-in from stored credentials. With
        /// trackSuccessfulLogin false the call only checks the password.
        /// </summary>
        public async Task<HttpResponse<TokenResponse>> LoginAsync(string username, string password, bool saveCredentials, bool attemptFromStoredCreds = false, bool trackSuccessfulLogin = true)
        {
            if (attemptFromStoredCreds)
            {
                username = await AccountStore.GetProperty(UsernameKey, CredentialsServiceId).ConfigureAwait(false);
                password = await AccountStore.GetProperty(PasswordKey, CredentialsServiceId).ConfigureAwait(false);
            }

            var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", username },
                { "password", password },
                { "client_id", Configuration[ConfigurationKeys.ApiClientId] },
                { "client_secret", Configuration[ConfigurationKeys.ApiClientSecret] }
            });

            var response = await ExecuteRequestAsync<TokenResponse>(HttpMethod.Post, Configuration[ConfigurationKeys.UrlToken], content, "application/json").ConfigureAwait(false);

            if (trackSuccessfulLogin && response.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success)
            {
                await SaveAccountAsync(TokenServiceId, username, new Dictionary<string, string>
                {
                    { AccessTokenKey, response.Content?.AccessToken }
                }).ConfigureAwait(false);

                if (saveCredentials)
                {
                    await SaveAccountAsync(CredentialsServiceId, username, new Dictionary<string, string>
                    {
                        { UserIdKey, username },
                        { UsernameKey, username },
                        { PasswordKey, password }
                    }).ConfigureAwait(false);
                }
            }

            return response;
        }

        public async Task<bool> IsLoggedIn()
        {
            return !string.IsNullOrEmpty(await AccountStore.GetProperty(AccessTokenKey, TokenServiceId).ConfigureAwait(false));
        }

        /// <summary>
        /// Revokes the token on the server, then forgets it and the cached user whatever the
        /// server answered. The stored credentials stay for a later sign-in from them.
        /// </summary>
        public virtual async Task<HttpResponse<string>> LogoutAsync()
        {
            var token = await AccountStore.GetProperty(AccessTokenKey, TokenServiceId).ConfigureAwait(false);
            var url = string.Format(Configuration[ConfigurationKeys.UrlTokenRevoke], Uri.EscapeDataString(token ?? string.Empty), AccessTokenKey);

            var response = await ExecuteRequestAsync<string>(HttpMethod.Post, url, null, "application/json").ConfigureAwait(false);

            await DeleteAccountsAsync(TokenServiceId).ConfigureAwait(false);
            cachedUser = null;

            return response;
        }

        /// <summary>
        /// Reads the user from the directory; a successful read becomes the cached user.
        /// </summary>
        public async Task<HttpResponse<User>> GetUserAsync()
        {
            var response = await ExecuteRequestAsync<User>(HttpMethod.Get, Configuration[ConfigurationKeys.UrlUser], null, "application/json").ConfigureAwait(false);

            if (response.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success && response.Content != null)
            {
                cachedUser = response.Content;
            }

            return response;
        }

        public Task<User> GetCachedUserAsync()
        {
            return Task.FromResult(cachedUser);
        }

        /// <summary>
        /// Sends the staged attributes as a JSON Patch document of replace operations, e.g.
        /// [{"op":"replace","path":"/mail","value":"new@example.com"}].
        /// </summary>
        public Task<HttpResponse<string>> UpdateUserAsync(UserUpdate userUpdate)
        {
            var json = JsonConvert.SerializeObject(userUpdate.StagedUpdates.Select(u => new
            {
                op = JsonPatchOperation.replace.ToString(),
                path = "/" + u.Key,
                value = u.Value
            }));

            return ExecuteRequestAsync<string>(new HttpMethod("PATCH"), Configuration[ConfigurationKeys.UrlUser], new StringContent(json, Encoding.UTF8, "application/json-patch+json"), "application/json");
        }

        public Task<HttpResponse<string>> ResetPasswordAsync(string userId, string last4Ssn)
        {
            var json = JsonConvert.SerializeObject(new { userId, last4Ssn });

            return ExecuteRequestAsync<string>(HttpMethod.Post, Configuration[ConfigurationKeys.UrlResetPassword], new StringContent(json, Encoding.UTF8, "application/json"), "application/json");
        }

        public Task<HttpResponse<string>> VerifySecurityAnswerAsync(string answer)
        {
            var json = JsonConvert.SerializeObject(new { answer });

            return ExecuteRequestAsync<string>(HttpMethod.Post, Configuration[ConfigurationKeys.UrlVerifySecurityAnswer], new StringContent(json, Encoding.UTF8, "application/json"), "application/json");
        }

        /// <summary>
        /// Compares with the password of the stored credentials, case-sensitively.
        /// </summary>
        public async Task<bool> IsNewPasswordEqualToCurrentPasswordAsync(string newPassword)
        {
            return newPassword == await AccountStore.GetProperty(PasswordKey, CredentialsServiceId).ConfigureAwait(false);
        }

        /// <summary>
        /// A simple-storage value kept apart per user (by the cached user's UserId).
        /// </summary>
        public async Task<string> GetLocalValueForUser(string key)
        {
            return simpleStorage.GetValue(await GetUserKeyAsync(key).ConfigureAwait(false));
        }

        public async Task SetLocalValueForUser(string key, string value)
        {
            await simpleStorage.SetValueAsync(await GetUserKeyAsync(key).ConfigureAwait(false), value).ConfigureAwait(false);
        }

        public Task<HttpResponse<RemoteConfig>> GetRemoteConfigAsync()
        {
            return ExecuteRequestAsync<RemoteConfig>(HttpMethod.Get, Configuration[ConfigurationKeys.UrlRemoteConfig], null, "application/json");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends one request: url is relative to the HTTP service's base address or absolute,
        /// mediaType is the Accept type, headers are added as given. Error replies come back as
        /// responses; with throwExceptionOnError a call that got no reply throws its exception.
        /// </summary>
        protected async Task<HttpResponse<T>> ExecuteRequestAsync<T>(HttpMethod method, string url, HttpContent content, string mediaType, bool throwExceptionOnError = false, Dictionary<string, string> headers = null) where T : class
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(mediaType));

            var token = await AccountStore.GetProperty(AccessTokenKey, TokenServiceId).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            var response = await httpService.ExecuteAsync<T>(request).ConfigureAwait(false);

            if (throwExceptionOnError && response.Exception != null)
            {
                throw response.Exception;
            }

            return response;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        private async Task<string> GetUserKeyAsync(string key)
        {
            var user = await GetCachedUserAsync().ConfigureAwait(false);
            return $"{user?.UserId}_{key}";
        }

        private async Task SaveAccountAsync(string serviceId, string username, Dictionary<string, string> properties)
        {
            await DeleteAccountsAsync(serviceId).ConfigureAwait(false);
            await AccountStore.SaveAsync(new Account { Username = username, Properties = properties }, serviceId).ConfigureAwait(false);
        }

        private async Task DeleteAccountsAsync(string serviceId)
        {
            foreach (var account in await AccountStore.FindAccountsForServiceAsync(serviceId).ConfigureAwait(false))
            {
                await AccountStore.DeleteAsync(account, serviceId).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Configuration keys of the sign-in, directory and remote config addresses.
        /// </summary>
        public static class ConfigurationKeys
        {
            public const string ApiClientId = "ApiClientId";
            public const string ApiClientSecret = "ApiClientSecret";
            public const string UrlRemoteConfig = "UrlRemoteConfig";
            public const string UrlResetPassword = "UrlResetPassword";
            public const string UrlToken = "UrlToken";
            public const string UrlTokenRevoke = "UrlTokenRevoke";
            public const string UrlUser = "UrlUser";
            public const string UrlVerifySecurityAnswer = "UrlVerifySecurityAnswer";
        }
    }
}
