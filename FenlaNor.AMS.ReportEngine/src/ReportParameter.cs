/*
 * Reads and writes a parameters XML element whose parameter children carry only a name.
 * ReportParameters walks its children, builds a ReportParameter for each parameter element and
 * skips any other element; both constructors leave the reader on the node after the element they
 * consumed, which the enclosing child loop in ReportDefinition depends on.
 */
using System.Collections.Generic;
using System.Xml;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportParameter
    {
        private const string _elementName = "parameter";
        private const string _attributeName = "name";

        public const string ElementName = _elementName;

        public string Name { get; set; }

        public ReportParameter()
        {}

        /// <summary>
        /// Expects the reader on a parameter start element; a missing name attribute gives an empty
        /// Name rather than null, and other attributes are ignored.
        /// </summary>
        public ReportParameter(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != _elementName)
                throw new System.InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
            
            string name = string.Empty;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.Name == _attributeName)
                        name = reader.Value;
                }
                while (reader.MoveToNextAttribute());
                // Back on the element so that Skip below consumes the whole parameter element,
                // children included, and leaves the reader on the next node.
                reader.MoveToElement();
            }
            Name = name;
            reader.Skip();
        }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(_elementName);
            writer.WriteAttributeString(ReportParameter._attributeName, Name);
            writer.WriteEndElement();
        }
    }

    public class ReportParameters
    {
        private const string _elementName = "parameters";
    
        public const string ElementName = _elementName;

        private const string _childParameter = "parameter";

        public List<ReportParameter> Parameters { get; set; } = new List<ReportParameter>();

        public ReportParameters()
        { }

        /// <summary>
        /// Expects the reader on a parameters start element; parameters keep document order, and
        /// repeated names are all kept.
        /// </summary>
        public ReportParameters(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != _elementName)
                throw new System.InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

            if (!reader.IsEmptyElement)
            {
                // Read enters the first child; parameter children are consumed by their own
                // constructor, other elements are skipped whole, and whitespace or comments are
                // stepped over one node at a time.
                for (reader.Read(); ;)
                {
                    if (reader.NodeType == XmlNodeType.None || reader.NodeType == XmlNodeType.EndElement)
                        break;

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case _childParameter:
                                {
                                    this.Parameters.Add(new ReportParameter(reader));
                                    break;
                                }
                            default:
                                reader.Skip();
                                break;
                        }
                    }
                    else
                        reader.Read();
                }
            }
            // Moves past the closing tag, or past a self-closing element, whose parameter list
            // stays empty.
            reader.Read();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(_elementName);
            // The list is settable, so a null list writes an empty parameters element.
            if (Parameters != null)
            {
                foreach (ReportParameter parameter in Parameters)
                    parameter.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
