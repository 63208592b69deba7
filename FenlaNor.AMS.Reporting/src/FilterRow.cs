/*
 * Models a filterRow element that carries one optional visible expression, with XML reading,
 * writing and deep copy. The public factory readies a fresh reader, the private constructor checks
 * the element name and fills Visible, and WriteXml writes the element back with the child only
 * when it is set.
 */
using System;
using System.Globalization;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
	public class FilterRow
	{
		public const string ElementName = "filterRow";

		// LOGICAL CHILDREN
		private const string _childVisible = "visible";

		private ReportExpression _visible_Value;
		public ReportExpression Visible
		{
			get { return _visible_Value; }
			set { _visible_Value = value; }
		}


		public static FilterRow CreateFromXml(XmlReader reader)
		{
			// A reader still at NodeType None is advanced to its first content node, so an unread
			// stream positioned before the root can be passed in directly.
			if (reader.NodeType == XmlNodeType.None)
			{
				reader.Read();
				reader.MoveToContent();
			}
			return new FilterRow(reader);
		}

		public FilterRow()
		{
		}

		private FilterRow(XmlReader reader)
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
								// A second visible child throws InvalidOperationException with the
								// message "Duplicate visible".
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

			reader.Read();
		}

		public void WriteXml(XmlWriter writer)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ElementName);

			// Logical Children
			if (Visible != null)
				Visible.WriteXml(writer, FilterRow._childVisible);

			writer.WriteEndElement();
		}

		public FilterRow Clone()
		{
			return CreateCopy(this);
		}
		public static FilterRow CreateCopy(FilterRow from)
		{
			FilterRow result = new FilterRow();
			CloneMembers(from, result);
			return result;
		}
		private static void CloneMembers(FilterRow from, FilterRow to)
		{
			// Clones the expression instead of sharing it, so later edits to the copy leave the
			// source untouched.
			to.Visible = (from.Visible == null) ? null : from.Visible.Clone();
		}
	}
}
