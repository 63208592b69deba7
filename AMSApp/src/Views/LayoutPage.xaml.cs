using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutPage : FPContentPage
    {
        public LayoutPage()
        {
            // Builds the compiled XAML renderer and busy overlay; named elements stay null before
            // this.
            InitializeComponent();
            // Follow-up, edit, delete, cancel, save and save-all, bound to the LayoutViewModel as
            // the consultation pages have them; each shows only while the value store allows it.
            foreach (var item in AppHelper.GetConsultationDefaultToolbarItems(this, string.Empty, Resolver.Resolve<IFPDevice>()))
                ToolbarItems.Add(item);
        }
    }
}
