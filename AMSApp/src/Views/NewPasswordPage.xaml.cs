/*
 * Shows a compiled XAML page whose bindings read from a view model that the caller supplies.
 */
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp;
using AMSApp.Renderers;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPasswordPage : FPContentPage
    {
        public NewPasswordPage(NewPasswordViewModel model)
        {
            InitializeComponent();

            // Assigned after InitializeComponent has built the XAML elements, so their bindings
            // resolve against this model.
            BindingContext = model;
        }
    }

}
