/*
 * A page deriving from FPContentPage whose constructor loads the layout declared in its XAML.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class ConsultationListPage : FPContentPage
    {
        public ConsultationListPage()
        {
            // Builds the controls from the paired XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
