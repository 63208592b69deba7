// Stand-in for DevExpress.XamarinForms.DataGrid.DataGridView: a plain Xamarin.Forms view over an
// ItemsSource with its columns, sort columns, selection, styles and events. Rows are the source's
// items in SortColumns order; a bound column reads its FieldName from each item, an unbound one asks
// CustomUnboundColumnData. RaiseTap is where a tap on a cell comes in (the native renderer's part in
// the real library): it raises Tap, selects the row and runs RowTapCommand with the item's source index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Data;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.DataGrid
{
    /// <summary>
    /// This stub's enum holds only None, and the grid never builds columns by itself, whereas the
    /// real grid can generate columns from the properties of the source's items.
    /// </summary>
    public enum AutoGenerateColumnsMode
    {
        None,
    }

    public enum GridSortMode
    {
        None,
    }

    public class GridColumnDataEventArgs : EventArgs
    {
        public GridColumnDataEventArgs(GridColumn column, object item, int sourceIndex, bool isGetData)
        {
            Column = column;
            Item = item;
            SourceIndex = sourceIndex;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }

        public object Item { get; }

        public int SourceIndex { get; }

        public bool IsGetData { get; }

        public object Value { get; set; }
    }

    public class CustomCellStyleEventArgs : EventArgs
    {
        public CustomCellStyleEventArgs(int rowHandle, string fieldName, object item)
        {
            RowHandle = rowHandle;
            FieldName = fieldName;
            Item = item;
        }

        public int RowHandle { get; }

        public string FieldName { get; }

        public object Item { get; }

        public Color BackgroundColor { get; set; } = Color.Default;

        public Color FontColor { get; set; } = Color.Default;
    }

    public class DataGridGestureEventArgs : EventArgs
    {
        public DataGridGestureEventArgs(int rowHandle, string fieldName, object item)
        {
            RowHandle = rowHandle;
            FieldName = fieldName;
            Item = item;
        }

        public int RowHandle { get; }

        public string FieldName { get; }

        public object Item { get; }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }

    /// <summary>
    /// This stub has no renderer, so nothing is drawn on screen, and rows, values, styles and taps
    /// are reached only through the methods below; the real grid draws its cells and handles
    /// touches natively.
    /// </summary>
    public class DataGridView : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(DataGridView));

        public static readonly BindableProperty RowTapCommandProperty =
            BindableProperty.Create(nameof(RowTapCommand), typeof(ICommand), typeof(DataGridView));

        public static readonly BindableProperty AutoGenerateColumnsModeProperty =
            BindableProperty.Create(nameof(AutoGenerateColumnsMode), typeof(AutoGenerateColumnsMode), typeof(DataGridView), AutoGenerateColumnsMode.None);

        public static readonly BindableProperty SortModeProperty =
            BindableProperty.Create(nameof(SortMode), typeof(GridSortMode), typeof(DataGridView), GridSortMode.None);

        public static readonly BindableProperty CellStyleProperty =
            BindableProperty.Create(nameof(CellStyle), typeof(CellStyle), typeof(DataGridView), defaultValueCreator: b => new CellStyle());

        public static readonly BindableProperty ColumnHeaderStyleProperty =
            BindableProperty.Create(nameof(ColumnHeaderStyle), typeof(ColumnHeaderStyle), typeof(DataGridView), defaultValueCreator: b => new ColumnHeaderStyle());

        public static readonly BindableProperty ColumnHeaderContentTemplateProperty =
            BindableProperty.Create(nameof(ColumnHeaderContentTemplate), typeof(DataTemplate), typeof(DataGridView));

        /// <summary>
        /// AdvancedColumnLayout, AllowVirtualHorizontalScrolling and VerticalLineThickness are only
        /// stored in this stub, and nothing reads them, whereas the real grid lays out and draws
        /// its columns with them.
        /// </summary>
        public static readonly BindableProperty AdvancedColumnLayoutProperty =
            BindableProperty.Create(nameof(AdvancedColumnLayout), typeof(AdvancedColumnLayout), typeof(DataGridView));

        public static readonly BindableProperty AllowVirtualHorizontalScrollingProperty =
            BindableProperty.Create(nameof(AllowVirtualHorizontalScrolling), typeof(bool), typeof(DataGridView), false);

        public static readonly BindableProperty VerticalLineThicknessProperty =
            BindableProperty.Create(nameof(VerticalLineThickness), typeof(double), typeof(DataGridView), 0d);

        public DataGridView()
        {
            Columns.CollectionChanged += Columns_CollectionChanged;
        }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>Run on a row tap with the item's index in ItemsSource.</summary>
        public ICommand RowTapCommand
        {
            get => (ICommand)GetValue(RowTapCommandProperty);
            set => SetValue(RowTapCommandProperty, value);
        }

        public AutoGenerateColumnsMode AutoGenerateColumnsMode
        {
            get => (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsModeProperty);
            set => SetValue(AutoGenerateColumnsModeProperty, value);
        }

        public GridSortMode SortMode
        {
            get => (GridSortMode)GetValue(SortModeProperty);
            set => SetValue(SortModeProperty, value);
        }

        public CellStyle CellStyle
        {
            get => (CellStyle)GetValue(CellStyleProperty);
            set => SetValue(CellStyleProperty, value);
        }

        public ColumnHeaderStyle ColumnHeaderStyle
        {
            get => (ColumnHeaderStyle)GetValue(ColumnHeaderStyleProperty);
            set => SetValue(ColumnHeaderStyleProperty, value);
        }

        /// <summary>The content of each column header; its binding context is the column.</summary>
        public DataTemplate ColumnHeaderContentTemplate
        {
            get => (DataTemplate)GetValue(ColumnHeaderContentTemplateProperty);
            set => SetValue(ColumnHeaderContentTemplateProperty, value);
        }

        public AdvancedColumnLayout AdvancedColumnLayout
        {
            get => (AdvancedColumnLayout)GetValue(AdvancedColumnLayoutProperty);
            set => SetValue(AdvancedColumnLayoutProperty, value);
        }

        public bool AllowVirtualHorizontalScrolling
        {
            get => (bool)GetValue(AllowVirtualHorizontalScrollingProperty);
            set => SetValue(AllowVirtualHorizontalScrollingProperty, value);
        }

        public double VerticalLineThickness
        {
            get => (double)GetValue(VerticalLineThicknessProperty);
            set => SetValue(VerticalLineThicknessProperty, value);
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public ObservableCollection<DataGridSortColumn> SortColumns { get; } = new ObservableCollection<DataGridSortColumn>();

        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        public event EventHandler<GridColumnDataEventArgs> CustomUnboundColumnData;

        public event EventHandler<CustomCellStyleEventArgs> CustomCellStyle;

        public event EventHandler<DataGridGestureEventArgs> Tap;

        /// <summary>Number of rows: the items of ItemsSource.</summary>
        public int VisibleRowCount => GetRows().Count;

        /// <summary>The item shown in row <paramref name="rowHandle"/> (rows in SortColumns order).</summary>
        public object GetRowItem(int rowHandle)
        {
            return GetRows()[rowHandle].Item;
        }

        public object GetCellValue(int rowHandle, string fieldName)
        {
            var row = GetRows()[rowHandle];
            return GetFieldValue(row.Item, row.SourceIndex, fieldName);
        }

        /// <summary>The cell's value as text, formatted by its column's DisplayFormat.</summary>
        public string GetCellDisplayText(int rowHandle, string fieldName)
        {
            var value = GetCellValue(rowHandle, fieldName);
            var column = FindColumn(fieldName);
            return column != null ? column.FormatValue(value) : Convert.ToString(value);
        }

        /// <summary>The colours of a cell: the defaults as changed by CustomCellStyle.</summary>
        public CustomCellStyleEventArgs GetCellStyle(int rowHandle, string fieldName)
        {
            var args = new CustomCellStyleEventArgs(rowHandle, fieldName, GetRowItem(rowHandle));
            CustomCellStyle?.Invoke(this, args);
            return args;
        }

        /// <summary>A tap on the cell of row <paramref name="rowHandle"/> in column <paramref name="fieldName"/>.</summary>
        public void RaiseTap(int rowHandle, string fieldName)
        {
            var row = GetRows()[rowHandle];
            Tap?.Invoke(this, new DataGridGestureEventArgs(rowHandle, fieldName, row.Item));

            if (!(SelectedItems.Count == 1 && Equals(SelectedItems[0], row.Item)))
            {
                SelectedItems.Clear();
                SelectedItems.Add(row.Item);
            }

            var command = RowTapCommand;
            if (command != null && command.CanExecute(row.SourceIndex))
                command.Execute(row.SourceIndex);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var column in Columns)
                SetInheritedBindingContext(column, BindingContext);
        }

        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            foreach (GridColumn column in e.NewItems)
                SetInheritedBindingContext(column, BindingContext);
        }

        private GridColumn FindColumn(string fieldName)
        {
            return Columns.FirstOrDefault(x => x.FieldName == fieldName);
        }

        private object GetFieldValue(object item, int sourceIndex, string fieldName)
        {
            var column = FindColumn(fieldName);
            if (column != null && column.UnboundType != UnboundColumnType.Bound)
            {
                var args = new GridColumnDataEventArgs(column, item, sourceIndex, true);
                CustomUnboundColumnData?.Invoke(this, args);
                return args.Value;
            }
            return ReadMember(item, fieldName);
        }

        /// <summary>Member <paramref name="member"/> of <paramref name="item"/>; a dotted name walks nested members.</summary>
        private static object ReadMember(object item, string member)
        {
            if (string.IsNullOrEmpty(member))
                return null;

            object current = item;
            foreach (var part in member.Split('.'))
            {
                if (current == null)
                    return null;
                if (current is IDictionary dictionary)
                {
                    current = dictionary.Contains(part) ? dictionary[part] : null;
                    continue;
                }
                var property = current.GetType().GetProperty(part);
                if (property != null)
                {
                    current = property.GetValue(current);
                    continue;
                }
                var field = current.GetType().GetField(part);
                if (field == null)
                    return null;
                current = field.GetValue(current);
            }
            return current;
        }

        private class Row
        {
            public object Item;
            public int SourceIndex;
        }

        private List<Row> GetRows()
        {
            var rows = new List<Row>();
            if (ItemsSource is IEnumerable items)
            {
                int index = 0;
                foreach (var item in items)
                    rows.Add(new Row { Item = item, SourceIndex = index++ });
            }

            if (SortColumns.Count == 0 || rows.Count < 2)
                return rows;

            IOrderedEnumerable<Row> ordered = null;
            foreach (var sort in SortColumns)
            {
                var fieldName = sort.PropertyName;
                Func<Row, object> key = row => GetFieldValue(row.Item, row.SourceIndex, fieldName);
                if (ordered == null)
                    ordered = sort.Direction == ListSortDirection.Ascending ? rows.OrderBy(key, ValueComparer.Instance) : rows.OrderByDescending(key, ValueComparer.Instance);
                else
                    ordered = sort.Direction == ListSortDirection.Ascending ? ordered.ThenBy(key, ValueComparer.Instance) : ordered.ThenByDescending(key, ValueComparer.Instance);
            }
            return ordered.ToList();
        }

        /// <summary>Orders cell values: nulls first, like types by their own order, others by their text.</summary>
        private class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                    return x == null ? (y == null ? 0 : -1) : 1;
                if (x.GetType() == y.GetType() && x is IComparable comparable)
                    return comparable.CompareTo(y);
                return string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.CurrentCulture);
            }
        }
    }
}
