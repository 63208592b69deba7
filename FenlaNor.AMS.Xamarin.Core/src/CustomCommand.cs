using System;
using System.Windows.Input;
using AMSApp.Helpers;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// A typed command. Through ICommand it accepts a parameter of type T, or null where T allows
    /// null; any other parameter makes CanExecute false, and Execute then does nothing.
    /// </summary>
    public class CustomCommand<T> : ICommand<T>
    {
        private readonly Action<T> _execute;

        public CustomCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return parameter is T || (parameter == null && default(T) == null);
        }

        public void Execute(T parameter)
        {
            _execute(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                Execute((T)parameter);
            }
        }
    }
}
