/*
 * Builds, in code, the row template for the consultation list: each item becomes a bordered,
 * swipeable row with a coloured marker strip and three text lines bound to the item's properties.
 * The swipe actions and the tap command bind to the BindingContext of CollectionView2, while their
 * parameters are the row's own item. Row background colours come from ThemeColor, and the marker's
 * converter is looked up by FindConverter, first in page resources and then in application
 * resources.
 */
using Xamarin.Forms;
using AMSApp.ViewModels;
using Xamarin.Forms.Xaml;
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Views
{
    [XamlFilePath("Views\\ConsultationListPage.xaml")]
    public partial class ConsultationListPage : FPContentPage
    {
        private DataTemplate CreateConsultationItemTemplate()
        {
            // The factory runs each time the list realizes a cell, so every row gets its own fresh
            // view tree and bindings.
            return new DataTemplate(() =>
            {
                var cell = new ContentView { StyleId = "CollectionViewCell2" };

                var border = new Border();
                // SetAppThemeColor follows later OS theme changes on its own, unlike the
                // ThemeColor values used for the visual states below.
                border.SetAppThemeColor(Border.BorderColorProperty, Color.FromHex("#D1D1D1"), Color.FromHex("#444348"));
                // Only the bottom edge has thickness, so the border draws a thin separator under
                // each row, inset 20 on both sides by the margin.
                border.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 0, 0.5));
                border.Margin = new Thickness(20, 0, 20, 0);

                var swipeView = new SwipeView();

                var repeatItem = new SwipeItem();
                // The swipe item's context is replaced with the collection's context, so
                // "RepeatCommand" resolves there rather than on the row's item.
                repeatItem.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: CollectionView2));
                repeatItem.Text = "Repeat";
                repeatItem.IconImageSource = "refresh.png";
                repeatItem.SetBinding(MenuItem.CommandProperty, new Binding("RepeatCommand"));
                repeatItem.BackgroundColor = Color.LightGray;
                // The cell inherits the item as its context from the template, so the command
                // receives this row's item as its parameter.
                repeatItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("BindingContext", source: cell));
                AutomationProperties.SetIsInAccessibleTree(repeatItem, true);
                AutomationProperties.SetName(repeatItem, "Repeat");

                var followUpItem = new SwipeItem();
                followUpItem.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: CollectionView2));
                followUpItem.Text = "Follow Up";
                followUpItem.IconImageSource = "quickaction_icon_compose.png";
                followUpItem.SetBinding(MenuItem.CommandProperty, new Binding("FollowUpCommand"));
                followUpItem.BackgroundColor = Color.LightGray;
                followUpItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("BindingContext", source: cell));
                AutomationProperties.SetIsInAccessibleTree(followUpItem, true);
                AutomationProperties.SetName(followUpItem, "Follow Up");

                // Right items appear when the row is swiped from right to left, with Repeat placed
                // before Follow Up.
                swipeView.RightItems = new SwipeItems { repeatItem, followUpItem };

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var tapGesture = new TapGestureRecognizer();
                // The row's own context is the item, so the command path goes through
                // CollectionView2 to reach SelectItemCommand; the "." binding passes the item
                // itself as the parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectItemCommand", source: CollectionView2));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // On a tap, both the bound command and this Tapped handler run.
                tapGesture.Tapped += TapGestureRecognizer_Tapped;
                rowLayout.GestureRecognizers.Add(tapGesture);

                // The group and state names must be exactly "CommonStates", "Normal" and
                // "Selected" for the visual state manager to apply them when a row is selected or
                // deselected.
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                var normalState = new VisualState { Name = "Normal" };
                // ThemeColor is evaluated once, when the cell is created, so rows that already
                // exist keep these colours if the theme changes later.
                normalState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = ThemeColor("White", "#1a1c1e")
                });
                commonStates.States.Add(normalState);
                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = ThemeColor("#F2F2F2", "#010101")
                });
                commonStates.States.Add(selectedState);
                VisualStateManager.GetVisualStateGroups(rowLayout).Add(commonStates);

                var colorMarker = new BoxView { WidthRequest = 10 };
                // If no resource named "intToColorConverter" is found, FindConverter returns null
                // and the binding has no conversion step.
                colorMarker.SetBinding(VisualElement.BackgroundColorProperty, new Binding(nameof(ConsultationListItem.BackgroundColorArgb), converter: FindConverter("intToColorConverter")));
                rowLayout.Children.Add(colorMarker);

                var textLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 3,
                    Padding = new Thickness(5, 5, 10, 5),
                    IsClippedToBounds = true
                };
                Grid.SetRow(textLayout, 0);
                Grid.SetColumn(textLayout, 0);

                var informationLabel = new ExtendedLabel();
                informationLabel.SetBinding(Label.TextProperty, new Binding(nameof(ConsultationListItem.Information)));
                informationLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
                informationLabel.HorizontalTextAlignment = TextAlignment.Start;
                informationLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel));
                informationLabel.FontAttributes = FontAttributes.Bold;
                // The information line is cut off at the end to stay on one line, while the date
                // and consulted-by lines below wrap.
                informationLabel.LineBreakMode = LineBreakMode.TailTruncation;
                textLayout.Children.Add(informationLabel);

                var dateLabel = new ExtendedLabel();
                dateLabel.SetBinding(Label.TextProperty, new Binding(nameof(ConsultationListItem.Date)));
                dateLabel.TextColor = Color.Gray;
                dateLabel.HorizontalTextAlignment = TextAlignment.Start;
                dateLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(ExtendedLabel));
                dateLabel.LineBreakMode = LineBreakMode.WordWrap;
                textLayout.Children.Add(dateLabel);

                var consultedByLabel = new ExtendedLabel();
                consultedByLabel.SetBinding(Label.TextProperty, new Binding(nameof(ConsultationListItem.ConsultedBy)));
                consultedByLabel.TextColor = Color.Gray;
                consultedByLabel.HorizontalTextAlignment = TextAlignment.Start;
                consultedByLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(ExtendedLabel));
                consultedByLabel.LineBreakMode = LineBreakMode.WordWrap;
                textLayout.Children.Add(consultedByLabel);

                rowLayout.Children.Add(textLayout);
                // The border wraps the SwipeView, so the separator stays in place while the row
                // content slides to reveal the swipe items.
                swipeView.Content = rowLayout;
                border.Content = swipeView;
                cell.Content = border;
                return cell;
            });
        }

        /// <summary>
        /// Reads the requested theme at call time and falls back to the light value when there is
        /// no current Application; for example, in dark mode ("White", "#1a1c1e") yields "#1a1c1e".
        /// </summary>
        private static Color ThemeColor(string light, string dark)
        {
            var isDark = Application.Current != null && Application.Current.RequestedTheme == OSAppTheme.Dark;
            return Color.FromHex(isDark ? dark : light);
        }

        /// <summary>
        /// If the page's resources hold the key but the value is not an IValueConverter, null is
        /// returned without checking application resources.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
