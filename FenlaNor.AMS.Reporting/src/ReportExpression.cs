/*
 * Holds one editable value whose kind, given by Type, selects which private field is meaningful: a
 * string, double, int or date literal, a binding with display and data fields plus an optional
 * data source, a formula, a control reference or a data grid cell reference. XML stores the kind
 * and the value as two attributes, and each kind is converted to and from a single string. A data
 * source child is allowed only on bindings. Formulas are parsed on demand and cached, and every
 * path that sets the formula text clears that cache.
 */
using System;
using System.Xml;
using System.Globalization;
using FenlaNor.AMS.Expressions;

namespace FenlaNor.AMS.Reporting {
	/// <summary>
	/// Representation of editable parameters for an expression.
	/// </summary>
	public sealed class ReportExpression {
		private const string _attributeType = "type";
		private const string _attributeValue = "value";
		private const string _childDataSource = "dataSource";
		/// <summary>
		/// Splits a binding value into its display field and data field at the first occurrence.
		/// </summary>
		private const char _bindingValueSep = '|';

		public ReportExpressionType Type;
		private string _literalStringValue;
		private double _literalDoubleValue;
		private int _literalInt32Value;
		private DateTime _literalDateTimeValue = DalneTor.Core.FP.UnknownDate;
		private string _bindingDisplayField;
		private string _bindingDataField;
		private string _formulaString;
		private string _controlReferenceString;
		private string _dataGridCellReferenceString;
		/// <summary>
		/// Cache for GetFormulaExpression, valid only while _formulaParsed is true.
		/// </summary>
		private Expression _formulaExpression;
		private bool _formulaParsed;
		private ReportDataSource _dataSource;

		public static ReportExpression CreateLiteral(string value) {
			return new ReportExpression(ReportExpressionType.LiteralString) { _literalStringValue = value };
		}

		public static ReportExpression CreateLiteral(double value) {
			return new ReportExpression(ReportExpressionType.LiteralDouble) { _literalDoubleValue = value };
		}

		public static ReportExpression CreateLiteral(int value) {
			return new ReportExpression(ReportExpressionType.LiteralInt32) { _literalInt32Value = value };
		}

		public static ReportExpression CreateLiteral(DateTime value) {
			return new ReportExpression(ReportExpressionType.LiteralDateTime) { _literalDateTimeValue = value };
		}

		public static ReportExpression CreateBinding(string displayField, string dataField, ReportDataSource dataSource) {
			return new ReportExpression(ReportExpressionType.Binding) { _bindingDisplayField = displayField, _bindingDataField = dataField, _dataSource = dataSource };
		}

		public static ReportExpression CreateFormula(string value) {
			return new ReportExpression(ReportExpressionType.Formula) { _formulaString = value, _formulaExpression = null, _formulaParsed = false };
		}

		public static ReportExpression CreateControlReference(string value) {
			return new ReportExpression(ReportExpressionType.ControlReference) { _controlReferenceString = value };
		}

		public static ReportExpression CreateDataGridCellReference(string value) {
			return new ReportExpression(ReportExpressionType.DataGridCellReference) { _dataGridCellReferenceString = value };
		}

		public static ReportExpression CreateCopy(ReportExpression from) {
			ReportExpression to = new ReportExpression(from.Type);
			CloneMembers(from, to);
			return to;
		}

		public static ReportExpression CreateFromXml(XmlReader reader, string elementName) {
			return new ReportExpression(reader, elementName);
		}

		/// <summary>
		/// Sets only Type; each factory then fills the one field that its type uses.
		/// </summary>
		private ReportExpression(ReportExpressionType expressionType) {
			Type = expressionType;
		}

		/// <summary>
		/// Leaves Type and all values at their field defaults.
		/// </summary>
		public ReportExpression() {
		}

		/// <summary>
		/// Reads the type and value attributes, then an optional dataSource child in embedded form,
		/// and leaves the reader past the element's end. A type attribute is required; an unknown
		/// type name throws in ReportExpressionType_Parse before the None_ check is reached.
		/// </summary>
		private ReportExpression(XmlReader reader, string elementName) {
			if (reader.NodeType != XmlNodeType.Element || reader.Name != elementName) throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			ReportExpressionType type = ReportExpressionType.None_;
			// An absent value attribute is parsed as empty text, which is accepted for the string,
			// formula, binding and reference kinds but makes the double, int and date parses
			// throw.
			string valueString = "";
			if (reader.MoveToFirstAttribute())
				do {
					switch (reader.Name) {
						case _attributeType: type = ReportExpressionType_Parse(reader.Value); break;
						case _attributeValue: valueString = reader.Value; break;
					}
				} while (reader.MoveToNextAttribute());
			reader.MoveToElement();
			if (type == ReportExpressionType.None_) throw new InvalidOperationException("Missing/invalid type = " + type.ToString());
			Type = type;
			Value_Parse(valueString);
			_dataSource = null;
			if (!reader.IsEmptyElement) {
				reader.Read();
				while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement) {
					switch (reader.NodeType) {
						case XmlNodeType.Element: {
								if (reader.Name == _childDataSource) {
									if (_dataSource != null) throw new InvalidOperationException("Duplicate dataSource");
									_dataSource = ReportDataSource.CreateFromXml(reader, false);
								} else {
									reader.Skip();
								}
								break;
							}
						default:
							reader.Skip();
							break;
					}
				}
			}
			reader.Read();
			// Checked after the whole element is read, so a data source under any non-binding kind
			// throws, with the raw value in the message.
			if (Type != ReportExpressionType.Binding && _dataSource != null) throw new InvalidOperationException("Data source set for non-binding " + Type.ToString() + " expression = " + valueString);
		}

		/// <summary>
		/// Maps the XML type names. ReportExpressionType_ToString is its inverse, so the two must
		/// change together.
		/// </summary>
		private static ReportExpressionType ReportExpressionType_Parse(string value) {
			switch (value) {
				case "string": return ReportExpressionType.LiteralString;
				case "double": return ReportExpressionType.LiteralDouble;
				case "int32": return ReportExpressionType.LiteralInt32;
				case "dateTime": return ReportExpressionType.LiteralDateTime;
				case "binding": return ReportExpressionType.Binding;
				case "formula": return ReportExpressionType.Formula;
				case "controlReference": return ReportExpressionType.ControlReference;
				case "dataGridCellReference": return ReportExpressionType.DataGridCellReference;
				default: throw new ArgumentOutOfRangeException(_attributeValue, "Unexpected value = " + value);
			}
		}

		private static string ReportExpressionType_ToString(ReportExpressionType value) {
			switch (value) {
				case ReportExpressionType.LiteralString: return "string";
				case ReportExpressionType.LiteralDouble: return "double";
				case ReportExpressionType.LiteralInt32: return "int32";
				case ReportExpressionType.LiteralDateTime: return "dateTime";
				case ReportExpressionType.Binding: return "binding";
				case ReportExpressionType.Formula: return "formula";
				case ReportExpressionType.ControlReference: return "controlReference";
				case ReportExpressionType.DataGridCellReference: return "dataGridCellReference";
				default: throw new ArgumentOutOfRangeException(_attributeValue, "Unexpected value = " + value.ToString());
			}
		}

		private void Value_Parse(string value) {
			IFormatProvider formatProvider = CultureInfo.InvariantCulture;
			switch (Type) {
				case ReportExpressionType.LiteralString: _literalStringValue = value; break;
				case ReportExpressionType.LiteralDouble: _literalDoubleValue = double.Parse(value, formatProvider); break;
				case ReportExpressionType.LiteralInt32: _literalInt32Value = int.Parse(value, formatProvider); break;
				case ReportExpressionType.LiteralDateTime: _literalDateTimeValue = DateTime.Parse(value, formatProvider); break;
				case ReportExpressionType.Binding: {
						// For example, Name|Id gives display Name and data Id; Name alone gives an
						// empty data field; a|b|c gives display a and data b|c.
						int pos = value.IndexOf(_bindingValueSep);
						if (pos >= 0) {
							_bindingDisplayField = value.Substring(0, pos);
							_bindingDataField = value.Substring(pos + 1);
						} else {
							_bindingDisplayField = value;
							_bindingDataField = "";
						}
						break;
					}
				case ReportExpressionType.Formula: {
						_formulaString = value;
						_formulaExpression = null;
						_formulaParsed = false;
						break;
					}
				case ReportExpressionType.ControlReference: _controlReferenceString = value; break;
				case ReportExpressionType.DataGridCellReference: _dataGridCellReferenceString = value; break;
				default: throw new InvalidOperationException("Unexpected type = " + Type.ToString());
			}
		}

		private string Value_ToString() {
			switch (Type) {
				case ReportExpressionType.LiteralString: return _literalStringValue;
				case ReportExpressionType.LiteralDouble: return _literalDoubleValue.ToString(CultureInfo.InvariantCulture);
				case ReportExpressionType.LiteralInt32: return _literalInt32Value.ToString(CultureInfo.InvariantCulture);
				// Writes with millisecond precision in invariant format, which Value_Parse reads
				// back with DateTime.Parse; anything finer than a millisecond is lost.
				case ReportExpressionType.LiteralDateTime: return _literalDateTimeValue.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
				// An empty data field writes the display field alone, which reads back with an
				// empty data field, so a null data field also returns as empty.
				case ReportExpressionType.Binding: return string.IsNullOrEmpty(_bindingDataField) ? _bindingDisplayField : (_bindingDisplayField + _bindingValueSep + _bindingDataField);
				case ReportExpressionType.Formula: return _formulaString;
				case ReportExpressionType.ControlReference: return _controlReferenceString;
				case ReportExpressionType.DataGridCellReference: return _dataGridCellReferenceString;
				default: throw new InvalidOperationException("Unexpected type = " + Type.ToString());
			}
		}

		public string LiteralStringValue { get { return _literalStringValue; } set { _literalStringValue = value; } }
		public double LiteralDoubleValue { get { return _literalDoubleValue; } set { _literalDoubleValue = value; } }
		public int LiteralInt32Value { get { return _literalInt32Value; } set { _literalInt32Value = value; } }
		public DateTime LiteralDateTimeValue { get { return _literalDateTimeValue; } set { _literalDateTimeValue = value; } }
		public string BindingDisplayField { get { return _bindingDisplayField; } set { _bindingDisplayField = value; } }
		public string BindingDataField { get { return _bindingDataField; } set { _bindingDataField = value; } }
		/// <summary>
		/// Setting the text clears the cached parse, so GetFormulaExpression parses the new text.
		/// </summary>
		public string FormulaString { get { return _formulaString; } set { _formulaString = value; _formulaExpression = null; _formulaParsed = false; } }
		public string ControlReferenceString { get { return _controlReferenceString; } set { _controlReferenceString = value; } }
		public string DataGridCellReferenceString { get { return _dataGridCellReferenceString; } set { _dataGridCellReferenceString = value; } }

		/// <summary>
		/// Parses _formulaString with the given functions only on the first call after the text was
		/// set, and later calls return the cached result even if they pass other functions. Text
		/// that fails to parse is replaced by an expression parsed from the fixed text 0/0, and the
		/// error message is discarded.
		/// </summary>
		public Expression GetFormulaExpression(IExpressionFunctions externalFunctions) {
			if (!_formulaParsed) {
				string error;
				if (!Expression.TryParse(_formulaString, externalFunctions, out _formulaExpression, out error)) {
					_formulaExpression = Expression.Parse("0/0", externalFunctions);
				}
				_formulaParsed = true;
			}
			return _formulaExpression;
		}

		public ReportDataSource DataSource { get { return _dataSource; } }

		public void WriteXml(XmlWriter writer, string elementName) {
			writer.WriteStartElement(elementName);
			writer.WriteAttributeString(_attributeType, ReportExpressionType_ToString(Type));
			writer.WriteAttributeString(_attributeValue, Value_ToString());
			// Written in embedded form, without id and name, which matches how the constructor
			// reads it.
			if (_dataSource != null) _dataSource.WriteXml(writer, false);
			writer.WriteEndElement();
		}

		public ReportExpression Clone() {
			return CreateCopy(this);
		}

		/// <summary>
		/// Copies the field of every kind whatever the Type and deep-copies the data source. The
		/// parsed formula is not shared, so each copy parses on its own first use.
		/// </summary>
		private static void CloneMembers(ReportExpression from, ReportExpression to) {
			to._literalStringValue = from._literalStringValue;
			to._literalDoubleValue = from._literalDoubleValue;
			to._literalInt32Value = from._literalInt32Value;
			to._literalDateTimeValue = from._literalDateTimeValue;
			to._bindingDisplayField = from._bindingDisplayField;
			to._bindingDataField = from._bindingDataField;
			to._formulaString = from._formulaString;
			to._controlReferenceString = from._controlReferenceString;
			to._dataGridCellReferenceString = from._dataGridCellReferenceString;
			to._formulaExpression = null;
			to._formulaParsed = false;
			to._dataSource = from._dataSource == null ? null : from._dataSource.Clone();
		}
	}
}
