/*
 * Code-behind for an FPContentPage whose layout is compiled from its XAML and adds no logic.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectReminderPage : FPContentPage
    {
        public SelectReminderPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
