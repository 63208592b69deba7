/*
 * Describes a labelled selection on one field, with a default set and a white list of integer
 * values. Like the limit field, it stores the field as a type and name pair behind the Field
 * string, and it is built from a selection XML element, from values, or by copying. The two
 * integer lists travel in XML as '~'-separated attributes, parsed on read and joined on write, so
 * [1, 4, 7] is written as "1~4~7" and read back the same.
 */
using System;
using System.Xml;
using System.Linq;

namespace FenlaNor.AMS.Reporting {
	public sealed class ReportBreakdownSelection {
		public string Text { get; set; }

		private ReportBreakdownSelection() {
		}

		private ReportBreakdownSelection(XmlReader reader) {
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName) {
				throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);
			}

			string text = null;
			string field = null;
			// Both lists start empty, so an element without these attributes still gets non-null
			// arrays.
			var defaultSelection = new int[]{};
			var whiteList = new int[]{};
			if (reader.MoveToFirstAttribute()) {
				do {
					// ReSharper disable once SwitchStatementMissingSomeCases
					switch (reader.Name) {
						case _attributeText:
							if (null != text) {
								throw new InvalidOperationException("Duplicate text attribute");
							}

							text = reader.Value;
							break;
						case _attributeField:
							if (null != field) {
								throw new InvalidOperationException("Duplicate field attribute");
							}

							field = reader.Value;
							break;
						case _attributeDefaultSelection:
							// An empty attribute yields an empty array, since splitting an empty
							// string gives one empty piece that int.Parse cannot read.
							if (string.IsNullOrEmpty(reader.Value))
							{
								defaultSelection = new int[] { };
							}
							else
                            {
								// Each piece must be an integer; int.Parse throws FormatException
								// otherwise, for example on "1~~3" with its empty middle piece.
								defaultSelection = reader.Value.Split(_defaultSelectionSep).Select(x => int.Parse(x)).ToArray();
                            }
							
							break;
						case _attributeWhiteList:
							{
								if (string.IsNullOrEmpty(reader.Value))
								{
									whiteList = new int[] { };
								}
								else
								{
									whiteList = reader.Value.Split(_whiteListSep).Select(x => int.Parse(x)).ToArray();
								}
							}
							break;
					}
				} while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}

			// A missing text attribute becomes an empty string; a missing field is passed on to
			// the Field setter as null.
			if (null == text) {
				text = String.Empty;
			}

			Text = text;
			Field = field;
			DefaultSelection = defaultSelection;
			WhiteList = whiteList;

			//reject any elements
			reader.Skip();
		}

		public static ReportBreakdownSelection CreateCopy(ReportBreakdownSelection from) {
			var to = new ReportBreakdownSelection();
			CloneMembers(from, to);
			return to;
		}

		public static ReportBreakdownSelection CreateFromXml(XmlReader reader) {
			return new ReportBreakdownSelection(reader);
		}

		public static ReportBreakdownSelection CreateFromValues(string text, string field,
			int[] defaultSelection, int[] whiteList) {
			ReportBreakdownType fieldType;
			string fieldName;
			ReportBreakdownCondition.ParseField(field, out fieldType, out fieldName);
			return CreateFromValues(text, fieldType, fieldName, defaultSelection, whiteList);
		}

		public static ReportBreakdownSelection CreateFromValues(string text, ReportBreakdownType fieldType,
			string fieldName, int[] defaultSelection, int[] whiteList) {
			// Stores the pair and arrays as given; the arrays are not copied, so the caller and
			// the instance share them.
			return new ReportBreakdownSelection {
				Text = text,
				_fieldType = fieldType,
				_fieldName = fieldName,
				DefaultSelection = defaultSelection,
				_whiteList = whiteList
			};
		}

		public string Field {
			get {
				return ReportBreakdownCondition.FieldToString(_fieldType, _fieldName);
			}
			set {
				ReportBreakdownCondition.ParseField(value, out _fieldType, out _fieldName);
			}
		}

		public ReportBreakdownType RawFieldType { get { return _fieldType; } }
		/// <summary>
		/// The getter and setter hand over the array itself, not a copy.
		/// </summary>
		public int[] WhiteList { get { return _whiteList; } set { _whiteList = value; } }
		public int[] DefaultSelection { get { return _defaultSelection; } set { _defaultSelection = value; } }
		public string RawFieldName { get { return _fieldName; } }

		public void WriteXml(XmlWriter writer) {
			writer.WriteStartElement(ElementName);
			writer.WriteAttributeString(_attributeText, Text);
			writer.WriteAttributeString(_attributeField, Field);			
			// An empty array joins to an empty string, which the reader turns back into an empty
			// array.
			writer.WriteAttributeString(_attributeDefaultSelection, string.Join(_defaultSelectionSep.ToString(), DefaultSelection));
			writer.WriteAttributeString(_attributeWhiteList, string.Join(_defaultSelectionSep.ToString(), WhiteList));
			writer.WriteEndElement();
		}

		public ReportBreakdownSelection Clone() {
			return CreateCopy(this);
		}

		private static void CloneMembers(ReportBreakdownSelection from, ReportBreakdownSelection to) {
			to.Text = from.Text;
			to._fieldType = from._fieldType;
			to._fieldName = from._fieldName;
			// ToArray gives the copy its own arrays, so changing an element in one object's array
			// does not affect the other.
			to.DefaultSelection = from.DefaultSelection.ToArray();
			to.WhiteList = from.WhiteList.ToArray();
		}

		public const string ElementName = "selection";
		private const string _attributeText = "text";
		private const string _attributeField = "field";
		private const string _attributeDefaultSelection = "defaultSelection";
		private const string _attributeWhiteList = "whiteList";
		private ReportBreakdownType _fieldType = ReportBreakdownType.None_;
		private string _fieldName;
		private int[] _defaultSelection = new int[] { };
		private int[] _whiteList = new int[] { };
		private const char _defaultSelectionSep = '~';
		private const char _whiteListSep = '~';
	}
}
