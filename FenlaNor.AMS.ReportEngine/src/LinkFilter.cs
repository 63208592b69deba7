/*
 * Reads and writes a filter as one XML element whose attributes hold a key, a mode and a list of
 * values, with the values packed into one attribute joined by '~'. The XmlReader constructor
 * collects whichever attributes are present, keeps defaults for the rest, then skips past the
 * element. WriteXml writes only the attributes that differ from those defaults, so reading its
 * output gives back the same Key and Mode. The two private mapping methods convert between the
 * enum and its lowercase attribute text, and both throw on anything unmapped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace FenlaNor.AMS.ReportEngine
{
    public class LinkFilter
    {
        /// <summary>
        /// Numbering starts at 1, so default(LinkFilterMode) is 0, which has no name, and
        /// LinkFilterMode_ToString throws for it; both constructors therefore set Default
        /// explicitly.
        /// </summary>
        public enum LinkFilterMode
        {
            Default = 1, Static = 2, Formula = 3, Clear = 4, Prompt = 5
        }

        private const string _elementName = "linkFilter";
        private const string _attributeFilterValues = "filterValues";
        private const string _attributeFilterMode = "filterMode";
        private const string _attributeFilterKey = "filterKey";

        /// <summary>
        /// Mode text is matched by a case-sensitive string switch, so an attribute such as "Static"
        /// does not parse and throws.
        /// </summary>
        private const string _modeDefault = "default";
        private const string _modeStatic = "static";
        private const string _modeFormula = "formula";
        private const string _modeClear = "clear";
        private const string _modePrompt = "prompt";

        public string Key
        { get; set; }

        public List<string> Values
        { get; set; }

        public LinkFilterMode Mode
        { get; set; }

        /// <summary>
        /// An instance built here has nothing that WriteXml would emit, so it is written as a bare
        /// element with no attributes.
        /// </summary>
        public LinkFilter()
        {
            this.Mode = LinkFilterMode.Default;
            this.Key = string.Empty;
            this.Values = new List<string>();
        }

#pragma warning disable 219
        /// <summary>
        /// The reader must be on the linkFilter element itself, not on its end tag or inside it;
        /// attributes with other names are ignored.
        /// </summary>
        public LinkFilter(XmlReader reader)
        {
            var culture = CultureInfo.InvariantCulture;

            if (reader.NodeType != XmlNodeType.Element || reader.Name != _elementName)
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

            string key = string.Empty;
            List<string> values = new List<string>();
            LinkFilterMode mode = LinkFilterMode.Default;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeFilterKey:
                            key = reader.Value;
                            break;

                        case _attributeFilterValues:
                            // RemoveEmptyEntries drops blank pieces, so "a~~b~" reads as the two
                            // values "a" and "b", and an empty attribute reads as an empty list.
                            values = reader.Value.Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            break;

                        case _attributeFilterMode:
                            // An unrecognised mode throws here, while the reader is still
                            // positioned on the attribute.
                            mode = LinkConditionMode_Parse(reader.Value);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());

                // Returns from the attributes to the element so the Skip below consumes the whole
                // element rather than acting on an attribute node.
                reader.MoveToElement();
            }

            this.Key = key;
            this.Values = values;
            this.Mode = mode;

            // Skip advances past the element together with any child content, leaving the reader
            // on the node after it.
            reader.Skip();
        }
#pragma warning restore 219

        private static LinkFilterMode LinkConditionMode_Parse(string value)
        {
            switch (value)
            {
                case _modeDefault:
                    return LinkFilterMode.Default;

                case _modeStatic:
                    return LinkFilterMode.Static;

                case _modeFormula:
                    return LinkFilterMode.Formula;

                case _modeClear:
                    return LinkFilterMode.Clear;

                case _modePrompt:
                    return LinkFilterMode.Prompt;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        private static string LinkFilterMode_ToString(LinkFilterMode value)
        {
            switch (value)
            {
                case LinkFilterMode.Default:
                    return _modeDefault;

                case LinkFilterMode.Static:
                    return _modeStatic;

                case LinkFilterMode.Formula:
                    return _modeFormula;

                case LinkFilterMode.Clear:
                    return _modeClear;

                case LinkFilterMode.Prompt:
                    return _modePrompt;

                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value.ToString());
            }
        }

#pragma warning disable 219
        /// <summary>
        /// The element is always written, even when every attribute is omitted.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            var culture = CultureInfo.InvariantCulture;

            writer.WriteStartElement(_elementName);

            if (!string.IsNullOrEmpty(this.Key))
                writer.WriteAttributeString(_attributeFilterKey, this.Key);

            if (this.Mode != LinkFilterMode.Default)
                writer.WriteAttributeString(_attributeFilterMode, LinkFilter.LinkFilterMode_ToString(this.Mode));

            // Values are joined with the same '~' separator the reader splits on, so ["a","b"] is
            // written as "a~b".
            if (this.Values.Count > 0)
                writer.WriteAttributeString(_attributeFilterValues, string.Join("~", this.Values));

            writer.WriteEndElement();
        }
#pragma warning restore 219
    }
}
