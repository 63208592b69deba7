using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Opens links through Xamarin.Forms, which hands them to the platform (Device.OpenUri) on the
    /// main thread.
    /// </summary>
    public class XamarinFormsLinkProvider : ILinkProvider
    {
        /// <summary>
        /// The platform opens absolute links only; a relative one names no place to open.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri)
        {
            return Task.FromResult(uri != null && uri.IsAbsoluteUri);
        }

        public Task OpenUri(Uri uri)
        {
            return Device.InvokeOnMainThreadAsync(() => Device.OpenUri(uri));
        }
    }
}
