/*
 * Calendar page: the constructor loads the XAML and sets the calendar's templates in code, and
 * attaching to a parent hides the iOS separator of an enclosing NavigationPage.
 */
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
            // This must run first, so that Calendar exists before its templates are assigned.
            InitializeComponent();
            // The day header, the item row and the day's closing strip are built in code.
            Calendar.GroupHeaderTemplate = (DataTemplate)LoadDataTemplate();
            Calendar.ItemTemplate = CreateItemTemplate();
            Calendar.GroupFooterTemplate = CreateGroupFooterTemplate();
        }
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Parent is null when the page is detached, and then there is no tree to search.
            if (Parent != null)
            {
                // If no NavigationPage ancestor is returned, the null-conditional skips the call.
                VisualTreeHelper.GetAncestor<Xamarin.Forms.NavigationPage>(this)?.On<iOS>().SetHideNavigationBarSeparator(true);
            }
        }
    }
}
