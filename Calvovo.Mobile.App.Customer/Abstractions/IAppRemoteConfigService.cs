using System;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Prism.Navigation;

namespace Calvovo.Mobile.App.Customer.Abstractions
{
    /// <summary>
    /// Remote config checks that open the outage and force-update pages.
    /// </summary>
    public interface IAppRemoteConfigService : IRemoteConfigService
    {
        event EventHandler<OutageEventArgs> OutageUpdated;

        Task CheckAsync();

        void OutageNotificationDismissed();

        void SetNavigationService(INavigationService navigationService);
    }
}
