/*
 * Reports whether the calling code is running on the main thread.
 */
namespace AMSApp.Helpers
{
    public interface IMainThread
    {
        bool IsMainThread { get; }
    }
}
