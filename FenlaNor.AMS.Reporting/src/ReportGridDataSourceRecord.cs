/*
 * Represents one data-source record as a list of property entries plus an optional include
 * expression, with two template attributes, and converts it to and from a
 * reportGridDataSourceRecord element. Reading fills IsTemplate and TemplateBreakdownType from
 * attributes, appends each property child through the property class's own parser and rejects a
 * second include. Writing emits non-default attributes, then the properties, then include.
 * CreateFromXml does no positioning, so the reader must already be on the record element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
	public class ReportGridDataSourceRecord
	{
		public const string ElementName = "reportGridDataSourceRecord";

		// LOGICAL ATTRIBUTES
		private const string _attributeIsTemplate = "isTemplate";
		private const string _attributeTemplateBreakdownType = "templateBreakdownType";

		// LOGICAL CHILDREN
		private const string _childInclude = "include";
		private const string _childProperty = "reportGridDataSourceRecordProperty";

		/// <summary>
		/// The ordered list of property entries; parsing starts it empty and appends one item per
		/// reportGridDataSourceRecordProperty child.
		/// </summary>
		private List<ReportGridDataSourceRecordProperty> _data_Value = new List<ReportGridDataSourceRecordProperty>();
		public List<ReportGridDataSourceRecordProperty> Data
		{
			get { return _data_Value; }
			set { _data_Value = value; }
		}

		private ReportExpression _include_Value;
		public ReportExpression Include
		{
			get { return _include_Value; }
			set { _include_Value = value; }
		}

		// Logical Item Data
		public bool IsTemplate = false;
		public ReportBreakdownType TemplateBreakdownType = ReportBreakdownType.None_;



		public ReportGridDataSourceRecord()
		{
		}

		public static ReportGridDataSourceRecord CreateFromXml(XmlReader reader)
		{
			return new ReportGridDataSourceRecord(reader);
		}
		private ReportGridDataSourceRecord(XmlReader reader)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

			// Logical Attributes
			if (reader.MoveToFirstAttribute())
			{
				// Unrecognised attributes are ignored; MoveToElement afterwards puts the reader
				// back on the element so the empty-element check and Read below apply to it.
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

				reader.MoveToElement();
			}

			// Logical Children
			_data_Value = new List<ReportGridDataSourceRecordProperty>();
			_include_Value = null;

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
							case _childProperty:
								// The property parser takes no tag argument and checks its own
								// element name, which is the same string as _childProperty.
								this.Data.Add(ReportGridDataSourceRecordProperty.CreateFromXml(reader));
								break;
							case _childInclude:
								if (Include != null)
									throw new InvalidOperationException("Duplicate " + name);
								this.Include = ReportExpression.CreateFromXml(reader, _childInclude);
								break;
							default:
								reader.Skip();
								break;
						}
					}
			}

			// Leaves the reader after this record so an enclosing loop can go on to the next
			// sibling.
			reader.Read();
		}

		public void WriteXml(XmlWriter writer)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ElementName);

			// Logical Attributes
			if (IsTemplate)
			{
				// isTemplate appears only when true and templateBreakdownType only when not None_,
				// so a record with default values writes a bare element.
				writer.WriteAttributeString(ReportGridDataSourceRecord._attributeIsTemplate, ReportUtils.BooleanToAttributeString(this.IsTemplate));
			}
			if (TemplateBreakdownType != ReportBreakdownType.None_)
			{
				writer.WriteAttributeString(ReportGridDataSourceRecord._attributeTemplateBreakdownType, ReportBreakdown.Type_ToString(TemplateBreakdownType));
			}
			// Logical Children
			if (Data != null)
				foreach (var item in Data)
					if (item != null)
						item.WriteXml(writer);
			// Null entries in Data are skipped above, so they disappear on a write-then-read round
			// trip; include is written after all properties but may appear anywhere when read.
			if (Include != null)
				Include.WriteXml(writer, ReportGridDataSourceRecord._childInclude);

			writer.WriteEndElement();
		}

		public ReportGridDataSourceRecord Clone()
		{
			return CreateCopy(this);
		}
		public static ReportGridDataSourceRecord CreateCopy(ReportGridDataSourceRecord from)
		{
			ReportGridDataSourceRecord result = new ReportGridDataSourceRecord();
			CloneMembers(from, result);
			return result;
		}
		private static void CloneMembers(ReportGridDataSourceRecord from, ReportGridDataSourceRecord to)
		{
			// Each property is copied through its own Clone into a new list the copy can change
			// freely; a null Data stays null.
			to.Data = (from.Data == null) ? null : from.Data.Select(x => x.Clone()).ToList();

			// Logical Item Data
			to.TemplateBreakdownType = from.TemplateBreakdownType;
			to.IsTemplate = from.IsTemplate;

			to.Include = (from.Include == null) ? null : from.Include.Clone();
		}
	}
}
