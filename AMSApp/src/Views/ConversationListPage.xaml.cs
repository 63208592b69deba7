/*
 * Code-behind for a XAML page derived from FPContentPage; it adds no logic of its own.
 */
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationListPage : FPContentPage
    {
        public ConversationListPage()
        {
            // Builds the controls declared in the compiled XAML; without this call the page stays
            // empty.
            InitializeComponent();
        }
    }
}
