/*
 * Code-behind for an absolute-positioning layout whose children come from compiled XAML loaded in
 * the constructor; the binding-context override only passes through to the base class.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutView : AbsoluteLayout
    {
        public LayoutView()
        {
            // Builds the elements declared in the paired XAML, so they exist before any binding
            // context is applied.
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
