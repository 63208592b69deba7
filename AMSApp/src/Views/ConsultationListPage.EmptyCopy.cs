using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.Interfaces;
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class ConsultationListPage : FPContentPage
    {
    }
}
