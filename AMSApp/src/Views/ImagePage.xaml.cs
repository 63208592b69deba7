/*
 * Page code-behind whose constructor only builds the layout declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AMSApp.Renderers;

namespace AMSApp.Views
{
    public partial class ImagePage : FPContentPage
    {
        public ImagePage()
        {
            InitializeComponent();
        }
    }
}
