/*
 * Builds this page's XAML-defined controls, then binds the page to a new SelectMatchPageViewModel
 * that is handed the page itself.
 */
using Xamarin.CommunityToolkit.Extensions;
using AMSApp.ViewModels;
using AMSApp.Helpers;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.Helpers.GameAnalysis.FPMatch;
using FenlaNor.AMS.Xamarin.Forms;
using AMSApp.Helpers.GameAnalysis.TrueView;
using AMSApp.Helpers.GameAnalysis.TeamSelection;
using AMSApp.Renderers;
using System.Linq.Expressions;
using FenlaNor.AMS.Xamarin.Forms.Interfaces;
using FenlaNor.AMS.App;
using AMSApp.Helpers.Resources;
using AMSApp.Controls;
using xf = Xamarin.Forms;
using FPCore = DalneTor.Core;

namespace AMSApp.Views
{
	public partial class SelectMatchPage : FPContentPage
	{

		public SelectMatchPage()
		{
			InitializeComponent();
			// The view model receives this page instance and a false flag, and becomes the source
			// for the page's data bindings.
			BindingContext = new SelectMatchPageViewModel(this, false);
		}
	}
}
