/*
 * Code-behind for a XAML page, compiled at build time, that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageHealthDataPage : Renderers.FPContentPage
    {
        public ManageHealthDataPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
