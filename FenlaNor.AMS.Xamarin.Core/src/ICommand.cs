using System.Windows.Input;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A command whose parameter is typed. It is still an ICommand, so views bind to it as to any
    /// other command.
    /// </summary>
    public interface ICommand<T> : ICommand
    {
        void Execute(T parameter);
    }
}
