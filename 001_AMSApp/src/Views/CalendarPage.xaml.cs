using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    public partial class CalendarPage : FPContentPage
    {
        public CalendarPage()
        {
            InitializeComponent();
            // Each day's header: its weekday and date, tapped to pick that day (SelectDayCommand).
            Calendar.GroupHeaderTemplate = (DataTemplate)LoadDataTemplate();
        }
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // OnParentSet also runs when the page is removed, and Parent is null then.
            if (Parent != null)
            {
                // Skipped when no NavigationPage ancestor is found; only iOS applies this setting.
                VisualTreeHelper.GetAncestor<Xamarin.Forms.NavigationPage>(this)?.On<iOS>().SetHideNavigationBarSeparator(true);
            }
        }
    }
}
