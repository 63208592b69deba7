/*
 * Reads and writes an export XML element that holds optional enabled and orientation expressions
 * and any number of format expressions, and deep-copies it. Parsing accepts children in any order,
 * keeps format entries in document order and rejects a second enabled or orientation. WriteXml
 * emits enabled, then orientation, then every format, skipping whatever is null. For example,
 * <export><format/><enabled/><format/></export> parses to Enabled plus two Formats and is written
 * back as enabled, format, format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
	public class Export
	{
		public const string ElementName = "export";

		// LOGICAL CHILDREN
		private const string _childEnabled = "enabled";
		private const string _childFormats = "format";
		private const string _childOrientation = "orientation";

		private ReportExpression _enabled_Value;
		public ReportExpression Enabled
		{
			get { return _enabled_Value; }
			set { _enabled_Value = value; }
		}

		private ReportExpression _orientation_Value;
		public ReportExpression Orientation
		{
			get { return _orientation_Value; }
			set { _orientation_Value = value; }
		}

		private List<ReportExpression> _formats_Value = new List<ReportExpression>();
		public List<ReportExpression> Formats
		{
			get { return _formats_Value; }
			set { _formats_Value = value; }
		}


		public static Export CreateFromXml(XmlReader reader)
		{
			if (reader.NodeType == XmlNodeType.None)
			{
				reader.Read();
				reader.MoveToContent();
			}
			return new Export(reader);
		}

		public Export()
		{
		}

		private Export(XmlReader reader)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			// Logical Children
			_enabled_Value = null;
			_orientation_Value = null;
			_formats_Value = new List<ReportExpression>();

			// Read child elements.
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				// The loop itself never advances the reader, so each branch relies on its call,
				// Skip or the expression parser, to leave the reader past the current child; it
				// ends at the export end tag or at end of input.
				while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
					if (reader.NodeType != XmlNodeType.Element)
						reader.Skip();
					else
					{
						string name = reader.Name;
						switch (name)
						{
							case _childFormats:
								// Repeated format elements are allowed; each one is appended, so
								// list order matches document order.
								this.Formats.Add(ReportExpression.CreateFromXml(reader, _childFormats));
								break;
							case _childEnabled:
								if (Enabled != null)
									throw new InvalidOperationException("Duplicate " + name);
								Enabled = ReportExpression.CreateFromXml(reader, _childEnabled);
								break;
							case _childOrientation:
								if (Orientation != null)
									throw new InvalidOperationException("Duplicate " + name);
								Orientation = ReportExpression.CreateFromXml(reader, _childOrientation);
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
			if (Enabled != null)
				Enabled.WriteXml(writer, Export._childEnabled);
			if (Orientation != null)
				Orientation.WriteXml(writer, Export._childOrientation);
			// A null Formats list writes no format elements, just as an empty one does.
			if (Formats != null)
				foreach (var item in Formats)
					item.WriteXml(writer, _childFormats);

			writer.WriteEndElement();
		}

		public Export Clone()
		{
			return CreateCopy(this);
		}
		public static Export CreateCopy(Export from)
		{
			Export result = new Export();
			CloneMembers(from, result);
			return result;
		}
		private static void CloneMembers(Export from, Export to)
		{
			to.Enabled = (from.Enabled == null) ? null : from.Enabled.Clone();
			to.Orientation = (from.Orientation == null) ? null : from.Orientation.Clone();
			// Formats is rebuilt item by item through Clone, so the copy gets its own list and its
			// own expression objects; a null list stays null.
			to.Formats = (from.Formats == null) ? null : from.Formats.Select(x => x.Clone()).ToList();
		}
	}
}
