using AMSApp.Renderers;
using AMSApp.ViewModels;
using FFImageLoading.Forms;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace AMSApp.Views
{
    public partial class HtmlEditorPage : FPContentPage { public HtmlEditorPage()=>InitializeComponent();}
}
