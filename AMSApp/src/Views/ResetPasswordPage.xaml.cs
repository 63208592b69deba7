/*
 * Code-behind for a compiled XAML page; its constructor only builds the UI declared in markup.
 */
using AMSApp.ViewModels;
using AMSApp.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ResetPasswordPage : FPContentPage
	{
		public ResetPasswordPage()
		{
			InitializeComponent();
        }
    }
}
