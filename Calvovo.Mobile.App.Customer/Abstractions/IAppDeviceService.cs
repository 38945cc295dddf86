using Prism.Services;

namespace Calvovo.Mobile.App.Customer.Abstractions
{
    /// <summary>
    /// Prism's device service plus the platform name the app branches on.
    /// </summary>
    public interface IAppDeviceService : IDeviceService
    {
        string DeviceRuntimePlatform { get; }
    }
}
