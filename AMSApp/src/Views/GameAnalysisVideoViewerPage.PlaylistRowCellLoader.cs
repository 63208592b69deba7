/*
 * Builds each playlist row's cell in code: a swipe row whose right-side Delete and Edit actions
 * call the page's commands with the row's own item, whose background is computed from the row item
 * and the page's current row, and which shows a description, an optional time and a loading
 * spinner. LoadDataTemplate gets the page and the collection view by name, and gets converters and
 * colours by resource key. Both lookups go through two helpers that walk parentValues, so they
 * depend on that sequence holding the enclosing elements. A resource key that none of them holds,
 * nor the application, makes the build throw.
 */
namespace AMSApp.Views {
	using System.Collections.Generic;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using AMSApp.Behaviours;
	using AMSApp.Converters;
	using AMSApp.Renderers;

	public partial class GameAnalysisVideoViewerPage : FPContentPage {
		private sealed partial class PlaylistRowCellTemplate {
			internal object LoadDataTemplate() {
				// The names "this" and "cv" are looked up in the enclosing name scopes; the
				// bindings below use the results as sources for page-level and list-level values.
				var page = FindByName("this");
				var collectionView = FindByName("cv");

				var cell = new FPViewCell();
				cell.StyleId = "CollectionViewCell";
				cell.SetValue(FPViewCell.SelectedBackgroundColorProperty, Color.Transparent);

				var swipeView = new SwipeView();
				var swipeItems = new SwipeItems();

				var deleteItem = new SwipeItem();
				// The swipe item's binding context is replaced with the page's, so the text,
				// command and accessibility paths below resolve against the page's view model
				// instead of the row item.
				deleteItem.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: page));
				deleteItem.SetBinding(MenuItem.TextProperty, new Binding("AMSStrings.Delete"));
				deleteItem.SetValue(MenuItem.IconImageSourceProperty, ImageSource.FromFile("trash.png"));
				deleteItem.SetValue(SwipeItem.BackgroundColorProperty, Color.LightPink);
				deleteItem.SetBinding(MenuItem.CommandProperty, new Binding("DeletePlaylistRowCommand"));
				// The parameter is bound to the cell's context, not the item's own page context,
				// so the delete command receives this row's item.
				deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("BindingContext", source: cell));
				deleteItem.SetValue(AutomationProperties.IsInAccessibleTreeProperty, (bool?)true);
				deleteItem.SetBinding(AutomationProperties.NameProperty, new Binding("AMSStrings.Delete"));
				swipeItems.Add(deleteItem);

				var editItem = new SwipeItem();
				// Same arrangement as the delete action: page context for text and command, and
				// the row item from the cell as the parameter.
				editItem.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: page));
				editItem.SetBinding(MenuItem.TextProperty, new Binding("AMSStrings.Edit"));
				editItem.SetValue(MenuItem.IconImageSourceProperty, ImageSource.FromFile("quickaction_icon_compose.png"));
				editItem.SetValue(SwipeItem.BackgroundColorProperty, Color.LightGray);
				editItem.SetBinding(MenuItem.CommandProperty, new Binding("EditPlaylistRowCommand"));
				editItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("BindingContext", source: cell));
				editItem.SetValue(AutomationProperties.IsInAccessibleTreeProperty, (bool?)true);
				editItem.SetBinding(AutomationProperties.NameProperty, new Binding("AMSStrings.Edit"));
				swipeItems.Add(editItem);

				// Right items are shown when the row is swiped from right to left, with Delete
				// first and Edit second in the order they were added.
				swipeView.SetValue(SwipeView.RightItemsProperty, swipeItems);

				var rowLayout = new StackLayout();
				rowLayout.StyleId = "c";
				rowLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

				// The multi-binding feeds this converter four values in order: the row item, the
				// page's current row, the SelectedBlue resource and the row's own BackgroundColor.
				// It falls back to intToColorConverter with parameter "1", the same converter and
				// parameter the labels use for their colours.
				var highlightConverter = new IsEqualConverter();
				highlightConverter.FalseObjectConverter = (IValueConverter)FindResource("intToColorConverter");
				highlightConverter.FalseObjectParameter = "1";
				var highlightBinding = new MultiBinding();
				highlightBinding.Converter = highlightConverter;
				highlightBinding.Bindings.Add(new Binding("BindingContext", source: cell));
				highlightBinding.Bindings.Add(new Binding("BindingContext.CurrentPlaylistRow", source: page));
				highlightBinding.Bindings.Add(new Binding(".", source: FindResource("SelectedBlue")));
				highlightBinding.Bindings.Add(new Binding("BindingContext.BackgroundColor", source: cell));
				rowLayout.SetBinding(VisualElement.BackgroundColorProperty, highlightBinding);

				var outerLayout = new StackLayout();
				outerLayout.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 0));
				outerLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
				outerLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				outerLayout.SetValue(StackLayout.SpacingProperty, 0.0);

				var contentLayout = new StackLayout();
				contentLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
				contentLayout.SetValue(StackLayout.SpacingProperty, 0.0);
				contentLayout.SetValue(View.MarginProperty, new Thickness(10d));
				contentLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

				var textLayout = new StackLayout();
				textLayout.SetValue(StackLayout.SpacingProperty, 0.0);

				var descriptionLabel = new Label();
				// The attached property is given the property name "Text" for this label.
				descriptionLabel.SetValue(CellUpdateSizeBehaviour.ElementPropertyChangedProperty, "Text");
				descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
				descriptionLabel.SetBinding(Label.TextColorProperty, new Binding("ForegroundColor", converter: (IValueConverter)FindResource("intToColorConverter"), converterParameter: "1"));
				descriptionLabel.SetValue(Label.FontSizeProperty, 14.0);
				descriptionLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
				descriptionLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				descriptionLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
				// macOS gets a fixed 320 width. The other platforms get -1, the Xamarin.Forms
				// value for no width request, so the label sizes from its layout there. The cast
				// below picks the value for the running platform.
				var descriptionWidth = new OnPlatform<double>();
				descriptionWidth.Platforms.Add(new On { Platform = new List<string> { "macOS" }, Value = 320d });
				descriptionWidth.Platforms.Add(new On { Platform = new List<string> { "iOS", "Android", "UWP" }, Value = -1d });
				descriptionLabel.SetValue(VisualElement.WidthRequestProperty, (double)descriptionWidth);
				textLayout.Children.Add(descriptionLabel);

				var timeLabel = new Label();
				timeLabel.SetBinding(Label.TextProperty, new Binding("FormattedTime"));
				timeLabel.SetBinding(Label.TextColorProperty, new Binding("DetailForegroundColor", converter: (IValueConverter)FindResource("intToColorConverter"), converterParameter: "1"));
				timeLabel.SetValue(Label.FontSizeProperty, 14.0);
				timeLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
				timeLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				// Visibility comes from the collection view's context, not the row item, so one
				// setting shows or hides the time on every row at once.
				timeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowTimesOnPlaylistRows", source: collectionView));
				textLayout.Children.Add(timeLabel);

				contentLayout.Children.Add(textLayout);

				var indicatorHost = new ContentView();
				indicatorHost.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

				var loadingIndicator = new ActivityIndicator();
				// Binding both visibility and running to IsLoading keeps the spinner hidden and
				// stopped whenever the row is not loading.
				loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));
				loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading"));
				loadingIndicator.SetValue(ActivityIndicator.ColorProperty, Color.Gray);
				loadingIndicator.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
				loadingIndicator.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
				loadingIndicator.SetValue(VisualElement.WidthRequestProperty, 25.0);
				loadingIndicator.SetValue(VisualElement.HeightRequestProperty, 25.0);
				indicatorHost.SetValue(ContentView.ContentProperty, loadingIndicator);

				contentLayout.Children.Add(indicatorHost);
				outerLayout.Children.Add(contentLayout);
				rowLayout.Children.Add(outerLayout);
				swipeView.SetValue(ContentView.ContentProperty, rowLayout);
				// The swipe view becomes the cell's whole content, so the row layout built above
				// is reached only through it.
				cell.View = swipeView;
				return cell;
			}

			/// <summary>
			/// Asks each bindable entry of parentValues for its name scope, in order, and returns
			/// the first non-null match. It returns null when no scope knows the name or no entry
			/// has a scope.
			/// </summary>
			private object FindByName(string name) {
				foreach (var value in parentValues) {
					if (value is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope) {
						var found = scope.FindByName(name);
						if (found != null)
							return found;
					}
				}
				return null;
			}

			/// <summary>
			/// Searches the resources of each visual element in parentValues first, then the
			/// application's. The first hit wins, so a key defined nearer the row overrides an
			/// application-wide one.
			/// </summary>
			private object FindResource(string key) {
				foreach (var value in parentValues) {
					if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
						return resource;
				}
				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationResource))
					return applicationResource;
				// A missing key such as "intToColorConverter" or "SelectedBlue" makes
				// LoadDataTemplate throw instead of building a cell without that resource.
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
