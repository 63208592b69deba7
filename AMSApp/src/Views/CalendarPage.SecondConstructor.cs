/*
 * Gives the calendar page a parameterless constructor whose only step is running
 * InitializeComponent.
 */
using AMSApp.Drawing;
using AMSApp.Helpers.Calendar;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class CalendarPage : Renderers.FPContentPage
    {
        public CalendarPage ()
            {
                InitializeComponent ();
            }
    }
}
