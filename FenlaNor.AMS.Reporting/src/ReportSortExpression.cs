/*
 * Holds one sort key, an expression string with a direction, and moves it to and from a
 * sortExpression XML element. The expression attribute is required, and the ascending attribute is
 * a "1"/"0" flag that defaults to ascending. WriteXml writes the direction only for descending
 * sorts, and CreateFromXml reads a missing attribute back as the default true.
 */
using System;
using System.Xml;

namespace FenlaNor.AMS.Reporting
{
    public sealed class ReportSortExpression
    {
        public const string ElementName = "sortExpression";

        private const string _attributeExpression = "expression";
        private const string _attributeAscending = "ascending";

        private string _expression;
        private bool _ascending;

        /// <summary>
        /// Rejects null and empty alike with ArgumentNullException naming the expression attribute;
        /// the Expression setter does no such check.
        /// </summary>
        public static ReportSortExpression CreateFromValues(string expression, bool ascending)
        {
            if (string.IsNullOrEmpty(expression))
            {
                throw new ArgumentNullException(_attributeExpression);
            }
            return new ReportSortExpression(expression, ascending);
        }

        private ReportSortExpression(string expression, bool ascending)
        {
            _expression = expression;
            _ascending = ascending;
        }

        /// <summary>
        /// Copying the two fields is a full copy, since they are a string and a bool; a null
        /// argument throws NullReferenceException on the field access.
        /// </summary>
        public static ReportSortExpression CreateCopy(ReportSortExpression from)
        {
            return new ReportSortExpression(from._expression, from._ascending);
        }

        public static ReportSortExpression CreateFromXml(XmlReader reader)
        {
            // The reader must sit on the sortExpression start element itself; any other node or
            // name throws before anything is consumed.
            if ((reader.NodeType != XmlNodeType.Element) || (!string.Equals(reader.Name, ElementName)))
            {
                throw new InvalidOperationException("Invalid node = " + reader.NodeType +"/"+ reader.Name);
            }

            string expression = null;
            bool ascending = true;

            if (reader.MoveToFirstAttribute())
            {
                // Attributes other than expression and ascending fall through the switch and are
                // ignored.
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeExpression:
                            if (!string.IsNullOrEmpty(expression))
                            {
                                throw new InvalidOperationException("Duplicate expression attribute");
                            }
                            expression = reader.Value;
                            break;

                        case _attributeAscending:
                            if (!ascending)
                            {
                                throw new InvalidOperationException("Duplicate ascending attribute");
                            }
                            ascending = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                    }

                } while (reader.MoveToNextAttribute());

                // Moves the reader from the last attribute back to the element node, so that Skip
                // below moves past the whole element.
                reader.MoveToElement();
            }

            if (string.IsNullOrEmpty(expression))
            {
                throw new InvalidOperationException("Missing/invalid expression");
            }

            // Consumes the element along with any children, leaving the reader on the following
            // node for the caller's loop.
            reader.Skip();

            return new ReportSortExpression(expression, ascending);
        }

        public string Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }

        public bool Ascending
        {
            get { return _ascending; }
            set { _ascending = value; }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ElementName);
            writer.WriteAttributeString(_attributeExpression, _expression);
            // Ascending is left out when true; reading treats a missing attribute as true, so the
            // round trip keeps the direction.
            if (!_ascending)
            {
                writer.WriteAttributeString(_attributeAscending, ReportUtils.BooleanToAttributeString(_ascending));
            }
            writer.WriteEndElement();
        }

        public ReportSortExpression Clone()
        {
            return CreateCopy(this);
        }
    }
}
