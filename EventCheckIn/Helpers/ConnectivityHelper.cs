/*
 * Tracks how usable the network is by probing the configured user URL and sorting the outcome into
 * Good, Bad, Failed or Offline. A shared instance starts a timer that probes 100 ms after creation
 * and then every 2 or 3 seconds. Platform connectivity changes trigger an extra probe. Each probe
 * runs through CheckConnection, which hands its outcome to SetConnectionState. That method updates
 * State and NetType and raises both events only when the state changes. IsConnected combines the
 * platform's connected flag with the last probed state, and a static helper turns a state into a
 * coloured status icon.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace EventCheckIn.Helpers
{
    public class ConnectivityHelper
    {
        /// <summary>
        /// Created on the first read of Current; the constructor is public, so further instances
        /// with their own timers can also be made.
        /// </summary>
        private static ConnectivityHelper _instance;

        /// <summary>
        /// Probe timeouts in milliseconds: a reply within GoodTime means Good, otherwise a second
        /// probe within BadTime means Bad.
        /// </summary>
        private const int GoodTime = 400;
        private const int BadTime = 1100;
        private System.Timers.Timer _checkTimer;
        /// <summary>
        /// Set while a probe runs so that overlapping calls from the timer and connectivity events
        /// can return early.
        /// </summary>
        private bool _isCheckInProgress;
        private readonly object _checkLock = new object();

        public static ConnectivityHelper Current => _instance ?? (_instance = new ConnectivityHelper());

        public ConnectionState State { get; set; }
        public NetworkType NetType { get; set; }

        public bool IsConnected => CrossConnectivity.Current.IsConnected &&
                                   State != ConnectionState.Failed && State != ConnectionState.Offline;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
        public event EventHandler<ConnectionStateData> ConnectionStateChanged;

        public ConnectivityHelper()
        {
            State = CrossConnectivity.Current.IsConnected ? ConnectionState.Good : ConnectionState.Offline;
            // State was assigned just before, so SetConnectionState sees no change and returns at
            // once: no events fire and NetType keeps its default here.
            SetConnectionState(State);

            StartConnCheckTimer();
            Connectivity.ConnectivityChanged += OnConnectivityChanged;
        }

        public void StartConnCheckTimer()
        {
            // Stopping and disposing the old timer first means a restart never leaves two timers
            // probing.
            _checkTimer?.Stop();
            _checkTimer?.Dispose();
            _checkTimer = new System.Timers.Timer
            {
                Interval = 100,
                Enabled = true
            };

            _checkTimer.Elapsed += Timer_Elapsed;
            _checkTimer.Start();
        }

        private async void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            await CheckConnection();
            // Later ticks come 2 s apart while the link is Bad or Failed and 3 s apart otherwise;
            // only the first tick uses the 100 ms set at start.
            _checkTimer.Interval = State == ConnectionState.Bad || State == ConnectionState.Failed ? 2000 : 3000;
        }

        private async void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
             await CheckConnection();
        }

        public async Task<bool> CheckConnection(bool force = false)
        {
            // An overlapping call returns true without probing, so callers must not read true as a
            // fresh result; force skips this guard. The timer and connectivity changes call from
            // different threads, so the check and the set are made under one lock.
            lock (_checkLock)
            {
                if (_isCheckInProgress && !force) 
                {
                    return true;
                }

                _isCheckInProgress = true;
            }
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    SetConnectionState(ConnectionState.Offline);
                    return false;
                }

                try
                {
                    var host = Constants.EnvironmentConfig.Current.UserUrl;
                    // Port 443 is used when the URL begins with the https scheme, and port 80 for
                    // anything else.
                    int port = host.StartsWith(Uri.UriSchemeHttps) ? 443 : 80;

                    if (await CrossConnectivity.Current.IsRemoteReachable(host, port, GoodTime))
                    {
                        SetConnectionState(ConnectionState.Good);
                        return true;
                    }

                    if (await CrossConnectivity.Current.IsRemoteReachable(host, port, BadTime))
                    {
                        SetConnectionState(ConnectionState.Bad);
                        return true;
                    }
                }
                catch (Exception)
                {
                    // ignored
                }

                // Reached when neither probe answers in time or a probe throws.
                SetConnectionState(ConnectionState.Failed);
                return false;
            }
            finally
            {
                _isCheckInProgress = false;
            }
        }

        private void SetConnectionState(ConnectionState state)
        {
            // A repeated state returns here, so listeners only ever see transitions.
            if (state == State)
            {
                return;
            }

            _isCheckInProgress = false;
            State = state;
            // Read after State is set, because GetNetworkType depends on IsConnected, which uses
            // the new State.
            NetType = this.GetNetworkType();

            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(IsConnected ? NetworkAccess.Internet : NetworkAccess.None, null));
            ConnectionStateChanged?.Invoke(this, new ConnectionStateData { Connection = state, NetType = NetType });
        }

        private NetworkType GetNetworkType()
        {
            if (IsConnected)
            {
                // Any WiFi entry among the connection types wins; every other connected case is
                // reported as Cellular.
                return CrossConnectivity.Current.ConnectionTypes.Contains(ConnectionType.WiFi) ? NetworkType.Wifi : NetworkType.Cellular;
            }

            return NetworkType.None;
        }

        /// <summary>
        /// Green for Good and any other state, amber for Bad, and the app's red resource for Failed
        /// or Offline. The font family is also read from app resources, so Application.Current must
        /// already hold both keys.
        /// </summary>
        public static FontImageSource GetConnectionStateIcon (ConnectionState state)
        {
            var color = Color.FromHex("#377D22");

            if (state == ConnectionState.Bad)
            {
                color = Color.FromHex("#F5BD4F");
            }
            else if (state == ConnectionState.Failed || state == ConnectionState.Offline)
            {
                color = (Color)Xamarin.Forms.Application.Current.Resources["SpecificUsageColorsRed"];
            }

            return new FontImageSource 
            {
                FontFamily = (OnPlatform<string>)Xamarin.Forms.Application.Current.Resources["FontAwesomeSolid"],
                Size = 15,
                Glyph = "\uF0AC",
                Color = color
            };
        }
    }
}
