using System.Xml.Serialization;
using AMSApp.Helpers;using AMSApp.Helpers.GameAnalysis;

using AMSApp.Renderers;
using AMSApp.ViewModels;
using DalneTor;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace AMSApp.Views
{
    public partial class SelectDeliveriesPage : FPContentPage
    {
        public SelectDeliveriesPage()
        {
            // Builds the XAML-declared layout; named controls stay null until this call returns.
            InitializeComponent();
        }

        private void LoadsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Rows are ticked through their box or caption, so a selected row is cleared again at
            // once rather than left highlighted.
            LoadsList.SelectedItem = null;
        }
    }
}
