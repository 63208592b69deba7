/*
 * Code-behind for a XAML page whose constructor only loads its declared layout.
 */
using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    public partial class SelectPersonPage : Renderers.FPContentPage 
    {
        public SelectPersonPage()
        {
            InitializeComponent();
        }
    }
}
