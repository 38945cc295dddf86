/*
 * Reads one named property from the secure account store without callers handling account lists.
 */
using System.Linq;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.IServices.Common.Extensions
{
    public static class AccountStoreExtensions
    {
        /// <summary>
        /// The named property of the first account stored for serviceId, or null.
        /// </summary>
        public static async Task<string> GetProperty(this ISecureStorageAccountStoreService accountStore, string propertyKey, string serviceId)
        {
            var accounts = await accountStore.FindAccountsForServiceAsync(serviceId).ConfigureAwait(false);
            // Only the first account found is read; any others stored for the same service are
            // ignored.
            var account = accounts.FirstOrDefault();
            // Gives null both when no account exists and when the account lacks the key, so
            // callers cannot tell these apart.
            return account != null && account.Properties.TryGetValue(propertyKey, out var value) ? value : null;
        }
    }
}
