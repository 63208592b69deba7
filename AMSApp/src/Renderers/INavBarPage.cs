/*
 * Page exposing navigation bar colours, plus a PropertyChanged event for observing changes.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public interface INavBarPage
    {
        Color NavBackgroundColor { get; set; }
        Color NavTextColor { get; set; }

        event PropertyChangedEventHandler PropertyChanged;
    }
}
