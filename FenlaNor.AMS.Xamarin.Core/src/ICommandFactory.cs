using System;
using System.Windows.Input;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Makes the commands that view models and views hand to bindings.
    /// </summary>
    public interface ICommandFactory
    {
        ICommand<T> Create<T>(Action<T> execute);

        ICommand Create(Action execute);

        ICommand Create(Action<object> execute);

        /// <summary>
        /// canExecute is asked with the same parameter that execute would get.
        /// </summary>
        ICommand Create(Action<object> execute, Func<object, bool> canExecute);
    }
}
