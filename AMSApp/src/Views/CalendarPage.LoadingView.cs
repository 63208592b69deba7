/*
 * Builds a padded stack layout holding a fixed "Loading..." text label.
 */
using AMSApp.Renderers;
using Xamarin.Forms;

namespace AMSApp.Views
{
	public partial class CalendarPage : FPContentPage
	{
		private View CreateLoadingTemplate()
		{
			var loadingLabel = new Label
			{
				Text = "Loading..."
			};

			var loadingLayout = new StackLayout
			{
				Padding = new Thickness(20d)
			};
			// Binding to the page keeps this layout's context in step with the page's
			// BindingContext, even after it changes.
			loadingLayout.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
			loadingLayout.Children.Add(loadingLabel);

			return loadingLayout;
		}
	}
}
