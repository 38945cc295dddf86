/*
 * Declares the account operations that data services share: sign-in and sign-out, the user record,
 * password help, per-user local values and the remote config. Server calls return HttpResponse,
 * while the checks, the cached user and the local values come back as plain results.
 */
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    /// <summary>
    /// Sign-in, the user's directory record, per-user local values and the remote config.
    /// </summary>
    public interface IDataService
    {
        /// <summary>
        /// When omitted, attemptFromStoredCreds is false and trackSuccessfulLogin is true.
        /// </summary>
        Task<HttpResponse<TokenResponse>> LoginAsync(string username, string password, bool saveCredentials, bool attemptFromStoredCreds = false, bool trackSuccessfulLogin = true);

        Task<bool> IsLoggedIn();

        Task<HttpResponse<string>> LogoutAsync();

        Task<HttpResponse<User>> GetUserAsync();

        Task<User> GetCachedUserAsync();

        Task<HttpResponse<string>> UpdateUserAsync(UserUpdate userUpdate);

        Task<HttpResponse<string>> ResetPasswordAsync(string userId, string last4Ssn);

        Task<HttpResponse<string>> VerifySecurityAnswerAsync(string answer);

        Task<bool> IsNewPasswordEqualToCurrentPasswordAsync(string newPassword);

        Task<string> GetLocalValueForUser(string key);

        Task SetLocalValueForUser(string key, string value);

        Task<HttpResponse<RemoteConfig>> GetRemoteConfigAsync();
    }
}
