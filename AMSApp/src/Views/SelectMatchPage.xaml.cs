/*
 * Builds the match-selection page and gives both of its match lists the same item template.
 */
using AMSApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectMatchPage : Renderers.FPContentPage
	{
		public SelectMatchPage()
		{
			InitializeComponent ();
			// This must run after InitializeComponent, which creates both named lists; the chained
			// assignment gives each list the same template object.
			CricketMatchList.ItemTemplate = MatchList.ItemTemplate = CreateMatchItemTemplate();
		}
	}
}
