using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Person-to-person messages belong to no conversation thread: they carry this id as both
    /// their thread id and their type. Notifications the app raises itself keep this thread id
    /// under their own type.
    /// </summary>
    public enum UnlistedThreads
    {
        NewThread = 28
    }

    /// <summary>
    /// The notification type of a person-to-person message, the same number as
    /// UnlistedThreads.NewThread.
    /// </summary>
    public static class UnlistedNotificationTypes
    {
        public const NotificationType NewMessage = (NotificationType)UnlistedThreads.NewThread;
    }
}
