/*
 * Connection kinds, with NotReachable as zero and therefore the default.
 */
namespace AMSApp.Helpers
{
    public enum NetworkStatus
    {
        NotReachable = 0,
        ReachableViaWiFiNetwork = 1,
        ReachableViaCarrierDataNetwork = 2,
    }
}
