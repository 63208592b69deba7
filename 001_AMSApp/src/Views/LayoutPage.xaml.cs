using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutPage : FPContentPage
    {
        public LayoutPage()
        {
            // Builds the compiled XAML renderer and busy overlay; named elements stay null before
            // this.
            InitializeComponent();
        }
    }
}
