/*
 * Forwards delete, find and save calls to the injected IAccountStoreService with the same
 * arguments, adding no checks, caching or state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Services
{
    /// <summary>
    /// The async account store the app uses, over the device's secure account store.
    /// </summary>
    public class SecureStorageAccountStoreService : ISecureStorageAccountStoreService
    {
        private readonly IAccountStoreService accountStore;

        public SecureStorageAccountStoreService(IAccountStoreService accountStore)
        {
            this.accountStore = accountStore;
        }

        /// <summary>
        /// Each method returns the wrapped store's task without awaiting it, so results and
        /// exceptions reach the caller unchanged.
        /// </summary>
        public Task DeleteAsync(Account account, string serviceId) => accountStore.DeleteAsync(account, serviceId);

        public Task<List<Account>> FindAccountsForServiceAsync(string serviceId) => accountStore.FindAccountsForServiceAsync(serviceId);

        public Task SaveAsync(Account account, string serviceId) => accountStore.SaveAsync(account, serviceId);
    }
}
