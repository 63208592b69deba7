/*
 * Loads and saves a descriptionTemplate XML element that pairs a comma-separated list of stat type
 * codes with a template string. LoadFromXml reads both attributes, rejects a missing or empty
 * value, any code EventRefFilter.IsValidStatTypeCode refuses, or a repeated code, then stores the
 * split codes and skips the element. SaveToXml joins the codes with the same comma, so saved
 * output loads back to the same values.
 */
using System;
using System.Linq;
using System.Xml;

namespace DalneTor.GameAnalysis.EventRef
{
    sealed class EventRefDescriptionTemplate
    {
        public const string ElementName = "descriptionTemplate";

        const string _attributeStatTypeCodes = "statTypeCodes";
        const string _attributeTemplate = "template";
        const char _statTypeCodeSep = ',';

        private string[] _statTypeCodes;
        private string _template;

        public string[] StatTypeCodes { get { return _statTypeCodes; } }
        public string Template { get { return _template; } }

        internal EventRefDescriptionTemplate()
        {
        }

        public void LoadFromXml(XmlReader reader, bool allowDebug)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
                throw new InvalidOperationException(string.Format("Unexpected node = {0}/{1}", reader.NodeType.ToString(), reader.Name));

            string statTypeCodes = null, template = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    var attributeName = reader.Name;
                    var value = reader.Value;
                    switch (attributeName)
                    {
                        case _attributeStatTypeCodes:
                            statTypeCodes = value;
                            break;
                        case _attributeTemplate:
                            template = value;
                            break;
                        default:
                            var message = "Unexpected attribute = " + attributeName + " on element = " + ElementName;
                            if (allowDebug)
                                throw new InvalidOperationException(message);
                            break;
                    }
                } while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // Checked before splitting, so a missing attribute is reported by name instead of
            // failing inside Split.
            if (string.IsNullOrEmpty(statTypeCodes))
            {
                var message = string.Format("Missing {0}", _attributeStatTypeCodes);
                throw new InvalidOperationException(message);
            }
            // Items are not trimmed: "A, B" gives "A" and " B", so spaces stay part of each code
            // when IsValidStatTypeCode judges it.
            var statTypeCodeItems = statTypeCodes.Split(_statTypeCodeSep);
            for (var i = 0; i < statTypeCodeItems.Length; ++i)
            {
                var item = statTypeCodeItems[i];
                if (!EventRefFilter.IsValidStatTypeCode(item))
                {
                    var message = string.Format("Empty item in {0} = {1}", _attributeStatTypeCodes, item);
                    throw new InvalidOperationException(message);
                }
                // Compares each item with every earlier one, ordinal and case-sensitive; e.g.
                // "A,B,A" fails on the third item while "A,a" passes.
                for (var j = 0; j < i; ++j)
                {
                    if (string.Equals(item, statTypeCodeItems[j], StringComparison.Ordinal))
                    {
                        var message = string.Format("Duplicate item in {0} = {1}", _attributeStatTypeCodes, item);
                        throw new InvalidOperationException(message);
                    }
                }
            }

            if (string.IsNullOrEmpty(template))
            {
                var message = string.Format("Missing {0}", _attributeTemplate);
                throw new InvalidOperationException(message);
            }

            // Fields are assigned only after every check passes, so a failed load leaves the
            // earlier values in place.
            _statTypeCodes = statTypeCodeItems;
            _template = template;

            // Skip moves past the element together with any content, which is ignored.
            reader.Skip();
        }

        public void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(ElementName);
            // Joined with the same separator used for splitting, so saving then loading yields the
            // same codes in the same order.
            writer.WriteAttributeString(_attributeStatTypeCodes, string.Join(_statTypeCodeSep.ToString(), _statTypeCodes));
            writer.WriteAttributeString(_attributeTemplate, _template);
            writer.WriteEndElement();
        }
    }
}
