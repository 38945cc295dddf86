// Stand-in for Prism's Prism.Services device service (Prism 6.3 shape), written from this app's callers.
using System;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IDeviceService
    {
        void OpenUri(Uri uri);

        void StartTimer(TimeSpan interval, Func<bool> callback);
    }

    /// <summary>Forwards to Xamarin.Forms.Device.</summary>
    public class DeviceService : IDeviceService
    {
        public void OpenUri(Uri uri) => Device.OpenUri(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Device.StartTimer(interval, callback);
    }
}
