/*
 * Lets an object react asynchronously to back navigation, given the event arguments.
 */
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public interface ISupportBackNavigation
    {
        Task OnGoBack(OnBackEventArgs args);
    }
}
