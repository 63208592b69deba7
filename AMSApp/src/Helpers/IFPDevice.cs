using System;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The device as shared code sees it: its main thread, its platform name (to compare with the
    /// platform name members) and its idiom.
    /// </summary>
    public interface IFPDevice
    {
        void BeginInvokeOnMainThread(Action action);

        string RuntimePlatform { get; }
        string iOS { get; }
        string Android { get; }
        string UWP { get; }

        AppTargetIdiom Idiom { get; }
    }
}
