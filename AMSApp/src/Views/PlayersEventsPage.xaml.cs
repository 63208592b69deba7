/*
 * Xamarin.Forms page whose content comes from its paired XAML file.
 */
using AMSApp.Helpers.GameAnalysis;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    public partial class PlayersEventsPage : AMSApp.Renderers.FPContentPage
    {
        public PlayersEventsPage()
        {
            // Builds the XAML-defined controls when the page is created.
            InitializeComponent();
        }
    }
}
