/*
 * Turns the report engine's rendered controls into Xamarin.Forms views. RenderReport walks a
 * panel's child controls in Z order and hands each one, by its control type, to a Render method.
 * It then adds the resulting view to the parent layout and applies border, background and bounds
 * to it. Panels call back into RenderReport through RenderPanel, so nested panels become a nested
 * view tree. Grids are built on the DevExpress DataGridView, with multi-row headers derived from
 * nested column definitions, and charts on DevExpress chart views. Taps on linked elements publish
 * an "ItemSelected" message through MessagingCenter, with the renderer parameters as sender.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using AMSApp.Views;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using AMSApp.Converters;
using AMSApp.Helpers.Reporting;
using DalneTor.Core;
using DevExpress.XamarinForms.Charts;
using DevExpress.XamarinForms.DataGrid;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.ReportEngine.Rendering;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Control = FenlaNor.AMS.ReportEngine.Rendering.Control;
using CornerRadius = Xamarin.Forms.CornerRadius;
using Image = FenlaNor.AMS.ReportEngine.Rendering.Image;
using Label = FenlaNor.AMS.ReportEngine.Rendering.Label;
using Gauge = AMSApp.Views.Gauge;
using Rectangle = Xamarin.Forms.Rectangle;
using AbsoluteLayoutFlags = Xamarin.Forms.AbsoluteLayoutFlags;
using System.IO;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Holds only static helpers and the read-only extension table, so no instance state is shared
    /// between calls.
    /// </summary>
    internal class ReportControlAdapter_XamarinForms
    {
        /// <summary>
        /// Entries include the leading dot and are lower case, matching what Path.GetExtension
        /// returns once lowered in IsSupportedImageFileExtension.
        /// </summary>
        private static readonly string[] _supportedImageFileExtensions = { ".jpeg", ".jpg", ".bmp", ".gif", ".png" };

        /// <summary>
        /// Converts a field's absolute rectangle into AbsoluteLayout proportional bounds. Width and
        /// height are fractions of the page. Position is the fraction of the free space (page size
        /// minus field size), which is how proportional X and Y are placed. Example: left 50, width
        /// 100, page width 400 gives width 0.25 and x = 50 / 300 ≈ 0.167.
        /// </summary>
        public static Rectangle GetBounds(double fieldLeft, double fieldTop,
            double fieldWidth, double fieldHeight, double pageWidth, double pageHeight)
        {
            var width = fieldWidth / pageWidth;
            var height = fieldHeight / pageHeight;

            var x = 0d;
            var y = 0d;

            // A field exactly as wide as the page leaves no free space, so the division is skipped
            // and x stays 0, the start edge; the same holds for height below.
            if (pageWidth - fieldWidth != 0)
            {
                x = fieldLeft / (pageWidth - fieldWidth);
            }

            if (pageHeight - fieldHeight != 0)
            {
                y = fieldTop / (pageHeight - fieldHeight);
            }

            return new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Only views implementing IBorderable get a border. Color and corner radius are set on
        /// every call, while thickness is copied only when the control defines one.
        /// </summary>
        private static void SetBorder(View resultControl, Control control)
        {
            if (resultControl is IBorderable borderable)
            {
                // A default thickness leaves the view's own thickness in place.
                if (!control.BorderThickness.IsDefault)
                {
                    borderable.BorderThickness = new Xamarin.Forms.Thickness(
                        control.BorderThickness.Left,
                        control.BorderThickness.Top,
                        control.BorderThickness.Right,
                        control.BorderThickness.Bottom);
                }

                // The stored color int is reinterpreted bit for bit as an unsigned ARGB value.
                borderable.BorderColor = Color.FromUint((uint)control.BorderColor);
                borderable.MultiCornerRadius = new CornerRadius(control.CornerRadius.TopLeft,
                    control.CornerRadius.TopRight, control.CornerRadius.BottomLeft, control.CornerRadius.BottomRight);
            }
        }

        /// <summary>
        /// Maps the report's horizontal alignment to Xamarin text alignment. Left and any unlisted
        /// value give Start.
        /// </summary>
        private static TextAlignment GetTextAlignment(ReportControlAlignmentX value)
        {
            var result = TextAlignment.Start;

            switch (value)
            {
                case ReportControlAlignmentX.Left:
                    result = TextAlignment.Start;
                    break;

                case ReportControlAlignmentX.Right:
                    result = TextAlignment.End;
                    break;

                case ReportControlAlignmentX.Center:
                    result = TextAlignment.Center;
                    break;

                default:
                    result = TextAlignment.Start;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Places a rendered child inside its parent panel. The layout flags and bounds are
        /// attached properties that only AbsoluteLayout reads. Any other parent gets a fixed width
        /// and height request instead, and the field's left and top are not used.
        /// </summary>
        public static void SetBounds(View resultControl, Control control, Control parentControl)
        {
            // Parent is set only after the view has been added to a layout, so RenderReport adds
            // the child before calling this.
            if (resultControl.Parent is AbsoluteLayout)
            {
                Rectangle rectangle = GetBounds(
                    control.Bounds.Left,
                    control.Bounds.Top,
                    control.Bounds.Width,
                    control.Bounds.Height,
                    parentControl.Bounds.Width,
                    parentControl.Bounds.Height);

                AbsoluteLayout.SetLayoutFlags(resultControl, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(resultControl, rectangle);
                return;
            }

            // In a StackLayout, children are stacked vertically in Z order, and only the size
            // requests take effect.
            resultControl.WidthRequest = control.Bounds.Width;
            resultControl.HeightRequest = control.Bounds.Height;
        }

        /// <summary>
        /// Per-column binding context read by the header template in RenderGrid, through binding
        /// paths built from these property names.
        /// </summary>
        public class ColumnData
        {
            public LayoutOptions VerticalOptions { get; set; }
            public Color HeaderCellBackgroundColor { get; set; }
            public Color HeaderCellTextColor { get; set; }
        }

        /// <summary>
        /// Font sizes in the report are in points and are converted to device-independent units at
        /// 96 per 72. Example: 12 pt becomes 16.
        /// </summary>
        public static void SetFont(ITextView textView, Label control)
        {
            if (textView != null && control.Font != null)
            {
                textView.FontSize = control.Font.Size * 96d / 72d;
                textView.FontFamily = control.Font.Name;

                // Bold and italic are OR'd into the existing attributes, so neither one clears the
                // other or any attribute already set.
                if (control.Font.Bold)
                {
                    textView.FontAttributes |= FontAttributes.Bold;
                }

                if (control.Font.Italic)
                {
                    textView.FontAttributes |= FontAttributes.Italic;
                }
            }
        }

        public static void SetTextColor(ITextView textView, Label control)
        {
            // The default report text color is not copied, so the view keeps its own default.
            if (textView != null && control.TextColor != FPColor.DefaultTextColor)
            {
                textView.TextColor = Color.FromUint((uint)control.TextColor);
            }
        }

        /// <summary>
        /// Builds a container for a report panel and recurses into its children through
        /// RenderReport. The file storage and image dictionary are only passed on, down to nested
        /// panels and images.
        /// </summary>
        public static Border RenderPanel(Control control, ReportRendererParams rendererParams, IFPFileStorage fileStorage, Dictionary<int, List<FPImageView>> images)
        {
            var panel = (Panel)control;

            Layout<View>? view;
            // One absolutely positioned child is enough to switch the whole panel to an
            // AbsoluteLayout. SetBounds then places every child proportionally.
            if (panel.Controls.Any(x => x.Position == Position.Absolute))
            {
                view = new AbsoluteLayout();
            }
            else
            {
                // Zero spacing keeps stacked children flush, so their size requests alone decide
                // the layout.
                view = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };
            }

            // The panel control is the binding context of both the layout and its Border wrapper,
            // as for every rendered view.
            view.BindingContext = control;

            if (panel.LinkParams != default)
            {
                BindLinkParams(panel.LinkParams.ToReportLinkParams(), rendererParams, view);
            }

            // Children are added here, before the Border wraps the layout; the caller then applies
            // the panel's own border, background and bounds to the Border.
            RenderReport(panel, view, rendererParams, fileStorage, images);

            var border = new Border { Content = view };
            border.BindingContext = control;

            return border;
        }

        /// <summary>
        /// Builds a DevExpress chart from the chart definition. Tapping a point that has link
        /// parameters publishes "ItemSelected".
        /// </summary>
        public static View RenderChart(Control control, ReportRendererParams rendererParams)
        {
            var chart = (FenlaNor.AMS.ReportEngine.Rendering.Chart)control;
            var reportChart = chart.Definition.ToReportChart();
            var chartSeries = reportChart.Series.FirstOrDefault();

            ChartBaseView chartView;

            // Only the first series decides the chart kind. Pie2D there gives a pie view; no
            // series or any other type gives a cartesian ChartView.
            if (chartSeries != null && chartSeries.Type == ReportChartType.Pie2D)
            {
                chartView = new PieChartView
                {
                    ChartStyle = new PieChartStyle()
                };
            }
            else
            {
                chartView = new ChartView
                {
                    ChartStyle = new ChartStyle()
                };
            }

            var view = new DevExpressChart(chartView);
            view.BindingContext = control;
            ChartBuilder.ConfigureChart(view, reportChart, reportChart.Series);

            // A null or empty palette leaves whatever palette ConfigureChart set.
            if (chart.PaletteColors != null && chart.PaletteColors.Length > 0)
            {
                view.Palette = chart.PaletteColors;
            }

            // Data binding runs after configuration and palette, and Render is called last, once
            // everything is set.
            ChartBuilder.BindChart(view, reportChart);

            view.SetBackgroundColor(control.BackColor);

            view.Tapped += (s, e) =>
            {
                // The tapped item string keys PointLinkParams. Empty items, points without an
                // entry, and link modes the app does not support are ignored.
                if (!string.IsNullOrEmpty(e.Item)
                    && chart.PointLinkParams.TryGetValue(e.Item, out ReportLinkParamsExternal reportLinkParamsExt)
                    && ReportViewModel.AppSupportsLinkMode(reportLinkParamsExt.LinkMode))
                {
                    ReportLinkParams reportLinkParams = reportLinkParamsExt.ToReportLinkParams();
                    MessagingCenter.Send(rendererParams, "ItemSelected", reportLinkParams);
                }
            };

            view.Render();

            return view;
        }

        public static void SetPadding(ITextView fpView, Control control)
        {
            // A default padding leaves the view's own padding untouched.
            if (!control.Padding.IsDefault)
            {
                fpView.Padding = new Xamarin.Forms.Thickness(
                       control.Padding.Left,
                       control.Padding.Top,
                       control.Padding.Right,
                       control.Padding.Bottom);
            }
        }

        /// <summary>
        /// Builds an image view wrapped in a Border. The source comes from one of three cases: a
        /// fixed bundled file name, a stored file, or none.
        /// </summary>
        public static Border RenderImage(
            Control control,
            ReportRendererParams rendererParams,
            IFPFileStorage fileStorage,
            Dictionary<int, List<FPImageView>> images)
        {
            var image = (Image)control;

            var fpImage = new FPImageView();
            fpImage.BindingContext = control;
            fpImage.Aspect = FPReportRenderer.GetAspect(image.Aspect);

            // This exact file name is loaded with ImageSource.FromFile; no stored file lookup
            // happens for it.
            if (image.ImageUrl == "emptyportrait.png")
            {
                fpImage.Source = ImageSource.FromFile(image.ImageUrl);
            }
            else if (image.StoredFileId != FP.UnknownId)
            {
                string path = string.Empty;
                var imageStoredFile = rendererParams.StoredFileCache.ResolveStoredFile(image.StoredFileId);

                // If the cache cannot resolve the id, a path is still built from the raw id, but
                // only when the control carries a file name; otherwise path stays empty and no
                // source is bound.
                if (imageStoredFile == null)
                {
                    if (!string.IsNullOrEmpty(image.Filename))
                    {
                        path = StoredFileHelper.GetStoredFileFullPath(rendererParams.Prefs.GetStoredSiteId(), StoredFileHelper.GetStoredFileName(image.StoredFileId));
                    }
                }
                else
                {
                    // A resolved stored file supplies its own id for the file name under the
                    // current site.
                    path = StoredFileHelper.GetStoredFileFullPath(
                        rendererParams.Prefs.GetStoredSiteId(),
                        StoredFileHelper.GetStoredFileName(imageStoredFile.StoredFileId));
                }

                if (!string.IsNullOrEmpty(path))
                {
                    // With Source set to the path string and Path ".", the converter receives the
                    // path itself, not the control.
                    fpImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new Xamarin.Forms.Binding
                    {
                        Path = ".",
                        Converter = new StoredFileIdToImageSourceConverter(),
                        Source = path
                    });
                }
            }

            // A default LinkParams value means the image has no link and no tap recognizer is
            // added.
            if (image.LinkParams != default)
            {
                BindLinkParams(image.LinkParams.ToReportLinkParams(), rendererParams, fpImage);
            }

            var border = new Border { Content = fpImage };
            border.BindingContext = control;

            return border;
        }

        /// <summary>
        /// Flattens the column tree into its leaves in left-to-right, depth-first order. Example:
        /// A, G(B, C), D gives A, B, C, D. Each leaf's position in this list is its grid column
        /// index throughout this class.
        /// </summary>
        private static List<ReportGridColumn> GetRootColumns(List<ReportGridColumn> columns)
        {
            var result = new List<ReportGridColumn>();

            foreach (var column in columns)
            {
                if (column.Columns.Count == 0)
                {
                    result.Add(column);
                }
                else
                {
                    result.AddRange(GetRootColumns(column.Columns));
                }
            }

            return result;
        }

        /// <summary>
        /// Adds one level for each level of columns that have children, taking the deepest of
        /// sibling groups. Example: with a start of 1, two sibling groups whose children are all
        /// leaves give 2.
        /// </summary>
        public static int GetMaxDepth(List<ReportGridColumn> columns, int result)
        {
            var depth = result;
            foreach (var column in columns)
            {
                if (column.Columns.Count > 0)
                {
                    depth = Math.Max(depth, GetMaxDepth(column.Columns, result + 1));
                }
            }

            return depth;
        }

        /// <summary>
        /// Builds the header layout grid: one column per leaf and one row per header level.
        /// </summary>
        public static AdvancedColumnLayout CreateColumnLayout(List<ReportGridColumn> columns)
        {
            var result = new AdvancedColumnLayout();

            // Builds one column definition per leaf column, the grid columns that header cells are
            // placed in. Columns without a width keep the default GridLength.
            result.ColumnDefinitions.AddRange(GetRootColumns(columns).Select(x =>
            {
                var columnDefinition = new ColumnDefinition();

                var width = GetWidth(x);
                if (width != null)
                {
                    columnDefinition.Width = new GridLength((double)width, GridUnitType.Absolute);
                }

                return columnDefinition;
            }).ToList());

            // Example: A, G(B, C), D has depth 2, so two rows are added.
            for (int i = 0; i < GetMaxDepth(columns, 1); i++)
            {
                result.RowDefinitions.Add(new RowDefinition());
            }

            return result;
        }

        /// <summary>
        /// Produces one GridColumn per column node, groups and leaves alike, each placed at a row,
        /// a column, and a span in the layout from CreateColumnLayout. Groups recurse with row + 1.
        /// </summary>
        public static List<GridColumn> GetColumns(List<ReportGridColumn> columns, int row, List<ReportGridColumn> rootColumns, ReportGrid definition)
        {
            var result = new List<GridColumn>();

            foreach (var column in columns)
            {
                int index = rootColumns.IndexOf(column);

                // A group is not a leaf, so IndexOf returns -1. It is placed at the smallest index
                // among its leaves. Example: for A, G(B, C), D, G gets index 1 from B.
                if (index < 0)
                {
                    var childRootColumns = GetRootColumns(column.Columns);
                    // Starting min at the leaf count means a group without leaves in rootColumns
                    // would be placed past the last column.
                    int min = rootColumns.Count;

                    foreach (var childRootColumn in childRootColumns)
                    {
                        int childIndex = rootColumns.IndexOf(childRootColumn);

                        if (childIndex < min)
                        {
                            min = childIndex;
                        }
                    }

                    index = min;
                }

                var col = GetColumn(row, definition, column);
                col.Row = row;
                col.Column = index;
                // A group header spans one row. A leaf spans from its row down to the last of the
                // GetMaxDepth(definition.Columns, 1) rows that CreateColumnLayout makes.
                col.RowSpan = column.Columns.Count > 0 ? 1 : GetMaxDepth(definition.Columns, 1) - row;
                // A group spans as many columns as it has leaves, so G(B, C) spans 2; a leaf spans
                // 1.
                col.ColumnSpan = column.Columns.Count > 0 ? GetRootColumns(column.Columns).Count : 1;

                result.Add(col);

                if (column.Columns.Count > 0)
                {
                    result.AddRange(GetColumns(column.Columns, row + 1, rootColumns, definition));
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the data column through GetGridColumn and attaches a ColumnData for the header
        /// template.
        /// </summary>
        private static GridColumn GetColumn(int row, ReportGrid definition, ReportGridColumn column)
        {
            var col = GetGridColumn(column, definition);

            ColumnData columnData = new ColumnData()
            {
                VerticalOptions = column.Columns.Count > 0 || row > 0 ? LayoutOptions.End : LayoutOptions.FillAndExpand
            };

            // Header colors fall back to white background and black text when the expressions give
            // nothing. Without a HeaderCell, both stay at the Color default.
            if (column.HeaderCell != null)
            {
                columnData.HeaderCellBackgroundColor = Color.FromUint((uint)Convert.ToInt32(ReportChartHelper.GetExpressionAsObjectAtCreateTime(column.HeaderCell.BackgroundColor, FPColor.White)));
                columnData.HeaderCellTextColor = Color.FromUint((uint)Convert.ToInt32(ReportChartHelper.GetExpressionAsObjectAtCreateTime(column.HeaderCell.TextColor, FPColor.Black)));
            }

            col.BindingContext = columnData;

            return col;
        }

        /// <summary>
        /// Builds a DevExpress DataGridView for a grid control. It uses unbound columns, filled
        /// from the definition's records through CustomUnboundColumnData, with per-cell colors and
        /// links looked up by row and leaf column index.
        /// </summary>
        public static View RenderGrid(Control control, ReportRendererParams rendererParams)
        {
            var grid = (FenlaNor.AMS.ReportEngine.Rendering.DataGrid)control;

            var definition = grid.Definition.ToReportGrid();

            DataGridView columnView = new DataGridView();
            columnView.BindingContext = control;
            columnView.AllowVirtualHorizontalScrolling = true;

            columnView.BindingContext = definition;

            // Depth counts header rows. A flat column list gives 1, and any group raises it.
            var depth = GetMaxDepth(definition.Columns, 1);

            // Nested columns need the advanced layout and every group and leaf column. A flat list
            // adds one row-0 column per definition.
            if (depth > 1)
            {
                var cols = GetColumns(definition.Columns, 0, GetRootColumns(definition.Columns), definition);
                if (cols.Count > 0)
                {
                    columnView.AdvancedColumnLayout = CreateColumnLayout(definition.Columns);

                    foreach (var column in cols)
                    {
                        // The ColumnData context is saved and assigned again after Add, so the
                        // column ends up with its ColumnData as binding context once it is in the
                        // grid.
                        var context = column.BindingContext;
                        columnView.Columns.Add(column);
                        column.BindingContext = context;
                    }
                }
            }
            else
            {
                var cols = definition.Columns;
                foreach (var column in cols)
                {
                    var col = GetColumn(0, definition, column);
                    var context = col.BindingContext;
                    columnView.Columns.Add(col);
                    col.BindingContext = context;
                }            
                
            }

            // Columns come only from the definition. Records are passed as ItemsSource, and their
            // values reach cells only through the unbound data event below.
            columnView.AutoGenerateColumnsMode = AutoGenerateColumnsMode.None;
            columnView.ItemsSource = definition.DataSource;

            if (definition.VerticalLineThickness != default)
            {
                // A thickness that evaluates to null leaves the grid's own line thickness.
                var val = GetDouble(definition.VerticalLineThickness);

                if (val.HasValue)
                {
                    columnView.VerticalLineThickness =  val.Value;
                }
            }         

            // The template lambda captures this variable, not its value. Headers created after the
            // assignment from ColumnHeaderStyle further down see that style's padding, halved at
            // top and bottom.
            Xamarin.Forms.Thickness padding = new Xamarin.Forms.Thickness(0);
            columnView.ColumnHeaderContentTemplate = new DataTemplate(() =>
            {
                var border = new Border();

                // These paths bind to ColumnData properties on the column's BindingContext. The
                // header caption and alignment bind directly to GridColumn properties.
                string HorizontalOptionsPath = BindableObject.BindingContextProperty.PropertyName + "." + nameof(ColumnData.VerticalOptions);
                string HeaderCellBackgroundColorPath = BindableObject.BindingContextProperty.PropertyName + "." + nameof(ColumnData.HeaderCellBackgroundColor);
                string HeaderCellTextColorPath = BindableObject.BindingContextProperty.PropertyName + "." + nameof(ColumnData.HeaderCellTextColor);

                var label = new Xamarin.Forms.Label();
                label.SetBinding(Xamarin.Forms.Label.TextProperty, GridColumn.CaptionProperty.PropertyName);
                border.SetBinding(View.VerticalOptionsProperty, HorizontalOptionsPath);
                label.VerticalTextAlignment = TextAlignment.End;
                label.SetBinding(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, GridColumn.HorizontalContentAlignmentProperty.PropertyName);
                border.SetBinding(VisualElement.BackgroundColorProperty, HeaderCellBackgroundColorPath);
                label.SetBinding(Xamarin.Forms.Label.TextColorProperty, HeaderCellTextColorPath);
                
                if (depth > 0)
                {                   
                    border.Padding = new Xamarin.Forms.Thickness(padding.Left , padding.Top /2 , padding.Right , padding.Bottom/2 );                   
                }

                border.Content = label;
                border.BorderColor = Color.Gray;
                // Each header cell draws its own gray one-unit border, which is why the header
                // style's border color is made transparent below.
                border.BorderThickness = new Xamarin.Forms.Thickness(1);

                return border;
            });

            columnView.ColumnHeaderStyle = new ColumnHeaderStyle();
            // The default header padding is read here for the template and then zeroed on the
            // style, so the padding moves from the style into each header Border.
            padding = columnView.ColumnHeaderStyle.Padding;
            if (depth > 0)
            {
                columnView.ColumnHeaderStyle.Padding = new Xamarin.Forms.Thickness(0);
                columnView.ColumnHeaderStyle.BackgroundColor = Color.Transparent;
                columnView.ColumnHeaderStyle.BorderColor = Color.Transparent;
            }

            columnView.CellStyle = new CellStyle();
            if (depth > 0)
            {
                // Cell padding keeps its sides and halves its top and bottom.
                columnView.CellStyle.Padding = new Xamarin.Forms.Thickness( columnView.CellStyle.Padding.Left , columnView.CellStyle.Padding.Top /2 ,  columnView.CellStyle.Padding.Right ,  columnView.CellStyle.Padding.Bottom/2);     
            }
            columnView.CellStyle.ImagePadding = new Xamarin.Forms.Thickness(0);
                    
            // Supplies each unbound cell value. The column is found among the leaves by evaluated
            // name, matched to the cell's field name.
            columnView.CustomUnboundColumnData += (s, e) =>
            {
                if (e.IsGetData)
                {
                    var columnName = e.Column;

                    bool isImageColumn = false;
                    ReportGridColumn? column = GetRootColumns(definition.Columns).FirstOrDefault(x => ReportChartHelper.GetExpressionAsObjectAtCreateTime(x.Name, null).ToString() == columnName.FieldName);

                    // A column counts as an image column only if it declares a Type that evaluates
                    // to Image; columns typed only from their data never do.
                    if (column != null && column.Type != null && Convert.ToInt32(ReportChartHelper.GetExpressionAsObjectAtCreateTime(column.Type, null)) == (int)ReportColumnDataType.Image)
                    {
                        isImageColumn = true;
                    }

                    if (isImageColumn)
                    {
                        // A record with no entry for the field, or a property with no literal
                        // name, gives no image id.
                        object? imageStoredFileId = ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime((e.Item as ReportGridDataSourceRecord).Data.FirstOrDefault(x => columnName.FieldName.Equals(ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(x.Name, null)))?.Value, null);

                        if (imageStoredFileId != null)
                        {
                            int typedStoredFileId = Convert.ToInt32(imageStoredFileId);

                            if (typedStoredFileId != FP.UnknownId)
                            {
                                // The record's value is a stored file id. It is resolved against
                                // the control's image list, and it only becomes a source when that
                                // entry's path parses as an absolute URI; otherwise e.Value is not
                                // set.
                                var imageSource = grid.Images.FirstOrDefault(x => x.StoredFileId == typedStoredFileId);

                                if (imageSource != null && Uri.TryCreate(imageSource.Path, UriKind.Absolute, out Uri uri))
                                {
                                    e.Value = ImageSource.FromUri(uri);
                                }
                            }
                        }
                    }
                    else
                    {
                        var columnValue = (e.Item as ReportGridDataSourceRecord).Data.FirstOrDefault(x => columnName.FieldName.Equals(ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(x.Name, null)));
                        // A missing entry or a null value is shown as an empty string instead of null.
                        e.Value = columnValue?.Value != null ? ReportChartHelper.GetExpressionAsObjectAtCreateTime(columnValue.Value, null) : string.Empty;                       
                    }

                }

            };

            // Applies per-cell colors from the definition. Cells with no cell entry, and colors
            // without an expression, keep the grid style.
            columnView.CustomCellStyle += (s, e) =>
            {
                ReportGridCell? cell = GetCell(definition, e.FieldName, e.Item as ReportGridDataSourceRecord);

                if (cell != null)
                {
                    if (cell.BackgroundColor != null)
                    {
                        e.BackgroundColor = Color.FromUint((uint)Convert.ToInt32(ReportChartHelper.GetExpressionAsObjectAtCreateTime(cell.BackgroundColor, null)));
                    }

                    if (cell.TextColor != null)
                    {
                        e.FontColor = Color.FromUint((uint)Convert.ToInt32(ReportChartHelper.GetExpressionAsObjectAtCreateTime(cell.TextColor, null)));
                    }
                }
            };

            // Cell taps look up links by record index and leaf column index. Taps outside the
            // Links array, or on null entries, publish nothing.
            columnView.Tap += (s, e) =>
            {
                ReportGridCell? cell = GetCell(definition, e.FieldName, e.Item as ReportGridDataSourceRecord);

                if (cell != null)
                {
                    // The row is the record's position in DataSource, which matches the first
                    // index into grid.Links.
                    int row = definition.DataSource.IndexOf(e.Item as ReportGridDataSourceRecord);
                    List<ReportGridColumn> rootColumns = GetRootColumns(definition.Columns);
                    ReportGridColumn? column = rootColumns.FirstOrDefault(x => ReportChartHelper.GetExpressionAsObjectAtCreateTime(x.Name, null).ToString() == e.FieldName);
                    int col = rootColumns.IndexOf(column);


                    if ((grid.Links != null) && (row >= 0) && (row < grid.Links.Length))
                    {
                        var links = grid.Links[row];

                        if ((links != null) && (col >= 0) && (col < links.Length))
                        {
                            var reportLinkExt = links[col];

                            if (reportLinkExt != null)
                            {
                                ReportLinkParams reportLinkParams = reportLinkExt.ToReportLinkParams();
                                MessagingCenter.Send(rendererParams, "ItemSelected", reportLinkParams);
                            }
                        }
                    }
                }
            };

            return columnView;
        }



        /// <summary>
        /// Finds the definition cell for a field and record. The column is matched among the leaves
        /// by evaluated name, and the row is the record's index in DataSource. An unknown field, an
        /// unknown record, or a row beyond the column's Cells gives null.
        /// </summary>
        public static ReportGridCell GetCell(ReportGrid definition, string? fieldName, ReportGridDataSourceRecord? record)
        {
            ReportGridColumn? column = GetRootColumns(definition.Columns).FirstOrDefault(x => ReportChartHelper.GetExpressionAsObjectAtCreateTime(x.Name, null).ToString() == fieldName);

            if (column != null)
            {
                int row = definition.DataSource.IndexOf(record);

                if (row >= 0 && row < column.Cells.Count)
                {
                    return column.Cells[row];
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the DevExpress column for one column node. The type is guessed from the first
        /// record, then overridden by an explicit Type expression, which also receives the guess as
        /// its default. Each optional expression is applied only when present.
        /// </summary>
        public static GridColumn GetGridColumn(ReportGridColumn value, ReportGrid definition)
        {
            GridColumn result = default(GridColumn);    
            string columnName = (string)ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(value.Name, string.Empty);
            ReportColumnDataType datatype = GetDataTypeFromDataSource(definition, columnName);

            if (value.Type != null)
            {
                datatype = (ReportColumnDataType)Convert.ToInt32(ReportChartHelper.GetExpressionAsObjectAtCreateTime(value.Type, datatype));
            }

            // Each type chooses both the column class and the unbound type the grid uses for
            // values. Unknown types fall back to text with String.
            switch (datatype)
            {
                case ReportColumnDataType.String:
                    result = new TextColumn();
                    result.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    break;

                case ReportColumnDataType.Image:
                    result = new ImageColumn();
                    result.UnboundType = DevExpress.Data.UnboundColumnType.Object;
                    break;

                case ReportColumnDataType.Number:
                    result = new NumberColumn();
                    // Number columns hold whole and fractional values, so they use a Decimal unbound type.
                    result.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                    break;

                case ReportColumnDataType.Boolean:
                    // Boolean columns are text columns with a Boolean unbound type.
                    result = new TextColumn();
                    result.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
                    break;

                case ReportColumnDataType.DateTime:
                case ReportColumnDataType.Date:
                    result = new DateColumn();
                    result.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
                    break;

                default:
                    result = new TextColumn();
                    result.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    break;
            }

            if (value.AllowSorting != null)
            {
                // GetBool treats only a value of 1 as true, so an expression giving 2 disables
                // sorting.
                result.AllowSort = GetBool(value.AllowSorting, true) ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            }

            if (value.HeaderFilter != null)
            {
                result.AllowAutoFilter = GetBool(value.HeaderFilter, true);
            }

            var columnWidth = GetWidth(value);
            if (columnWidth != null)
            {
                result.Width = (double)columnWidth;
            }

            if (value.Name != null)
            {
                result.FieldName = ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(value.Name, string.Empty).ToString();
            }

            if (value.Label != null)
            {
                result.Caption = ReportControl_SharedHelper.GetExpressionAsStringAtCreateTime(value.Label, string.Empty);
            }

            if (value.Alignment != null)
            {
                result.HorizontalContentAlignment = GetTextAlignment((ReportControlAlignmentX)Convert.ToInt32(ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(value.Alignment, null)));
            }

            if (value.Format != null)
            {
                result.DisplayFormat = ReportControl_SharedHelper.GetExpressionAsStringAtCreateTime(value.Format, string.Empty);
            }

            if (value.Fixed != null)
            {
                // Fixed columns are pinned to the left; there is no right-pinning option here.
                result.FixedStyle = GetBool(value.Fixed, false) ? FixedStyle.Left : FixedStyle.None;
            }

            if (value.Visible != null)
            {
                result.IsVisible = GetBool(value.Visible, true);
            }

            return result;
        }

        /// <summary>
        /// Converts each record into a dictionary keyed by evaluated field name. If two entries in
        /// a record share a name, the later value overwrites the earlier one.
        /// </summary>
        public static List<Dictionary<string, object?>> GetDataSource(ReportGrid grid)
        {
            var records = new List<Dictionary<string, object?>>();

            foreach (var record in grid.DataSource)
            {
                var row = new Dictionary<string, object?>();

                foreach (var data in record.Data)
                {
                    var columnName = ReportChartHelper.GetExpressionAsObjectAtCreateTime(data.Name, null);
                    var value = ReportChartHelper.GetExpressionAsObjectAtCreateTime(data.Value, null);

                    row[columnName.ToString()] = value;
                }

                records.Add(row);
            }

            return records;
        }

        /// <summary>
        /// Returns the evaluated width as an int, or null when there is no width expression or it
        /// evaluates to null. Convert.ToInt32 rounds doubles to the nearest even integer on ties,
        /// so 120.5 becomes 120.
        /// </summary>
        public static int? GetWidth(ReportGridColumn value)
        {
            int? result = null;

            if (value.Width != null)
            {
                var width = ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(value.Width, null);

                if (width != null)
                {
                    result = Convert.ToInt32(width);
                }
            }

            return result;
        }

        /// <summary>
        /// Infers a column type from the first record only. Date-time literals map to Date, int and
        /// double literals to Number, and anything else, or a missing record or value, stays
        /// String.
        /// </summary>
        public static ReportColumnDataType GetDataTypeFromDataSource(ReportGrid definition, string columnName)
        {
            ReportColumnDataType result = ReportColumnDataType.String;

            var row = definition?.DataSource?.FirstOrDefault();

            if (row != null && row.Data != null)
            {
                var columnValue = row.Data.FirstOrDefault(x => ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(x.Name, string.Empty)?.ToString() == columnName);

                if (columnValue != null && columnValue.Value != null)
                {
                    switch (columnValue.Value.Type)
                    {
                        case ReportExpressionType.LiteralDateTime:
                            result = ReportColumnDataType.Date;
                            break;

                        case ReportExpressionType.LiteralInt32:
                            result = ReportColumnDataType.Number;
                            break;

                        case ReportExpressionType.LiteralDouble:
                            result = ReportColumnDataType.Number;
                            break;

                        case ReportExpressionType.LiteralString:
                            result = ReportColumnDataType.String;
                            break;
                    }
                }
            }

            return result;
        }

        public static double? GetDouble(ReportExpression expression, double? defaultValue = null)
        {
            object? value = ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(expression, defaultValue);

            if (value != null)
            {
                return Convert.ToDouble(value);
            }

            return defaultValue;
        }

        /// <summary>
        /// The default is handed to the evaluation and converted too: a true default becomes 1 and
        /// yields true. Any result other than 1 yields false.
        /// </summary>
        public static bool GetBool(ReportExpression expression, bool defaultValue)
        {
            object value = ReportControl_SharedHelper.GetExpressionAsObjectAtCreateTime(expression, defaultValue);

            if (value != null)
            {
                return Convert.ToInt32(value) == 1;
            }

            return defaultValue;
        }

        /// <summary>
        /// Renders a panel's children into the given layout. Unsupported control types produce no
        /// view and are skipped.
        /// </summary>
        public static void RenderReport(Panel panel, Layout<View> stackLayout, ReportRendererParams rendererParams, IFPFileStorage fileStorage, Dictionary<int, List<FPImageView>> images)
        {
            // Ascending ZIndex order makes higher-indexed controls later children, so in an
            // AbsoluteLayout they are drawn on top; in a StackLayout it decides their vertical
            // order.
            foreach (var control in panel.Controls.OrderBy(x => x.ZIndex).ToList())
            {
                View? resultControl = null;

                switch (control.Type)
                {
                    case FPControlType.Panel:
                        resultControl = RenderPanel(control, rendererParams, fileStorage, images);
                        break;

                    case FPControlType.Label:
                        resultControl = RenderLabel(control, rendererParams);
                        break;

                    case FPControlType.Image:
                        resultControl = RenderImage(control, rendererParams, fileStorage, images);
                        break;

                    case FPControlType.Chart:
                        resultControl = RenderChart(control, rendererParams);
                        break;

                    case FPControlType.DataGrid:
                        resultControl = RenderGrid(control, rendererParams);
                        break;

                    case FPControlType.Gauge:
                        resultControl = RenderGauge(control);
                        break;

                    case FPControlType.SVG:
                        resultControl = RenderSVG(control, rendererParams);
                        break;
                }

                if (resultControl != null)
                {
                    // The child must be added first: SetBounds checks the view's Parent to choose
                    // proportional placement, which would otherwise never happen.
                    stackLayout.Children.Add(resultControl);

                    SetBorder(resultControl, control);
                    SetBackgroundColor(resultControl, control);
                    SetBounds(resultControl, control, panel);
                }
            }
        }

        /// <summary>
        /// Renders a label as a Border around a button when it has link parameters, as a URL label
        /// when it has a NavigateUrl, and as a plain label otherwise. All three get the same font,
        /// color, padding and tooltip treatment.
        /// </summary>
        private static Border RenderLabel(Control control, ReportRendererParams rendererParams)
        {
            var label = (FenlaNor.AMS.ReportEngine.Rendering.Label)control;
            Border result;
            // A font size of zero or less renders no text, while the view itself is still created
            // and placed.
            string text = label.Font.Size > 0 ? label.Text : string.Empty;

            if (label.LinkParams != default)
            {
                var fpButton = new FPButtonView
                {
                    Text = text,
                    VerticalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    BackgroundColor = Color.Transparent
                };

                fpButton.BindingContext = control;
                SetFont(fpButton, label);
                // Font auto scaling is turned off so the converted point size stays fixed within
                // the report layout.
                SetFontAutoScalingEnabled(fpButton, false);
                SetTextColor(fpButton, label);
                SetPadding(fpButton, label);
                SetTooltipText(label, fpButton);
                fpButton.HorizontalTextAlignment = GetTextAlignment(label.HorizontalTextAlignment);

                // The link is attached to the button view. A label having both link parameters and
                // a NavigateUrl takes this branch.
                BindLinkParams(label.LinkParams.ToReportLinkParams(), rendererParams, fpButton);

                result = new Border { Content = fpButton };
                result.BindingContext = control;
            }
            else if (!string.IsNullOrEmpty(label.NavigateUrl))
            {
                // The URL travels on the label's Url property; no tap recognizer or message is
                // added in this branch.
                var extendedLabel = new ExtendedLabel
                {
                    Text = text,
                    VerticalTextAlignment = TextAlignment.Start,
                    Url = label.NavigateUrl,
                    LineBreakMode = LineBreakMode.WordWrap,
                    BackgroundColor = Color.Transparent
                };

                extendedLabel.BindingContext = control;
                SetFont(extendedLabel, label);
                SetFontAutoScalingEnabled(extendedLabel, false);
                SetTextColor(extendedLabel, label);
                SetPadding(extendedLabel, label);
                SetTooltipText(label, extendedLabel);
                extendedLabel.HorizontalTextAlignment = GetTextAlignment(label.HorizontalTextAlignment);

                result = new Border { Content = extendedLabel };
                result.BindingContext = control;
            }
            else
            {
                var extendedLabel = new ExtendedLabel
                {
                    Text = text,
                    VerticalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    BackgroundColor = Color.Transparent
                };

                extendedLabel.BindingContext = control;
                SetFont(extendedLabel, label);
                SetFontAutoScalingEnabled(extendedLabel, false);
                SetTextColor(extendedLabel, label);
                SetPadding(extendedLabel, label);
                SetTooltipText(label, extendedLabel);

                extendedLabel.HorizontalTextAlignment = GetTextAlignment(label.HorizontalTextAlignment);

                result = new Border { Content = extendedLabel };
                result.BindingContext = control;
            }
            return result;
        }

        /// <summary>
        /// Builds an SVG view from the control's settings, then runs two full passes over the
        /// element tree. The first seeds the formula results and the second wires element links.
        /// </summary>
        public static SVGRenderer RenderSVG(Control control, ReportRendererParams rendererParams)
        {
            var svg = (FenlaNor.AMS.ReportEngine.Rendering.SVG)control;
            SVGRenderer view = new SVGRenderer();
            view.BindingContext = control;
            var svgSettings = svg.Definition.ToSvgSettings();
            view.Size = new Xamarin.Forms.Size(svgSettings.Width, svgSettings.Height);
            view.Definition = svgSettings.Elements;

            // Formula results are filled for every element before any link handler is added.
            foreach (SvgElement element in svgSettings.Elements)
            {
                UpdateFormulaResults(rendererParams, view, element);
            }

            foreach (SvgElement element in svgSettings.Elements)
            {
                Work(rendererParams, view, element, svg);
            }

            return view;
        }

        /// <summary>
        /// Only literal double expressions carry a value; anything else, including null, becomes
        /// ExpressionValue.Null.
        /// </summary>
        public static FenlaNor.AMS.Expressions.ExpressionValue Create(FenlaNor.AMS.Reporting.ReportExpression value)
        {
            if (value != null)
            {
                if (value.Type == FenlaNor.AMS.Reporting.ReportExpressionType.LiteralDouble)
                {
                    return FenlaNor.AMS.Expressions.ExpressionValue.Create(value.LiteralDoubleValue);
                }
            }
            return FenlaNor.AMS.Expressions.ExpressionValue.Null;
        }
       
       
        public static View RenderGauge(FenlaNor.AMS.ReportEngine.Rendering.Control control)
        {
            // Only the Radial type creates a view. Arc and Ring still go through the value
            // parsing but return null, and RenderReport then skips them.
            View? view = null;
            ReportGaugeExternal gaugeExternalObj = (control as FenlaNor.AMS.ReportEngine.Rendering.Gauge).Definition;
            ReportGauge gaugeDefinition = gaugeExternalObj.ToReportGauge();

            switch (gaugeDefinition.Type)
            {
                case ReportGaugeType.Radial:
                    view = new Gauge();
                    break;
            }

            if (view != null)
            {
                view.BindingContext = control;
            }

            double? val = null;
            // Every expression below goes through Create, so only literal doubles produce values.
            // The val variable is reused and ends up holding the last double read.
            if (gaugeDefinition.Type == ReportGaugeType.Arc || gaugeDefinition.Type == ReportGaugeType.Ring || gaugeDefinition.Type == ReportGaugeType.Radial)
            {
                FenlaNor.AMS.Expressions.ExpressionValue currentValue = ExpressionValue.Null;
                FenlaNor.AMS.Expressions.ExpressionValue value2 = ExpressionValue.Null;
                FenlaNor.AMS.Expressions.ExpressionValue value3 = ExpressionValue.Null;
                FenlaNor.AMS.Expressions.ExpressionValue min = ExpressionValue.Null;
                FenlaNor.AMS.Expressions.ExpressionValue max = ExpressionValue.Null;

                if (gaugeDefinition.Value != null)
                {
                    currentValue = Create(gaugeDefinition.Value);
                    if (currentValue.Type == ExpressionValueType.Double)
                    {
                        val = currentValue.AsNullableDouble();
                        currentValue = ExpressionValue.Create(val.Value);
                    }
                }

                if (gaugeDefinition.Value2 != null)
                {
                    value2 = Create(gaugeDefinition.Value2);
                    if (value2.Type == ExpressionValueType.Double)
                    {
                        val = value2.AsNullableDouble();
                        value2 = ExpressionValue.Create(val.Value);
                    }
                }

                if (gaugeDefinition.Value3 != null)
                {
                    value3 = Create(gaugeDefinition.Value3);
                    if (value3.Type == ExpressionValueType.Double)
                    {
                        val = value3.AsNullableDouble();
                        value3 = ExpressionValue.Create(val.Value);
                    }
                }

                if (gaugeDefinition.Minimum != null)
                {
                    min = Create(gaugeDefinition.Minimum);
                    if (min.Type == ExpressionValueType.Double)
                    {
                        val = min.AsNullableDouble();
                        min = ExpressionValue.Create(val.Value);
                    }
                }

                if (gaugeDefinition.Maximum != null)
                {
                    max = Create(gaugeDefinition.Maximum);
                    if (max.Type == ExpressionValueType.Double)
                    {
                        val = max.AsNullableDouble();
                        max = ExpressionValue.Create(val.Value);
                    }
                }

                List<GaugeRange> strips = LoadGaugeStrips(gaugeDefinition);

                switch (gaugeDefinition.Type)
                {
                    case ReportGaugeType.Radial:
                        Gauge gauge = (Gauge)view;

                        // Without a current value the radial gauge keeps its defaults, and not
                        // even colors or angles are set.
                        if (currentValue.AsNullableDouble() != null)
                        {
                            // A missing minimum or maximum counts as 0. Without a maximum,
                            // minValue < maxValue fails below, so no range or value is set.
                            double minValue = min.AsNullableDouble() == null ? 0 : (double)min.AsNullableDouble();
                            double maxValue = max.AsNullableDouble() == null ? 0 : (double)max.AsNullableDouble();
                            // The current value is clamped to the maximum. Example: max 100 and
                            // value 130 give 100.
                            double currValue = Math.Min(maxValue, (double)currentValue.AsNullableDouble());

                            // A transparent placeholder color is mapped to Color.Transparent;
                            // other colors are copied as ARGB.
                            if (gaugeDefinition.PlaceholderColor != FPColor.Transparent)
                            {
                                gauge.EmptyFillColor = Color.FromUint((uint)gaugeDefinition.PlaceholderColor);
                            }
                            else
                            {
                                gauge.EmptyFillColor = Color.Transparent;
                            }

                            gauge.Thickness = gaugeDefinition.LineThickness;
                            gauge.StartAngle = gaugeDefinition.StartAngle;
                            gauge.EndAngle = gaugeDefinition.EndAngle;
                            gauge.HasCap = gaugeDefinition.HasRoundedLineCap;

                            // The range is applied only for a non-negative minimum below the
                            // maximum with the clamped value inside it. A value below the minimum
                            // fails this check.
                            if (minValue >= 0 && currValue >= minValue && currValue <= maxValue && minValue < maxValue)
                            {
                                gauge.MinValue = minValue;
                                gauge.MaxValue = maxValue;
                                gauge.CurrentValue = currValue;

                                // Strips exclude From and include To, and the last matching strip
                                // wins. Example: strips 0–50 and 50–100 put 50 in the first strip.
                                // A value of 0 matches none and takes the fixed fallback color.
                                GaugeRange strip = strips.Where(range => currValue > range.From && currValue <= range.To).LastOrDefault();

                                if (strip != null)
                                {
                                    gauge.FromColor = strip.Color;
                                    gauge.ToColor = strip.Color;
                                    gauge.ViaColor = strip.Color;
                                }
                                else
                                {
                                    Xamarin.Forms.Color color = AppColorHelper.FromArgb("#ea7001");
                                    gauge.FromColor = color;
                                    gauge.ToColor = color;
                                    gauge.ViaColor = color;
                                }
                            }
                        }
                        
                        break;
                }
            }

            return view;
        }

        /// <summary>
        /// Controls with the default background color keep the view's own background.
        /// </summary>
        public static void SetBackgroundColor(View view, Control control)
        {
            if (control.BackColor != FPColor.DefaultBackgroundColor)
            {
                view.BackgroundColor = Color.FromUint((uint)control.BackColor);
            }
        }

        /// <summary>
        /// Delegates to the platform accessibility service resolved at call time.
        /// </summary>
        public static void SetFontAutoScalingEnabled(View view, bool fontAutoScalingEnabled)
        {
            Resolver.Resolve<IFPAccessibilityProperties>().SetFontAutoScalingEnabled(view, fontAutoScalingEnabled);
        }

        /// <summary>
        /// Adds a single-tap recognizer that publishes the link parameters. Null parameters and
        /// link modes the app does not support add nothing.
        /// </summary>
        public static void BindLinkParams(ReportLinkParams linkParams, ReportRendererParams rendererParams, View view)
        {
            if (linkParams != null && ReportViewModel.AppSupportsLinkMode(linkParams.LinkMode))
            {
                var tapGestureRecognizer = new TapGestureRecognizer
                {
                    Command = new Xamarin.Forms.Command(() =>
                    {
                        MessagingCenter.Send(rendererParams, "ItemSelected", linkParams);
                    }),
                    NumberOfTapsRequired = 1
                };

                view.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }

        /// <summary>
        /// Each linked element adds its own handler to the shared OnClick event. A handler
        /// publishes only when the clicked element is that exact element instance.
        /// </summary>
        public static void BindLinkParams(ReportLinkParams linkParams, ReportRendererParams rendererParams, SVGRenderer view, SvgElement element)
        {
            if (linkParams != null && ReportViewModel.AppSupportsLinkMode(linkParams.LinkMode))
            {
                view.OnClick += (SvgElement svgelement) =>
                {
                    if (svgelement == element)
                    {
                        MessagingCenter.Send(rendererParams, "ItemSelected", linkParams);
                    }
                };
            }
        }

        /// <summary>
        /// For buttons, the link is published from Clicked rather than from a gesture recognizer.
        /// </summary>
        private static void BindLinkParams(ReportLinkParams linkParams, ReportRendererParams rendererParams, Xamarin.Forms.Button view)
        {
            if (linkParams != null && ReportViewModel.AppSupportsLinkMode(linkParams.LinkMode))
            {
                var handler = new EventHandler((sender, e) =>
                {
                    MessagingCenter.Send(rendererParams, "ItemSelected", linkParams);
                });

                view.Clicked += handler;
            }
        }

        /// <summary>
        /// Matching ignores case by lowering the input. A null or empty extension is never
        /// supported.
        /// </summary>
        public static bool IsSupportedImageFileExtension(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            return Array.IndexOf(_supportedImageFileExtensions, value.ToLowerInvariant()) >= 0;
        }

        /// <summary>
        /// Without an accessibility name the view is left out of any accessibility changes.
        /// </summary>
        public static void SetAccessibilityName(Control control, View view)
        {
            if (!string.IsNullOrEmpty(control.AccessibilityName))
            {
                Resolver.Resolve<IFPAccessibilityProperties>().SetDescription(view, control.AccessibilityName);

                AutomationProperties.SetIsInAccessibleTree(view, true);
            }
        }

        public static void SetTooltipText(FenlaNor.AMS.ReportEngine.Rendering.Label control, View view)
        {
            if (control.ToolTip != null)
            {
                // The tooltip text becomes the accessibility hint, and the view is put into the
                // accessible tree so the hint can be read.
                Resolver.Resolve<IFPAccessibilityProperties>().SetHint(view, control.ToolTip.Text);
                AutomationProperties.SetIsInAccessibleTree(view, true);
            }
        }

        public static void SetTabOrder(Control control, View view)
        {
            view.SetTabIndex(control.TabOrder);
        }

        /// <summary>
        /// Returns the gauge's overlay strips in definition order, which the last-match lookup in
        /// RenderGauge depends on.
        /// </summary>
        private static List<GaugeRange> LoadGaugeStrips(ReportGauge gaugeDefinition)
        {
            List<GaugeRange> strips = new List<GaugeRange>();
            GetGaugeBandsToAdd(gaugeDefinition, ref strips);
            return strips;
        }

        /// <summary>
        /// A value band with its color; From is excluded and To included when a value is matched.
        /// </summary>
        private class GaugeRange
        {
            public double To { get; set; }
            public double From { get; set; }
            public Color Color { get; set; }
        }

        /// <summary>
        /// Only strips whose minimum and maximum are both literal doubles are added. Other strips
        /// are dropped without notice.
        /// </summary>
        private static void GetGaugeBandsToAdd(ReportGauge gaugeDefinition, ref List<GaugeRange> strips)
        {
            foreach (ReportGaugeOverlayStrip bandDefinition in gaugeDefinition.OverlayStrips)
            {
                if (bandDefinition.ValueMin.Type == ReportExpressionType.LiteralDouble && bandDefinition.ValueMax.Type == ReportExpressionType.LiteralDouble)
                {
                    double? bandLowerValue = ReportControl_SharedHelper.GetExpressionAsDoubleAtCreateTime(bandDefinition.ValueMax, null);
                    // Without a color expression result, -1 is cast to uint, giving a color with
                    // every bit set.
                    int bandColor = -1;
                    int? bandColorFromReport = ReportChartHelper.GetExpressionAsIntegerAtCreateTime(bandDefinition.Color, null);

                    if (bandColorFromReport.HasValue)
                    {
                        bandColor = bandColorFromReport.Value;
                    }

                    strips.Add(
                        new GaugeRange()
                        {
                            From = bandDefinition.ValueMin.LiteralDoubleValue,
                            To = bandDefinition.ValueMax.LiteralDoubleValue,
                            Color = Color.FromUint((uint)bandColor)
                        });
                }
            }
        }

        /// <summary>
        /// Walks the element tree depth first. Each element whose LinkedControl has an entry in
        /// ElementLinkParams gets a click handler.
        /// </summary>
        private static void Work(ReportRendererParams rendererParams, SVGRenderer ctrl, SvgElement element, FenlaNor.AMS.ReportEngine.Rendering.SVG svg)
        {
            if (!String.IsNullOrEmpty(element.LinkedControl) && svg.ElementLinkParams.TryGetValue(element.LinkedControl, out ReportLinkParamsExternal linkParams))
            {
                BindLinkParams(linkParams.ToReportLinkParams(), rendererParams, ctrl, element);
            }

            foreach (var childElement in element.Children)
            {
                Work(rendererParams, ctrl, childElement, svg);
            }
        }

        /// <summary>
        /// Seeds each element's formula result dictionary with its current fill and text, recursing
        /// through children.
        /// </summary>
        private static void UpdateFormulaResults(ReportRendererParams rendererParams, SVGRenderer ctrl, SvgElement element)
        {
            // The dictionary is created once per element name and reused, so elements sharing a
            // name write into the same entries and later ones overwrite earlier ones.
            if (!ctrl.FormulaResults.TryGetValue(element.Name, out Dictionary<FormulaType, FormulaResult> formulaResults))
            {
                ctrl.FormulaResults[element.Name] = formulaResults = new Dictionary<FormulaType, FormulaResult>();
            }

            if (!String.IsNullOrEmpty(element.FillExpressionString))
            {
                formulaResults[FormulaType.BackgroundColorExpression] = new FormulaResult { Color = element.Fill };
            }

            if (element.TextIsFormula)
            {
                formulaResults[FormulaType.ValueExpression] = new FormulaResult { Value = element.Text };
            }

            foreach (var childElement in element.Children)
            {
                UpdateFormulaResults(rendererParams, ctrl, childElement);
            }
        }

        /// <summary>
        /// Resolves a displayable image URL. The extension is taken from the stored file name
        /// first, otherwise from the URI. Unsupported or missing extensions give an empty string.
        /// </summary>
        public static string GetImageUrl(ReportRendererParams rendererParams, StoredFile imageStoredFile, string imageUri)
        {
            string fileExtension;

            if (imageStoredFile != null)
            {
                fileExtension = Path.GetExtension(imageStoredFile.FileName);
            }
            else if (!string.IsNullOrEmpty(imageUri))
            {
                fileExtension = Path.GetExtension(imageUri);
            }
            else
            {
                fileExtension = "";
            }

            string resolvedImageUrl = "";

            if (IsSupportedImageFileExtension(fileExtension))
            {
                if (imageStoredFile == null)
                {
                    resolvedImageUrl = imageUri;
                }
                else
                {
                    // A stored file's path is its id plus the extension taken from its file name,
                    // under the renderer's site.
                    resolvedImageUrl = StoredFileHelper.GetStoredFileFullPath(rendererParams.SiteId, imageStoredFile.StoredFileId + fileExtension);
                }
            }

            return resolvedImageUrl;
        }
    }
}
