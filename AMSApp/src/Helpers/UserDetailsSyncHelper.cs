/*
 * Turns the event-based load of a UserDetailsDB into a task that completes when its completion
 * event fires.
 */
using FenlaNor.AMS.App;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Loads UserDetails from the service and exposes completion as a task
    /// </summary>
    public class UserDetailsSyncHelper
    {
        private UserDetailsDB _value;
        TaskCompletionSource<object> _result;

        public UserDetailsSyncHelper(UserDetailsDB value)
        {
            _value = value;
            // Subscribed once here; the handler removes itself on the first completion.
            _value.LoadFromServiceCompleted += new UserDetailsDB.LoadFromServiceCompletedEventHandler(_value_LoadFromServiceCompleted);
        }

        public Task Sync()
        {
            _result = new TaskCompletionSource<object>();
            _value.LoadFromServiceAsnyc();
            return _result.Task;      
        }

        private void _value_LoadFromServiceCompleted(UserDetailsDB sender, System.Exception ex)
        {
            _value.LoadFromServiceCompleted -= _value_LoadFromServiceCompleted;
            // Completes with null whether or not an exception was passed, so the task reports no
            // failure.
            _result.TrySetResult(null);
        }
    }
}
