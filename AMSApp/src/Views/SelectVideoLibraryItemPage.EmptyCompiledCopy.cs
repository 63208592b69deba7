namespace AMSApp.Views
{
    using System.Web;
    using AMSApp.Extensions;
    using AMSApp.Helpers;
    using AMSApp.Renderers;
    using AMSApp.ViewModels;
    using DalneTor.Drawing.Generic;
    using DalneTor.GameAnalysis.Core;
    using FenlaNor.AMS.Core.Extensions;
    using FenlaNor.AMS.Core.Helpers;
    using FenlaNor.AMS.Core.Models;
    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using static System.Net.WebRequestMethods;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectVideoLibraryItemPage : FPContentPage
    {
    }
}
