/*
 * Builds the page's view tree in code as a two-row grid: a fixed 80-unit header bound to profile
 * data, then a busy indicator or a pull-to-refresh item list, chosen by IsBusy.
 */
using AMSApp.Converters;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalLayoutPage : FPContentPage
    {
        /// <summary>
        /// Each converter instance is both registered in Resources and passed directly to the
        /// bindings that use it; item views are built lazily by ItemTemplateLoader.
        /// </summary>
        private void InitializeComponent()
        {
            var intToColorConverter = new IntToColorConverter();
            var storedFileIdToImageSourceConverter = new StoredFileIdToImageSourceConverter();
            var columnCountConverter = new DeviceWidthToColumnCountConverter();
            var invertConverter = new InvertBoolenConverter();

            var grid = new Grid();
            var collectionView = new CollectionView();

            this.@this = this;
            CollectionView = collectionView;

            Resources = new ResourceDictionary
            {
                { "intToColorConverter", intToColorConverter },
                { "storedFileIdToImageSourceConverter", storedFileIdToImageSourceConverter },
                { "columnCountConverter", columnCountConverter },
                { "cnvInvert", invertConverter }
            };

            SetBinding(Page.TitleProperty, new Binding("Title"));
            SetBinding(Page.IconImageSourceProperty,
                new Binding("TabBarImageUrl", converter: storedFileIdToImageSourceConverter) { TargetNullValue = "calitem.png" });
            SetValue(FPContentPage.StatusBarStyleProperty, StatusBarStyleConstants.StatusBarStyle);
            this.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.FromHex("#f2f2f2"), Color.FromHex("#010101"));
            SetValue(FPContentPage.UseSafeAreaProperty, true);

            var addItem = new HideableToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Priority = 1
            };
            addItem.SetBinding(MenuItem.CommandProperty, new Binding("AddCommand"));
            addItem.IconImageSource = "quickaction_icon_add.png";
            addItem.SetBinding(MenuItem.TextProperty, new Binding("AddText"));
            addItem.ToolbarItemParent = this;
            addItem.SetBinding(HideableToolbarItem.IsVisibleProperty, new Binding("CanAdd"));
            AutomationProperties.SetIsInAccessibleTree(addItem, true);
            addItem.SetBinding(AutomationProperties.NameProperty, new Binding("AddText"));
            ToolbarItems.Add(addItem);

            grid.ColumnSpacing = 0;
            grid.RowSpacing = 0;
            grid.RowDefinitions.Add(new RowDefinition { Height = 80 });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Header with the athlete's portrait, date of birth, age and layout image
            var headerBorder = new Border();
            headerBorder.SetAppThemeColor(Border.BorderColorProperty, Color.FromHex("#D1D1D1"), Color.FromHex("#444348"));
            headerBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 0, 0.5));
            Grid.SetRow(headerBorder, 0);
            Grid.SetColumn(headerBorder, 0);
            headerBorder.Padding = new Thickness(10);
            headerBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, Color.FromHex("#1a1c1e"));

            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var portraitBorder = new Border();
            portraitBorder.SetValue(Border.MultiCornerRadiusProperty,
                new FenlaNor.AMS.Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("30"));
            portraitBorder.SetValue(Border.BorderThicknessProperty, new Thickness(5));
            portraitBorder.SetBinding(Border.BorderColorProperty,
                new Binding("InjuryStatusCache.InjuryStatusColor", converter: intToColorConverter));

            var portraitImage = new CachedImage
            {
                DownsampleToViewSize = true,
                WidthRequest = 60,
                HeightRequest = 60
            };
            portraitImage.SetBinding(CachedImage.SourceProperty,
                new Binding("ImageUrl", converter: storedFileIdToImageSourceConverter) { TargetNullValue = "emptyportrait.png" });
            portraitBorder.Content = portraitImage;
            headerStack.Children.Add(portraitBorder);

            var infoStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0),
                Spacing = 10
            };

            var dobStack = new StackLayout { Orientation = StackOrientation.Vertical };
            dobStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Header.HasDOB"));
            dobStack.Spacing = 0;
            dobStack.VerticalOptions = LayoutOptions.CenterAndExpand;

            var dobCaptionLabel = new ExtendedLabel
            {
                TextColor = Color.Gray,
                FontSize = 12
            };
            dobCaptionLabel.SetBinding(Label.TextProperty, new Binding("Header.DOBText"));
            dobCaptionLabel.VerticalTextAlignment = TextAlignment.End;
            dobStack.Children.Add(dobCaptionLabel);

            var dobLabel = new ExtendedLabel();
            dobLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
            dobLabel.FontSize = 14;
            dobLabel.SetBinding(Label.TextProperty, new Binding("Header.DOB"));
            dobLabel.VerticalTextAlignment = TextAlignment.Start;
            dobStack.Children.Add(dobLabel);
            infoStack.Children.Add(dobStack);

            var ageStack = new StackLayout { Orientation = StackOrientation.Vertical };
            ageStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Header.HasDOB"));
            ageStack.Spacing = 0;
            ageStack.VerticalOptions = LayoutOptions.CenterAndExpand;

            var ageCaptionLabel = new ExtendedLabel
            {
                TextColor = Color.Gray,
                FontSize = 12
            };
            ageCaptionLabel.SetBinding(Label.TextProperty, new Binding("Header.AgeText"));
            ageCaptionLabel.VerticalTextAlignment = TextAlignment.End;
            ageStack.Children.Add(ageCaptionLabel);

            var ageLabel = new ExtendedLabel();
            ageLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
            ageLabel.FontSize = 14;
            ageLabel.SetBinding(Label.TextProperty, new Binding("Header.Age"));
            ageLabel.VerticalTextAlignment = TextAlignment.Start;
            ageStack.Children.Add(ageLabel);
            infoStack.Children.Add(ageStack);
            headerStack.Children.Add(infoStack);

            var layoutImage = new CachedImage { DownsampleToViewSize = true };
            layoutImage.SetBinding(CachedImage.SourceProperty,
                new Binding("LayoutImageUrl", converter: storedFileIdToImageSourceConverter) { TargetNullValue = "calitem.png" });
            layoutImage.VerticalOptions = LayoutOptions.FillAndExpand;
            layoutImage.HorizontalOptions = LayoutOptions.EndAndExpand;
            Grid.SetRow(layoutImage, 0);
            Grid.SetColumn(layoutImage, 2);
            headerStack.Children.Add(layoutImage);

            headerBorder.Content = headerStack;
            grid.Children.Add(headerBorder);

            // Busy indicator
            var busyLayout = new AbsoluteLayout();
            Grid.SetRow(busyLayout, 1);
            Grid.SetColumn(busyLayout, 0);
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

            var busyStack = new StackLayout();
            busyStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            busyStack.VerticalOptions = LayoutOptions.Center;
            busyStack.HorizontalOptions = LayoutOptions.Center;
            AbsoluteLayout.SetLayoutBounds(busyStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyStack, AbsoluteLayoutFlags.All);

            var activityIndicator = new ActivityIndicator();
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            activityIndicator.SetAppThemeColor(ActivityIndicator.ColorProperty, Color.Black, Color.White);
            activityIndicator.VerticalOptions = LayoutOptions.CenterAndExpand;
            activityIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.All);
            activityIndicator.WidthRequest = 50;
            activityIndicator.HeightRequest = 50;
            busyStack.Children.Add(activityIndicator);
            busyLayout.Children.Add(busyStack);
            grid.Children.Add(busyLayout);

            // Item list
            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsRefreshing", BindingMode.OneWay));
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("DoRefreshCommand"));
            refreshView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: invertConverter));
            Grid.SetRow(refreshView, 1);
            Grid.SetColumn(refreshView, 0);

            collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            collectionView.SetAppThemeColor(ShadowEffect.ColorProperty, Color.FromHex("#c3c3c3"), Color.FromHex("#2d2d2d"));
            collectionView.SetValue(ShadowEffect.OffsetYProperty, 12d);
            collectionView.SetValue(ShadowEffect.OffsetXProperty, 12d);

            var emptyContent = new ContentView
            {
                Margin = new Thickness(20, 0, 20, 0),
                BackgroundColor = Color.White
            };
            var noItemsLabel = new ExtendedLabel();
            noItemsLabel.SetBinding(Label.TextProperty, new Binding("NoItemsFoundText"));
            noItemsLabel.FontSize = 16;
            noItemsLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
            noItemsLabel.VerticalOptions = LayoutOptions.Center;
            noItemsLabel.HorizontalTextAlignment = TextAlignment.Center;
            emptyContent.Content = noItemsLabel;
            collectionView.EmptyView = new ContentView { Content = emptyContent };

            var listHeaderBorder = new Border();
            listHeaderBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, Color.FromHex("#1a1c1e"));
            listHeaderBorder.SetValue(Border.MultiCornerRadiusProperty,
                new FenlaNor.AMS.Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("15,15,0,0"));
            listHeaderBorder.SetValue(Border.BorderColorProperty, Color.Transparent);
            listHeaderBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0));
            listHeaderBorder.Margin = new Thickness(20, 20, 20, 0);
            listHeaderBorder.SetValue(ShadowEffect.ColorProperty, Color.FromHex("#c3c3c3"));
            listHeaderBorder.SetValue(ShadowEffect.OffsetYProperty, 12d);
            listHeaderBorder.Content = new BoxView { HeightRequest = 20 };
            collectionView.Header = new ContentView { Content = listHeaderBorder };

            var listFooterBorder = new Border();
            listFooterBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, Color.FromHex("#1a1c1e"));
            listFooterBorder.SetValue(Border.MultiCornerRadiusProperty,
                new FenlaNor.AMS.Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("0,0,15,15"));
            listFooterBorder.SetValue(Border.BorderColorProperty, Color.Transparent);
            listFooterBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0));
            listFooterBorder.Margin = new Thickness(20, 0, 20, 20);
            listFooterBorder.SetValue(ShadowEffect.ColorProperty, Color.FromHex("#c3c3c3"));
            listFooterBorder.SetValue(ShadowEffect.OffsetYProperty, 12d);
            listFooterBorder.Content = new BoxView { HeightRequest = 20 };
            collectionView.Footer = new ContentView { Content = listFooterBorder };

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, collectionView, refreshView, grid, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            collectionView.ItemTemplate = itemTemplate;

            refreshView.Content = collectionView;
            grid.Children.Add(refreshView);

            Content = grid;
        }
    }
}
