using AMSApp.Helpers;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DevExpress.XamarinForms.Scheduler;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using AMSApp.Renderers;
using FenlaNor.AMS.Expressions;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameAnalysisVideoViewerPage : FPContentPage
    {
        #region Constructors
        public GameAnalysisVideoViewerPage()
        {
            // Builds the compiled XAML tree; named elements stay null until this runs, so keep it
            // first in the constructor.
            InitializeComponent();
        }
        #endregion
    }
}
