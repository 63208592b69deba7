using AMSApp.Helpers.GameAnalysis;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlFilePath("Views\\PlayersEventsPage.xaml")]
    public partial class PlayersEventsPage : AMSApp.Renderers.FPContentPage
    {
        private AMSApp.Renderers.FPContentPage @this;
        public PlayersEventsPage()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
