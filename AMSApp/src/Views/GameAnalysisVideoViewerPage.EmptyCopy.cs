using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using AMSApp.Utility;
using AMSApp.ViewModels;
using DalneTor;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameAnalysisVideoViewerPage : AMSApp.Renderers.FPContentPage
    {
    }
}
