using FenlaNor.AMS.App;
using FenlaNor.AMS.SC;
using System.Runtime.CompilerServices;
using AMSApp.Helpers;
using AMSApp.Renderers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewVideoLibraryItemPage : FPContentPage {
	}
}
