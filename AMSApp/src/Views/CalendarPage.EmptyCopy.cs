using Xamarin.Forms;
using Xamarin.CommunityToolkit.Effects;
using FFImageLoading.Forms;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Views {
    public partial class CalendarPage {
    }
}
