/*
 * Reports whether the network is available and the current connection kind, and raises
 * NetworkStatusChanged with the new status.
 */
using System;

namespace AMSApp.Helpers
{
    public interface IReachability
    {
        event EventHandler<NetworkStatus> NetworkStatusChanged;
        bool IsNetworkAvailable { get; }
        NetworkStatus InternetConnectionStatus { get; }
    }
}
