/*
 * Asynchronously gets the page for a model, optionally by an explicit page name.
 */
using System.Threading.Tasks;
using AMSApp.Views;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    public interface INavigationHelperMappings
    {
        Task<Page> GetPage<T>(T model);
        Task<Page> GetPage<T>(T model, string pageName);
    }
}
