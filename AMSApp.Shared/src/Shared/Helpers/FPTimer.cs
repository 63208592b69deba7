/*
 * Wraps a System.Timers.Timer behind IFPTimer: both constructors create the inner timer and
 * subscribe to its Elapsed event, while the properties and Start/Stop pass straight through to it.
 * Each tick of the inner timer is re-raised as this class's own Elapsed event.
 */
using System;

using System.Timers;

namespace AMSApp.Shared.Helpers
{
    public class FPTimer : IFPTimer
    {
        private System.Timers.Timer _timer;

        public FPTimer ()
        {
            this._timer = new System.Timers.Timer ();
            // The parameterless constructor leaves the inner timer at its library default interval
            // of 100 ms until Interval is set.
            this._timer.Elapsed += new System.Timers.ElapsedEventHandler (this._timer_Elapsed);
        }

        private void _timer_Elapsed (object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.Elapsed != null) {
                // The sender handed to subscribers is the inner System.Timers.Timer, not this
                // wrapper, and without a SynchronizingObject the event runs on a thread-pool
                // thread.
                this.Elapsed (sender, e);
            }
        }

        public FPTimer (double interval)
        {
            this._timer = new System.Timers.Timer (interval);
            this._timer.Elapsed += new System.Timers.ElapsedEventHandler (this._timer_Elapsed);
        }

        #region IFPTimer implementation

        public event EventHandler<EventArgs> Elapsed;

        public bool AutoReset {
            get {
                return this._timer.AutoReset;
            }
            set {
                this._timer.AutoReset = value;
            }
        }

        public bool Enabled {
            get {
                return this._timer.Enabled;
            }
            set {
                this._timer.Enabled = value;
            }
        }

        public double Interval {
            get {
                return this._timer.Interval;
            }
            set {
                this._timer.Interval = value;
            }
        }

        public void Start ()
        {
            this._timer.Start ();
        }

        public void Stop ()
        {
            this._timer.Stop ();
        }

        #endregion
    }
}
