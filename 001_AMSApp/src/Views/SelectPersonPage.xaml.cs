using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlFilePath("Views\\SelectPersonPage.xaml")]
    public partial class SelectPersonPage : Renderers.FPContentPage 
    {
        public SelectPersonPage()
        {
            // Builds the XAML, including root, whose BindingContext supplies group-header colours.
            InitializeComponent();
        }
    }
}
