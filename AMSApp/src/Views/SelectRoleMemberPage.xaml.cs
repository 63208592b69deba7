/*
 * Code-behind for a XAML page compiled at build time that does nothing beyond loading its markup.
 */
using AMSApp.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectRoleMemberPage : FPContentPage
    {

        public SelectRoleMemberPage()
                
        {
            // Builds the controls declared in XAML, so code using them must come after this call.
            InitializeComponent();

        }

    }
}
