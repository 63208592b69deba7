using System;
using System.Threading.Tasks;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The app head on the device (MainActivity's platform app): what the app and device are,
    /// what they support, and the device services that shared code drives.
    /// </summary>
    public interface IPlatformApp : IAppInfo, IErrorLogger
    {
        /// <summary>
        /// The number shown on the app's icon.
        /// </summary>
        int ApplicationBadgeNumber { get; set; }

        /// <summary>
        /// True where playing a video takes the focus from the page (the page then waits for it
        /// to come back).
        /// </summary>
        bool VideoPlaybackStealsFocus { get; }

        /// <summary>
        /// Raised when a push notification arrives while the app runs.
        /// </summary>
        event EventHandler ReceivedNotification;

        /// <summary>
        /// A playlist file that the app was opened with, or null.
        /// </summary>
        PlaylistParams GetPlaylistParams();

        /// <summary>
        /// A stored file that a notification asked the app to open, or null.
        /// </summary>
        StoredFileParams GetStoredFileParams();

        void RegisterForRemoteNotifications();

        Task UnregisterForRemoteNotificationsAsync();

        /// <summary>
        /// True keeps the screen on (for long transfers), false lets it sleep again.
        /// </summary>
        void SetIdleTimerDisabled(bool disabled);
    }
}
