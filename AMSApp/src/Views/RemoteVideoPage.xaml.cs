/*
 * Defines a page compiled from XAML that adds no logic of its own beyond loading its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteVideoPage : FPContentPage
    {
        public RemoteVideoPage()
        {
            // Builds the controls declared in the page's XAML; named elements stay unset until
            // this call runs.
            InitializeComponent();
        }
    }
}
