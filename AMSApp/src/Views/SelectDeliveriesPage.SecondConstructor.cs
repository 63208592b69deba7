/*
 * Parameterless constructor that builds this page's layout from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AMSApp.Renderers;


namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectDeliveriesPage : FPContentPage
	{
		public SelectDeliveriesPage()
		{
			// Controls declared in the XAML exist only after this call.
			InitializeComponent ();
		}
	}
}
