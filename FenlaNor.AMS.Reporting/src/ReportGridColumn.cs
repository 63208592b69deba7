/*
 * Describes one grid column as a tree: single optional expressions such as name, label, width and
 * the sort, filter and export settings, an optional header cell, a list of cells and a list of
 * nested columns of the same type. The private constructor reads two attributes, then walks the
 * children in any order, recursing into nested reportGridColumn elements. WriteXml writes the
 * attributes only when they differ from their defaults and the children in a fixed order, and
 * CloneMembers deep-copies the whole subtree. Unlike the factories that handle NodeType None,
 * CreateFromXml here expects the reader already on the element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
	public class ReportGridColumn
	{
		public const string ElementName = "reportGridColumn";

		// VIRTUAL ATTRIBUTES
		private const string _attributeIsTemplate = "isTemplate";
		private const string _attributeTemplateBreakdownType = "templateBreakdownType";

		// VIRTUAL CHILDREN
		private const string _childName = "name";
		private const string _childLabel = "label";
		private const string _childVisible = "visible";
		private const string _childType = "type";
		private const string _childWidth = "width";
		private const string _childSortIndex = "sortIndex";
		private const string _childHeaderFilter = "headerFilter";
		private const string _childFormat = "format";
		private const string _childAlignment = "alignment";
		private const string _childHeaderCell = "headerCell";
		private const string _childAllowSorting = "allowSorting";
		private const string _childAllowFiltering = "allowFiltering";
		private const string _childAllowExporting = "allowExporting";
		private const string _childSortValue = "sortValue";
		private const string _childSortOrderAsc = "sortOrderAsc";
		private const string _childFixed = "fixed";
		/// <summary>
		/// _childCells names each entry of Cells, while _childColumns equals ElementName, so nested
		/// column elements are read and written with the same tag as their parent.
		/// </summary>
		private const string _childCells = "reportGridCell";
		private const string _childColumns = "reportGridColumn";

		private ReportExpression _name_Value;
		public ReportExpression Name
		{
			get { return _name_Value; }
			set { _name_Value = value; }
		}

		private ReportExpression _label_Value;
		public ReportExpression Label
		{
			get { return _label_Value; }
			set { _label_Value = value; }
		}

		private ReportExpression _visible_Value;
		public ReportExpression Visible
		{
			get { return _visible_Value; }
			set { _visible_Value = value; }
		}

		private ReportExpression _type_Value;
		public ReportExpression Type
		{
			get { return _type_Value; }
			set { _type_Value = value; }
		}

		private ReportExpression _width_Value;
		public ReportExpression Width
		{
			get { return _width_Value; }
			set { _width_Value = value; }
		}

		private ReportExpression _sortIndex_Value;
		public ReportExpression SortIndex
		{
			get { return _sortIndex_Value; }
			set { _sortIndex_Value = value; }
		}

		private ReportExpression _headerFilter_Value;
		public ReportExpression HeaderFilter
		{
			get { return _headerFilter_Value; }
			set { _headerFilter_Value = value; }
		}

		private ReportExpression _format_Value;
		public ReportExpression Format
		{
			get { return _format_Value; }
			set { _format_Value = value; }
		}

		private ReportExpression _alignment_Value;
		public ReportExpression Alignment
		{
			get { return _alignment_Value; }
			set { _alignment_Value = value; }
		}

		private ReportExpression _allowSorting_Value;
		public ReportExpression AllowSorting
		{
			get { return _allowSorting_Value; }
			set { _allowSorting_Value = value; }
		}

		private ReportExpression _allowFiltering_Value;
		public ReportExpression AllowFiltering
		{
			get { return _allowFiltering_Value; }
			set { _allowFiltering_Value = value; }
		}

		private ReportExpression _allowExporting_Value;
		public ReportExpression AllowExporting
		{
			get { return _allowExporting_Value; }
			set { _allowExporting_Value = value; }
		}

		private ReportExpression _sortValue_Value;
		public ReportExpression SortValue
		{
			get { return _sortValue_Value; }
			set { _sortValue_Value = value; }
		}

		private ReportExpression _sortOrderAsc_Value;
		public ReportExpression SortOrderAsc
		{
			get { return _sortOrderAsc_Value; }
			set { _sortOrderAsc_Value = value; }
		}

		private ReportExpression _fixed_Value;
		public ReportExpression Fixed
		{
			get { return _fixed_Value; }
			set { _fixed_Value = value; }
		}

		private ReportGridCell _headerCell_Value;
		public ReportGridCell HeaderCell
		{
			get { return _headerCell_Value; }
			set { _headerCell_Value = value; }
		}

		/// <summary>
		/// Each entry is a full column with its own cells and nested columns, which is what makes
		/// the structure a tree.
		/// </summary>
		private List<ReportGridColumn> _columns_Value = new List<ReportGridColumn>();
		public List<ReportGridColumn> Columns
		{
			get { return _columns_Value; }
			set { _columns_Value = value; }
		}

		// Virtual Item Data
		public bool IsTemplate = false;
		/// <summary>
		/// TemplateBreakdownType and IsTemplate come from XML attributes, not child elements; false
		/// and None_ are the defaults, kept when the attribute is absent and omitted on write.
		/// </summary>
		public ReportBreakdownType TemplateBreakdownType = ReportBreakdownType.None_;

		private List<ReportGridCell> _cells_Value = new List<ReportGridCell>();
		public List<ReportGridCell> Cells
		{
			get { return _cells_Value; }
			set { _cells_Value = value; }
		}

		public ReportGridColumn()
		{
		}

		/// <summary>
		/// The caller must already have the reader on a reportGridColumn start element; otherwise
		/// the constructor throws InvalidOperationException.
		/// </summary>
		public static ReportGridColumn CreateFromXml(XmlReader reader)
		{
			return new ReportGridColumn(reader);
		}
		private ReportGridColumn(XmlReader reader)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			// Rejects any node other than a reportGridColumn start element, naming the node type
			// and name it found, e.g. "Invalid node = Element/reportGridCell".
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			// Virtual Attributes
			if (reader.MoveToFirstAttribute())
			{
				// Visits every attribute; unknown ones fall through the switch and are ignored,
				// and the two known ones may appear in either order since each sets its own field.
				do
				{
					switch (reader.Name)
					{
						case _attributeIsTemplate:
							this.IsTemplate = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeTemplateBreakdownType:
							this.TemplateBreakdownType = ReportBreakdown.Type_Parse(reader.Value);
							break;
					}
				} while (reader.MoveToNextAttribute());

				// Returns the reader from the last attribute to the element itself, so
				// IsEmptyElement and the following Read are asked of the element rather than of an
				// attribute node.
				reader.MoveToElement();
			}

			// Virtual Children
			_name_Value = null;
			_label_Value = null;
			_sortIndex_Value = null;
			_width_Value = null;
			_headerFilter_Value = null;
			_format_Value = null;
			_alignment_Value = null;
			_allowSorting_Value = null;
			_allowFiltering_Value = null;
			_allowExporting_Value = null;
			_fixed_Value = null;
			_sortValue_Value = null;
			_sortOrderAsc_Value = null;
			// Fresh empty lists mean a column with no cell or nested column elements ends up with
			// empty lists, not null.
			_columns_Value = new List<ReportGridColumn>();
			_cells_Value = new List<ReportGridCell>();

			_headerCell_Value = null;

			// Read child elements.
			if (!reader.IsEmptyElement)
			{
				// Only reached for a non-empty column; a self-closing one skips child parsing, so
				// every expression and HeaderCell stays null and both lists stay empty.
				reader.Read();
				// The loop never advances the reader itself: each case relies on its parser call
				// or Skip to consume the current child, and it ends at this column's end tag or at
				// end of input.
				while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
					if (reader.NodeType != XmlNodeType.Element)
						reader.Skip();
					else
					{
						string name = reader.Name;
						switch (name)
						{
							// Virtual elements
							case _childSortValue:
								// Every single-valued child throws InvalidOperationException on a
								// second occurrence, e.g. two width elements give "Duplicate
								// width"; the order among children is free.
								if (SortValue != null)
									throw new InvalidOperationException("Duplicate " + name);
								SortValue = ReportExpression.CreateFromXml(reader, _childSortValue);
								break;
							case _childSortOrderAsc:
								if (SortOrderAsc != null)
									throw new InvalidOperationException("Duplicate " + name);
								SortOrderAsc = ReportExpression.CreateFromXml(reader, _childSortOrderAsc);
								break;
							case _childName:
								if (Name != null)
									throw new InvalidOperationException("Duplicate " + name);
								Name = ReportExpression.CreateFromXml(reader, _childName);
								break;
							case _childAllowSorting:
								if (AllowSorting != null)
									throw new InvalidOperationException("Duplicate " + name);
								AllowSorting = ReportExpression.CreateFromXml(reader, _childAllowSorting);
								break;
							case _childAllowFiltering:
								if (AllowFiltering != null)
									throw new InvalidOperationException("Duplicate " + name);
								AllowFiltering = ReportExpression.CreateFromXml(reader, _childAllowFiltering);
								break;
							case _childAllowExporting:
								if (AllowExporting != null)
									throw new InvalidOperationException("Duplicate " + name);
								AllowExporting = ReportExpression.CreateFromXml(reader, _childAllowExporting);
								break;
							case _childFixed:
								if (Fixed != null)
									throw new InvalidOperationException("Duplicate " + name);
								Fixed = ReportExpression.CreateFromXml(reader, _childFixed);
								break;
							case _childLabel:
								if (Label != null)
									throw new InvalidOperationException("Duplicate " + name);
								Label = ReportExpression.CreateFromXml(reader, _childLabel);
								break;
							case _childVisible:
								if (Visible != null)
									throw new InvalidOperationException("Duplicate " + name);
								Visible = ReportExpression.CreateFromXml(reader, _childVisible);
								break;
							case _childType:
								if (Type != null)
									throw new InvalidOperationException("Duplicate " + name);
								Type = ReportExpression.CreateFromXml(reader, _childType);
								break;
							case _childHeaderFilter:
								if (HeaderFilter != null)
									throw new InvalidOperationException("Duplicate " + name);
								HeaderFilter = ReportExpression.CreateFromXml(reader, _childHeaderFilter);
								break;
							case _childFormat:
								if (Format != null)
									throw new InvalidOperationException("Duplicate " + name);
								Format = ReportExpression.CreateFromXml(reader, _childFormat);
								break;
							case _childAlignment:
								if (Alignment != null)
									throw new InvalidOperationException("Duplicate " + name);
								Alignment = ReportExpression.CreateFromXml(reader, _childAlignment);
								break;
							case _childWidth:
								if (Width != null)
									throw new InvalidOperationException("Duplicate " + name);
								Width = ReportExpression.CreateFromXml(reader, _childWidth);
								break;
							case _childSortIndex:
								if (SortIndex != null)
									throw new InvalidOperationException("Duplicate " + name);
								SortIndex = ReportExpression.CreateFromXml(reader, _childSortIndex);
								break;
							case _childHeaderCell:
								// The header cell uses the same cell parser as list cells but
								// under the headerCell tag, and only one is allowed.
								if (HeaderCell != null)
									throw new InvalidOperationException("Duplicate " + name);
								HeaderCell = ReportGridCell.CreateFromXml(reader, _childHeaderCell);
								break;
							case _childCells:
								// Cells and nested columns may repeat; each is appended in
								// document order.
								this.Cells.Add(ReportGridCell.CreateFromXml(reader, _childCells));
								break;
							case _childColumns:
								// Recursion: a nested reportGridColumn is parsed by this same
								// constructor, which consumes its whole subtree, so column trees
								// of any depth are read.
								this.Columns.Add(ReportGridColumn.CreateFromXml(reader));
								break;
							default:
								reader.Skip();
								break;
						}
					}
			}

			// Moves past this column's end tag, or past the self-closing tag, leaving the reader
			// on the next sibling for the parent's loop.
			reader.Read();
		}

		public void WriteXml(XmlWriter writer)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ElementName);

			// Virtual Attributes
			if (IsTemplate)
			{
				// Only written when true, so a false IsTemplate is represented by the attribute
				// being absent and reads back as the field default.
				writer.WriteAttributeString(ReportGridColumn._attributeIsTemplate, ReportUtils.BooleanToAttributeString(this.IsTemplate));
			}
			// Likewise None_ is never written; any other value goes out through Type_ToString and
			// is read back by Type_Parse.
			if (TemplateBreakdownType != ReportBreakdownType.None_)
			{
				writer.WriteAttributeString(ReportGridColumn._attributeTemplateBreakdownType, ReportBreakdown.Type_ToString(TemplateBreakdownType));
			}
			// Virtual Children
			if (Name != null)
				Name.WriteXml(writer, ReportGridColumn._childName);
			// Null expressions are omitted; the write order here (name, label, fixed, visible,
			// type and so on) is fixed and need not match the source, which the reader tolerates
			// because it accepts any order.
			if (Label != null)
				Label.WriteXml(writer, ReportGridColumn._childLabel);
			if (Fixed != null)
				Fixed.WriteXml(writer, ReportGridColumn._childFixed);
			if (Visible != null)
				Visible.WriteXml(writer, ReportGridColumn._childVisible);
			if (Type != null)
				Type.WriteXml(writer, ReportGridColumn._childType);
			if (SortIndex != null)
				SortIndex.WriteXml(writer, ReportGridColumn._childSortIndex);
			if (Width != null)
				Width.WriteXml(writer, ReportGridColumn._childWidth);
			if (HeaderFilter != null)
				HeaderFilter.WriteXml(writer, ReportGridColumn._childHeaderFilter);
			if (Format != null)
				Format.WriteXml(writer, ReportGridColumn._childFormat);
			if (Alignment != null)
				Alignment.WriteXml(writer, ReportGridColumn._childAlignment);
			if (AllowSorting != null)
				AllowSorting.WriteXml(writer, ReportGridColumn._childAllowSorting);
			if (AllowFiltering != null)
				AllowFiltering.WriteXml(writer, ReportGridColumn._childAllowFiltering);
			if (AllowExporting != null)
				AllowExporting.WriteXml(writer, ReportGridColumn._childAllowExporting);
			if (SortValue != null)
				SortValue.WriteXml(writer, ReportGridColumn._childSortValue);
			if (SortOrderAsc != null)
				SortOrderAsc.WriteXml(writer, ReportGridColumn._childSortOrderAsc);
			// Cells are written before the header cell and nested columns last; a null Cells or
			// Columns list writes nothing.
			if (Cells != null)
				foreach (ReportGridCell item in Cells)
					item.WriteXml(writer, ReportGridColumn._childCells);
			if (HeaderCell != null)
				HeaderCell.WriteXml(writer, ReportGridColumn._childHeaderCell);
			// Each nested column writes its own reportGridColumn element, recursing through the
			// whole subtree.
			if (Columns != null)
				foreach (ReportGridColumn item in Columns)
					item.WriteXml(writer);

			writer.WriteEndElement();
		}

		public ReportGridColumn Clone()
		{
			return CreateCopy(this);
		}
		public static ReportGridColumn CreateCopy(ReportGridColumn from)
		{
			ReportGridColumn result = new ReportGridColumn();
			CloneMembers(from, result);
			return result;
		}
		/// <summary>
		/// Every expression and the header cell are cloned, the attribute fields are copied by
		/// value, and both lists are rebuilt from clones, with nested columns cloning recursively
		/// through the tree.
		/// </summary>
		private static void CloneMembers(ReportGridColumn from, ReportGridColumn to)
		{
			to.HeaderFilter = (from.HeaderFilter == null) ? null : from.HeaderFilter.Clone();
			to.Label = (from.Label == null) ? null : from.Label.Clone();
			to.Name = (from.Name == null) ? null : from.Name.Clone();
			to.SortIndex = (from.SortIndex == null) ? null : from.SortIndex.Clone();
			to.Type = (from.Type == null) ? null : from.Type.Clone();
			to.Visible = (from.Visible == null) ? null : from.Visible.Clone();
			to.Width = (from.Width == null) ? null : from.Width.Clone();
			to.Alignment = (from.Alignment == null) ? null : from.Alignment.Clone();
			to.Format = (from.Format == null) ? null : from.Format.Clone();
			to.HeaderCell = (from.HeaderCell == null) ? null : from.HeaderCell.Clone();
			to.AllowSorting = (from.AllowSorting == null) ? null : from.AllowSorting.Clone();
			to.AllowFiltering = (from.AllowFiltering == null) ? null : from.AllowFiltering.Clone();
			to.AllowExporting = (from.AllowExporting == null) ? null : from.AllowExporting.Clone();
			to.SortValue = (from.SortValue == null) ? null : from.SortValue.Clone();
			to.SortOrderAsc = (from.SortOrderAsc == null) ? null : from.SortOrderAsc.Clone();
			to.Fixed = (from.Fixed == null) ? null : from.Fixed.Clone();

			// Virtual Item Data
			to.TemplateBreakdownType = from.TemplateBreakdownType;
			to.IsTemplate = from.IsTemplate;

			// Select plus ToList builds new lists, so adding to or removing from the copy's Cells
			// or Columns never touches the source; a null list stays null.
			to.Cells = (from.Cells == null) ? null : from.Cells.Select(y => y.Clone()).ToList();
			to.Columns = (from.Columns == null) ? null : from.Columns.Select(y => y.Clone()).ToList();
		}
	}
}
