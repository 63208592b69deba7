using DalneTor;
using FenlaNor.AMS;
using FenlaNor.AMS.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Renderers;
using FenlaNor.Xamarin.Forms;
using DevExpress.XamarinForms.Charts;
using DevExpress.XamarinForms.Grid;
using AMSApp.ViewModels;
using System.Runtime.CompilerServices;
using AMSApp.Helpers;
using FenlaNor.AMS.Sessions;
using FenlaNor.AMS.Integration;
using FenlaNor.AMS.Reporting;
using DevExpress.XamarinForms.Scheduler.Internal;
using static AMSApp.Helpers.Enums;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SCEntitySessionExercisePage : FPContentPage
    {
        /// <summary>
        /// No BindingContext is set here; compiled bindings expect an
        /// SCEntitySessionExerciseViewModel.
        /// </summary>
        public SCEntitySessionExercisePage()
        {
            // Builds the page from compiled XAML, so it must run before any element is touched.
            InitializeComponent();
        }
    }
}
