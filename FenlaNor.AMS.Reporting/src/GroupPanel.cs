/*
 * Reads, writes and deep-copies a groupPanel XML element whose only recognised child is visible,
 * held as a ReportExpression. CreateFromXml accepts a reader that is on the element or not yet
 * started. The private constructor skips unknown children and non-element nodes, throws on a
 * second visible, and leaves the reader just past the element.
 */
using System;
using System.Xml;
using System.Globalization;

namespace FenlaNor.AMS.Reporting {
	public class GroupPanel {

		public const string ElementName = "groupPanel";

		private const string _childVisible = "visible";

		public ReportExpression Visible { get; set; }

		public static GroupPanel CreateFromXml( XmlReader reader) {
			if ( reader.NodeType == XmlNodeType.None) {
				reader.Read();
				reader.MoveToContent();
			}
			return new GroupPanel( reader);
		}

		public GroupPanel(){}

		private GroupPanel( XmlReader reader) {
			var invariantCulture = CultureInfo.InvariantCulture;

			if ( reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) {
				throw new InvalidOperationException( "Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			} 
			Visible = null;
			if ( !reader.IsEmptyElement) {
				reader.Read();
				// Text, comments and unknown elements are skipped, so only visible is kept; the
				// loop stops at groupPanel's end tag.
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
			reader.Read();
		}

		public void WriteXml( XmlWriter writer) {
				var invariantCulture = CultureInfo.InvariantCulture;
				writer.WriteStartElement( ElementName);
					// With Visible unset, the element is written empty as <groupPanel />, and it
					// reads back with Visible null.
					if ( Visible != null) Visible.WriteXml( writer, _childVisible);

				writer.WriteEndElement();
			} // end of WriteXml

		public GroupPanel Clone() {
			return CreateCopy( this);
		}

		public static GroupPanel CreateCopy( GroupPanel from) {
			GroupPanel to = new GroupPanel();
			CloneMembers( from, to);
			return to;
		}
		private static void CloneMembers( GroupPanel from, GroupPanel to) {
				// Visible is cloned, not shared, and null copies as null.
				to.Visible = from.Visible == null ? null : from.Visible.Clone();
		}
	}
}
