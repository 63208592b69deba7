// Stand-in for DevExpress.XamarinForms.CollectionView (DXCollectionView and its event args; the library is not served).
using System;
using System.Collections;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.CollectionView {
    public class CollectionViewGestureEventArgs : EventArgs {
        public CollectionViewGestureEventArgs(int itemHandle, object item) {
            ItemHandle = itemHandle;
            Item = item;
        }
        public int ItemHandle { get; }
        public object Item { get; }
    }

    public class ItemTapEventArgs : EventArgs {
        public ItemTapEventArgs(int itemHandle, object item) {
            ItemHandle = itemHandle;
            Item = item;
        }
        public int ItemHandle { get; }
        public object Item { get; }
    }

    public enum SelectionMode { None, Single, Multiple }

    /// <summary>
    /// A plain Xamarin.Forms list: each item of ItemsSource is shown through ItemTemplate in a
    /// vertical stack; tapping a row raises Tap with the row's index and item.
    /// </summary>
    public class DXCollectionView : ContentView {
        /// <summary>
        /// This stub builds its rows again only when ItemsSource or ItemTemplate is itself
        /// assigned, so items added to or removed from the same collection afterwards are not
        /// shown. DevExpress instead follows the collection's change notifications.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DXCollectionView), null,
            propertyChanged: (b, o, n) => ((DXCollectionView)b).Rebuild());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(DXCollectionView), null,
            propertyChanged: (b, o, n) => ((DXCollectionView)b).Rebuild());
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(DXCollectionView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DXCollectionView), null, BindingMode.TwoWay);

        readonly StackLayout rows = new StackLayout { Spacing = 0 };
        public DXCollectionView() {
            Content = new ScrollView { Content = rows };
        }
        public IEnumerable ItemsSource {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public DataTemplate ItemTemplate {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        public SelectionMode SelectionMode {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
        public object SelectedItem {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public event EventHandler<CollectionViewGestureEventArgs> Tap;

        /// <summary>Raises Tap for the row at handle; with a selection mode set, the item also becomes SelectedItem.</summary>
        public void RaiseTap(int itemHandle) {
            object item = rows.Children[itemHandle].BindingContext;
            // Any mode but None sets SelectedItem, Multiple included, unlike DevExpress, where
            // Multiple mode fills SelectedItems instead.
            if (SelectionMode != SelectionMode.None)
                SelectedItem = item;
            Tap?.Invoke(this, new CollectionViewGestureEventArgs(itemHandle, item));
        }
        void Rebuild() {
            rows.Children.Clear();
            if (ItemsSource == null)
                return;
            foreach (object item in ItemsSource) {
                View row = ItemTemplate?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                row.BindingContext = item;
                int handle = rows.Children.Count;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => RaiseTap(handle);
                row.GestureRecognizers.Add(tap);
                rows.Children.Add(row);
            }
        }
    }
}
