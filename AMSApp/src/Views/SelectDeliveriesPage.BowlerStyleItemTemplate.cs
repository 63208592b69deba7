/*
 * Builds the row template for a delivery list: each row pairs a checkbox, two-way bound to the
 * item's Checked, with a label that shows the item's Text and carries a command from the page's
 * view model.
 */
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace AMSApp.Views
{
	public partial class SelectDeliveriesPage : FPContentPage
	{
		#region XAML-referenced Properties
		#endregion XAML-referenced Properties

		private DataTemplate CreateBowlerStyleItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0d
				};

				var checkBox = new CheckBox
				{
					Color = Color.FromRgb(0, 120, 215),
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 35d
				};
				checkBox.SetBinding(CheckBox.IsCheckedProperty, "Checked", BindingMode.TwoWay);
				layout.Children.Add(checkBox);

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
				// The source is the page, not the row item, so the path begins at the page's
				// BindingContext to reach BowlerStyles' command.
				label.SetBinding(ExtendedLabel.CommandProperty, new Binding("BindingContext.BowlerStyles.ChangeStateCommand", source: this));
				// "." hands the whole row item to that command as its parameter.
				label.SetBinding(ExtendedLabel.CommandParameterProperty, ".");
				label.SetBinding(Label.TextProperty, "Text");
				layout.Children.Add(label);

				// The 35 row height matches the height requested by the checkbox and label.
				return new ViewCell
				{
					Height = 35d,
					View = layout
				};
			});
		}
	}
}
