/*
 * Builds the compiled-XAML calendar page, handing CreateBindings the CalendarViewModel type and a
 * ViewModel getter before InitializeComponent loads the XAML.
 */
using AMSApp.Data;
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using AMSApp.Models;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.AMSData.Expressions;
using Newtonsoft.Json;
using System.Security.Authentication.ExtendedProtection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xf = Xamarin.Forms;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : FPContentPage
    {
        public CalendarPage()
        {
            // The lambda reads ViewModel only when invoked, not during this call.
            CreateBindings(typeof(CalendarViewModel), () => ViewModel);
            InitializeComponent ();
        }
    }
}
