/*
 * Declares a build-time XAML-compiled page based on FPContentPage; its only behaviour is loading
 * its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.SC;
using AMSApp.ViewModels;
using AMSApp.Helpers;
using AMSApp.Converters;
using AMSApp.Renderers;
using Microsoft.Identity.Client;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.App;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalAssetBrowserPage : AMSApp.Renderers.FPContentPage
    {
        public LocalAssetBrowserPage()
        {
            // Builds the controls from the paired XAML; named elements stay null until this has
            // run.
            InitializeComponent();
        }
    }
}
