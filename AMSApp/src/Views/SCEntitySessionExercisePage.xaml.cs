/*
 * Declares a page deriving from FPContentPage whose layout comes from XAML compiled at build time
 * and loaded when the page is constructed.
 */
using DalneTor;
using FenlaNor.AMS;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Renderers;
using DevExpress.XamarinForms.Charts;
using AMSApp.ViewModels;
using System.Runtime.CompilerServices;
using AMSApp.Helpers;
using FenlaNor.AMS.Reporting;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SCEntitySessionExercisePage : FPContentPage
    {
        public SCEntitySessionExercisePage()
        {
            // Builds the page's elements from its XAML, so elements named in the markup can be
            // used only after this call returns.
            InitializeComponent();
        }
    }
}
