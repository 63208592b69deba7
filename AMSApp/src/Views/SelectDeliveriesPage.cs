/*
 * Builds the row template for a checkable list on this page: each row is a 35-unit horizontal
 * strip holding a checkbox and a label bound to one item. The checkbox writes back to that item,
 * while the label's command runs on the page's binding context.
 */
using AMSApp.ViewModels;
using DalneTor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	public partial class SelectDeliveriesPage : AMSApp.Renderers.FPContentPage
	{
		private DataTemplate CreateBowlerHandsItemTemplate ()
		{
			return new DataTemplate (() =>
			{
				var checkBox = new CheckBox
				{
					Color = Color.FromRgb (0, 120, 215),
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 35d
				};
				// TwoWay so ticking the box updates the item's Checked value rather than only
				// displaying it.
				checkBox.SetBinding (CheckBox.IsCheckedProperty, new Binding ("Checked", BindingMode.TwoWay));

				var label = new FenlaNor.AMS.Xamarin.Forms.ExtendedLabel
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 35d
				};
				// source: this makes the path resolve from the page, not the row item, because the
				// command lives on the page's BindingContext.
				label.SetBinding (FenlaNor.AMS.Xamarin.Forms.ExtendedLabel.CommandProperty,
					new Binding ("BindingContext.BowlerHands.ChangeStateCommand", source: this));
				// "." passes the row's own item as the command parameter.
				label.SetBinding (FenlaNor.AMS.Xamarin.Forms.ExtendedLabel.CommandParameterProperty, new Binding ("."));
				label.SetBinding (Label.TextProperty, new Binding ("Text"));
				label.FontSize = 16d;
				label.VerticalTextAlignment = TextAlignment.Center;

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0d
				};
				stack.Children.Add (checkBox);
				stack.Children.Add (label);

				return new ViewCell
				{
					Height = 35d,
					View = stack
				};
			});
		}
	}
}
