/*
 * Model-driven navigation: each push, set or insert call takes a view model of any type,
 * optionally with a page or view name, while pops take no arguments. Both stacks are exposed as
 * lists of objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AMSApp.Helpers.Interfaces
{
    public interface INavigationHelper
    {
        IList<object> NavigationStack { get; }
        IList<object> ModalStack { get; }

        /// <summary>
        /// Inserts the page for model, named by pageName, before the entry identified by before,
        /// whose type K is independent of T.
        /// </summary>
        Task InsertBefore<T, K>(T model, string pageName, K before);
        Task SetDetail<T>(T model);
        Task PushWithNavigationAsync<T>(T model);
        Task SetMainNavigationPage<T>(T model);
        Task SetMainPage<T>(T model);
        Task PopModalAsync();
        Task PopToRootAsync();
        Task PopAsync();
        Task PopModalFormSheetAsync();

        Task PushAsync<T>(T model);
        Task PushAsync<T>(T model, string pageName);
        Task PushModalFormSheetAsync<T>(T model);
        Task PushModalAsync<T>(T model);
        Task PushModalAsync<T>(T model, string view);
        Task PushModalFormSheetAsync<T>(T model, string view);
    }
}
