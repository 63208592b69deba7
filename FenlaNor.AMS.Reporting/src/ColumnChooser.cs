/*
 * Holds the optional visible expression of a column chooser and converts it to and from a
 * columnChooser XML element, with a deep copy. CreateFromXml positions the reader and hands off to
 * the private constructor, which reads the children and leaves the reader past the element.
 * WriteXml emits only what is set, and Clone copies through CreateCopy and CloneMembers.
 */
using System;
using System.Globalization;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
	public class ColumnChooser
	{
		public const string ElementName = "columnChooser";

		// LOGICAL CHILDREN
		private const string _childVisible = "visible";

		private ReportExpression _visible_Value;
		public ReportExpression Visible
		{
			get { return _visible_Value; }
			set { _visible_Value = value; }
		}


		public static ColumnChooser CreateFromXml(XmlReader reader)
		{
			// NodeType None means the reader has not been read yet; Read plus MoveToContent moves
			// it to the first content node, past any declaration, whitespace or comments, so the
			// constructor sees the root element.
			if (reader.NodeType == XmlNodeType.None)
			{
				reader.Read();
				reader.MoveToContent();
			}
			return new ColumnChooser(reader);
		}

		public ColumnChooser()
		{
		}

		private ColumnChooser(XmlReader reader)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			// Logical Children
			_visible_Value = null;

			// Read child elements.
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
					if (reader.NodeType != XmlNodeType.Element)
						reader.Skip();
					else
					{
						string name = reader.Name;
						switch (name)
						{
							case _childVisible:
								if (Visible != null)
									throw new InvalidOperationException("Duplicate " + name);
								Visible = ReportExpression.CreateFromXml(reader, _childVisible);
								break;
							default:
								reader.Skip();
								break;
						}
					}
			}

			// Moves past the end tag, or past the start tag when the element is self-closing, so a
			// caller's loop resumes at the next sibling.
			reader.Read();
		}

		public void WriteXml(XmlWriter writer)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ElementName);

			// Logical Children
			if (Visible != null)
				Visible.WriteXml(writer, ColumnChooser._childVisible);

			writer.WriteEndElement();
		}

		public ColumnChooser Clone()
		{
			return CreateCopy(this);
		}
		public static ColumnChooser CreateCopy(ColumnChooser from)
		{
			ColumnChooser result = new ColumnChooser();
			CloneMembers(from, result);
			return result;
		}
		private static void CloneMembers(ColumnChooser from, ColumnChooser to)
		{
			to.Visible = (from.Visible == null) ? null : from.Visible.Clone();
		}
	}
}
