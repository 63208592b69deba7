/*
 * Wraps a value in an already completed task, setting the result before the task is returned.
 */
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public static class TaskUtils
    {
        public static Task<T> TaskFromResult<T>(T result)
        {
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();
            tcs.SetResult(result);
            return tcs.Task;
        }
    }
}
