/*
 * Describes a font by name, size, bold and italic in readonly fields, built from values or read
 * from a font element. Reading starts from the default values and overrides them with any
 * attributes present. Writing always includes the name and omits size, bold and italic when they
 * equal those defaults, so omitted attributes read back unchanged. FontsAreEquivalent compares
 * fonts by value, which lets callers skip writing a font equal to their own default.
 */
using System;
using System.Xml;
using System.Globalization;

namespace FenlaNor.AMS.Reporting {
	public sealed class ReportFontXml {
		public const string ElementName = "font";
		private const string _attributeName = "name";
		private const string _attributeSize = "size";
		private const string _attributeBold = "bold";
		private const string _attributeItalic = "italic";
		public const string DefaultName = "Verdana";
		public const double DefaultSize = 8;
		public const bool DefaultBold = false;
		public const bool DefaultItalic = false;

		public readonly string Name;
		public readonly double Size;
		public readonly bool Bold;
		public readonly bool Italic;

		public static ReportFontXml CreateFromParams(string name, double size, bool bold, bool italic) {
			return new ReportFontXml(name, size, bold, italic);
		}

		public static ReportFontXml CreateDefault() {
			return CreateFromParams(DefaultName, DefaultSize, DefaultBold, DefaultItalic);
		}

		public static ReportFontXml CreateFromXml(XmlReader reader) {
			return new ReportFontXml(reader);
		}

		public static readonly ReportFontXml Default = CreateFromParams(DefaultName, DefaultSize, DefaultBold, DefaultItalic);

		/// <summary>
		/// Compares all four fields, with an exact comparison of Size. A null argument throws a
		/// NullReferenceException.
		/// </summary>
		public static bool FontsAreEquivalent(ReportFontXml font1, ReportFontXml font2) {
			if (font1.Name != font2.Name) return false;
			if (font1.Size != font2.Size) return false;
			if (font1.Bold != font2.Bold) return false;
			if (font1.Italic != font2.Italic) return false;
			return true;
		}

		private ReportFontXml(string name, double size, bool bold, bool italic) {
			Name = name;
			Size = size;
			Bold = bold;
			Italic = italic;
		}

		/// <summary>
		/// Expects the reader on the font element. Any child content is skipped, and the reader is
		/// left on the next node.
		/// </summary>
		private ReportFontXml(XmlReader reader) {
			IFormatProvider formatProvider = CultureInfo.InvariantCulture;
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			Name = DefaultName;
			Size = DefaultSize;
			Bold = DefaultBold;
			Italic = DefaultItalic;
			if (reader.MoveToFirstAttribute())
				do {
					switch (reader.Name) {
						case _attributeName: Name = reader.Value; break;
						// Uses the invariant culture, as WriteXml does, so a size such as 10.5
						// reads back the same whatever the current culture.
						case _attributeSize: Size = double.Parse(reader.Value, formatProvider); break;
						case _attributeBold: Bold = ReportUtils.ParseAttributeBoolean(reader.Value); break;
						case _attributeItalic: Italic = ReportUtils.ParseAttributeBoolean(reader.Value); break;
					}
				} while (reader.MoveToNextAttribute());
			reader.MoveToElement();
			reader.Skip();
		}

		public void WriteXml(XmlWriter writer) {
			IFormatProvider formatProvider = CultureInfo.InvariantCulture;
			writer.WriteStartElement(ElementName);
			// Unlike the other attributes, the name is written even when it equals DefaultName.
			writer.WriteAttributeString(_attributeName, Name);
			if (Size != DefaultSize) writer.WriteAttributeString(_attributeSize, Size.ToString(formatProvider));
			if (Bold != DefaultBold) writer.WriteAttributeString(_attributeBold, ReportUtils.BooleanToAttributeString(Bold));
			if (Italic != DefaultItalic) writer.WriteAttributeString(_attributeItalic, ReportUtils.BooleanToAttributeString(Italic));
			writer.WriteEndElement();
		}
	}
}
