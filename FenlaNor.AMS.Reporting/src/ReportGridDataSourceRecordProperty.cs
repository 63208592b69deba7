/*
 * Holds one name/value pair of expressions with the same two template attributes as its record,
 * and maps it to and from a reportGridDataSourceRecordProperty element. The constructor requires
 * the reader on that element, reads the attributes, then reads name and value in either order,
 * each at most once, and finishes past the element. WriteXml writes non-default attributes, then
 * name, then value. For example, a property element whose value child comes before its name child
 * reads fine and is written back with name first.
 */
using System;
using System.Globalization;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
	public class ReportGridDataSourceRecordProperty
	{
		public const string ElementName = "reportGridDataSourceRecordProperty";

		// LOGICAL ATTRIBUTES
		private const string _attributeIsTemplate = "isTemplate";
		private const string _attributeTemplateBreakdownType = "templateBreakdownType";

		// LOGICAL CHILDREN
		private const string _childName = "name";
		private const string _childValue = "value";

		private ReportExpression _name_Value;
		public ReportExpression Name
		{
			get { return _name_Value; }
			set { _name_Value = value; }
		}

		private ReportExpression _value_Value;
		public ReportExpression Value
		{
			get { return _value_Value; }
			set { _value_Value = value; }
		}

		// Logical Item Data
		public bool IsTemplate = false;
		public ReportBreakdownType TemplateBreakdownType = ReportBreakdownType.None_;



		public ReportGridDataSourceRecordProperty()
		{
		}

		public static ReportGridDataSourceRecordProperty CreateFromXml(XmlReader reader)
		{
			return new ReportGridDataSourceRecordProperty(reader);
		}
		private ReportGridDataSourceRecordProperty(XmlReader reader)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			// Any other node throws InvalidOperationException; unlike the factories that handle
			// NodeType None, this one does not advance a fresh reader, so it must be called with
			// the reader on the element.
			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			// Logical Attributes
			if (reader.MoveToFirstAttribute())
			{
				// Both attributes are optional; absent ones keep the defaults false and None_.
				do
				{
					switch (reader.Name)
					{
						case _attributeIsTemplate:
							this.IsTemplate = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;
						case _attributeTemplateBreakdownType:
							this.TemplateBreakdownType = ReportBreakdown.Type_Parse(reader.Value);
							break;
					}
				} while (reader.MoveToNextAttribute());

				// Back on the element before IsEmptyElement is checked; without this the check
				// would be asked of an attribute node.
				reader.MoveToElement();
			}

			// Logical Children
			_name_Value = null;
			_value_Value = null;

			// Read child elements.
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				// Whitespace, comments and text between children are skipped, as are unknown
				// elements together with their subtree.
				while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
					if (reader.NodeType != XmlNodeType.Element)
						reader.Skip();
					else
					{
						string name = reader.Name;
						switch (name)
						{
							case _childName:
								if (Name != null)
									throw new InvalidOperationException("Duplicate " + name);
								Name = ReportExpression.CreateFromXml(reader, _childName);
								break;
							case _childValue:
								// A second value child throws "Duplicate value"; a missing one
								// leaves Value null, and it is then not written.
								if (Value != null)
									throw new InvalidOperationException("Duplicate " + name);
								Value = ReportExpression.CreateFromXml(reader, _childValue);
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

			// Logical Attributes
			if (IsTemplate)
			{
				writer.WriteAttributeString(ReportGridDataSourceRecordProperty._attributeIsTemplate, ReportUtils.BooleanToAttributeString(this.IsTemplate));
			}
			// None_ means no attribute, matching the default the reader falls back to.
			if (TemplateBreakdownType != ReportBreakdownType.None_)
			{
				writer.WriteAttributeString(ReportGridDataSourceRecordProperty._attributeTemplateBreakdownType, ReportBreakdown.Type_ToString(TemplateBreakdownType));
			}
			// Logical Children
			if (Name != null)
				Name.WriteXml(writer, ReportGridDataSourceRecordProperty._childName);
			if (Value != null)
				Value.WriteXml(writer, ReportGridDataSourceRecordProperty._childValue);

			writer.WriteEndElement();
		}

		public ReportGridDataSourceRecordProperty Clone()
		{
			return CreateCopy(this);
		}
		public static ReportGridDataSourceRecordProperty CreateCopy(ReportGridDataSourceRecordProperty from)
		{
			ReportGridDataSourceRecordProperty result = new ReportGridDataSourceRecordProperty();
			CloneMembers(from, result);
			return result;
		}
		private static void CloneMembers(ReportGridDataSourceRecordProperty from, ReportGridDataSourceRecordProperty to)
		{
			// Expressions are cloned, not shared, and the two attribute fields are plain values
			// copied directly.
			to.Name = (from.Name == null) ? null : from.Name.Clone();
			to.Value = (from.Value == null) ? null : from.Value.Clone();

			// Logical Item Data
			to.TemplateBreakdownType = from.TemplateBreakdownType;
			to.IsTemplate = from.IsTemplate;
		}
	}
}
