/*
 * Builds the row template for a checkable list, where each row pairs a two-way bound check box
 * with a tappable label inside a 35-unit cell.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;

using Xamarin.Forms;

namespace AMSApp.Views
{
	public partial class PlayersEventsPage : FPContentPage
	{
		private DataTemplate CreateCheckableItemTemplate()
		{
			return new DataTemplate( () =>
			{
				var checkBox = new CheckBox
				{
					Color = Color.FromRgb( 0, 120, 215 ),
					VerticalOptions = LayoutOptions.Center,
					HeightRequest = 35
				};
				// Two-way binding writes the user's tick back to the item's Checked.
				checkBox.SetBinding( CheckBox.IsCheckedProperty, nameof( ICheckableItem.Checked ), BindingMode.TwoWay );

				var label = new ExtendedLabel
				{
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 35,
					FontSize = 16,
					VerticalTextAlignment = TextAlignment.Center
				};
				// The source is the page rather than the row item, so the command resolves against
				// the page's BindingContext; the row item itself is sent as the parameter.
				label.SetBinding( ExtendedLabel.CommandProperty, new Binding( "BindingContext.Phases.ChangeStateCommand", source: this ) );
				label.SetBinding( ExtendedLabel.CommandParameterProperty, "." );
				label.SetBinding( Label.TextProperty, nameof( ICheckableItem.Text ) );

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 0
				};
				stack.Children.Add( checkBox );
				stack.Children.Add( label );

				// The cell height matches the 35-unit requests of both controls.
				return new ViewCell
				{
					Height = 35,
					View = stack
				};
			} );
		}
	}
}
