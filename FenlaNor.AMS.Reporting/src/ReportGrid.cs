/*
 * Holds the settings of one reportGrid XML element and converts them to and from XML and into
 * copies. The private constructor, reached through CreateFromXml, reads children in any order.
 * reportGridDataSourceRecord and reportGridColumn may repeat and are appended to lists in document
 * order, while each panel and each ReportExpression setting may appear once and a repeat throws.
 * Unknown elements and non-element nodes are skipped. WriteXml emits the lists first and then, in
 * a fixed order, only the non-null settings. CloneMembers calls Clone on every list item and every
 * set property.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Linq;

namespace FenlaNor.AMS.Reporting {
	public sealed class ReportGrid {

		public const string ElementName = "reportGrid";

		/// <summary>
		/// The reader matches children by these names, while the list items and panels write their
		/// own element names. These constants must therefore equal what those classes write, or a
		/// written grid skips them when read back.
		/// </summary>
		private const string _childDataSource = "reportGridDataSourceRecord";
		private const string _childColumns = "reportGridColumn";
		private const string _childSearchPanel = "searchPanel";
		private const string _childGroupPanel = "groupPanel";
		private const string _childColumnChooser = "columnChooser";
		private const string _childSummary = "summary";
		private const string _childFilterRow = "filterRow";
		private const string _childExport = "export";
		private const string _childAllowColumnResizing = "allowColumnResizing";
		private const string _childAllowColumnReordering = "allowColumnReordering";
		private const string _childWordWrapEnabled = "wordWrapEnabled";
		private const string _childHorizontalLineThickness = "horizontalLineThickness";
		private const string _childVerticalLineThickness = "verticalLineThickness";
		private const string _childHorizontalLineColor = "horizontalLineColor";
		private const string _childVerticalLineColor = "verticalLineColor";
		private const string _childRowHoverBackgroundColor = "rowHoverBackgroundColor";
		private const string _childRowHoverTextColor = "rowHoverTextColor";
		private const string _childRowBackgroundColor = "rowBackgroundColor";
		private const string _childRowTextColor = "rowTextColor";
		/// <summary>
		/// Starts empty rather than null, so a grid built with the public constructor can be
		/// appended to at once; CloneMembers or a setter may still make it null, and WriteXml
		/// allows for that.
		/// </summary>
		public List<ReportGridDataSourceRecord> DataSource { get; set; } = new List<ReportGridDataSourceRecord>();

		public List<ReportGridColumn> Columns { get; set; } = new List<ReportGridColumn>();

		public Export Export { get; set; }

		public Summary Summary { get; set; }

		public SearchPanel SearchPanel { get; set; }

		public GroupPanel GroupPanel { get; set; }

		public ColumnChooser ColumnChooser { get; set; }

		public FilterRow FilterRow { get; set; }

		/// <summary>
		/// Each of these ReportExpression settings is null when it is absent from the XML; WriteXml
		/// and CloneMembers treat null as not set.
		/// </summary>
		public ReportExpression AllowColumnResizing { get; set; }

		public ReportExpression AllowColumnReordering { get; set; }
		
		public ReportExpression WordWrapEnabled { get; set; }

		public ReportExpression VerticalLineThickness { get; set; }

		public ReportExpression HorizontalLineThickness { get; set; }

		public ReportExpression HorizontalLineColor { get; set; }

		public ReportExpression VerticalLineColor { get; set; }

		public ReportExpression RowHoverBackgroundColor { get; set; }

		public ReportExpression RowHoverTextColor { get; set; }

		public ReportExpression RowBackgroundColor { get; set; }

		public ReportExpression RowTextColor { get; set; }

		public ReportGrid(){}

		/// <summary>
		/// Accepts a reader on the reportGrid element or one not yet read (NodeType None), which is
		/// first moved onto its root element; any other position makes the constructor throw.
		/// </summary>
		public static ReportGrid CreateFromXml( XmlReader reader) {
			if ( reader.NodeType == XmlNodeType.None) {
				reader.Read();
				reader.MoveToContent();
			}
			return new ReportGrid( reader);
		}

		private ReportGrid( XmlReader reader) {
			var invariantCulture = CultureInfo.InvariantCulture;

			// For example, a reader on <summary> fails with "Invalid node = Element/summary".
			if ( reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) {
				throw new InvalidOperationException( "Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			} 
			// Parsing starts from fresh empty lists, so repeated record and column elements are
			// appended in document order.
			DataSource = new List<ReportGridDataSourceRecord>();
			Columns = new List<ReportGridColumn>();
			SearchPanel = null;
			GroupPanel = null;
			ColumnChooser = null;
			FilterRow = null;
			AllowColumnReordering = null;
			AllowColumnResizing = null;
			WordWrapEnabled = null;
			HorizontalLineColor = null;
			HorizontalLineThickness = null;
			VerticalLineColor = null;
			VerticalLineThickness = null;
			RowHoverBackgroundColor = null;
			RowHoverTextColor = null;
			RowBackgroundColor = null;
			RowTextColor = null;
			Summary = null;
			Export = null;
			// An empty <reportGrid/> has no children and no end tag, so the loop is skipped and
			// only the final Read runs.
			if ( !reader.IsEmptyElement) {
				reader.Read();
				// Stops at reportGrid's end tag, with NodeType None guarding against input that
				// ends early; the loop moves on because each child parser consumes its own element
				// and Skip consumes anything else.
				while( reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement) {
					if ( reader.NodeType == XmlNodeType.Element) {
						string text = reader.Name;
						switch ( text) {
								case _childDataSource:
									// No duplicate check here: every record element adds one more
									// entry, and the same holds for columns below.
									DataSource.Add( ReportGridDataSourceRecord.CreateFromXml( reader));
									break;
								case _childColumns:
									Columns.Add( ReportGridColumn.CreateFromXml( reader));
									break;
								case _childSearchPanel:
									// A second searchPanel throws "Duplicate searchPanel" instead
									// of overwriting the first.
									if ( SearchPanel != null) throw new InvalidOperationException( "Duplicate " + text);
									// SearchPanel names both the property and its type here; C#
									// binds the static CreateFromXml call to the type, and the
									// same holds for the other panel cases.
									SearchPanel = SearchPanel.CreateFromXml( reader);
									break;
								case _childGroupPanel:
									if ( GroupPanel != null) throw new InvalidOperationException( "Duplicate " + text);
									GroupPanel = GroupPanel.CreateFromXml( reader);
									break;
								case _childExport:
									if ( Export != null) throw new InvalidOperationException( "Duplicate " + text);
									Export = Export.CreateFromXml( reader);
									break;
								case _childColumnChooser:
									if ( ColumnChooser != null) throw new InvalidOperationException( "Duplicate " + text);
									ColumnChooser = ColumnChooser.CreateFromXml( reader);
									break;
								case _childFilterRow:
									if ( FilterRow != null) throw new InvalidOperationException( "Duplicate " + text);
									FilterRow = FilterRow.CreateFromXml( reader);
									break;
								case _childSummary:
									if ( Summary != null) throw new InvalidOperationException( "Duplicate " + text);
									Summary = Summary.CreateFromXml( reader);
									break;
								case _childAllowColumnReordering:
									if ( AllowColumnReordering != null) throw new InvalidOperationException( "Duplicate " + text);
									// ReportExpression takes the element name from the caller
									// because the same type is read here under eleven different
									// names.
									AllowColumnReordering = ReportExpression.CreateFromXml( reader, _childAllowColumnReordering);
									break;
								case _childAllowColumnResizing:
									if ( AllowColumnResizing != null) throw new InvalidOperationException( "Duplicate " + text);
									AllowColumnResizing = ReportExpression.CreateFromXml( reader, _childAllowColumnResizing);
									break;
								case _childWordWrapEnabled:
									if ( WordWrapEnabled != null) throw new InvalidOperationException( "Duplicate " + text);
									WordWrapEnabled = ReportExpression.CreateFromXml( reader, _childWordWrapEnabled);
									break;
								case _childVerticalLineColor:
									if ( VerticalLineColor != null) throw new InvalidOperationException( "Duplicate " + text);
									VerticalLineColor = ReportExpression.CreateFromXml( reader, _childVerticalLineColor);
									break;
								case _childVerticalLineThickness:
									if ( VerticalLineThickness != null) throw new InvalidOperationException( "Duplicate " + text);
									VerticalLineThickness = ReportExpression.CreateFromXml( reader, _childVerticalLineThickness);
									break;
								case _childHorizontalLineThickness:
									if ( HorizontalLineThickness != null) throw new InvalidOperationException( "Duplicate " + text);
									HorizontalLineThickness = ReportExpression.CreateFromXml( reader, _childHorizontalLineThickness);
									break;
								case _childHorizontalLineColor:
									if ( HorizontalLineColor != null) throw new InvalidOperationException( "Duplicate " + text);
									HorizontalLineColor = ReportExpression.CreateFromXml( reader, _childHorizontalLineColor);
									break;
								case _childRowHoverBackgroundColor:
									if ( RowHoverBackgroundColor != null) throw new InvalidOperationException( "Duplicate " + text);
									RowHoverBackgroundColor = ReportExpression.CreateFromXml( reader, _childRowHoverBackgroundColor);
									break;
								case _childRowHoverTextColor:
									if ( RowHoverTextColor != null) throw new InvalidOperationException( "Duplicate " + text);
									RowHoverTextColor = ReportExpression.CreateFromXml( reader, _childRowHoverTextColor);
									break;
								case _childRowBackgroundColor:
									if ( RowBackgroundColor != null) throw new InvalidOperationException( "Duplicate " + text);
									RowBackgroundColor = ReportExpression.CreateFromXml( reader, _childRowBackgroundColor);
									break;
								case _childRowTextColor:
									if ( RowTextColor != null) throw new InvalidOperationException( "Duplicate " + text);
									RowTextColor = ReportExpression.CreateFromXml( reader, _childRowTextColor);
									break;
								default:
									// Unknown child elements are skipped together with their whole
									// subtree, so extra elements do not stop parsing.
									reader.Skip();
									break;
						}
					} else {
						// Whitespace, text and comments between children are skipped as well.
						reader.Skip();
					}
				}
			}
			// Moves past </reportGrid> or past the empty element, leaving the reader on the next
			// sibling for the caller.
			reader.Read();
		} // end of constructor

		public void WriteXml( XmlWriter writer) {
				var invariantCulture = CultureInfo.InvariantCulture;
				writer.WriteStartElement( ElementName);
					// Lists are written first, one element per item in list order, which is the
					// order they are read back into; a null list writes nothing and reads back as
					// an empty list.
					if ( DataSource != null) foreach( var x in DataSource) {
						x.WriteXml( writer);
					}
					if ( Columns != null) foreach( var x in Columns) {
						x.WriteXml( writer);
					}
					// These settings are written in a fixed order that differs from the order of
					// the read switch; the reader accepts any order, so round trips are
					// unaffected.
					if ( AllowColumnResizing != null) AllowColumnResizing.WriteXml( writer, _childAllowColumnResizing);
					if ( AllowColumnReordering != null) AllowColumnReordering.WriteXml( writer, _childAllowColumnReordering);
					if ( WordWrapEnabled != null) WordWrapEnabled.WriteXml( writer, _childWordWrapEnabled);
					if ( HorizontalLineColor != null) HorizontalLineColor.WriteXml( writer, _childHorizontalLineColor);
					if ( HorizontalLineThickness != null) HorizontalLineThickness.WriteXml( writer, _childHorizontalLineThickness);
					if ( VerticalLineColor != null) VerticalLineColor.WriteXml( writer, _childVerticalLineColor);
					if ( VerticalLineThickness != null) VerticalLineThickness.WriteXml( writer, _childVerticalLineThickness);
					if ( RowHoverTextColor != null) RowHoverTextColor.WriteXml( writer, _childRowHoverTextColor);
					if ( RowHoverBackgroundColor != null) RowHoverBackgroundColor.WriteXml( writer, _childRowHoverBackgroundColor);
					if ( RowTextColor != null) RowTextColor.WriteXml( writer, _childRowTextColor);
					if ( RowBackgroundColor != null) RowBackgroundColor.WriteXml( writer, _childRowBackgroundColor);
					// Panels and the summary write their own element names, which must match the
					// reader's constants.
					if ( SearchPanel != null) SearchPanel.WriteXml( writer);
					if ( GroupPanel != null) GroupPanel.WriteXml( writer);
					if ( Export != null) Export.WriteXml( writer);
					if ( ColumnChooser != null) ColumnChooser.WriteXml( writer);
					if ( FilterRow != null) FilterRow.WriteXml( writer);
					if ( Summary != null) Summary.WriteXml( writer);
				writer.WriteEndElement();
			} // end of WriteXml

		public ReportGrid Clone() {
			return CreateCopy( this);
		}

		public static ReportGrid CreateCopy( ReportGrid from) {
			// The public constructor gives empty lists, which CloneMembers then replaces.
			ReportGrid to = new ReportGrid();
			CloneMembers( from, to);
			return to;
		}
		private static void CloneMembers( ReportGrid from, ReportGrid to) {
				// Each item is cloned into a new list, so adding to or removing from the copy's
				// lists leaves the source lists unchanged; a null list stays null.
				to.Columns = from.Columns == null ? null : from.Columns.Select( x => x.Clone()).ToList();
				to.DataSource = from.DataSource == null ? null : from.DataSource.Select( x => x.Clone()).ToList();
				to.SearchPanel = from.SearchPanel == null ? null : from.SearchPanel.Clone();
				to.ColumnChooser = from.ColumnChooser == null ? null : from.ColumnChooser.Clone();
				to.GroupPanel = from.GroupPanel == null ? null : from.GroupPanel.Clone();
				to.FilterRow = from.FilterRow == null ? null : from.FilterRow.Clone();
				to.AllowColumnResizing = from.AllowColumnResizing == null ? null : from.AllowColumnResizing.Clone();
				to.AllowColumnReordering = from.AllowColumnReordering == null ? null : from.AllowColumnReordering.Clone();
				to.WordWrapEnabled = from.WordWrapEnabled == null ? null : from.WordWrapEnabled.Clone();
				to.HorizontalLineColor = from.HorizontalLineColor == null ? null : from.HorizontalLineColor.Clone();
				to.HorizontalLineThickness = from.HorizontalLineThickness == null ? null : from.HorizontalLineThickness.Clone();
				to.VerticalLineColor = from.VerticalLineColor == null ? null : from.VerticalLineColor.Clone();
				to.VerticalLineThickness = from.VerticalLineThickness == null ? null : from.VerticalLineThickness.Clone();
				to.RowHoverBackgroundColor = from.RowHoverBackgroundColor == null ? null : from.RowHoverBackgroundColor.Clone();
				to.RowHoverTextColor = from.RowHoverTextColor == null ? null : from.RowHoverTextColor.Clone();
				to.RowBackgroundColor = from.RowBackgroundColor == null ? null : from.RowBackgroundColor.Clone();
				to.RowTextColor = from.RowTextColor == null ? null : from.RowTextColor.Clone();
				to.Summary = from.Summary == null ? null : from.Summary.Clone();
				to.Export = from.Export == null ? null : from.Export.Clone();
		}
	}
}
