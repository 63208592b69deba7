/*
 * Code-behind for a page deriving from FPContentPage; both constructors build its XAML-declared
 * controls through InitializeComponent.
 */
using System.Collections.Generic;
using Xamarin.Forms;

using FenlaNor.AMS.App;
using AMSApp.ViewModels;

namespace AMSApp.Views
{
    public partial class DataSettingsPage : AMSApp.Renderers.FPContentPage
    {
        public DataSettingsPage(DbAccessLayerContainer dalContainer, IEnumerable<int> preferenceIds)
        {
            // InitializeComponent is generated from the XAML and must run before any named control
            // is used.
            InitializeComponent();
        }
        public DataSettingsPage()
        {
            InitializeComponent();
         }
    }
}
