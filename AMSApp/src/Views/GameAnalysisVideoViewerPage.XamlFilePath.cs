using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlFilePath("Views\\GameAnalysisVideoViewerPage.xaml")]
    public partial class GameAnalysisVideoViewerPage : AMSApp.Renderers.FPContentPage
    {
        
    }
}
