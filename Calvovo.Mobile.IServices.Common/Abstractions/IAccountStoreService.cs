/*
 * Declares saving, finding and deleting Account records grouped under a service identifier, with
 * each action offered both synchronously and as a Task-returning asynchronous variant.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    public interface IAccountStoreService
    {
        void Delete(Account account, string serviceId);

        Task DeleteAsync(Account account, string serviceId);

        IEnumerable<Account> FindAccountsForService(string serviceId);

        Task<List<Account>> FindAccountsForServiceAsync(string serviceId);

        void Save(Account account, string serviceId);

        Task SaveAsync(Account account, string serviceId);
    }
}
