/*
 * Code-behind for a Xamarin.Forms page derived from FPContentPage, whose only logic is loading its
 * build-time-compiled XAML layout.
 */
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.ReportEngine;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LayoutDashboardPage : FPContentPage
	{
        #region Constructor

		public LayoutDashboardPage()
		{
			// Builds the XAML-declared controls; any named elements stay null until this call.
			InitializeComponent();
		}

		#endregion
	}
}
