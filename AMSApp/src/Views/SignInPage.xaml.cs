/*
 * Page class whose XAML is compiled at build time; its constructor only loads that markup.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : FPContentPage
    {
        public SignInPage()
        {
            // Creates the controls declared in XAML; they can't be used before this runs.
            InitializeComponent();
        }
    }
}
