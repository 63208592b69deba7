using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DalneTor;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Expressions;

using AMSApp.Helpers;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.Renderers;
using FenlaNor;
using FenlaNor.Central.Sync;
using System.Drawing.Imaging;
using DalneTor.Drawing;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectMatchPage : FPContentPage
    {
    }
}
