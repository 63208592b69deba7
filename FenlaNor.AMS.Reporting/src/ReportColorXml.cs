/*
 * Reads and writes a color packed into one int as alpha, red, green and blue bytes, from high to
 * low, stored as four decimal attributes of a named element. Attributes missing when reading give
 * alpha 0 and red, green and blue 255.
 */
using System;
using System.Globalization;
using System.Xml;

namespace FenlaNor.AMS.Reporting {
	/// <summary>
	/// Code for (de)serializing colors to/from XML.
	/// Note that colors are represented in ARGB format.
	/// </summary>
	public static class ReportColorXml {
		private const string _attributeA = "a";
		private const string _attributeR = "r";
		private const string _attributeG = "g";
		private const string _attributeB = "b";

		public static int ParseXml(XmlReader reader, string elementName) {
			IFormatProvider formatProvider = CultureInfo.InvariantCulture;
			if (reader.NodeType != XmlNodeType.Element || reader.Name != elementName) throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			byte a = 0;
			byte r = 255;
			byte g = 255;
			byte b = 255;
			if (reader.MoveToFirstAttribute())
				do {
					switch (reader.Name) {
						// byte.Parse throws for text outside 0 to 255 or text that is not a
						// number.
						case _attributeA: a = byte.Parse(reader.Value, formatProvider); break;
						case _attributeR: r = byte.Parse(reader.Value, formatProvider); break;
						case _attributeG: g = byte.Parse(reader.Value, formatProvider); break;
						case _attributeB: b = byte.Parse(reader.Value, formatProvider); break;
					}
				} while (reader.MoveToNextAttribute());
			reader.MoveToElement();
			// Skip moves past the whole element, children included, so the caller continues at the
			// next sibling.
			reader.Skip();
			// For example a=255, r=16, g=32, b=48 gives 0xFF102030. Any alpha of 128 or more sets
			// the sign bit, so the int is negative.
			return (a << 24) | (r << 16) | (g << 8) | b;
		}

		public static void WriteXml(string elementName, int colorArgb, XmlWriter writer) {
			IFormatProvider formatProvider = CultureInfo.InvariantCulture;
			writer.WriteStartElement(elementName);
			// Masking after the shift drops the copies of the sign bit that the right shift brings
			// in, so a negative value such as 0xFF102030 still writes a as 255.
			writer.WriteAttributeString(_attributeA, ((colorArgb >> 24) & 0xff).ToString(formatProvider));
			writer.WriteAttributeString(_attributeR, ((colorArgb >> 16) & 0xff).ToString(formatProvider));
			writer.WriteAttributeString(_attributeG, ((colorArgb >> 8) & 0xff).ToString(formatProvider));
			writer.WriteAttributeString(_attributeB, ((colorArgb >> 0) & 0xff).ToString(formatProvider));
			writer.WriteEndElement();
		}
	}
}
