/*
 * Partial page class whose compiled XAML markup supplies its layout, built on the FPContentPage
 * base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AMSApp.Renderers;
using AMSApp.ViewModels;

using FenlaNor.AMS.Core;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchViewPage : FPContentPage
    {
        public MatchViewPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
