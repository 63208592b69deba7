/*
 * Reads, writes and copies one calculateCustomSummaryItem XML element with optional name and
 * expression children, both held as ReportExpression values. CreateFromXml positions the reader,
 * and the private constructor walks the children in any order. WriteXml emits only the children
 * that are set, so a null property round-trips as an absent child.
 */
using DalneTor;
using System;
using System.Xml;
using System.Globalization;

namespace FenlaNor.AMS.Reporting {
	public class CalculateCustomSummaryItem {

		public const string ElementName = "calculateCustomSummaryItem";

		private const string _childName = "name";
		private const string _childExpression = "expression";

		public ReportExpression Name { get; set; }

		public ReportExpression Expression { get; set; }

		public static CalculateCustomSummaryItem CreateFromXml( XmlReader reader) {
			// A reader that has not been read yet sits at NodeType None; one Read plus
			// MoveToContent puts it on the root element, so a fresh reader can be passed straight
			// in.
			if ( reader.NodeType == XmlNodeType.None) {
				reader.Read();
				reader.MoveToContent();
			}
			return new CalculateCustomSummaryItem( reader);
		}

		public CalculateCustomSummaryItem(){}

		private CalculateCustomSummaryItem( XmlReader reader) {
			var invariantCulture = CultureInfo.InvariantCulture;

			if ( reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) {
				throw new InvalidOperationException( "Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			} 
			Name = null;
			Expression = null;
			if ( !reader.IsEmptyElement) {
				reader.Read();
				// Stops at this element's end tag or at end of input; unknown elements and
				// non-element nodes are skipped whole.
				while( reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement) {
					if ( reader.NodeType == XmlNodeType.Element) {
						string text = reader.Name;
						switch ( text) {
								case _childName:
									// A repeated name child throws "Duplicate name" instead of
									// replacing the first.
									if ( Name != null) throw new InvalidOperationException( "Duplicate " + text);
									Name = ReportExpression.CreateFromXml( reader, _childName);
									break;
								case _childExpression:
									if ( Expression != null) throw new InvalidOperationException( "Duplicate " + text);
									Expression = ReportExpression.CreateFromXml( reader, _childExpression);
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
			// Moves past the end tag, or past the element itself when it is empty, so the caller's
			// reader sits on the next node.
			reader.Read();
		} // end of constructor

		public void WriteXml( XmlWriter writer) {
				var invariantCulture = CultureInfo.InvariantCulture;
				writer.WriteStartElement( ElementName);
					if ( Name != null) Name.WriteXml( writer, _childName);
					if ( Expression != null) Expression.WriteXml( writer, _childExpression);
				writer.WriteEndElement();
			} // end of WriteXml

		public CalculateCustomSummaryItem Clone() {
			return CreateCopy( this);
		}

		public static CalculateCustomSummaryItem CreateCopy( CalculateCustomSummaryItem from) {
			CalculateCustomSummaryItem to = new CalculateCustomSummaryItem();
			CloneMembers( from, to);
			return to;
		}
		private static void CloneMembers( CalculateCustomSummaryItem from, CalculateCustomSummaryItem to) {
				// Each set expression gets its own Clone; null stays null.
				to.Name = from.Name == null ? null : from.Name.Clone();
				to.Expression = from.Expression == null ? null : from.Expression.Clone();
		}
	}
}
