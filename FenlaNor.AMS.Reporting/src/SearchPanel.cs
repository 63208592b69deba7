/*
 * Reads, writes and deep-copies a searchPanel XML element that carries at most one visible child,
 * stored as a ReportExpression. CreateFromXml first advances a reader still at NodeType None onto
 * its root element. The private constructor then requires the searchPanel element, throws
 * "Duplicate visible" on a repeat, ignores other nodes and reads past the end tag.
 */
using System;
using System.Xml;
using System.Globalization;

namespace FenlaNor.AMS.Reporting {
	public class SearchPanel {

		public const string ElementName = "searchPanel";

		private const string _childVisible = "visible";

		public ReportExpression Visible { get; set; }

		public static SearchPanel CreateFromXml( XmlReader reader) {
			if ( reader.NodeType == XmlNodeType.None) {
				reader.Read();
				reader.MoveToContent();
			}
			return new SearchPanel( reader);
		}

		public SearchPanel(){}

		private SearchPanel( XmlReader reader) {
			var invariantCulture = CultureInfo.InvariantCulture;

			if ( reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) {
				throw new InvalidOperationException( "Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			} 
			Visible = null;
			if ( !reader.IsEmptyElement) {
				reader.Read();
				// Ends at searchPanel's end tag or at end of input; anything other than visible is
				// skipped whole.
				while( reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement) {
					if ( reader.NodeType == XmlNodeType.Element) {
						string text = reader.Name;
						switch ( text) {
							case _childVisible:
								if ( Visible != null) throw new InvalidOperationException( "Duplicate " + text);
								Visible = ReportExpression.CreateFromXml( reader, _childVisible);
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
			// Steps past the end tag or the empty element, so the parent's loop sees the next
			// sibling.
			reader.Read();
		}

		public void WriteXml( XmlWriter writer) {
				var invariantCulture = CultureInfo.InvariantCulture;
				writer.WriteStartElement( ElementName);
					// An unset Visible leaves an empty <searchPanel />, which reads back with
					// Visible null.
					if ( Visible != null) Visible.WriteXml( writer, _childVisible);

				writer.WriteEndElement();
			} // end of WriteXml

		public SearchPanel Clone() {
			return CreateCopy( this);
		}

		public static SearchPanel CreateCopy( SearchPanel from) {
			SearchPanel to = new SearchPanel();
			CloneMembers( from, to);
			return to;
		}
		private static void CloneMembers( SearchPanel from, SearchPanel to) {
				// Visible is cloned, not shared, and null copies as null.
				to.Visible = from.Visible == null ? null : from.Visible.Clone();
		}
	}
}
