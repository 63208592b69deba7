/*
 * Asynchronously registers and unregisters notifications using connection info; registering also
 * takes a tag and a template.
 */
using System.Threading.Tasks;
using AMSApp.Helpers;

namespace AMSApp.ViewModels
{
    public interface INotificationManager
    {
        Task<string> RegisterAsync(NotificationConnectionInfo connectionInfo, string tag, string template);
        Task<string> UnregisterAsync(NotificationConnectionInfo connectionInfo);
    }
}
