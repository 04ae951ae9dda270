// Local stand-in for the NuGet package Xam.Plugin.Connectivity (Plugin.Connectivity,
// Plugin.Connectivity.Abstractions). Answers from Xamarin.Essentials.Connectivity (the device's
// network state; the stubs/Xamarin.Essentials stand-in at run time) and really opens a TCP connection
// for IsRemoteReachable. It declares no ConnectivityChangedEventArgs: the app means Essentials' one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;
using Essentials = Xamarin.Essentials;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        Cellular,
        WiFi,
        Desktop,
        Other,
        Bluetooth
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }

        IEnumerable<ConnectionType> ConnectionTypes { get; }

        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; set; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation : IConnectivity
    {
        public bool IsConnected
        {
            get
            {
                var access = Essentials.Connectivity.NetworkAccess;
                return access != Essentials.NetworkAccess.None && access != Essentials.NetworkAccess.Unknown;
            }
        }

        public IEnumerable<ConnectionType> ConnectionTypes
        {
            get
            {
                return Essentials.Connectivity.ConnectionProfiles.Select(ToConnectionType).Distinct().ToArray();
            }
        }

        // host may be a bare host name or a URL. A URL that names its own port is reached at that
        // port (the caller's port is the scheme's default); otherwise at the given port.
        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentNullException(nameof(host));
            }
            if (!IsConnected)
            {
                return false;
            }
            string name = host.Trim();
            if (Uri.TryCreate(name, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host))
            {
                name = uri.Host;
                if (!uri.IsDefaultPort && uri.Port > 0)
                {
                    port = uri.Port;
                }
            }
            using (var timeout = new CancellationTokenSource(Math.Max(1, msTimeout)))
            using (var client = new TcpClient())
            {
                try
                {
                    await client.ConnectAsync(name, port, timeout.Token);
                    return client.Connected;
                }
                catch (Exception e) when (e is SocketException || e is OperationCanceledException)
                {
                    return false;
                }
            }
        }

        private static ConnectionType ToConnectionType(Essentials.ConnectionProfile profile)
        {
            switch (profile)
            {
                case Essentials.ConnectionProfile.WiFi:
                    return ConnectionType.WiFi;
                case Essentials.ConnectionProfile.Cellular:
                    return ConnectionType.Cellular;
                case Essentials.ConnectionProfile.Ethernet:
                    return ConnectionType.Desktop;
                case Essentials.ConnectionProfile.Bluetooth:
                    return ConnectionType.Bluetooth;
                default:
                    return ConnectionType.Other;
            }
        }
    }
}
