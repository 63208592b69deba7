/*
 * Asynchronously checks whether a host can be reached within the given timeout.
 */
using System;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public interface INetwork
    {
        Task<bool> IsReachable(string host, TimeSpan timeout);
    }
}
