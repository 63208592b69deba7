using AMSApp.Renderers;
using AMSApp.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : FPContentPage
    {
    }
}
