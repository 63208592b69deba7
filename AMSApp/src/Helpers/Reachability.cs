/*
 * Reports network state using Xamarin.Essentials Connectivity. IsNetworkAvailable is true only for
 * full internet access. InternetConnectionStatus classifies the active connection profiles, and
 * every platform connectivity change raises NetworkStatusChanged with a freshly computed status.
 */
using System.Linq;
using Xamarin.Essentials;

using NetStatus = AMSApp.Helpers.NetworkStatus;

namespace AMSApp.Helpers
{
    public class Reachability : IReachability
    {
        public Reachability()
        {
            // The static event keeps each instance referenced, because no code removes the
            // subscription.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        public event System.EventHandler<NetStatus> NetworkStatusChanged;

        public bool IsNetworkAvailable => Connectivity.NetworkAccess == NetworkAccess.Internet;

        public NetStatus InternetConnectionStatus
        {
            get
            {
                var status = NetStatus.NotReachable;

                // WiFi, Ethernet and Bluetooth take priority over Cellular, so a device with both
                // WiFi and Cellular reports ReachableViaWiFiNetwork. A device with no listed
                // profile reports NotReachable.
                if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi)
                    || Connectivity.ConnectionProfiles.Contains(ConnectionProfile.Ethernet)
                    || Connectivity.ConnectionProfiles.Contains(ConnectionProfile.Bluetooth))
                {
                    status = NetStatus.ReachableViaWiFiNetwork;
                }
                else if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.Cellular))
                {
                    status = NetStatus.ReachableViaCarrierDataNetwork;
                }

                return status;
            }
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            NetworkStatusChanged?.Invoke(sender, InternetConnectionStatus);
        }
    }
}
