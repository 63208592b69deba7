/*
 * Builds the row template for the bowler list, in which each row is a 35-high cell holding a check
 * box bound two-way to the item's Checked and a truncating label showing its Text, wired to the
 * page view model's Bowlers.ChangeStateCommand.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Views
{
	public partial class SelectDeliveriesPage : FPContentPage
	{
		#region Templates
		private DataTemplate CreateBowlerItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var checkBox = new CheckBox
				{
					Color = new Color(0d, 0.47058823704719543, 0.843137264251709, 1d),
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 35d
				};
				// TwoWay so toggling the box writes back into the item's Checked.
				checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(ICheckableItem.Checked), BindingMode.TwoWay));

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
				// Source is the page, because the row's own context is the item, not the view
				// model.
				label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.Bowlers.ChangeStateCommand", source: this));
				// Passes the whole row item as the command parameter.
				label.SetBinding(ExtendedLabel.CommandParameterProperty, new Binding("."));
				label.SetBinding(Label.TextProperty, new Binding(nameof(ICheckableItem.Text)));

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0d
				};
				stack.Children.Add(checkBox);
				stack.Children.Add(label);

				return new ViewCell
				{
					Height = 35d,
					View = stack
				};
			});
		}
		#endregion Templates
	}
}
