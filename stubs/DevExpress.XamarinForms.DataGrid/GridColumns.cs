// Stand-in for DevExpress.XamarinForms.DataGrid's columns (GridColumn and TextColumn, NumberColumn,
// DateColumn, ImageColumn), the multi-row AdvancedColumnLayout, DataGridSortColumn and the grid's
// cell and column header styles. A column is a BindableObject, so its Caption and IsVisible can be
// bound; it takes the grid's binding context unless it has one of its own.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Data;
using DevExpress.Utils;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/datagrid", "DevExpress.XamarinForms.DataGrid")]

namespace DevExpress.XamarinForms.DataGrid
{
    public enum FixedStyle
    {
        None,
        Left,
    }

    public abstract class GridColumn : BindableObject
    {
        public static readonly BindableProperty FieldNameProperty =
            BindableProperty.Create(nameof(FieldName), typeof(string), typeof(GridColumn));

        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(GridColumn));

        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(GridColumn), true);

        /// <summary>
        /// MinWidth, Width, HorizontalContentAlignment, AllowAutoFilter and FixedStyle are only
        /// stored in this stub, and nothing reads them, whereas the real grid sizes, aligns,
        /// filters and pins its columns by them.
        /// </summary>
        public static readonly BindableProperty MinWidthProperty =
            BindableProperty.Create(nameof(MinWidth), typeof(double), typeof(GridColumn), 0d);

        public static readonly BindableProperty WidthProperty =
            BindableProperty.Create(nameof(Width), typeof(double), typeof(GridColumn), -1d);

        public static readonly BindableProperty DisplayFormatProperty =
            BindableProperty.Create(nameof(DisplayFormat), typeof(string), typeof(GridColumn));

        public static readonly BindableProperty HorizontalContentAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalContentAlignment), typeof(TextAlignment), typeof(GridColumn), TextAlignment.Start);

        public static readonly BindableProperty AllowSortProperty =
            BindableProperty.Create(nameof(AllowSort), typeof(DefaultBoolean), typeof(GridColumn), DefaultBoolean.Default);

        public static readonly BindableProperty AllowAutoFilterProperty =
            BindableProperty.Create(nameof(AllowAutoFilter), typeof(bool), typeof(GridColumn), true);

        public static readonly BindableProperty FixedStyleProperty =
            BindableProperty.Create(nameof(FixedStyle), typeof(FixedStyle), typeof(GridColumn), FixedStyle.None);

        public static readonly BindableProperty UnboundTypeProperty =
            BindableProperty.Create(nameof(UnboundType), typeof(UnboundColumnType), typeof(GridColumn), UnboundColumnType.Bound);

        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public double MinWidth
        {
            get => (double)GetValue(MinWidthProperty);
            set => SetValue(MinWidthProperty, value);
        }

        /// <summary>-1 leaves the width to the grid.</summary>
        public double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        /// <summary>A .NET format for the cell text: "d", "N2", or a composite pattern such as "{0:d}".</summary>
        public string DisplayFormat
        {
            get => (string)GetValue(DisplayFormatProperty);
            set => SetValue(DisplayFormatProperty, value);
        }

        public TextAlignment HorizontalContentAlignment
        {
            get => (TextAlignment)GetValue(HorizontalContentAlignmentProperty);
            set => SetValue(HorizontalContentAlignmentProperty, value);
        }

        public DefaultBoolean AllowSort
        {
            get => (DefaultBoolean)GetValue(AllowSortProperty);
            set => SetValue(AllowSortProperty, value);
        }

        public bool AllowAutoFilter
        {
            get => (bool)GetValue(AllowAutoFilterProperty);
            set => SetValue(AllowAutoFilterProperty, value);
        }

        public FixedStyle FixedStyle
        {
            get => (FixedStyle)GetValue(FixedStyleProperty);
            set => SetValue(FixedStyleProperty, value);
        }

        /// <summary>Bound columns read FieldName from each item; any other type gets its values through CustomUnboundColumnData.</summary>
        public UnboundColumnType UnboundType
        {
            get => (UnboundColumnType)GetValue(UnboundTypeProperty);
            set => SetValue(UnboundTypeProperty, value);
        }

        // Place of the column header in an AdvancedColumnLayout.
        public int Row { get; set; }

        public int Column { get; set; }

        public int RowSpan { get; set; } = 1;

        public int ColumnSpan { get; set; } = 1;

        /// <summary>The cell text of <paramref name="value"/>, formatted by DisplayFormat when there is one.</summary>
        internal virtual string FormatValue(object value)
        {
            if (value == null)
                return string.Empty;
            var format = DisplayFormat;
            if (string.IsNullOrEmpty(format))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            if (format.Contains("{"))
                return string.Format(CultureInfo.CurrentCulture, format, value);
            if (value is IFormattable formattable)
                return formattable.ToString(format, CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public class TextColumn : GridColumn
    {
    }

    public class NumberColumn : GridColumn
    {
    }

    public class DateColumn : GridColumn
    {
    }

    /// <summary>Cells hold an ImageSource; their text is empty.</summary>
    public class ImageColumn : GridColumn
    {
        internal override string FormatValue(object value)
        {
            return value is ImageSource ? string.Empty : base.FormatValue(value);
        }
    }

    /// <summary>Header rows and columns of a grid whose column headers span several rows or columns.</summary>
    public class AdvancedColumnLayout
    {
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
    }

    public class DataGridSortColumn
    {
        public string PropertyName { get; set; }

        public ListSortDirection Direction { get; set; } = ListSortDirection.Ascending;
    }

    public class CellStyle
    {
        public Color BorderColor { get; set; } = Color.Default;

        public double HorizontalLineThickness { get; set; } = 1;

        public Thickness Padding { get; set; } = new Thickness(8);

        public Thickness ImagePadding { get; set; } = new Thickness(8);
    }

    public class ColumnHeaderStyle
    {
        public Thickness Padding { get; set; } = new Thickness(8);

        public Color BackgroundColor { get; set; } = Color.Default;

        public Color BorderColor { get; set; } = Color.Default;
    }
}
