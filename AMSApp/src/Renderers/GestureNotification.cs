/*
 * Feedback given for a gesture: none or a vibration.
 */
namespace AMSApp.Renderers
{
    public enum GestureNotification
    {
        None = 0,
        Vibrate = 1
    }
}
