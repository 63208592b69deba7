using System;
using System.Xml;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Manages the XML contract for environment variables
	/// </summary>
	public class EnvironmentVariable
	{
		#region Xml Contract

		/// <summary>
		/// Element name for <environmentVariable>
		/// </summary>
		private const string _elementName = "environmentVariable";

		/// <summary>
		/// Name attribute for <environmentVariable>
		/// </summary>
		private const string _attributeName = "name";

		/// <summary>
		/// Value attribute for <environmentVariable>
		/// </summary>
		private const string _attributeValue = "value";

		#endregion

		#region Properties

		/// <summary>
		/// Variable name
		/// </summary>
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Variable value
		/// </summary>
		public string Value { get; set; }

		#endregion

		#region Constructors/Deconstructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public EnvironmentVariable() { }

		/// <summary>
		/// Xml constructor
		/// </summary>
		/// <param name="reader"></param>
		public EnvironmentVariable(System.Xml.XmlReader reader)
		{
			// Make sure we're on an environment variable element
			if (reader.NodeType != XmlNodeType.Element || reader.Name != _elementName)
			{
				// Any other node is refused before the reader moves.
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			}

			// A missing name or value attribute leaves an empty string here, never null.
			var name = string.Empty;
			var value = string.Empty;

			if (reader.MoveToFirstAttribute())
			{
				do
				{
					// Attributes other than name and value are ignored, not rejected.
					switch (reader.Name)
					{
						case _attributeName:
							name = reader.Value;
							break;
						case _attributeValue:
							value = reader.Value;
							break;
					}
				}
				while (reader.MoveToNextAttribute());

				// Return from the attribute to the element itself so that the Skip below moves
				// past the whole element, children included, rather than acting on the last
				// attribute.
				reader.MoveToElement();				
			}

			Name = name;
			Value = value;

			// Move to the next element
			reader.Skip();
		}

		#endregion

		#region Serialization/Deserialization

		/// <summary>
		/// write the environment variable to xml
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement(_elementName);
			writer.WriteAttributeString(_attributeName, Name);
			writer.WriteAttributeString(_attributeValue, Value);
			writer.WriteEndElement();
		}

		#endregion
	}
}
