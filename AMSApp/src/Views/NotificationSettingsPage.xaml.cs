/*
 * Code-behind for a XAML-compiled page deriving from FPContentPage; its constructor only loads the
 * page's markup.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Renderers;
using AMSApp.ViewModels;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationSettingsPage : FPContentPage
    {
        public NotificationSettingsPage()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // call returns.
            InitializeComponent();
        }
    }
}
