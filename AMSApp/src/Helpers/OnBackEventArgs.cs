using System;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Passed to each handler of a back navigation; any of them sets Cancel to keep the page.
    /// </summary>
    public class OnBackEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
