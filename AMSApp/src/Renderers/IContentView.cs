/*
 * Any view that exposes a settable Xamarin.Forms Content view.
 */
using AMSApp.Platform;
using AMSApp.Views;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public  interface IContentView
    {
        View Content { get; set; }
    }
}
