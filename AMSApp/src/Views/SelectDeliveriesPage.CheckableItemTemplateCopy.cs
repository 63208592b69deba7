/*
 * Builds the row template for a list of checkable items, where each row shows a checkbox for the
 * item's Checked value beside a label with its Text. The label also gets a command from the page's
 * own binding context, with the row's item as its parameter.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectDeliveriesPage : FPContentPage
	{
		private DataTemplate CreateCheckableItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var checkBox = new CheckBox
				{
					Color = Color.FromRgb(0, 120, 215),
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 35d
				};
				// TwoWay writes a tick back to the item's Checked.
				checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ICheckableItem.Checked), BindingMode.TwoWay);

				var label = new ExtendedLabel
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 35d,
					FontSize = 16d,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The source is the page because the row's context is the item, not the page's
				// view model.
				label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.InjuryEvents.ChangeStateCommand", source: this));
				// "." passes the whole row item.
				label.SetBinding(ExtendedLabel.CommandParameterProperty, new Binding("."));
				label.SetBinding(Label.TextProperty, nameof(ICheckableItem.Text));

				var layout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0d
				};
				layout.Children.Add(checkBox);
				layout.Children.Add(label);

				// Matches the children's 35 height.
				return new ViewCell
				{
					Height = 35d,
					View = layout
				};
			});
		}
	}
}
