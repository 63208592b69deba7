/*
 * Converts a data grid's settings between the internal ReportGrid model and external objects,
 * along with the export and column chooser settings it contains. Each To method builds its result
 * in one object initializer: optional sub-objects and expressions are converted through their own
 * External classes when non-null and left null otherwise, while the Columns and DataSource lists
 * are mapped item by item. The eleven grid-level settings from AllowColumnReordering to
 * RowTextColor are expressions, so they pass through ReportExpressionExternal rather than being
 * copied as plain values.
 */
using FenlaNor.AMS.Reporting;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Export settings of a grid: a list of format expressions plus enabled and orientation
    /// expressions, converted as a unit to and from Export.
    /// </summary>
    public sealed class ExportExternal
    {
        // Properties
        public List<ReportExpressionExternal> Formats { get; set; } = new List<ReportExpressionExternal>();
        public ReportExpressionExternal Enabled { get; set; }
        public ReportExpressionExternal Orientation { get; set; }

        // Static Methods
        public static Export ToExport(ExportExternal value)
        {
            // Built with new Export directly, so Export members not named in the initializer keep
            // their constructor defaults. Each format goes straight to ToReportExpression without
            // a per-item null check, so list entries must be non-null, and an entry whose Type is
            // None_ or unknown becomes a null entry in the result list.
            return new Export
            {
                Formats = value.Formats == null ? null : value.Formats.Select(x => ReportExpressionExternal.ToReportExpression(x)).ToList(),
                Enabled = value.Enabled == null ? null : ReportExpressionExternal.ToReportExpression(value.Enabled),
                Orientation = value.Orientation == null ? null : ReportExpressionExternal.ToReportExpression(value.Orientation)
            };
        }

        public static ExportExternal ToExportExternal(Export value)
        {
            // Reverse of ToExport with the same null handling: a null Formats list stays null, and
            // entries are converted one by one in order.
            return new ExportExternal
            {
                Formats = value.Formats == null ? null : value.Formats.Select(x => ReportExpressionExternal.ToReportExpressionExternal(x)).ToList(),
                Enabled = value.Enabled == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Enabled),
                Orientation = value.Orientation == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Orientation)
            };
        }
    }

    /// <summary>
    /// Holds a grid's configuration in external form; its two lists start empty, while its optional
    /// panels, summary, export and expression settings start null.
    /// </summary>
    public sealed class ReportGridExternal
    {
        // Properties
        public ExportExternal Export { get; set; }
        /// <summary>
        /// The conversions call Select on DataSource and Columns without a null check, so these
        /// empty initial lists keep them working; a null list throws ArgumentNullException.
        /// </summary>
        public List<ReportGridDataSourceRecordExternal> DataSource { get; set; } = new List<ReportGridDataSourceRecordExternal>();
        public List<ReportGridColumnExternal> Columns { get; set; } = new List<ReportGridColumnExternal>();
        /// <summary>
        /// These optional parts start null, and null is carried through both conversions unchanged.
        /// </summary>
        public SearchPanelExternal SearchPanel { get; set; }
        public GroupPanelExternal GroupPanel { get; set; }
        public SummaryExternal Summary { get; set; }
        public ColumnChooserExternal ColumnChooser { get; set; }
        public FilterRowExternal FilterRow { get; set; }
        /// <summary>
        /// Each setting is an expression rather than a plain value, so it can be a literal,
        /// binding, formula or reference, as decided by its Type code in ReportExpressionExternal.
        /// </summary>
        public ReportExpressionExternal AllowColumnReordering { get; set; }
        public ReportExpressionExternal AllowColumnResizing { get; set; }
        public ReportExpressionExternal WordWrapEnabled { get; set; }
        public ReportExpressionExternal HorizontalLineColor { get; set; }
        public ReportExpressionExternal HorizontalLineThickness { get; set; }
        public ReportExpressionExternal VerticalLineColor { get; set; }
        public ReportExpressionExternal VerticalLineThickness { get; set; }
        public ReportExpressionExternal RowHoverBackgroundColor { get; set; }
        public ReportExpressionExternal RowHoverTextColor { get; set; }
        public ReportExpressionExternal RowBackgroundColor { get; set; }
        public ReportExpressionExternal RowTextColor { get; set; }

        // Static Methods
        public static ReportGrid ToReportGrid(ReportGridExternal value)
        {
            // Columns and DataSource are mapped item by item, keeping order and count, with no
            // null check on the lists themselves. A non-null expression setting can still come
            // back null from ToReportExpression when its Type is None_ or unrecognised.
            return new ReportGrid
            {
                Export = value.Export == null ? null : ExportExternal.ToExport(value.Export),
                Columns = value.Columns.Select(x => ReportGridColumnExternal.ToReportGridColumn(x)).ToList(),
                DataSource = value.DataSource.Select(x => ReportGridDataSourceRecordExternal.ToReportGridDataSourceRecord(x)).ToList(),
                SearchPanel = value.SearchPanel == null ? null : SearchPanelExternal.ToSearchPanel(value.SearchPanel),
                GroupPanel = value.GroupPanel == null ? null : GroupPanelExternal.ToGroupPanel(value.GroupPanel),
                Summary = value.Summary == null ? null : SummaryExternal.ToSummary(value.Summary),
                ColumnChooser = value.ColumnChooser == null ? null : ColumnChooserExternal.ToColumnChooser(value.ColumnChooser),
                FilterRow = value.FilterRow == null ? null : FilterRowExternal.ToFilterRow(value.FilterRow),
                AllowColumnReordering = value.AllowColumnReordering == null ? null : ReportExpressionExternal.ToReportExpression(value.AllowColumnReordering),
                AllowColumnResizing = value.AllowColumnResizing == null ? null : ReportExpressionExternal.ToReportExpression(value.AllowColumnResizing),
                WordWrapEnabled = value.WordWrapEnabled == null ? null : ReportExpressionExternal.ToReportExpression(value.WordWrapEnabled),
                HorizontalLineColor = value.HorizontalLineColor == null ? null : ReportExpressionExternal.ToReportExpression(value.HorizontalLineColor),
                HorizontalLineThickness = value.HorizontalLineThickness == null ? null : ReportExpressionExternal.ToReportExpression(value.HorizontalLineThickness),
                VerticalLineColor = value.VerticalLineColor == null ? null : ReportExpressionExternal.ToReportExpression(value.VerticalLineColor),
                VerticalLineThickness = value.VerticalLineThickness == null ? null : ReportExpressionExternal.ToReportExpression(value.VerticalLineThickness),
                RowHoverBackgroundColor = value.RowHoverBackgroundColor == null ? null : ReportExpressionExternal.ToReportExpression(value.RowHoverBackgroundColor),
                RowHoverTextColor = value.RowHoverTextColor == null ? null : ReportExpressionExternal.ToReportExpression(value.RowHoverTextColor),
                RowBackgroundColor = value.RowBackgroundColor == null ? null : ReportExpressionExternal.ToReportExpression(value.RowBackgroundColor),
                RowTextColor = value.RowTextColor == null ? null : ReportExpressionExternal.ToReportExpression(value.RowTextColor)
            };
        }

        public static ReportGridExternal ToReportGridExternal(ReportGrid value)
        {
            // Mirrors ToReportGrid property for property, so a property added to one direction
            // needs adding to the other; value and its two lists must be non-null.
            return new ReportGridExternal
            {
                Export = value.Export == null ? null : ExportExternal.ToExportExternal(value.Export),
                Columns = value.Columns.Select(x => ReportGridColumnExternal.ToReportGridColumnExternal(x)).ToList(),
                DataSource = value.DataSource.Select(x => ReportGridDataSourceRecordExternal.ToReportGridDataSourceRecordExternal(x)).ToList(),
                SearchPanel = value.SearchPanel == null ? null : SearchPanelExternal.ToSearchPanelExternal(value.SearchPanel),
                GroupPanel = value.GroupPanel == null ? null : GroupPanelExternal.ToGroupPanelExternal(value.GroupPanel),
                Summary = value.Summary == null ? null : SummaryExternal.ToSummaryExternal(value.Summary),
                ColumnChooser = value.ColumnChooser == null ? null : ColumnChooserExternal.ToColumnChooserExternal(value.ColumnChooser),
                FilterRow = value.FilterRow == null ? null : FilterRowExternal.ToFilterRowExternal(value.FilterRow),
                AllowColumnReordering = value.AllowColumnReordering == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.AllowColumnReordering),
                AllowColumnResizing = value.AllowColumnResizing == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.AllowColumnResizing),
                WordWrapEnabled = value.WordWrapEnabled == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.WordWrapEnabled),
                HorizontalLineColor = value.HorizontalLineColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.HorizontalLineColor),
                HorizontalLineThickness = value.HorizontalLineThickness == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.HorizontalLineThickness),
                VerticalLineColor = value.VerticalLineColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.VerticalLineColor),
                VerticalLineThickness = value.VerticalLineThickness == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.VerticalLineThickness),
                RowHoverBackgroundColor = value.RowHoverBackgroundColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.RowHoverBackgroundColor),
                RowHoverTextColor = value.RowHoverTextColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.RowHoverTextColor),
                RowBackgroundColor = value.RowBackgroundColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.RowBackgroundColor),
                RowTextColor = value.RowTextColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.RowTextColor)
            };
        }
    }

    /// <summary>
    /// Column chooser settings, holding only a Visible expression, converted to and from
    /// ColumnChooser.
    /// </summary>
    public sealed class ColumnChooserExternal
    {
        // Properties
        public ReportExpressionExternal Visible { get; set; }

        // Static Methods
        public static ColumnChooser ToColumnChooser(ColumnChooserExternal value)
        {
            // A null Visible stays null; otherwise it goes through ReportExpressionExternal, so
            // its Type code decides what kind of expression results.
            return new ColumnChooser
            {
                Visible = value.Visible == null ? null : ReportExpressionExternal.ToReportExpression(value.Visible)
            };
        }

        public static ColumnChooserExternal ToColumnChooserExternal(ColumnChooser value)
        {
            // Reverse mapping; the ColumnChooser value must be non-null, and Visible is carried
            // over as null when missing.
            return new ColumnChooserExternal
            {
                Visible = value.Visible == null ? null : ReportExpressionExternal.ToReportExpressionExternal(value.Visible)
            };
        }
    }
}
