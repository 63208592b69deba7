using AMSApp.Renderers;
using Xamarin.Forms;

namespace AMSApp.Views {
	public partial class SCPersonSessionDetailPage : FPContentPage {
		/// <summary>
		/// BindingContext is never set here; callers must assign the view model.
		/// </summary>
		public SCPersonSessionDetailPage()
		{
			InitializeComponent();
		}
	}
}
