/*
 * Reads and writes one named baseFilter XML element that must wrap exactly one filter element.
 * LoadFromXml requires the reader positioned on the start tag, takes the name attribute, loads the
 * single child through EventRefFilter (handing on the callback that lets nested filters look up
 * other base filters by name), and leaves the reader past the element. SaveToXml writes the same
 * shape back.
 */
using System;
using System.Linq;
using System.Xml;

namespace DalneTor.GameAnalysis.EventRef
{
    sealed class EventRefBaseFilter
    {
        public const string ElementName = "baseFilter";

        const string _attributeName = "name";

        private string _name;
        private EventRefFilter _filter;

        internal EventRefBaseFilter()
        {
        }

        public string Name { get { return _name; } }
        public EventRefFilter Filter { get { return _filter; } }

        public void LoadFromXml(XmlReader reader, bool allowDebug, Func<string, EventRefFilter> findBaseFilterByName)
        {
            // The reader must sit on the baseFilter start tag; any other node throws before
            // anything is read.
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
                throw new InvalidOperationException(string.Format("Unexpected node = {0}/{1}", reader.NodeType.ToString(), reader.Name));

            string name = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    var attributeName = reader.Name;
                    var value = reader.Value;
                    switch (attributeName)
                    {
                        case _attributeName:
                            name = value;
                            break;
                        default:
                            var message = "Unexpected attribute = " + attributeName + " on element = " + ElementName;
                            // Unknown attributes throw only when allowDebug is set; otherwise they
                            // are ignored.
                            if (allowDebug)
                                throw new InvalidOperationException(message);
                            break;
                    }
                } while (reader.MoveToNextAttribute());
                // Returns the reader from the attributes to the element, so IsEmptyElement and
                // Read below act on the element node.
                reader.MoveToElement();
            }

            if (string.IsNullOrEmpty(name))
                throw new InvalidOperationException("Missing name");
            _name = name;
            // Clears any filter left by an earlier load, so the duplicate check and the
            // missing-child check apply to this element alone.
            _filter = null;

            if (!reader.IsEmptyElement)
            {
                // Steps into the content; each loop branch must advance the reader, through the
                // child load, Skip or Read, or the loop would not progress.
                reader.Read();
                var done = false;
                while (!done)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.EndElement:
                        case XmlNodeType.None:
                            // The loop ends at the closing tag, or at None when the stream runs
                            // out.
                            done = true;
                            break;
                        case XmlNodeType.Element:
                            {
                                var childName = reader.Name;
                                switch (childName)
                                {
                                    case EventRefFilter.ElementName:
                                        if (_filter != null)
                                            throw new InvalidOperationException(string.Format("Duplicate child element = {0}", childName));
                                        _filter = new EventRefFilter();
                                        _filter.LoadFromXml(reader, allowDebug, findBaseFilterByName);
                                        break;
                                    default:
                                        {
                                            var message = string.Format("Unexpected child element = {0}", childName);
                                            if (allowDebug)
                                                throw new InvalidOperationException(message);
                                            // Skip moves past the whole unknown subtree, its
                                            // children included.
                                            reader.Skip();
                                        }
                                        break;
                                }
                            }
                            break;
                        default:
                            reader.Read();
                            break;
                    }
                }
            }

            // Consumes the end tag, or for an empty element the element itself, leaving the reader
            // on the following node.
            reader.Read();

            // An empty baseFilter element, or one without a filter child, is rejected after the
            // reader has already moved past it.
            if (_filter == null)
            {
                var message = string.Format("Child not found = {0}", EventRefFilter.ElementName);
                throw new InvalidOperationException(message);
            }
        }

        public void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(ElementName);
            writer.WriteAttributeString(_attributeName, _name);
            // The null check matters only for an instance that was never loaded, since a
            // successful load always sets a filter.
            if (_filter != null)
                _filter.SaveToXml(writer);
            writer.WriteEndElement();
        }
    }
}
