/*
 * Builds the media item page in code. A comments list carries a header with the creator photo and
 * name, a media carousel, the item text and tags, and comment buttons. Bindings read paths under
 * Item, and the list hides while IsBusy is true.
 */
using AMSApp.Helpers;
using FFImageLoading.Transformations;
using AMSApp.ViewModels;
using AMSApp.Converters;
using AMSApp.Renderers;
using FFImageLoading.Forms;
using System.Linq;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Border = FenlaNor.AMS.Xamarin.Forms.Border;

namespace AMSApp.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ViewVideoLibraryItemPage : FPContentPage
  {
    private ViewVideoLibraryItemPage @this;
    /// <summary>
    /// Item.Position feeds both this carousel's Position and the parameter passed to
    /// Item.PositionChangedCommand.
    /// </summary>
    private CarouselView carousel;

    public ViewVideoLibraryItemPage()
    {
      // Must run in the constructor so bindings exist before a BindingContext is assigned.
      InitializeComponent();
    }

    /// <summary>
    /// Builds the page in code; resource keys are looked up by name elsewhere, and the header grid
    /// stacks creator row, 350-unit carousel row, then details.
    /// </summary>
    private void InitializeComponent()
    {
      var storedFileIdToImageSourceConverter = new StoredFileIdToImageSourceConverter();
      var invertConverter = new InvertBoolenConverter();
      var notStringIsNullOrEmptyConverter = new NotStringIsNullOrEmptyConverter();

      Resources = new ResourceDictionary
      {
        { "equalConverter", new EqualConverter() },
        { "notEqualConverter", new NotEqualConverter() },
        { "textConverter", new ListControlValueTextConverter() },
        { "storedFileIdToImageSourceConverter", storedFileIdToImageSourceConverter },
        { "columnCountConverter", new DeviceWidthToColumnCountConverter() },
        { "cnvInvert", invertConverter },
        { "notStringIsNullOrEmptyConverter", notStringIsNullOrEmptyConverter },
        { "intToColorConverter", new IntToColorConverter() },
        { "tileSizeConverter", new TileSizeConverter() }
      };
      SetValue(FPContentPage.UseSafeAreaProperty, false);
      this.@this = this;

      var separatorColor = Color.FromRgb(242, 242, 242);

      // Media carousel
      carousel = new CarouselView
      {
        Loop = false,
        PeekAreaInsets = new Thickness(16),
        ItemTemplate = LoadDataTemplate()
      };
      carousel.SetBinding(ItemsView.ItemsSourceProperty, "Item.MediaItems");
      AbsoluteLayout.SetLayoutBounds(carousel, new Rectangle(0, 0, 1, 1));
      AbsoluteLayout.SetLayoutFlags(carousel, AbsoluteLayoutFlags.All);
      carousel.SetBinding(CarouselView.PositionChangedCommandProperty, "Item.PositionChangedCommand");
      carousel.SetBinding(CarouselView.PositionProperty, "Item.Position");
      carousel.SetBinding(CarouselView.PositionChangedCommandParameterProperty, "Item.Position");

      var carouselLayout = new AbsoluteLayout();
      carouselLayout.Children.Add(carousel);

      var carouselHost = new ContentView { Content = carouselLayout };
      Grid.SetRow(carouselHost, 1);
      Grid.SetColumn(carouselHost, 0);
      Grid.SetColumnSpan(carouselHost, 2);

      // Creator photo
      var creatorImage = new CachedImage();
      creatorImage.SetBinding(CachedImage.SourceProperty, new Binding("Item.CreatorImageUrl", converter: storedFileIdToImageSourceConverter) { TargetNullValue = "emptyportrait.png" });
      creatorImage.Transformations.Add(new CircleTransformation { BorderSize = 0 });

      var creatorImageHost = new ContentView
      {
        Margin = new Thickness(0, 0, 0, 0),
        Padding = new Thickness(10),
        Content = creatorImage
      };
      Grid.SetRow(creatorImageHost, 0);
      Grid.SetColumn(creatorImageHost, 0);

      // Creator name and time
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
      creatorLabel.SetBinding(Label.TextProperty, "Item.Creator");
      creatorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Item.Creator", converter: notStringIsNullOrEmptyConverter));
      creatorLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);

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
      timeAgoLabel.SetBinding(Label.TextProperty, "Item.TimeAgoText");
      timeAgoLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Item.TimeAgoText", converter: notStringIsNullOrEmptyConverter));
      timeAgoLabel.SetAppThemeColor(Label.TextColorProperty, Color.FromHex("#c3c3c3"), Color.White);

      var creatorLayout = new StackLayout
      {
        Orientation = StackOrientation.Vertical,
        VerticalOptions = LayoutOptions.CenterAndExpand,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        Spacing = 3,
        Padding = new Thickness(0, 10, 10, 10),
        IsClippedToBounds = true
      };
      Grid.SetRow(creatorLayout, 0);
      Grid.SetColumn(creatorLayout, 1);
      creatorLayout.Children.Add(creatorLabel);
      creatorLayout.Children.Add(timeAgoLabel);

      // Text, people and tags
      var textLabel = new Label
      {
        Padding = new Thickness(16, 0, 16, 0),
        HorizontalTextAlignment = TextAlignment.Start,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        FontFamily = "",
        FontSize = 14,
        LineBreakMode = LineBreakMode.WordWrap,
        VerticalOptions = LayoutOptions.Center
      };
      textLabel.SetBinding(Label.TextProperty, "Item.Text");
      textLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Item.Text", converter: notStringIsNullOrEmptyConverter));
      textLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);

      var peopleAndTagsLabel = new Label
      {
        Padding = new Thickness(16, 0, 16, 0),
        HorizontalTextAlignment = TextAlignment.Start,
        VerticalTextAlignment = TextAlignment.Start,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        FontSize = 14,
        VerticalOptions = LayoutOptions.FillAndExpand,
        LineBreakMode = LineBreakMode.WordWrap
      };
      peopleAndTagsLabel.SetBinding(Label.TextProperty, "Item.PeopleAndTags");
      peopleAndTagsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Item.PeopleAndTags", converter: notStringIsNullOrEmptyConverter));
      peopleAndTagsLabel.SetAppThemeColor(Label.TextColorProperty, Color.FromHex("#c3c3c3"), Color.White);

      // Comment actions
      var commentImage = new FPImageView
      {
        Source = "comment.png",
        Background = new SolidColorBrush(Color.Transparent),
        HeightRequest = 20,
        WidthRequest = 20
      };
      commentImage.SetBinding(FPImageView.ClickCommandProperty, new Binding("BindingContext.CommentCommand", source: this));
      commentImage.SetBinding(FPImageView.ClickCommandParameterProperty, ".");

      var commentButton = new Button
      {
        TextColor = Color.Black,
        Background = new SolidColorBrush(Color.Transparent),
        HeightRequest = 45
      };
      commentButton.SetBinding(Button.TextProperty, "AMSStrings.Comment");
      commentButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CommentCommand", source: this));
      commentButton.SetBinding(Button.CommandParameterProperty, ".");

      var commentLayout = new StackLayout
      {
        Orientation = StackOrientation.Horizontal,
        HorizontalOptions = LayoutOptions.CenterAndExpand
      };
      commentLayout.Children.Add(commentImage);
      commentLayout.Children.Add(commentButton);

      var commentBorder = new Border
      {
        Margin = new Thickness(0, 8, 0, 0),
        Content = commentLayout
      };
      commentBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0.5, 0, 0));
      commentBorder.SetValue(Border.BorderColorProperty, separatorColor);

      var detailsLayout = new StackLayout
      {
        Orientation = StackOrientation.Vertical,
        VerticalOptions = LayoutOptions.StartAndExpand,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        Spacing = 2,
        Padding = new Thickness(0, 16, 0, 0),
        IsClippedToBounds = true
      };
      Grid.SetRow(detailsLayout, 2);
      Grid.SetColumn(detailsLayout, 0);
      Grid.SetColumnSpan(detailsLayout, 2);
      detailsLayout.Children.Add(textLabel);
      detailsLayout.Children.Add(peopleAndTagsLabel);
      detailsLayout.Children.Add(commentBorder);

      // Header grid
      var headerGrid = new Grid
      {
        VerticalOptions = LayoutOptions.FillAndExpand,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        RowSpacing = 0,
        ColumnSpacing = 0,
        Padding = new Thickness(0, 0, 0, 0)
      };
      headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
      headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(350) });
      headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
      headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
      headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
      headerGrid.Children.Add(carouselHost);
      headerGrid.Children.Add(creatorImageHost);
      headerGrid.Children.Add(creatorLayout);
      headerGrid.Children.Add(detailsLayout);

      var headerBorder = new Border
      {
        Padding = new Thickness(0, 0, 0, 10),
        Content = headerGrid
      };
      headerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0));
      headerBorder.SetValue(Border.BorderColorProperty, separatorColor);

      var header = new ContentView
      {
        Margin = new Thickness(0, 0, 0, 20),
        Content = headerBorder
      };

      // Comments list
      var commentsView = new CollectionView
      {
        Header = header,
        ItemTemplate = CreateCommentItemTemplate()
      };
      commentsView.SetBinding(ItemsView.ItemsSourceProperty, "Item.CommentItems");
      commentsView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: invertConverter));

      Content = commentsView;
    }
  }
}
