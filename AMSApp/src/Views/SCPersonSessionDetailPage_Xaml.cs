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
			// Each exercise row is SCPersonSessionPage's row; its commands are those of this page's model.
			BindableLayout.SetItemTemplate(exercises, new DataTemplate(() =>
			{
				var rowPage = new SCPersonSessionPage();
				rowPage.SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: this));
				var row = rowPage.Content;
				rowPage.Content = null;
				return row;
			}));
		}
	}
}
