/*
 * Wraps async delegates as awaitable commands. There is an untyped form taking object, a typed
 * form that returns a result, and a typed form built on the untyped one by casting its argument.
 */
using System;
using System.Threading.Tasks;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Helpers
{
    public class AsyncCommand : IAsyncCommand
    {
        private Func<object, Task> _action;
        public AsyncCommand(Func<object, Task> action)
        {
            _action = action;
        }

        public async Task ExecuteAsync(object parameter)
        {
            await _action.Invoke(parameter);
        }
    }

    public class AsyncCommand<T,K> : IAsyncCommand<T,K>
    {
        private Func<T, Task<K>> _action;
        public AsyncCommand(Func<T, Task<K>> action)
        {
            _action = action;
        }

        public async Task<K> ExecuteAsync(T parameter)
        {
            return await _action.Invoke(parameter);
        }
    }

    public class AsyncCommand<T>: AsyncCommand, IAsyncCommand<T>
    {
        private Func<T,Task> _action;
        public AsyncCommand(Func<T, Task> action)
            : base(x => action((T)x))
        {
            _action = action;
        }

        public async Task ExecuteAsync(T parameter)
        {
            // The call goes through the base delegate, so the stored _action field is not invoked
            // directly here.
            await base.ExecuteAsync(parameter);
        }
    }
}
