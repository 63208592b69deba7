/*
 * Holds a single field reference, stored as a type and name pair and exposed as one string through
 * Field, which converts both ways via ReportBreakdownCondition. It is built from a limitField XML
 * element, from a field string or a raw pair, or by copying, and WriteXml writes the string form
 * back as the element's only attribute.
 */
using System;
using System.Xml;

namespace FenlaNor.AMS.Reporting {
	public sealed class ReportBreakdownLimitField {
		private ReportBreakdownType _fieldType = ReportBreakdownType.None_;
		private string _fieldName;

		private ReportBreakdownLimitField() {
		}

		/// <summary>
		/// Requires the reader on a limitField element; attributes other than field are ignored.
		/// </summary>
		private ReportBreakdownLimitField(XmlReader reader) {
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) {
				throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);
			}

			string field = null;
			if (reader.MoveToFirstAttribute()) {
				do {
					// ReSharper disable once SwitchStatementMissingSomeCases
					switch (reader.Name) {
						case _attributeField:
							if (null != field) {
								throw new InvalidOperationException("Duplicate field attribute");
							}

							field = reader.Value;
							break;
					}
				} while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}

			// An absent or empty field attribute is rejected before it reaches ParseField.
			if (string.IsNullOrEmpty(field)) {
				throw new InvalidOperationException("Missing/invalid field = " + field);
			}

			// The setter splits the string into _fieldType and _fieldName.
			Field = field;

			//reject any elements
			reader.Skip();
		}

		public static ReportBreakdownLimitField CreateCopy(ReportBreakdownLimitField from) {
			var to = new ReportBreakdownLimitField();
			CloneMembers(from, to);
			return to;
		}

		public static ReportBreakdownLimitField CreateFromXml(XmlReader reader) {
			return new ReportBreakdownLimitField(reader);
		}

		public static ReportBreakdownLimitField CreateFromValues(string field) {
			ReportBreakdownType fieldType;
			string fieldName;
			ReportBreakdownCondition.ParseField(field, out fieldType, out fieldName);
			return CreateFromValues(fieldType, fieldName);
		}

		/// <summary>
		/// Stores the pair as given, without the parsing that the string overload and the XML path
		/// go through.
		/// </summary>
		public static ReportBreakdownLimitField CreateFromValues(ReportBreakdownType fieldType,
			string fieldName) {
			return new ReportBreakdownLimitField {
				_fieldType = fieldType,
				_fieldName = fieldName
			};
		}

		public string Field {
			get {
				// Rebuilt from the stored pair on each read, so WriteXml writes the parsed form
				// rather than the original attribute text.
				return ReportBreakdownCondition.FieldToString(_fieldType, _fieldName);
			}
			set {
				ReportBreakdownCondition.ParseField(value, out _fieldType, out _fieldName);
			}
		}

		public ReportBreakdownType RawFieldType { get { return _fieldType; } }
		public string RawFieldName { get { return _fieldName; } }

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement(ElementName);
			writer.WriteAttributeString(_attributeField, Field);
			writer.WriteEndElement();
		}

		public ReportBreakdownLimitField Clone() {
			return CreateCopy(this);
		}

		private static void CloneMembers(ReportBreakdownLimitField from, ReportBreakdownLimitField to) {
			to._fieldType = from._fieldType;
			to._fieldName = from._fieldName;
		}

		public const string ElementName = "limitField";
		private const string _attributeField = "field";
	}
}
