// Local stand-in, so the app runs without a device: Xamarin.Essentials Connectivity as it behaves on
// an Android device. The network is the stand-in device's: on (Wi-Fi) unless a test switches it off
// with SetNetworkAccess; a switch raises ConnectivityChanged on the UI thread, as the device's
// broadcast receiver does.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Platform.Headless;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Internet = 4
    }

    public enum ConnectionProfile
    {
        Bluetooth = 1,
        Cellular = 2,
        Ethernet = 3,
        WiFi = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
        }
    }

    public static class Connectivity
    {
        static readonly object sync = new object();
        static NetworkAccess access = NetworkAccess.Internet;
        static ConnectionProfile[] profiles = { ConnectionProfile.WiFi };

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public static NetworkAccess NetworkAccess
        {
            get
            {
                lock (sync)
                {
                    return access;
                }
            }
        }

        public static IEnumerable<ConnectionProfile> ConnectionProfiles
        {
            get
            {
                lock (sync)
                {
                    return profiles.ToArray();
                }
            }
        }

        // Test hook: switches the stand-in device's network. Without profiles, Internet means Wi-Fi
        // and None means no connection. Blocks until the handlers ran on the UI thread.
        public static void SetNetworkAccess(NetworkAccess networkAccess, params ConnectionProfile[] connectionProfiles)
        {
            if (connectionProfiles == null || connectionProfiles.Length == 0)
            {
                connectionProfiles = networkAccess == NetworkAccess.None || networkAccess == NetworkAccess.Unknown
                    ? new ConnectionProfile[0]
                    : new[] { ConnectionProfile.WiFi };
            }

            ConnectivityChangedEventArgs args;
            lock (sync)
            {
                if (access == networkAccess && profiles.SequenceEqual(connectionProfiles))
                {
                    return;
                }

                access = networkAccess;
                profiles = connectionProfiles.ToArray();
                args = new ConnectivityChangedEventArgs(access, profiles.ToArray());
            }

            UiThread.Invoke(() => ConnectivityChanged?.Invoke(null, args));
        }
    }
}
