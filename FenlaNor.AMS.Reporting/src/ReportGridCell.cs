/*
 * Reads, writes and copies one grid cell's formatting under an element name supplied by the
 * caller, so the same type can be read and written under any element name. Attributes give the
 * template flag, a template breakdown type and an optional linked control. Child elements give the
 * colours, link, tooltip, tooltip display mode and a ReportFontXml font, each allowed once. Unlike
 * the other readers, CreateFromXml does not advance a fresh reader, so the reader must already be
 * on the element.
 */
using System;
using System.Xml;
using System.Globalization;

namespace FenlaNor.AMS.Reporting {
	public class ReportGridCell {

		private const string _attributeIsTemplate = "isTemplate";
		private const string _attributeTemplateBreakdownType = "templateBreakdownType";
		private const string _childBackgroundColor = "backgroundColor";
		private const string _childTextColor = "textColor";
		private const string _childFont = "font";
		private const string _childLink = "link";
		private const string _childTooltip = "tooltip";
		private const string _childTooltipDisplayMode = "tooltipDisplayMode";
		private const string _attributeLinkedControl = "linkedControl";
		/// <summary>
		/// Stays false unless the isTemplate attribute sets it; WriteXml writes that attribute only
		/// when it is true.
		/// </summary>
		public bool IsTemplate;

		public ReportExpression BackgroundColor { get; set; }

		public ReportExpression TextColor { get; set; }

		public ReportFontXml Font { get; set; }
		public ReportExpression Link { get; set; }
		public ReportExpression Tooltip { get; set; }
		public ReportExpression TooltipDisplayMode { get; set; }

		/// <summary>
		/// None_ means absent: it is both the default and the value WriteXml leaves out, so an
		/// omitted attribute reads back as None_.
		/// </summary>
		public ReportBreakdownType TemplateBreakdownType = ReportBreakdownType.None_;

		public ReportGridCell(){}

		public static ReportGridCell CreateFromXml( XmlReader reader, string ElementName) {
			return new ReportGridCell( reader, ElementName);
		}

		private ReportGridCell( XmlReader reader,   string ElementName) {
			var invariantCulture = CultureInfo.InvariantCulture;

			if ( reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) {
				throw new InvalidOperationException( "Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			} 
			// Link is cleared before the attributes are read, since a non-empty linkedControl
			// attribute can set it to a control reference; an empty one leaves it null.
			Link = null;
			// Walks every attribute and ignores names it does not know. MoveToElement then returns
			// the reader to the element, so that IsEmptyElement and Read below act on the element,
			// not on an attribute.
			if ( reader.MoveToFirstAttribute()) {
				do {
					switch ( reader.Name) {
						case _attributeIsTemplate:
							IsTemplate = ReportUtils.ParseAttributeBoolean( reader.Value);
							break;
						case _attributeTemplateBreakdownType:
							TemplateBreakdownType = ReportBreakdown.Type_Parse( reader.Value);
							break;
						case _attributeLinkedControl:
							if ( !string.IsNullOrEmpty( reader.Value)) {
								Link = ReportExpression.CreateControlReference( reader.Value);
							}
							break;
					}
				} while( reader.MoveToNextAttribute());
				reader.MoveToElement();
			}
			BackgroundColor = null;
			Font = null;
			TextColor = null;
			if ( !reader.IsEmptyElement) {
				reader.Read();
				while( reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement) {
					if ( reader.NodeType == XmlNodeType.Element) {
						string text = reader.Name;
						switch ( text) {
								case _childLink:
									// If linkedControl already set Link, a link child counts as a
									// duplicate and throws "Duplicate link", so a cell takes its
									// link from one source only.
									if ( Link != null) throw new InvalidOperationException( "Duplicate " + text);
									Link = ReportExpression.CreateFromXml( reader, _childLink);
									break;
								case _childTooltip:
									if ( Tooltip != null) throw new InvalidOperationException( "Duplicate " + text);
									Tooltip = ReportExpression.CreateFromXml( reader, _childTooltip);
									break;
								case _childTooltipDisplayMode:
									if ( TooltipDisplayMode != null) throw new InvalidOperationException( "Duplicate " + text);
									TooltipDisplayMode = ReportExpression.CreateFromXml( reader, _childTooltipDisplayMode);
									break;
								case _childTextColor:
									if ( TextColor != null) throw new InvalidOperationException( "Duplicate " + text);
									TextColor = ReportExpression.CreateFromXml( reader, _childTextColor);
									break;
								case _childBackgroundColor:
									if ( BackgroundColor != null) throw new InvalidOperationException( "Duplicate " + text);
									BackgroundColor = ReportExpression.CreateFromXml( reader, _childBackgroundColor);
									break;
								case _childFont:
									if ( Font != null) throw new InvalidOperationException( "Duplicate " + text);
									Font = ReportFontXml.CreateFromXml( reader);
									break;
								default:
									reader.Skip();
									break;
						}
					} else {
						reader.Skip();
					}
				}
			}
			// Moves past the cell's end tag, or past the element itself when it is empty.
			reader.Read();
		} // end of constructor

		public void WriteXml( XmlWriter writer, string ElementName) {
				var invariantCulture = CultureInfo.InvariantCulture;
				writer.WriteStartElement( ElementName);
					// Defaults are left out: with IsTemplate false and TemplateBreakdownType
					// None_, the element gets no attributes, and reading it back gives the same
					// defaults.
					if ( IsTemplate) writer.WriteAttributeString( _attributeIsTemplate, ReportUtils.BooleanToAttributeString( IsTemplate));
					if ( TemplateBreakdownType != ReportBreakdownType.None_) writer.WriteAttributeString( _attributeTemplateBreakdownType, ReportBreakdown.Type_ToString( TemplateBreakdownType));
					if ( BackgroundColor != null) BackgroundColor.WriteXml( writer, _childBackgroundColor);
					if ( TextColor != null) TextColor.WriteXml( writer, _childTextColor);
					// linkedControl is never written, so a Link read from that attribute is
					// written back, and later read, as a link child element.
					if ( Link != null) Link.WriteXml( writer, _childLink);
					if ( Tooltip != null) Tooltip.WriteXml( writer, _childTooltip);
					if ( TooltipDisplayMode != null) TooltipDisplayMode.WriteXml( writer, _childTooltipDisplayMode);
					if ( Font != null) Font.WriteXml( writer);
				writer.WriteEndElement();
			} // end of WriteXml

		public ReportGridCell Clone() {
			return CreateCopy( this);
		}

		public static ReportGridCell CreateCopy( ReportGridCell from) {
			ReportGridCell to = new ReportGridCell();
			CloneMembers( from, to);
			return to;
		}
		private static void CloneMembers( ReportGridCell from, ReportGridCell to) {
				// Expressions are cloned one by one, and null stays null.
				to.BackgroundColor = from.BackgroundColor == null ? null : from.BackgroundColor.Clone();
				to.TextColor = from.TextColor == null ? null : from.TextColor.Clone();
				to.Link = from.Link == null ? null : from.Link.Clone();
				to.Tooltip = from.Tooltip == null ? null : from.Tooltip.Clone();
				to.TooltipDisplayMode = from.TooltipDisplayMode == null ? null : from.TooltipDisplayMode.Clone();
				to.TemplateBreakdownType = from.TemplateBreakdownType;
				to.IsTemplate = from.IsTemplate;
				// Font is shared with the source rather than cloned: ReportFontXml is immutable, so
				// a font set on the copy later does not reach the original.
				to.Font = from.Font;
		}
	}
}
