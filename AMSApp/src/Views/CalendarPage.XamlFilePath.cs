using AMSApp.Renderers;
using FenlaNor.AMS.ReportEngine.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    /// <summary>
    /// Records which XAML markup file this page's layout comes from.
    /// </summary>
    [XamlFilePath ("Views\\CalendarPage.xaml")]
    public partial class CalendarPage : FPContentPage
    {

    }
}
