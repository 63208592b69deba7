/*
 * Code-behind for a XAML page whose markup is compiled at build time; it adds no behaviour.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
// ReSharper disable UnusedMember.Global

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SCPersonSessionPage
	{
        public SCPersonSessionPage()
		{
			// Builds the page's XAML-declared controls, so named elements are unset before this
			// call.
			InitializeComponent();
		}
	}
}
