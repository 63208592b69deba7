/*
 * Event data carrying one media file, set at construction and read-only afterwards.
 */
using System;

namespace AMSApp.Helpers
{
    public class MediaPickerArgs : EventArgs
    {
        public MediaPickerArgs(FenlaNor.AMS.Xamarin.Core.MediaFile mf)
        {
            MediaFile = mf;
        }

        public FenlaNor.AMS.Xamarin.Core.MediaFile MediaFile { get; private set; }
    }
}
