/*
 * Builds the page in code: a search bar, a refreshable item list with an empty-state label, an
 * upload status button and a busy indicator, with toolbar items, all bound by path to the binding
 * context.
 */
using AMSApp.Behaviours;
using AMSApp.Converters;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectVideoLibraryItemPage : FPContentPage
    {

        #region variables ------------------------------------------------------------------------------------

        #endregion

        #region events and overrides --------------------------------------------------------------------------


        #endregion

        #region layout -----------------------------------------------------------------------------------------

        /// <summary>
        /// The content and busy layouts both cover the whole AbsoluteLayout, and their visibility
        /// is bound to IsBusy, the content's through invertConverter. Likewise, the empty label and
        /// the list share grid cell 0,0 and are toggled by HasItems. The search bar height is 40 on
        /// Android and -1 (the default) elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            var invertConverter = new InvertBoolenConverter();
            var intToColorConverter = new IntToColorConverter();
            var notStringIsNullOrEmptyConverter = new NotStringIsNullOrEmptyConverter();

            var resources = new ResourceDictionary();
            resources.Add("equalConverter", new EqualConverter());
            resources.Add("notEqualConverter", new NotEqualConverter());
            resources.Add("textConverter", new ListControlValueTextConverter());
            resources.Add("storedFileIdToImageSourceConverter", new StoredFileIdToImageSourceConverter());
            resources.Add("columnCountConverter", new DeviceWidthToColumnCountConverter());
            resources.Add("cnvInvert", invertConverter);
            resources.Add("notStringIsNullOrEmptyConverter", notStringIsNullOrEmptyConverter);
            resources.Add("intToColorConverter", intToColorConverter);
            resources.Add("tileSizeConverter", new TileSizeConverter());
            resources.Add("listIsNullOrEmptyConverter", new ListIsNullOrEmptyConverter());
            resources.Add("listIsNotNullOrEmptyConverter", new ListIsNotNullOrEmptyConverter());
            Resources = resources;

            SetBinding(FPContentPage.BackButtonTextProperty, new Binding("BackButtonText"));
            SetBinding(Page.TitleProperty, new Binding("Title"));
            SetBinding(Page.IsBusyProperty, new Binding("DALContainer.IsSyncInProgress"));
            SetValue(Page.IconImageSourceProperty, (ImageSource)"film2.png");
            SetValue(FPContentPage.StatusBarStyleProperty, StatusBarStyleConstants.StatusBarStyle);

            // toolbar
            var filterItem = new HideableToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                IconImageSource = "filter_full.png",
                ToolbarItemParent = this
            };
            filterItem.SetBinding(MenuItem.CommandProperty, new Binding("FilterPeopleOrTagsCommand"));
            filterItem.SetBinding(MenuItem.TextProperty, new Binding("FilterText"));
            filterItem.SetBinding(HideableToolbarItem.IsVisibleProperty, new Binding("HasTags"));
            filterItem.SetValue(AutomationProperties.IsInAccessibleTreeProperty, (bool?)true);
            filterItem.SetBinding(AutomationProperties.NameProperty, new Binding("FilterText"));
            filterItem.SetBinding(AutomationProperties.HelpTextProperty, new Binding("FilterHelpText"));
            ToolbarItems.Add(filterItem);

            var addItem = new HideableToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Priority = 2,
                IconImageSource = "addlight.png",
                ToolbarItemParent = this
            };
            addItem.SetBinding(MenuItem.CommandProperty, new Binding("NewExerciseCommand"));
            addItem.SetBinding(MenuItem.TextProperty, new Binding("NewText"));
            addItem.SetBinding(HideableToolbarItem.IsVisibleProperty, new Binding("CanAdd"));
            addItem.SetValue(AutomationProperties.IsInAccessibleTreeProperty, (bool?)true);
            addItem.SetBinding(AutomationProperties.NameProperty, new Binding("AMSStrings.Add"));
            ToolbarItems.Add(addItem);

            // root
            var rootLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.FromHex("#FFFFFF"), Color.FromHex("#1a1c1e"));

            var contentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);
            contentLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: invertConverter));

            // search
            var searchBar = new FPSearchBar
            {
                PlaceholderColor = Color.Gray,
                CancelButtonColor = Color.Gray
            };
            searchBar.SetBinding(SearchBar.PlaceholderProperty, new Binding("SearchDotDotDotText"));
            searchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchText"));
            searchBar.SetValue(AutomationProperties.IsInAccessibleTreeProperty, (bool?)true);
            searchBar.SetBinding(AutomationProperties.NameProperty, new Binding("SearchBarText"));
            searchBar.SetBinding(SearchBar.SearchCommandProperty, new Binding("SearchCommand"));
            var searchBarHeight = new OnPlatform<double>();
            searchBarHeight.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = 40d });
            searchBarHeight.Platforms.Add(new On { Platform = new List<string> { "iOS", "macOS", "UWP" }, Value = -1d });
            searchBar.HeightRequest = searchBarHeight;
            contentLayout.Children.Add(searchBar);

            // list
            var listGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var emptyLabel = new Label
            {
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(emptyLabel, 0);
            Grid.SetColumn(emptyLabel, 0);
            emptyLabel.SetBinding(Label.TextProperty, new Binding("EmptyText"));
            emptyLabel.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItems", converter: invertConverter));
            listGrid.Children.Add(emptyLabel);

            var listContainer = new ContentView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listContainer, 0);
            Grid.SetColumn(listContainer, 0);
            listContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItems"));

            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsRefreshing"));
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshCommand"));
            refreshView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: invertConverter));

            var itemsView = new global::Xamarin.Forms.CollectionView
            {
                SelectionMode = SelectionMode.None,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepItemsInView,
                BackgroundColor = Color.White
            };
            itemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            itemsView.SetValue(AutomationProperties.IsInAccessibleTreeProperty, (bool?)false);

            var scrolledBehavior = new EventToCommandBehavior();
            scrolledBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Scrolled");
            scrolledBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ScrolledCommand"));
            itemsView.Behaviors.Add(scrolledBehavior);

            var scrollToBehavior = new CollectionViewScrollToBehaviour();
            scrollToBehavior.SetBinding(CollectionViewScrollToBehaviour.ScrollToCommandProperty, new Binding("ScrollToCommand"));
            itemsView.Behaviors.Add(scrollToBehavior);

            itemsView.ItemTemplate = new DataTemplate(CreateExerciseItemView);

            refreshView.Content = itemsView;
            listContainer.Content = refreshView;
            listGrid.Children.Add(listContainer);
            contentLayout.Children.Add(listGrid);

            // upload status
            var uploadStatusButton = new FPButtonView();
            uploadStatusButton.SetValue(Button.BorderWidthProperty, 0d);
            uploadStatusButton.SetValue(Button.CornerRadiusProperty, 0);
            uploadStatusButton.SetBinding(Button.CommandProperty, new Binding("ViewProgressCommand"));
            uploadStatusButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("NavBarColor", converter: intToColorConverter));
            uploadStatusButton.SetBinding(Button.TextProperty, new Binding("UploadStatusModel.UploadStatus"));
            uploadStatusButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("UploadStatusModel.UploadStatus", converter: notStringIsNullOrEmptyConverter));
            uploadStatusButton.SetValue(Button.TextColorProperty, Color.White);
            uploadStatusButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            uploadStatusButton.SetValue(Button.FontSizeProperty, 14d);
            uploadStatusButton.SetValue(VisualElement.HeightRequestProperty, 45d);
            uploadStatusButton.SetValue(FPButtonView.VerticalTextAlignmentProperty, TextAlignment.Center);
            contentLayout.Children.Add(uploadStatusButton);

            rootLayout.Children.Add(contentLayout);

            // busy indicator
            var busyLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            AbsoluteLayout.SetLayoutBounds(busyLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.All);

            var busyIndicator = new ActivityIndicator
            {
                Color = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 50,
                HeightRequest = 50
            };
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            AbsoluteLayout.SetLayoutBounds(busyIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyIndicator, AbsoluteLayoutFlags.All);
            busyLayout.Children.Add(busyIndicator);

            rootLayout.Children.Add(busyLayout);

            Content = rootLayout;
        }

        #endregion
    }
}
