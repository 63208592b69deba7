/*
 * Converts report-layout settings between two parallel object models: the classes here, whose
 * names end in External, and matching classes in the FenlaNor.AMS.Reporting namespace. Each class
 * carries the same members as its counterpart and exposes a pair of static methods, one per
 * direction, that each build a new object member by member. Most members are
 * ReportExpressionExternal values, so most conversion goes through that class's two converters,
 * while grid cells, fonts, summary items and child columns are handed to their own class's pair. A
 * null member stays null in the result, and lists are rebuilt item by item in their original
 * order.
 */
namespace FenlaNor.AMS.ReportEngine
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;
	using System.ComponentModel;

	/// <summary>
	/// Holds the visibility setting for a filter row as an expression, which the two converters
	/// below carry across in each direction.
	/// </summary>
	public sealed class FilterRowExternal
	{
		public ReportExpressionExternal Visible { get; set; }
		/// <summary>
		/// Builds the internal FilterRow from this object. The argument itself must not be null,
		/// because its Visible member is read without a check. A null Visible is passed through as
		/// null rather than handed to ToReportExpression.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.FilterRow ToFilterRow( FilterRowExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.FilterRow
			{
				Visible	= value.Visible == null ? null : ReportExpressionExternal.ToReportExpression( value.Visible )
			};
		}

		/// <summary>
		/// Reverse of ToFilterRow, with the same rules: the argument must be non-null, and a null
		/// Visible stays null.
		/// </summary>
		public static FilterRowExternal ToFilterRowExternal( global::FenlaNor.AMS.Reporting.FilterRow value )
		{
			return new FilterRowExternal
			{
				Visible	= value.Visible == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Visible )
			};
		}
	}

	/// <summary>
	/// Same shape as FilterRowExternal, here for the search panel: one Visible expression and one
	/// converter in each direction.
	/// </summary>
	public sealed class SearchPanelExternal
	{
		public ReportExpressionExternal Visible { get; set; }
		/// <summary>
		/// Converts only Visible, skipping the expression converter when it is null. The argument
		/// must not be null.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.SearchPanel ToSearchPanel( SearchPanelExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.SearchPanel
			{
				Visible	= value.Visible == null ? null : ReportExpressionExternal.ToReportExpression( value.Visible )
			};
		}

		public static SearchPanelExternal ToSearchPanelExternal( global::FenlaNor.AMS.Reporting.SearchPanel value )
		{
			return new SearchPanelExternal
			{
				Visible	= value.Visible == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Visible )
			};
		}
	}

	/// <summary>
	/// Same shape again, for the group panel: a Visible expression with a converter in each
	/// direction.
	/// </summary>
	public sealed class GroupPanelExternal
	{
		public ReportExpressionExternal Visible { get; set; }
		/// <summary>
		/// Builds the internal GroupPanel. A null Visible stays null, and a null argument fails
		/// when Visible is read.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.GroupPanel ToGroupPanel( GroupPanelExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.GroupPanel
			{
				Visible	= value.Visible == null ? null : ReportExpressionExternal.ToReportExpression( value.Visible )
			};
		}

		public static GroupPanelExternal ToGroupPanelExternal( global::FenlaNor.AMS.Reporting.GroupPanel value )
		{
			return new GroupPanelExternal
			{
				Visible	= value.Visible == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Visible )
			};
		}
	}

	/// <summary>
	/// Summary configuration made of three independent lists. Each list is converted item by item
	/// by the converters of its item class.
	/// </summary>
	public sealed class SummaryExternal
	{
		/// <summary>
		/// Starts as an empty list, so a new instance can be appended to at once. A caller can
		/// still assign null, which is why both converters test every list before calling Select.
		/// </summary>
		public List<SummaryItemExternal> TotalItems { get; set; } = new List<SummaryItemExternal>();

		public List<SummaryItemExternal> GroupItems { get; set; } = new List<SummaryItemExternal>();

		public List<CalculateCustomSummaryItemExternal> CalculateCustomSummaryItems { get; set; } = new List<CalculateCustomSummaryItemExternal>();
		/// <summary>
		/// Rebuilds each list with Select and ToList, so the result holds new lists in the same
		/// order. An empty list yields an empty list, and a null list yields null. For example,
		/// three total items and a null GroupItems give a Summary with three converted total items
		/// and a null GroupItems.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.Summary ToSummary( SummaryExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.Summary
			{
				// Total items and group items both go through ToTotalItem, so they share one
				// mapping, and any change to that method affects both lists.
				TotalItems	= value.TotalItems == null ? null : value.TotalItems.Select( x =>
												{ return SummaryItemExternal.ToTotalItem( x ); } ).ToList(),
				GroupItems	= value.GroupItems == null ? null : value.GroupItems.Select( x =>
												{ return SummaryItemExternal.ToTotalItem( x ); } ).ToList(),
				CalculateCustomSummaryItems	= value.CalculateCustomSummaryItems == null ? null : value.CalculateCustomSummaryItems.Select( x =>
												{ return CalculateCustomSummaryItemExternal.ToCalculateCustomSummaryItem( x ); } ).ToList()
			};
		}

		/// <summary>
		/// Mirror of ToSummary. It also uses ToTotalItemExternal for both the total and the group
		/// lists, and it turns null lists into null.
		/// </summary>
		public static SummaryExternal ToSummaryExternal( global::FenlaNor.AMS.Reporting.Summary value )
		{
			return new SummaryExternal
			{
				TotalItems	= value.TotalItems == null ? null : value.TotalItems.Select( x =>
												{ return SummaryItemExternal.ToTotalItemExternal( x ); } ).ToList(),
				GroupItems	= value.GroupItems == null ? null : value.GroupItems.Select( x =>
												{ return SummaryItemExternal.ToTotalItemExternal( x ); } ).ToList(),
				CalculateCustomSummaryItems	= value.CalculateCustomSummaryItems == null ? null : value.CalculateCustomSummaryItems.Select( x =>
												{ return CalculateCustomSummaryItemExternal.ToCalculateCustomSummaryItemExternal( x ); } ).ToList()
			};
		}
	}

	/// <summary>
	/// A custom summary calculation, described by two expressions: a Name and the Expression to
	/// compute.
	/// </summary>
	public sealed class CalculateCustomSummaryItemExternal
	{
		public ReportExpressionExternal Name { get; set; }

		public ReportExpressionExternal Expression { get; set; }
		/// <summary>
		/// Converts each of the two expressions only when it is present, so the result can have a
		/// Name without an Expression or the other way round. The argument must not be null.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.CalculateCustomSummaryItem ToCalculateCustomSummaryItem( CalculateCustomSummaryItemExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.CalculateCustomSummaryItem
			{
				Name	= value.Name == null ? null : ReportExpressionExternal.ToReportExpression( value.Name ),
				Expression	= value.Expression == null ? null : ReportExpressionExternal.ToReportExpression( value.Expression )
			};
		}

		/// <summary>
		/// Reverse of ToCalculateCustomSummaryItem, with the same per-member null handling.
		/// </summary>
		public static CalculateCustomSummaryItemExternal ToCalculateCustomSummaryItemExternal( global::FenlaNor.AMS.Reporting.CalculateCustomSummaryItem value )
		{
			return new CalculateCustomSummaryItemExternal
			{
				Name	= value.Name == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Name ),
				Expression	= value.Expression == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Expression )
			};
		}
	}

	/// <summary>
	/// One summary entry, used for both total and group items. Cell holds its cell styling, and the
	/// other members are expressions.
	/// </summary>
	public sealed class SummaryItemExternal
	{
		public ReportExpressionExternal Column { get; set; }

		public ReportExpressionExternal CustomExpression { get; set; }

		public ReportExpressionExternal ShowInColumn { get; set; }

		public ReportExpressionExternal Name { get; set; }

		public ReportExpressionExternal SummaryType { get; set; }

		public ReportExpressionExternal ValueFormat { get; set; }

		public ReportExpressionExternal DisplayFormat { get; set; }

		public ReportExpressionExternal Alignment { get; set; }

		public ReportExpressionExternal SkipEmptyValues { get; set; }

		public ReportExpressionExternal TextColor { get; set; }

		public ReportExpressionExternal BackgroundColor { get; set; }

		/// <summary>
		/// Unlike the expression members, Cell is converted by ReportGridCellExternal's own pair,
		/// so its template fields and font come along.
		/// </summary>
		public ReportGridCellExternal Cell { get; set; }
		/// <summary>
		/// Builds the internal SummaryItem from the members named in the initializer. A member
		/// added to this class reaches the internal model only if it is also added here and in
		/// ToTotalItemExternal.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.SummaryItem ToTotalItem( SummaryItemExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.SummaryItem
			{
				Cell	= value.Cell == null ? null : ReportGridCellExternal.ToReportGridCell( value.Cell ),
				Column	= value.Column == null ? null : ReportExpressionExternal.ToReportExpression( value.Column ),
				SummaryType	= value.SummaryType == null ? null : ReportExpressionExternal.ToReportExpression( value.SummaryType ),
				ValueFormat	= value.ValueFormat == null ? null : ReportExpressionExternal.ToReportExpression( value.ValueFormat ),
				DisplayFormat	= value.DisplayFormat == null ? null : ReportExpressionExternal.ToReportExpression( value.DisplayFormat ),
				Alignment	= value.Alignment == null ? null : ReportExpressionExternal.ToReportExpression( value.Alignment ),
				ShowInColumn	= value.ShowInColumn == null ? null : ReportExpressionExternal.ToReportExpression( value.ShowInColumn ),
				Name	= value.Name == null ? null : ReportExpressionExternal.ToReportExpression( value.Name ),
				SkipEmptyValues	= value.SkipEmptyValues == null ? null : ReportExpressionExternal.ToReportExpression( value.SkipEmptyValues )
			};
		}

		/// <summary>
		/// Reverse of ToTotalItem. It sets the same members, each null-checked and converted one by
		/// one.
		/// </summary>
		public static SummaryItemExternal ToTotalItemExternal( global::FenlaNor.AMS.Reporting.SummaryItem value )
		{
			return new SummaryItemExternal
			{
				Cell	= value.Cell == null ? null : ReportGridCellExternal.ToReportGridCellExternal( value.Cell ),
				Column	= value.Column == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Column ),
				SummaryType	= value.SummaryType == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.SummaryType ),
				ValueFormat	= value.ValueFormat == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.ValueFormat ),
				DisplayFormat	= value.DisplayFormat == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.DisplayFormat ),
				Alignment	= value.Alignment == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Alignment ),
				ShowInColumn	= value.ShowInColumn == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.ShowInColumn ),
				Name	= value.Name == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Name ),
				SkipEmptyValues	= value.SkipEmptyValues == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.SkipEmptyValues )
			};
		}
	}

	/// <summary>
	/// Definition of one grid column. Columns holds child columns of the same type, so a column is
	/// the root of a tree whose depth depends only on the data.
	/// </summary>
	public sealed class ReportGridColumnExternal
	{
		/// <summary>
		/// IsTemplate and TemplateBreakdownType are plain values that both converters copy
		/// directly. They need no null check and have no converter.
		/// </summary>
		public bool IsTemplate { get; set; } = false;

		public ReportExpressionExternal Name { get; set; }

		public ReportExpressionExternal Label { get; set; }

		public ReportExpressionExternal Visible { get; set; }

		public ReportExpressionExternal Type { get; set; }

		public ReportExpressionExternal HeaderFilter { get; set; }

		public ReportExpressionExternal SortIndex { get; set; }

		public ReportExpressionExternal Width { get; set; }

		public ReportExpressionExternal Alignment { get; set; }

		public ReportExpressionExternal Format { get; set; }

		/// <summary>
		/// Cell definitions for the column. The list starts empty, a null list converts to null,
		/// and the order of the cells is kept.
		/// </summary>
		public List<ReportGridCellExternal> Cells { get; set; } = new List<ReportGridCellExternal>();

		public ReportGridCellExternal HeaderCell { get; set; }

		public ReportExpressionExternal AllowSorting { get; set; }

		public ReportExpressionExternal AllowFiltering { get; set; }

		public ReportExpressionExternal AllowExporting { get; set; }

		/// <summary>
		/// Child columns, converted by the same method calling itself, so every level below is
		/// converted as well. The tree must have no cycles: a column reachable through its own
		/// Columns would make the recursion run until the stack overflows.
		/// </summary>
		public List<ReportGridColumnExternal> Columns { get; set; } = new List<ReportGridColumnExternal>();

		public ReportExpressionExternal SortValue { get; set; }

		public ReportExpressionExternal SortOrderAsc { get; set; }

		public ReportExpressionExternal Fixed { get; set; }

		/// <summary>
		/// The DefaultValue matches the property initializer. A serializer that honours
		/// DefaultValueAttribute, such as XmlSerializer, can leave the member out while it is
		/// None_, and reading the data back then keeps the initializer's None_.
		/// </summary>
		[DefaultValue( global::FenlaNor.AMS.Reporting.ReportBreakdownType.None_ )]
		public global::FenlaNor.AMS.Reporting.ReportBreakdownType TemplateBreakdownType { get; set; } = global::FenlaNor.AMS.Reporting.ReportBreakdownType.None_;

		/// <summary>
		/// Builds the internal ReportGridColumn and calls itself for each child column. For
		/// example, a column with two children, the first of which holds one grandchild, takes four
		/// calls in all and gives a three-level internal tree.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.ReportGridColumn ToReportGridColumn( ReportGridColumnExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.ReportGridColumn
			{
				// Cells and HeaderCell both go through ReportGridCellExternal.ToReportGridCell.
				// The list keeps its order, and a missing header cell stays null.
				Cells	= value.Cells == null ? null : value.Cells.Select( x =>
												{ return ReportGridCellExternal.ToReportGridCell( x ); } ).ToList(),
				Columns	= value.Columns == null ? null : value.Columns.Select( x =>
												{ return ToReportGridColumn( x ); } ).ToList(),
				Name	= value.Name == null ? null : ReportExpressionExternal.ToReportExpression( value.Name ),
				Label	= value.Label == null ? null : ReportExpressionExternal.ToReportExpression( value.Label ),
				Visible	= value.Visible == null ? null : ReportExpressionExternal.ToReportExpression( value.Visible ),
				Type	= value.Type == null ? null : ReportExpressionExternal.ToReportExpression( value.Type ),
				HeaderFilter	= value.HeaderFilter == null ? null : ReportExpressionExternal.ToReportExpression( value.HeaderFilter ),
				SortIndex	= value.SortIndex == null ? null : ReportExpressionExternal.ToReportExpression( value.SortIndex ),
				Alignment	= value.Alignment == null ? null : ReportExpressionExternal.ToReportExpression( value.Alignment ),
				Format	= value.Format == null ? null : ReportExpressionExternal.ToReportExpression( value.Format ),
				Width	= value.Width == null ? null : ReportExpressionExternal.ToReportExpression( value.Width ),
				HeaderCell	= value.HeaderCell == null ? null : ReportGridCellExternal.ToReportGridCell( value.HeaderCell ),
				AllowSorting	= value.AllowSorting == null ? null : ReportExpressionExternal.ToReportExpression( value.AllowSorting ),
				AllowFiltering	= value.AllowFiltering == null ? null : ReportExpressionExternal.ToReportExpression( value.AllowFiltering ),
				AllowExporting	= value.AllowExporting == null ? null : ReportExpressionExternal.ToReportExpression( value.AllowExporting ),
				SortValue	= value.SortValue == null ? null : ReportExpressionExternal.ToReportExpression( value.SortValue ),
				SortOrderAsc	= value.SortOrderAsc == null ? null : ReportExpressionExternal.ToReportExpression( value.SortOrderAsc ),
				Fixed	= value.Fixed == null ? null : ReportExpressionExternal.ToReportExpression( value.Fixed ),
				IsTemplate	= value.IsTemplate,
				TemplateBreakdownType	= value.TemplateBreakdownType
			};
		}

		/// <summary>
		/// Reverse of ToReportGridColumn. It recurses through ToReportGridColumnExternal for child
		/// columns and keeps the same null rules for every member.
		/// </summary>
		public static ReportGridColumnExternal ToReportGridColumnExternal( global::FenlaNor.AMS.Reporting.ReportGridColumn value )
		{
			return new ReportGridColumnExternal
			{
				Cells	= value.Cells == null ? null : value.Cells.Select( x =>
												{ return ReportGridCellExternal.ToReportGridCellExternal( x ); } ).ToList(),
				Columns	= value.Columns == null ? null : value.Columns.Select( x =>
												{ return ToReportGridColumnExternal( x ); } ).ToList(),
				Name	= value.Name == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Name ),
				Label	= value.Label == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Label ),
				Visible	= value.Visible == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Visible ),
				Type	= value.Type == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Type ),
				HeaderFilter	= value.HeaderFilter == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.HeaderFilter ),
				SortIndex	= value.SortIndex == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.SortIndex ),
				Alignment	= value.Alignment == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Alignment ),
				Format	= value.Format == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Format ),
				Width	= value.Width == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Width ),
				HeaderCell	= value.HeaderCell == null ? null : ReportGridCellExternal.ToReportGridCellExternal( value.HeaderCell ),
				AllowSorting	= value.AllowSorting == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.AllowSorting ),
				AllowFiltering	= value.AllowFiltering == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.AllowFiltering ),
				AllowExporting	= value.AllowExporting == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.AllowExporting ),
				SortValue	= value.SortValue == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.SortValue ),
				SortOrderAsc	= value.SortOrderAsc == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.SortOrderAsc ),
				Fixed	= value.Fixed == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Fixed ),
				IsTemplate	= value.IsTemplate,
				TemplateBreakdownType	= value.TemplateBreakdownType
			};
		}
	}

	/// <summary>
	/// A data-source record for a grid: a list of name/value properties, an Include expression, and
	/// the same template fields that columns and cells carry.
	/// </summary>
	public sealed class ReportGridDataSourceRecordExternal
	{
		public bool IsTemplate { get; set; } = false;

		public ReportExpressionExternal Include { get; set; }

		/// <summary>
		/// Starts empty, so records built in code can be filled at once. A null list still passes
		/// through both converters as null.
		/// </summary>
		public List<ReportGridDataSourceRecordPropertyExternal> Data { get; set; } = new List<ReportGridDataSourceRecordPropertyExternal>();

		[DefaultValue( global::FenlaNor.AMS.Reporting.ReportBreakdownType.None_ )]
		public global::FenlaNor.AMS.Reporting.ReportBreakdownType TemplateBreakdownType { get; set; } = global::FenlaNor.AMS.Reporting.ReportBreakdownType.None_;

		/// <summary>
		/// Converts Data item by item in order, copies the two template values directly, and
		/// converts Include only when it is set.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.ReportGridDataSourceRecord ToReportGridDataSourceRecord( ReportGridDataSourceRecordExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.ReportGridDataSourceRecord
			{
				Data	= value.Data == null ? null : value.Data.Select( x =>
												{ return ReportGridDataSourceRecordPropertyExternal.ToReportGridDataSourceRecordProperty( x ); } ).ToList(),
				IsTemplate	= value.IsTemplate,
				TemplateBreakdownType	= value.TemplateBreakdownType,
				Include	= value.Include == null ? null : ReportExpressionExternal.ToReportExpression( value.Include )
			};
		}

		/// <summary>
		/// Reverse of ToReportGridDataSourceRecord, with the same handling of the list, the
		/// template values and Include.
		/// </summary>
		public static ReportGridDataSourceRecordExternal ToReportGridDataSourceRecordExternal( global::FenlaNor.AMS.Reporting.ReportGridDataSourceRecord value )
		{
			return new ReportGridDataSourceRecordExternal
			{
				Data	= value.Data == null ? null : value.Data.Select( x =>
												{ return ReportGridDataSourceRecordPropertyExternal.ToReportGridDataSourceRecordPropertyExternal( x ); } ).ToList(),
				IsTemplate	= value.IsTemplate,
				TemplateBreakdownType	= value.TemplateBreakdownType,
				Include	= value.Include == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Include )
			};
		}
	}

	/// <summary>
	/// One named value inside a data-source record. Both the name and the value are expressions.
	/// </summary>
	public sealed class ReportGridDataSourceRecordPropertyExternal
	{
		public bool IsTemplate { get; set; } = false;

		public ReportExpressionExternal Name { get; set; }

		public ReportExpressionExternal Value { get; set; }

		[DefaultValue( global::FenlaNor.AMS.Reporting.ReportBreakdownType.None_ )]
		public global::FenlaNor.AMS.Reporting.ReportBreakdownType TemplateBreakdownType { get; set; } = global::FenlaNor.AMS.Reporting.ReportBreakdownType.None_;

		/// <summary>
		/// Converts Name and Value independently, so the result can have either one null while the
		/// other is set. The template values are copied unchanged.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.ReportGridDataSourceRecordProperty ToReportGridDataSourceRecordProperty( ReportGridDataSourceRecordPropertyExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.ReportGridDataSourceRecordProperty
			{
				Name	= value.Name == null ? null : ReportExpressionExternal.ToReportExpression( value.Name ),
				Value	= value.Value == null ? null : ReportExpressionExternal.ToReportExpression( value.Value ),
				IsTemplate	= value.IsTemplate,
				TemplateBreakdownType	= value.TemplateBreakdownType
			};
		}

		/// <summary>
		/// Reverse of ToReportGridDataSourceRecordProperty. Each expression is null-checked on its
		/// own.
		/// </summary>
		public static ReportGridDataSourceRecordPropertyExternal ToReportGridDataSourceRecordPropertyExternal( global::FenlaNor.AMS.Reporting.ReportGridDataSourceRecordProperty value )
		{
			return new ReportGridDataSourceRecordPropertyExternal
			{
				Name	= value.Name == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Name ),
				Value	= value.Value == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Value ),
				IsTemplate	= value.IsTemplate,
				TemplateBreakdownType	= value.TemplateBreakdownType
			};
		}
	}

	/// <summary>
	/// Styling and behaviour of one grid cell. It is used by column cells, header cells and summary
	/// items, so changes here reach all three through their converters.
	/// </summary>
	public sealed class ReportGridCellExternal
	{
		public bool IsTemplate { get; set; } = false;

		public ReportExpressionExternal BackgroundColor { get; set; }

		public ReportExpressionExternal TextColor { get; set; }

		public ReportExpressionExternal Link { get; set; }

		public ReportExpressionExternal Tooltip { get; set; }

		public ReportExpressionExternal TooltipDisplayMode { get; set; }

		/// <summary>
		/// Font is not held as an expression. It is converted by ReportFontExternal's own pair of
		/// methods.
		/// </summary>
		public ReportFontExternal Font { get; set; }

		[DefaultValue( global::FenlaNor.AMS.Reporting.ReportBreakdownType.None_ )]
		public global::FenlaNor.AMS.Reporting.ReportBreakdownType TemplateBreakdownType { get; set; } = global::FenlaNor.AMS.Reporting.ReportBreakdownType.None_;

		/// <summary>
		/// Builds the internal cell from five expression members, the two template values and the
		/// font. In this direction the font goes through ToReportFontXml, and the reverse method
		/// uses ToReportFontExternal.
		/// </summary>
		public static global::FenlaNor.AMS.Reporting.ReportGridCell ToReportGridCell( ReportGridCellExternal value )
		{
			return new global::FenlaNor.AMS.Reporting.ReportGridCell
			{
				BackgroundColor	= value.BackgroundColor == null ? null : ReportExpressionExternal.ToReportExpression( value.BackgroundColor ),
				TextColor	= value.TextColor == null ? null : ReportExpressionExternal.ToReportExpression( value.TextColor ),
				Link	= value.Link == null ? null : ReportExpressionExternal.ToReportExpression( value.Link ),
				Tooltip	= value.Tooltip == null ? null : ReportExpressionExternal.ToReportExpression( value.Tooltip ),
				TooltipDisplayMode	= value.TooltipDisplayMode == null ? null : ReportExpressionExternal.ToReportExpression( value.TooltipDisplayMode ),
				IsTemplate	= value.IsTemplate,
				TemplateBreakdownType	= value.TemplateBreakdownType,
				Font	= value.Font == null ? null : ReportFontExternal.ToReportFontXml( value.Font )
			};
		}

		/// <summary>
		/// Reverse of ToReportGridCell. Null expressions and a null font stay null, and the
		/// template values are copied directly.
		/// </summary>
		public static ReportGridCellExternal ToReportGridCellExternal( global::FenlaNor.AMS.Reporting.ReportGridCell value )
		{
			return new ReportGridCellExternal
			{
				BackgroundColor	= value.BackgroundColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.BackgroundColor ),
				TextColor	= value.TextColor == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.TextColor ),
				Link	= value.Link == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Link ),
				Tooltip	= value.Tooltip == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.Tooltip ),
				TooltipDisplayMode	= value.TooltipDisplayMode == null ? null : ReportExpressionExternal.ToReportExpressionExternal( value.TooltipDisplayMode ),
				IsTemplate	= value.IsTemplate,
				TemplateBreakdownType	= value.TemplateBreakdownType,
				Font	= value.Font == null ? null : ReportFontExternal.ToReportFontExternal( value.Font )
			};
		}
	}
}
