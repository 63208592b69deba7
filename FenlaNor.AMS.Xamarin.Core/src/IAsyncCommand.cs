using System.Threading.Tasks;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// A command that callers await.
    /// </summary>
    public interface IAsyncCommand
    {
        Task ExecuteAsync(object parameter);
    }

    public interface IAsyncCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    /// <summary>
    /// An awaited command that gives back a result.
    /// </summary>
    public interface IAsyncCommand<T, TResult>
    {
        Task<TResult> ExecuteAsync(T parameter);
    }
}
