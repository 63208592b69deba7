/*
 * Builds the comment-row template in code instead of XAML. Each row shows a circular avatar, a
 * rounded bubble with the creator name, the comment text and a time-ago line, and a "..." menu
 * button. FindResource looks up converters in the page's resources first and then in the
 * application's. Item controls bind to each comment, while the menu button binds to the page's
 * view model command and passes the comment as its parameter.
 */
using AMSApp.Renderers;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Border = FenlaNor.AMS.Xamarin.Forms.Border;

namespace AMSApp.Views
{
    public partial class ViewVideoLibraryItemPage : FPContentPage
    {
        private object FindResource(string key)
        {
            // Resources can be null when the page defines no dictionary of its own. Checking it
            // first lets the lookup fall through to application-wide resources without a null
            // dereference.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws KeyNotFoundException when the key is also
            // absent at application level.
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateCommentItemTemplate()
        {
            // The factory runs once for each realized row, so every row gets its own controls and
            // converter lookups. Nothing here is shared between items.
            return new DataTemplate(() =>
            {
                // One converter instance serves both visibility bindings below. It hides a label
                // whose bound string is null or empty.
                var notEmptyConverter = (IValueConverter)FindResource("notStringIsNullOrEmptyConverter");

                var creatorImage = new CachedImage
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Start
                };
                // The stored file id is turned into an image source by a page or application
                // converter. A null result falls back to the bundled placeholder portrait.
                creatorImage.SetBinding(CachedImage.SourceProperty, new Binding("CreatorImageUrl", converter: (IValueConverter)FindResource("storedFileIdToImageSourceConverter"))
                {
                    TargetNullValue = "emptyportrait.png"
                });
                // BorderSize 0 clips the avatar to a circle without drawing a ring around it.
                creatorImage.Transformations.Add(new CircleTransformation { BorderSize = 0 });

                // The 10-unit top and bottom padding pushes the avatar down to line up with the
                // bubble's inner padding.
                var imageHost = new ContentView
                {
                    Padding = new Thickness(0, 10, 0, 10),
                    Content = creatorImage
                };

                var creatorLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontFamily = "",
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                creatorLabel.SetBinding(Label.TextProperty, "Creator");
                // A hidden label takes no space in the StackLayout, so a comment without a creator
                // starts directly with its text.
                creatorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Creator", converter: notEmptyConverter));
                creatorLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);

                var textLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontFamily = "",
                    FontSize = 14,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                textLabel.SetBinding(Label.TextProperty, "Text");

                var timeAgoLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                timeAgoLabel.SetBinding(Label.TextProperty, "TimeAgoText");
                timeAgoLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TimeAgoText", converter: notEmptyConverter));
                // The first color is used in light theme and the second in dark theme.
                timeAgoLabel.SetAppThemeColor(Label.TextColorProperty, Color.FromHex("#c3c3c3"), Color.White);

                var detailsStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 2
                };
                detailsStack.Children.Add(creatorLabel);
                detailsStack.Children.Add(textLabel);
                detailsStack.Children.Add(timeAgoLabel);

                // Border is the aliased custom control. Its own bindable properties are assigned
                // through SetValue below.
                var bubble = new Border
                {
                    Padding = new Thickness(10),
                    BackgroundColor = Color.FromHex("#F2F2F2"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                bubble.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0.5, 0, 0));
                bubble.SetValue(Border.BorderColorProperty, Color.FromHex("#F2F2F2"));
                // The type converter parses "15" into a uniform CornerRadius, which rounds all
                // four corners of the bubble.
                bubble.SetValue(Border.MultiCornerRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("15"));
                bubble.Content = detailsStack;

                var menuButton = new Button
                {
                    Margin = new Thickness(0),
                    Text = "...",
                    CornerRadius = 15,
                    BorderWidth = 0,
                    HeightRequest = 30,
                    FontSize = 16,
                    Padding = new Thickness(0),
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 30
                };
                // Visibility and enablement both follow CanDelete. Comments the user cannot delete
                // therefore show no menu button at all.
                menuButton.SetBinding(VisualElement.IsVisibleProperty, "CanDelete");
                menuButton.SetBinding(VisualElement.IsEnabledProperty, "CanDelete");
                // Source this points the binding at the page, so the path reaches the page's view
                // model and not the row's comment item.
                menuButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenMenuCommand", source: this));
                // The "." path passes the whole comment item as the command parameter.
                menuButton.SetBinding(Button.CommandParameterProperty, ".");

                // These state names match those that VisualStateManager applies in the
                // CommonStates group. Normal and Selected differ only in background color.
                var normalState = new VisualState { Name = "Normal" };
                normalState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#007AFF") });
                normalState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#EEEEEE") });

                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#007AFF") });
                selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#F2F2F2") });

                var disabledState = new VisualState { Name = "Disabled" };
                disabledState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#C3C3C3") });
                disabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#EEEEEE") });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(normalState);
                commonStates.States.Add(selectedState);
                commonStates.States.Add(disabledState);
                VisualStateManager.GetVisualStateGroups(menuButton).Add(commonStates);

                // Children are laid out in order as avatar, bubble and button. The bubble's
                // FillAndExpand makes it take whatever width the fixed 40-unit image and 30-unit
                // button leave.
                var rowStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.White,
                    Spacing = 10,
                    Margin = new Thickness(10, 0, 10, 10)
                };
                rowStack.Children.Add(imageHost);
                rowStack.Children.Add(bubble);
                rowStack.Children.Add(menuButton);

                return new ContentView { Content = rowStack };
            });
        }
    }
}
