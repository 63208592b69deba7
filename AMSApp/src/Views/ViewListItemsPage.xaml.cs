/*
 * Loads the page's compiled XAML layout, then binds the page to the view model it is given.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewListItemsPage : FPContentPage
    {
        public ViewListItemsPage(ViewListItemsViewModel model)
        {
            InitializeComponent();

            // Child elements created by InitializeComponent inherit this as their binding source.
            BindingContext = model;
        }
    }
}
