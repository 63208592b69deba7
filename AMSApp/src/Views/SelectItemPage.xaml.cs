/*
 * Code-behind for a compiled XAML page; its constructor just loads the markup.
 */
using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AMSApp.Renderers;
using AMSApp.Converters;
using AMSApp.ViewModels;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectItemPage : FPContentPage
    {
        public SelectItemPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
