using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

using Xamarin.CommunityToolkit.Extensions;
using Grid = Xamarin.Forms.Grid;

using FFImageLoading.Transformations;

using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : FPContentPage
    {
	}
}
