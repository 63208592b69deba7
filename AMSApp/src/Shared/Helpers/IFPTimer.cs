/*
 * Timer contract: set Interval and AutoReset, call Start and Stop, and handle Elapsed.
 */
using System;

namespace AMSApp.Shared.Helpers
{
    public interface IFPTimer
    {
        bool AutoReset { get; set; }
        double Interval { get; set; }

        event EventHandler<EventArgs> Elapsed;

        void Start();
        void Stop();
    }
}
