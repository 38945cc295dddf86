/*
 * Adds the Xamarin.Forms runtime platform name, such as "iOS" or "Android", to Prism's device
 * service.
 */
using Calvovo.Mobile.App.Customer.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Services
{
    class AppDeviceService : Prism.Services.DeviceService, IAppDeviceService
    {
        public string DeviceRuntimePlatform
        {
            get { return Device.RuntimePlatform; }
        }
    }
}
