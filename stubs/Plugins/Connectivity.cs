// Stand-in for Plugin.Connectivity: the phone's network state, starting from the machine's; the host sets airplane mode.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }

        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static readonly Lazy<IConnectivity> implementation = new Lazy<IConnectivity>(() => new ConnectivityImplementation());

        public static IConnectivity Current => implementation.Value;
    }

    public class ConnectivityImplementation : IConnectivity
    {
        bool isConnected = NetworkInterface.GetIsNetworkAvailable();

        public bool IsConnected => isConnected;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>Airplane mode off (true) or on (false); raises ConnectivityChanged when the state changes.</summary>
        public void SetConnected(bool connected)
        {
            if (isConnected == connected)
                return;

            isConnected = connected;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = connected });
        }
    }
}
