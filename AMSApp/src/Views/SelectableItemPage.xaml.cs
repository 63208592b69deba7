/*
 * Page whose hardware back button lets a SelectableItemViewModel binding context react first, then
 * leaves default back handling to decide.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableItemPage : FPContentPage
    {
        public SelectableItemPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as SelectableItemViewModel)?.OnBack();
            // Any result of OnBack is ignored; the base handler alone decides whether back
            // proceeds.
            return base.OnBackButtonPressed();
        }
    }
}
