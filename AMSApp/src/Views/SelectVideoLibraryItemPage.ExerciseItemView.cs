/*
 * Builds in code the view for one exercise item. It has a header row with the creator's round
 * portrait, name, time-ago text and an options button. Below that sits a fixed-height media
 * carousel, with a grey placeholder in the same spot when there is no media. Last comes a details
 * area with text, people and tags, a comment count and a comment bar. Item fields bind through
 * relative paths, while commands and the selected exercise are reached through this page's
 * BindingContext. Every converter is found by key through GetConverter, which looks in the page's
 * resources and then in the application's.
 */
using AMSApp.Behaviours;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FFImageLoading.Transformations;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Border = FenlaNor.AMS.Xamarin.Forms.Border;
using CachedImage = FFImageLoading.Forms.CachedImage;

namespace AMSApp.Views
{
    public partial class SelectVideoLibraryItemPage : Renderers.FPContentPage
    {
        /// <summary>
        /// Each call returns a new, independent view tree and stores nothing on the page. No
        /// BindingContext is set anywhere in the tree, so relative paths such as Creator,
        /// MediaItems and Text resolve against whatever context the returned view inherits where it
        /// is placed.
        /// </summary>
        private View CreateExerciseItemView()
        {
            var root = new ContentView();

            var clickBehaviour = new SelectableItemsClickBehaviour();
            // The command is read from the page's own BindingContext, because the source is this
            // page rather than the item. CommandParameter "." hands the item itself to
            // SelectItemCommand.
            clickBehaviour.SetBinding(SelectableItemsClickBehaviour.CommandProperty, new Binding("BindingContext.SelectItemCommand", source: this));
            clickBehaviour.SetBinding(SelectableItemsClickBehaviour.CommandParameterProperty, new Binding("."));
            // TwoWay lets the behaviour write the tapped item back into SelectedExercise on the
            // page's BindingContext, not only read it.
            clickBehaviour.SetBinding(SelectableItemsClickBehaviour.SelectedItemProperty, new Binding("BindingContext.SelectedExercise", BindingMode.TwoWay, source: this));
            root.Behaviors.Add(clickBehaviour);

            // Normal and Selected both set a transparent background, so when the root enters
            // Selected its look does not change.
            var rootStates = new VisualStateGroup { Name = "CommonStates" };
            var rootNormal = new VisualState { Name = "Normal" };
            rootNormal.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            rootStates.States.Add(rootNormal);
            var rootSelected = new VisualState { Name = "Selected" };
            rootSelected.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            rootStates.States.Add(rootSelected);
            VisualStateManager.GetVisualStateGroups(root).Add(rootStates);

            var card = new Border
            {
                Margin = new Thickness(0, 16, 0, 0)
            };
            // The card border has zero thickness and a transparent colour, so it draws no visible
            // edge around the card.
            card.SetValue(Border.BorderThicknessProperty, new Thickness(0));
            card.SetValue(Border.BorderColorProperty, Color.Transparent);

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 0, 0)
            };
            // Row 0 is the header and takes the remaining star height. Row 1 is the media area at
            // a fixed 350 units. Row 2 is the details area, sized to its content.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = 350 });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Column 0 is a fixed 76 for the portrait and column 2 sizes to the menu. The menu
            // button is 30 wide with an 18 right margin, so column 2 comes to 48. On a 400-wide
            // card that leaves 400 - 76 - 48 = 276 for the header text in column 1.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 76 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Media area
            var mediaContainer = new ContentView();
            Grid.SetRow(mediaContainer, 1);
            Grid.SetColumn(mediaContainer, 0);
            // Spanning all three columns makes the media area run the full card width under the
            // header.
            Grid.SetColumnSpan(mediaContainer, 3);

            // The placeholder and the carousel both fill the whole AbsoluteLayout through
            // proportional bounds (0, 0, 1, 1). Their IsVisible bindings use opposite converters
            // on MediaItems, so only one of them is shown at a time.
            var mediaLayout = new AbsoluteLayout();

            var placeholder = new Border
            {
                Margin = new Thickness(16, 0, 16, 0),
                Content = new BoxView { BackgroundColor = Color.FromHex("#F2F2F2") }
            };
            // The placeholder is shown when MediaItems is null or empty, which keeps the 350-high
            // row from looking blank.
            placeholder.SetBinding(VisualElement.IsVisibleProperty, new Binding("MediaItems", converter: GetConverter("listIsNullOrEmptyConverter")));
            AbsoluteLayout.SetLayoutBounds(placeholder, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(placeholder, AbsoluteLayoutFlags.All);
            // The property takes the converted value, not a plain string, so "15" is passed
            // through CornerRadiusTypeConverter to give the grey box rounded corners.
            placeholder.SetValue(Border.MultiCornerRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("15"));
            mediaLayout.Children.Add(placeholder);

            // With Loop off, swiping stops at the first and last slide instead of wrapping. The 16
            // peek inset shows a strip of the neighbouring slides on each side.
            var carousel = new CarouselView
            {
                StyleId = "carousel",
                Loop = false,
                PeekAreaInsets = new Thickness(16)
            };
            // This is the opposite of the placeholder's converter, so the carousel appears only
            // once MediaItems has entries.
            carousel.SetBinding(VisualElement.IsVisibleProperty, new Binding("MediaItems", converter: GetConverter("listIsNotNullOrEmptyConverter")));
            carousel.SetBinding(ItemsView.ItemsSourceProperty, new Binding("MediaItems"));
            AbsoluteLayout.SetLayoutBounds(carousel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(carousel, AbsoluteLayoutFlags.All);
            // These three bindings resolve against the item, not the page. PositionChangedCommand
            // and Position both come from the item's own properties.
            carousel.SetBinding(CarouselView.PositionChangedCommandProperty, new Binding("PositionChangedCommand"));
            carousel.SetBinding(CarouselView.PositionProperty, new Binding("Position"));
            // The command parameter is bound to the same Position path as the carousel's Position,
            // so the item's PositionChangedCommand receives the item's Position value.
            carousel.SetBinding(CarouselView.PositionChangedCommandParameterProperty, new Binding("Position"));
            // Media slides are built in code by CreateMediaItemTemplate, once for each entry in
            // MediaItems.
            carousel.ItemTemplate = CreateMediaItemTemplate();
            mediaLayout.Children.Add(carousel);

            mediaContainer.Content = mediaLayout;
            grid.Children.Add(mediaContainer);

            // Creator portrait
            var portraitContainer = new ContentView
            {
                Margin = new Thickness(16, 0, 0, 0),
                Padding = new Thickness(10)
            };
            Grid.SetRow(portraitContainer, 0);
            Grid.SetColumn(portraitContainer, 0);

            var portrait = new CachedImage();
            // The stored-file converter turns CreatorImageUrl into an image source. When the
            // binding yields null, the bundled emptyportrait.png is shown instead.
            portrait.SetBinding(CachedImage.SourceProperty, new Binding("CreatorImageUrl", converter: GetConverter("storedFileIdToImageSourceConverter")) { TargetNullValue = "emptyportrait.png" });
            // A border size of 0 crops the portrait to a circle with no outline ring.
            portrait.Transformations.Add(new CircleTransformation { BorderSize = 0 });
            portraitContainer.Content = portrait;
            grid.Children.Add(portraitContainer);

            // Creator and time
            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 3,
                Padding = new Thickness(0, 10, 10, 10),
                IsClippedToBounds = true
            };
            // The header stack sits in row 0, column 1, between the portrait column and the menu
            // column.
            Grid.SetRow(headerLayout, 0);
            Grid.SetColumn(headerLayout, 1);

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
            creatorLabel.SetBinding(Label.TextProperty, new Binding("Creator"));
            // The label is hidden when Creator is null or empty, so an empty line does not take up
            // the stack's 3-unit spacing.
            creatorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Creator", converter: GetConverter("notStringIsNullOrEmptyConverter")));
            // The text is black under the light app theme and white under the dark one. The
            // time-ago and tags labels below follow the same pattern with their own light colour.
            creatorLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
            headerLayout.Children.Add(creatorLabel);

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
            timeAgoLabel.SetBinding(Label.TextProperty, new Binding("TimeAgoText"));
            timeAgoLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TimeAgoText", converter: GetConverter("notStringIsNullOrEmptyConverter")));
            timeAgoLabel.SetAppThemeColor(Label.TextColorProperty, Color.FromHex("#c3c3c3"), Color.White);
            headerLayout.Children.Add(timeAgoLabel);

            grid.Children.Add(headerLayout);

            // Menu button
            var menuContainer = new ContentView();
            Grid.SetRow(menuContainer, 0);
            Grid.SetColumn(menuContainer, 2);

            var menuButton = new Button
            {
                Margin = new Thickness(0, 0, 18, 0),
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
            // Both visibility and enabled state follow the item's CanDelete. OpenMenuCommand comes
            // from the page's BindingContext and receives the item as its parameter.
            menuButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanDelete"));
            menuButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanDelete"));
            menuButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenMenuCommand", source: this));
            menuButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

            // The visual states recolour the button by state: a blue "..." on a light grey
            // background normally, a lighter background when Selected, and grey text when
            // Disabled.
            var menuStates = new VisualStateGroup { Name = "CommonStates" };
            var menuNormal = new VisualState { Name = "Normal" };
            menuNormal.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#007AFF") });
            menuNormal.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#EEEEEE") });
            menuStates.States.Add(menuNormal);
            var menuSelected = new VisualState { Name = "Selected" };
            menuSelected.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#007AFF") });
            menuSelected.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#F2F2F2") });
            menuStates.States.Add(menuSelected);
            var menuDisabled = new VisualState { Name = "Disabled" };
            menuDisabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.FromHex("#C3C3C3") });
            menuDisabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#EEEEEE") });
            menuStates.States.Add(menuDisabled);
            VisualStateManager.GetVisualStateGroups(menuButton).Add(menuStates);

            menuContainer.Content = menuButton;
            grid.Children.Add(menuContainer);

            // Details
            var detailsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 2,
                Padding = new Thickness(0, 16, 0, 0),
                IsClippedToBounds = true
            };
            // The details stack spans all three columns in row 2. Because that row is Auto, its
            // height grows with the visible labels.
            Grid.SetRow(detailsLayout, 2);
            Grid.SetColumn(detailsLayout, 0);
            Grid.SetColumnSpan(detailsLayout, 3);

            // Item text wraps by word and is capped at 4 lines. The people-and-tags label below is
            // capped at 2 lines.
            var textLabel = new Label
            {
                Padding = new Thickness(16, 0, 16, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontFamily = "",
                FontSize = 14,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 4,
                VerticalOptions = LayoutOptions.Center
            };
            textLabel.SetBinding(Label.TextProperty, new Binding("Text"));
            textLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: GetConverter("notStringIsNullOrEmptyConverter")));
            textLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
            detailsLayout.Children.Add(textLabel);

            var peopleAndTagsLabel = new Label
            {
                Padding = new Thickness(16, 0, 16, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14,
                VerticalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 2
            };
            peopleAndTagsLabel.SetBinding(Label.TextProperty, new Binding("PeopleAndTags"));
            peopleAndTagsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PeopleAndTags", converter: GetConverter("notStringIsNullOrEmptyConverter")));
            peopleAndTagsLabel.SetAppThemeColor(Label.TextColorProperty, Color.FromHex("#c3c3c3"), Color.White);
            detailsLayout.Children.Add(peopleAndTagsLabel);

            var commentCountLabel = new Label
            {
                Padding = new Thickness(16, 0, 16, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#C3C3C3"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontFamily = "",
                FontSize = 14
            };
            // The count is formatted into the string, so 3 comment items show "3 Comments". No
            // visibility converter is bound here, so an empty collection still shows "0 Comments".
            commentCountLabel.SetBinding(Label.TextProperty, new Binding("CommentItems.Count", stringFormat: "{0} Comments"));
            detailsLayout.Children.Add(commentCountLabel);

            var commentBar = new Border
            {
                Margin = new Thickness(0, 8, 0, 0)
            };
            // Only the top edge is 0.5 thick, which draws a thin light divider above the comment
            // controls.
            commentBar.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0.5, 0, 0));
            commentBar.SetValue(Border.BorderColorProperty, Color.FromHex("#F2F2F2"));

            var commentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var commentIcon = new Renderers.FPImageView
            {
                Source = ImageSource.FromFile("comment.png"),
                Background = new SolidColorBrush(Color.Transparent),
                HeightRequest = 20,
                WidthRequest = 20
            };
            // The icon and the button next to it both invoke the page's CommentCommand with the
            // item as parameter, so tapping either does the same thing.
            commentIcon.SetBinding(Renderers.FPImageView.ClickCommandProperty, new Binding("BindingContext.CommentCommand", source: this));
            commentIcon.SetBinding(Renderers.FPImageView.ClickCommandParameterProperty, new Binding("."));
            commentLayout.Children.Add(commentIcon);

            var commentButton = new Button
            {
                TextColor = Color.Black,
                Background = new SolidColorBrush(Color.Transparent),
                HeightRequest = 45
            };
            // The button label comes from AMSStrings.Comment on the page's BindingContext rather
            // than a fixed string.
            commentButton.SetBinding(Button.TextProperty, new Binding("BindingContext.AMSStrings.Comment", source: this));
            commentButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CommentCommand", source: this));
            commentButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            commentLayout.Children.Add(commentButton);

            commentBar.Content = commentLayout;
            detailsLayout.Children.Add(commentBar);

            grid.Children.Add(detailsLayout);

            // The tree is nested root → card → grid, so the click behaviour and the visual states
            // attached to root cover the whole card.
            card.Content = grid;
            root.Content = card;
            return root;
        }

        /// <summary>
        /// The page's own Resources are checked first, so a key defined there wins over the
        /// application-wide entry of the same name. If the page lacks the key, the application
        /// dictionary indexer throws KeyNotFoundException when that dictionary lacks it too. A
        /// value that is not an IValueConverter fails the cast with InvalidCastException.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
