/*
 * Builds the playlist panel in code and returns its root, for use as template content. A root
 * stack holds an empty-state label and a list view. Bindings with the page as source read the
 * page's BindingContext. Bindings without a source ("HasItems", "PlaylistRows") resolve against
 * whatever BindingContext the returned view inherits. Converters and the item template come from
 * FindPlaylistResource, so those resources must exist before this method runs.
 */
using AMSApp.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AMSApp.Views
{
    public partial class GameAnalysisVideoViewerPage : AMSApp.Renderers.FPContentPage
    {
        internal object LoadDataTemplate()
        {
            var rootObj = new StackLayout();
            var collectionView = new FPListView();
            var nameScope = new NameScope();
            // Registering the list view in a name scope on the root lets
            // FindByName("CollectionView") on the returned tree find it.
            NameScope.SetNameScope(rootObj, nameScope);
            ((INameScope)nameScope).RegisterName("CollectionView", collectionView);
            if (collectionView.StyleId == null)
            {
                collectionView.StyleId = "CollectionView";
            }

            // Setting source to this makes the path start at the page, so "BindingContext.X" reads
            // X from the page's binding context.
            rootObj.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("BindingContext.PlaylistBackgroundColor", converter: (IValueConverter)FindPlaylistResource("intToColorConverter"), source: this));
            rootObj.VerticalOptions = LayoutOptions.FillAndExpand;

            var stcEmpty = new StackLayout();
            stcEmpty.VerticalOptions = LayoutOptions.CenterAndExpand;
            // Both this empty-state stack and stcList below are bound to HasItems. This one goes
            // through the "cnvInvert" converter, while the list binds it directly.
            stcEmpty.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("HasItems", converter: (IValueConverter)FindPlaylistResource("cnvInvert")));
            stcEmpty.Padding = new Thickness(20);

            var lblNoItems = new Label();
            lblNoItems.SetBinding(Label.TextProperty, new Binding("BindingContext.AMSStrings.NoItemsFound", source: this));
            lblNoItems.FontSize = 16;
            lblNoItems.TextColor = Color.White;
            lblNoItems.VerticalOptions = LayoutOptions.Center;
            lblNoItems.HorizontalTextAlignment = TextAlignment.Center;
            stcEmpty.Children.Add(lblNoItems);
            rootObj.Children.Add(stcEmpty);

            var stcList = new StackLayout();
            stcList.VerticalOptions = LayoutOptions.FillAndExpand;
            stcList.Orientation = StackOrientation.Vertical;
            stcList.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItems"));
            stcList.Margin = new Thickness(10, 0, 10, 0);
            stcList.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("BindingContext.PlaylistBackgroundColorInner", converter: (IValueConverter)FindPlaylistResource("intToColorConverter"), source: this));

            collectionView.SetBinding(FPListView.ReorderableProperty, new Binding("BindingContext.IsReorderable", source: this));
            collectionView.SetBinding(FPListView.DragItemsCompletedCommandProperty, new Binding("BindingContext.DragItemsCompletedCommand", source: this));
            collectionView.VerticalOptions = LayoutOptions.FillAndExpand;
            collectionView.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItems"));
            collectionView.SeparatorVisibility = SeparatorVisibility.Default;
            collectionView.SeparatorColor = Color.FromRgb(195, 195, 195);
            // Rows are built by the template found under this key. If no page or application
            // resource has that key, the cast of null leaves ItemTemplate unset.
            collectionView.ItemTemplate = (DataTemplate)FindPlaylistResource("conversationDataTemplateSelector");
            collectionView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("PlaylistRows"));
            collectionView.Footer = "";
            collectionView.HasUnevenRows = true;
            // TwoWay makes a row selection write back into CurrentPlaylistRow, and setting that
            // property changes the highlighted row.
            collectionView.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.CurrentPlaylistRow", BindingMode.TwoWay, source: this));
            collectionView.SetBinding(FPListView.ItemClickCommandProperty, new Binding("BindingContext.PlayItem", source: this));
            collectionView.SetBinding(FPListView.NextItemCommandProperty, new Binding("BindingContext.NextItem", source: this));
            collectionView.SetBinding(FPListView.PreviousItemCommandProperty, new Binding("BindingContext.PreviousItem", source: this));
            collectionView.BackgroundColor = Color.Transparent;
            collectionView.SetBinding(ListView.IsPullToRefreshEnabledProperty, new Binding("BindingContext.AllowSync", source: this));
            // OneWay lets the refresh spinner follow IsSyncInProgress without the list writing its
            // own refreshing state back.
            collectionView.SetBinding(ListView.IsRefreshingProperty, new Binding("BindingContext.IsSyncInProgress", BindingMode.OneWay, source: this));
            collectionView.RefreshControlColor = Color.White;
            collectionView.SetBinding(ListView.RefreshCommandProperty, new Binding("BindingContext.SyncCommand", source: this));

            stcList.Children.Add(collectionView);
            rootObj.Children.Add(stcList);
            return rootObj;
        }

        /// <summary>
        /// Looks up a resource key on the page first and then on the application, so a page entry
        /// overrides an application entry. Returns null when neither dictionary exists or has the
        /// key.
        /// </summary>
        private object FindPlaylistResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
