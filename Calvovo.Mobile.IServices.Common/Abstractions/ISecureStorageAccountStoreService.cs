/*
 * An async-only contract to save, find and delete Account records grouped under a service
 * identifier, like the async half of IAccountStoreService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    public interface ISecureStorageAccountStoreService
    {
        Task DeleteAsync(Account account, string serviceId);

        Task<List<Account>> FindAccountsForServiceAsync(string serviceId);

        Task SaveAsync(Account account, string serviceId);
    }
}
