/*
 * Builds the header view for each calendar item whose Key holds a date, as a DataTemplate that the
 * list realizes per item. Date, colours and accessibility name bind to the item's Key, while help
 * text and the tap command bind to the page's own BindingContext through Source = this. Tapping a
 * header sends the whole item to the page's SelectDayCommand. The visible part is a 10-unit spacer
 * above a bordered row with top-rounded corners, holding the weekday on the left and the date on
 * the right.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	public partial class CalendarPage : AMSApp.Renderers.FPContentPage
	{
		private object LoadDataTemplate()
		{
			// The factory lambda runs once per realized item, so every header gets its own
			// controls and bindings instead of sharing one instance.
			return new DataTemplate(() =>
			{
				ContentView viewCell = new ContentView();

				StackLayout view = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0,
				};
				view.SetValue(AutomationProperties.IsInAccessibleTreeProperty, (bool?)true);
				// Source = this resolves the path against the page, not against the item that is
				// the cell's binding context.
				view.SetBinding(AutomationProperties.HelpTextProperty, new Binding { Source = this, Path = "BindingContext.DayHeaderHelpText" });
				// Screen readers hear the weekday text and the formatted date joined by ", ", both
				// taken from Key.Date.
				view.SetBinding(AutomationProperties.NameProperty, new MultiBinding
				{
					Converter = (IMultiValueConverter)Application.Current.Resources["stringJoinConverter"],
					ConverterParameter = ", ",
					Bindings =
					{
						new Binding { Path = "Key.Date", Converter = (IValueConverter)Application.Current.Resources["dateTimeToDayOfWeekTextConverter"] },
						new Binding { Path = "Key.Date", StringFormat = "'{0:dd MMM yyyy}'" },
					}
				});

				TapGestureRecognizer tapGesture = new TapGestureRecognizer();
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = this, Path = "BindingContext.SelectDayCommand" });
				// Path "." passes the item itself, not only its Key, as the command parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Path = "." });
				view.GestureRecognizers.Add(tapGesture);

				// iOS and Android get 20 units at the sides and 10 on top, while UWP gets 10 at
				// the sides and none on top.
				OnPlatform<Thickness> margin = new OnPlatform<Thickness>();
				margin.Platforms.Add(new On { Platform = new List<string> { "iOS", "Android" }, Value = new Thickness(20, 10, 20, 0) });
				margin.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = new Thickness(10, 0, 10, 0) });
				view.Margin = margin;

				view.Children.Add(new BoxView() { HeightRequest = 10 });

				Border weekView = new Border();
				weekView.SetBinding(BackgroundColorProperty, new Binding { Path = "Key.BackgroundColor" });
				weekView.Padding = new Thickness(0, 10, 0, 10);
				// The four radii run top-left, top-right, bottom-left, bottom-right, so only the
				// top two corners are rounded.
				weekView.SetValue(Border.MultiCornerRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("15,15,0,0"));

				StackLayout weekspan = new StackLayout
				{
					Orientation = StackOrientation.Horizontal
				};

				// StartAndExpand lets the weekday label take the spare width, which pushes the
				// date label to the right end.
				ExtendedLabel dayOfWeekLabel = new ExtendedLabel
				{
					FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
					HorizontalTextAlignment = new TextAlignmentConverter().ConvertFromInvariantString("Start") as TextAlignment? ?? default(TextAlignment),
					VerticalTextAlignment = new TextAlignmentConverter().ConvertFromInvariantString("Center") as TextAlignment? ?? default(TextAlignment),
					Padding = new Thickness(15, 0, 15, 0),
					HorizontalOptions = LayoutOptions.StartAndExpand,
				};
				dayOfWeekLabel.SetBinding(Label.TextProperty, new Binding { Path = "Key.Date", Converter = (IValueConverter)Application.Current.Resources["dateTimeToDayOfWeekTextConverter"] });
				dayOfWeekLabel.SetBinding(Label.TextColorProperty, new Binding { Path = "Key.TextColor" });
				weekspan.Children.Add(dayOfWeekLabel);

				ExtendedLabel dateLabel = new ExtendedLabel
				{
					FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
					HorizontalTextAlignment = new TextAlignmentConverter().ConvertFromInvariantString("End") as TextAlignment? ?? default(TextAlignment),
					VerticalTextAlignment = new TextAlignmentConverter().ConvertFromInvariantString("Center") as TextAlignment? ?? default(TextAlignment),
					Padding = new Thickness(15, 0, 15, 0),
				};
				dateLabel.SetBinding(Label.TextProperty, new Binding { Path = "Key.Date", StringFormat = "{0:dd MMM yyyy}" });
				dateLabel.SetBinding(Label.TextColorProperty, new Binding { Path = "Key.TextColor" });
				weekspan.Children.Add(dateLabel);

				weekView.Content = weekspan;
				view.Children.Add(weekView);
				viewCell.Content = view;

				return viewCell;
			});
		}
	}
}
