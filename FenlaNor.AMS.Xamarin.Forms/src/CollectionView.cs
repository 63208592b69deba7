/*
 * Lays items out as a scrolling grid of tiles. A vertical stack puts the empty-list label above a
 * grid, and each item of ItemsSource becomes a Border tile, kept in _tiles next to its item.
 * Rebuild recreates every tile when ItemsSource, its collection events or ItemTemplate change,
 * then refreshes the empty label, the selection colours and the layout. Arrange places the tiles
 * from the current width, so it runs again on width changes and on any sizing property change. A
 * tap sets SelectedItem, whose change handler recolours the tiles, and then runs ClickCommand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// A scrolling grid of tiles, one per item of ItemsSource, each built from ItemTemplate (a
    /// DataTemplateSelector picks per item; a template may give a view or a view cell) inside a
    /// border. The tile size is ItemWidth by ItemHeight, or comes from the width available:
    /// ItemSizeConverter turns it into a size, ColumnCount into a number of columns that share it.
    /// Tapping a tile makes its item SelectedItem, shown with ItemSelectedBackgroundColor, and
    /// runs ClickCommand with it. With no items EmptyText is shown.
    /// </summary>
    public class CollectionView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CollectionView), null,
                propertyChanged: (b, o, n) => ((CollectionView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CollectionView), null,
                propertyChanged: (b, o, n) => ((CollectionView)b).Rebuild());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CollectionView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CollectionView)b).UpdateSelection());

        public static readonly BindableProperty ClickCommandProperty =
            BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(CollectionView), null);

        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(nameof(ItemWidth), typeof(double), typeof(CollectionView), 100d,
                propertyChanged: (b, o, n) => ((CollectionView)b).Arrange());

        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(double), typeof(CollectionView), 100d,
                propertyChanged: (b, o, n) => ((CollectionView)b).Arrange());

        /// <summary>
        /// Holds a converter, not a size. Arrange uses it only when Convert returns a Size for the
        /// available width; any other result falls through to ColumnCount or to the fixed size.
        /// </summary>
        public static readonly BindableProperty ItemSizeConverterProperty =
            BindableProperty.Create(nameof(ItemSizeConverter), typeof(IValueConverter), typeof(CollectionView), null,
                propertyChanged: (b, o, n) => ((CollectionView)b).Arrange());

        /// <summary>
        /// Holds a converter, not a number. Arrange asks it for a column count given the available
        /// width, and the tile width then follows from that count.
        /// </summary>
        public static readonly BindableProperty ColumnCountProperty =
            BindableProperty.Create(nameof(ColumnCount), typeof(IValueConverter), typeof(CollectionView), null,
                propertyChanged: (b, o, n) => ((CollectionView)b).Arrange());

        public static readonly BindableProperty ColumnSpacingProperty =
            BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(CollectionView), 0d,
                propertyChanged: (b, o, n) => ((CollectionView)b).Arrange());

        public static readonly BindableProperty RowSpacingProperty =
            BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(CollectionView), 0d,
                propertyChanged: (b, o, n) => ((CollectionView)b).Arrange());

        public static readonly BindableProperty ItemBorderWidthProperty =
            BindableProperty.Create(nameof(ItemBorderWidth), typeof(double), typeof(CollectionView), 0d,
                propertyChanged: (b, o, n) => ((CollectionView)b).UpdateSelection());

        public static readonly BindableProperty ItemBorderColorProperty =
            BindableProperty.Create(nameof(ItemBorderColor), typeof(Color), typeof(CollectionView), Color.Default,
                propertyChanged: (b, o, n) => ((CollectionView)b).UpdateSelection());

        public static readonly BindableProperty ItemSelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(ItemSelectedBackgroundColor), typeof(Color), typeof(CollectionView), Color.Default,
                propertyChanged: (b, o, n) => ((CollectionView)b).UpdateSelection());

        public static readonly BindableProperty EmptyTextProperty =
            BindableProperty.Create(nameof(EmptyText), typeof(string), typeof(CollectionView), string.Empty,
                propertyChanged: (b, o, n) => ((CollectionView)b).UpdateEmpty());

        private readonly Grid _grid;
        private readonly Label _empty;
        /// <summary>
        /// Pairs of item and tile, in ItemsSource order. It is a list, not a dictionary, so
        /// repeated or null items each keep their own tile. Arrange takes each tile's grid position
        /// from its index here.
        /// </summary>
        private readonly List<KeyValuePair<object, Border>> _tiles = new List<KeyValuePair<object, Border>>();
        /// <summary>
        /// Width at the last arranged size allocation. The starting value of -1 makes the first
        /// allocation always arrange.
        /// </summary>
        private double _arrangedWidth = -1;

        public CollectionView()
        {
            _grid = new Grid { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
            _empty = new Label { HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(20) };
            _empty.SetBinding(Label.TextProperty, new Binding(nameof(EmptyText), source: this));
            Content = new StackLayout { Spacing = 0, Children = { _empty, _grid } };
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        /// <summary>
        /// With a size or column converter this reads the width the tiles got.
        /// </summary>
        public double ItemWidth
        {
            get => (double)GetValue(ItemWidthProperty);
            set => SetValue(ItemWidthProperty, value);
        }

        public double ItemHeight
        {
            get => (double)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        public IValueConverter ItemSizeConverter
        {
            get => (IValueConverter)GetValue(ItemSizeConverterProperty);
            set => SetValue(ItemSizeConverterProperty, value);
        }

        public IValueConverter ColumnCount
        {
            get => (IValueConverter)GetValue(ColumnCountProperty);
            set => SetValue(ColumnCountProperty, value);
        }

        public double ColumnSpacing
        {
            get => (double)GetValue(ColumnSpacingProperty);
            set => SetValue(ColumnSpacingProperty, value);
        }

        public double RowSpacing
        {
            get => (double)GetValue(RowSpacingProperty);
            set => SetValue(RowSpacingProperty, value);
        }

        public double ItemBorderWidth
        {
            get => (double)GetValue(ItemBorderWidthProperty);
            set => SetValue(ItemBorderWidthProperty, value);
        }

        public Color ItemBorderColor
        {
            get => (Color)GetValue(ItemBorderColorProperty);
            set => SetValue(ItemBorderColorProperty, value);
        }

        public Color ItemSelectedBackgroundColor
        {
            get => (Color)GetValue(ItemSelectedBackgroundColorProperty);
            set => SetValue(ItemSelectedBackgroundColorProperty, value);
        }

        public string EmptyText
        {
            get => (string)GetValue(EmptyTextProperty);
            set => SetValue(EmptyTextProperty, value);
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= ItemsSource_CollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += ItemsSource_CollectionChanged;
            }
            Rebuild();
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change, whether an add, remove, move or reset, rebuilds all tiles rather than
            // patching the one that changed, so every template is created again.
            Rebuild();
        }

        private void Rebuild()
        {
            // Clearing the grid here too means that, if Arrange returns early for lack of width,
            // the grid's child count no longer matches _tiles, and the next OnSizeAllocated
            // arranges again.
            _tiles.Clear();
            _grid.Children.Clear();
            foreach (var item in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                // The tile takes the item as its BindingContext, and the tap closure captures this
                // iteration's own item, so each tile reports the item it was built for.
                var tile = new Border { Content = CreateItemView(item), BindingContext = item };
                tile.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnItemTapped(item)) });
                _tiles.Add(new KeyValuePair<object, Border>(item, tile));
            }
            UpdateEmpty();
            UpdateSelection();
            Arrange();
        }

        private void UpdateEmpty()
        {
            // The empty label shows only when there are no tiles and EmptyText has something to
            // show; a blank EmptyText leaves just the empty grid.
            _empty.IsVisible = _tiles.Count == 0 && !string.IsNullOrEmpty(EmptyText);
        }

        private View CreateItemView(object item)
        {
            // A DataTemplateSelector is asked for each item, so one list can mix tile layouts;
            // otherwise the single template is used for every item.
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template?.CreateContent();
            // A template made for list cells gives a ViewCell. Only its View goes into the tile,
            // and the item becomes the cell's context so its bindings still resolve.
            if (content is ViewCell cell)
            {
                cell.BindingContext = item;
                return cell.View;
            }
            if (content is View view)
            {
                view.BindingContext = item;
                return view;
            }
            // With no template, or with content that is neither a view nor a view cell, the tile
            // falls back to the item's ToString; a null item gets an empty label.
            return new Label { Text = item?.ToString() };
        }

        private void OnItemTapped(object item)
        {
            // SelectedItem is set before the command runs. By the time ClickCommand sees the item,
            // the change handler has recoloured the tiles and a TwoWay binding has passed the item
            // back. Tapping the item that is already selected only runs the command again.
            SelectedItem = item;
            if (ClickCommand != null && ClickCommand.CanExecute(item))
            {
                ClickCommand.Execute(item);
            }
        }

        private void UpdateSelection()
        {
            foreach (var tile in _tiles)
            {
                tile.Value.BorderColor = ItemBorderColor;
                tile.Value.BorderThickness = new Thickness(ItemBorderWidth);
                // Null items are never drawn as selected. Items are compared with Equals, so every
                // tile whose item equals SelectedItem is highlighted.
                tile.Value.BackgroundColor = tile.Key != null && Equals(tile.Key, SelectedItem) ? ItemSelectedBackgroundColor : Color.Default;
            }
        }

        /// <summary>
        /// Places the tiles row by row in as many columns as fit the width available.
        /// </summary>
        private void Arrange()
        {
            // Until the view gets a real size, the available width is not positive and nothing is
            // placed; OnSizeAllocated arranges once a width arrives.
            var available = Width - Padding.HorizontalThickness;
            if (available <= 0)
            {
                return;
            }

            double itemWidth = ItemWidth;
            double itemHeight = ItemHeight;
            int columns;
            if (ItemSizeConverter != null && ItemSizeConverter.Convert(available, typeof(Size), null, CultureInfo.CurrentUICulture) is Size size)
            {
                itemWidth = size.Width;
                itemHeight = size.Height;
                columns = Math.Max(1, (int)Math.Floor((available + ColumnSpacing) / (itemWidth + ColumnSpacing)));
            }
            else if (ColumnCount != null)
            {
                // The converter's answer is turned into an int with the invariant culture and kept
                // at 1 or more. The tile width then splits what is left after the gaps: 330
                // available, 3 columns and spacing 10 give (330 - 20) / 3 = 103.33 each, while the
                // height stays ItemHeight.
                columns = Math.Max(1, System.Convert.ToInt32(ColumnCount.Convert(available, typeof(int), null, CultureInfo.CurrentUICulture), CultureInfo.InvariantCulture));
                itemWidth = (available - ColumnSpacing * (columns - 1)) / columns;
            }
            else
            {
                // Counts how many tiles fit, with one gap fewer than tiles. For example, 330
                // available, width 100 and spacing 10 give floor(340 / 110) = 3 columns, which use
                // 320 units. The converter-size branch uses the same formula.
                columns = Math.Max(1, (int)Math.Floor((available + ColumnSpacing) / (itemWidth + ColumnSpacing)));
            }

            if (ItemSizeConverter != null || ColumnCount != null)
            {
                // Writing the computed size back lets ItemWidth be read as the real tile width.
                // The change handlers of these properties call Arrange again, which works out the
                // same values, so the nested writes change nothing and the recursion stops there.
                ItemWidth = itemWidth;
                ItemHeight = itemHeight;
            }

            _grid.Children.Clear();
            _grid.ColumnDefinitions.Clear();
            _grid.RowDefinitions.Clear();
            _grid.ColumnSpacing = ColumnSpacing;
            _grid.RowSpacing = RowSpacing;
            for (int c = 0; c < columns; c++)
            {
                _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(itemWidth) });
            }
            for (int i = 0; i < _tiles.Count; i++)
            {
                // A row is added at the start of each run of columns. For example, 7 tiles in 3
                // columns make rows 0, 1 and 2, with the seventh tile alone at column 0 of row 2.
                if (i % columns == 0)
                {
                    _grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(itemHeight) });
                }
                _grid.Children.Add(_tiles[i].Value, i % columns, i / columns);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Arranges again only when the width moved by more than half a unit, or when the grid
            // holds a different number of tiles than _tiles, as after a Rebuild whose Arrange had
            // no width yet. A change of height alone does nothing.
            if (Math.Abs(width - _arrangedWidth) > 0.5 || _grid.Children.Count != _tiles.Count)
            {
                _arrangedWidth = width;
                Arrange();
            }
        }
    }
}
