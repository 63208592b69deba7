/*
 * Code-behind for a XAML page that briefly flashes a tapped element into its "Selected" visual
 * state for half a second, then returns it to "Normal".
 */
using System;
using System.Threading.Tasks;
using AMSApp.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalLayoutPage : FPContentPage
    {
        public MedicalLayoutPage()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The sender must be a VisualElement, or the casts throw.
        /// </summary>
        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            VisualStateManager.GoToState((VisualElement)sender, "Selected");
            // The await yields to the UI thread, so the "Selected" look shows without freezing the
            // page.
            await Task.Delay(500);
            VisualStateManager.GoToState((VisualElement)sender, "Normal");
        }
    }
}
