/*
 * Event data carrying one exception, read-only after construction.
 */
using System;

namespace AMSApp.Helpers
{
    public class MediaPickerErrorArgs : EventArgs
    {
        public MediaPickerErrorArgs(Exception ex)
        {
            Error = ex;
        }

        public Exception Error { get; private set; }
    }
}
