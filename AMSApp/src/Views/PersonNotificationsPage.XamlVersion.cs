/*
 * Constructs the notifications page by loading its layout, which is compiled from XAML at build
 * time.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using AMSApp.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonNotificationsPage : FPContentPage
    {
        #region CONSTRUCTORS

        public PersonNotificationsPage()
       {
            // Builds the XAML-defined controls; any named element is null until this call runs.
            InitializeComponent();
        }

        #endregion CONSTRUCTORS
    }
}
