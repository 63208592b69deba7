/*
 * Lets an object run asynchronous work when it appears.
 */
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public interface ISupportAppearing
    {
        Task OnAppearing();
    }
}
