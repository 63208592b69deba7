using System;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Opens a link outside the app (the browser, or the app the system picks for its scheme).
    /// </summary>
    public interface ILinkProvider
    {
        Task<bool> CanOpenAsync(Uri uri);

        Task OpenUri(Uri uri);
    }
}
