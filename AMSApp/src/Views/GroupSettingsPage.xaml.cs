/*
 * Code-behind for a page derived from FPContentPage that builds its XAML-defined layout when
 * constructed.
 */
using AMSApp.ViewModels;
using System.Security;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    public partial class GroupSettingsPage : Renderers.FPContentPage
    {
        public GroupSettingsPage()
        {
            // Generated from the XAML; without this call the page has none of its declared
            // controls.
            InitializeComponent();
        }
    }
}
