using AMSApp.Helpers;
using AMSApp.Models;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.DataGrid;
using FenlaNor.AMS.DataAccess.DataModel;
using FenlaNor.AMS.DataAccess.SupportingModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    public partial class SelectVideoLibraryItemPage : AMSApp.Renderers.FPContentPage
    {
    }
}
