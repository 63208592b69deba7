using AMSApp.Controls;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : FPContentPage
    {
    }
}
