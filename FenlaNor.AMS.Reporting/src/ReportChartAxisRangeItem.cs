/*
 * Holds one axis range item: an optional linked control name and a name expression. An item is
 * created with an empty literal name, copied with Clone or CreateCopy, read from a "rangeItem"
 * element, or written back as one.
 */
namespace FenlaNor.AMS.Reporting {
    #region Using Directives

    using FenlaNor.AMS.Expressions;
    using System;
    using System.Globalization;
    using System.Xml;

    #endregion

    public class ReportChartAxisRangeItem {
        public const string ElementName = "rangeItem";

        private const string _attributeLinkedControl = "linkedControl";
        private const string _childName = "name";

        public string LinkedControl = "";

        public ReportExpression Name;

        /// <summary>
        /// Starts with an empty literal name and an empty linked control, so neither member is
        /// null.
        /// </summary>
        private ReportChartAxisRangeItem () {
            Name = ReportExpression.CreateLiteral(string.Empty);
            LinkedControl = string.Empty;
        }

        public static ReportChartAxisRangeItem CreateDefault () {
            return new ReportChartAxisRangeItem();
        }

        public static ReportChartAxisRangeItem CreateCopy (ReportChartAxisRangeItem from) {
            ReportChartAxisRangeItem to = new ReportChartAxisRangeItem();
            CloneMembers(from, to);
            return to;
        }

        public static ReportChartAxisRangeItem CreateFromXml (XmlReader reader) {
            return new ReportChartAxisRangeItem(reader);
        }

        /// <summary>
        /// Consumes the whole rangeItem element and throws if the reader is not on one. Unknown
        /// attributes and child elements are ignored.
        /// </summary>
        private ReportChartAxisRangeItem (XmlReader reader) {
            if ((reader.NodeType != XmlNodeType.Element) || (reader.Name != ElementName)) { throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name); }
            IFormatProvider invariant = CultureInfo.InvariantCulture;

            this.LinkedControl = "";

            if (reader.MoveToFirstAttribute()) {
                do {
                    if (reader.Name == _attributeLinkedControl) { this.LinkedControl = reader.Value; }
                } while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // Cleared so that a second name element can be detected as a duplicate and rejected.
            Name = null;
            if (!reader.IsEmptyElement) {
                reader.Read();
                while ((reader.NodeType != XmlNodeType.None) && (reader.NodeType != XmlNodeType.EndElement)) {
                    if (reader.NodeType == XmlNodeType.Element) {
                        switch (reader.Name) {
                            case _childName:
                                if (Name != null) { throw new InvalidOperationException("Duplicate " + reader.Name); }
                                Name = ReportExpression.CreateFromXml(reader, _childName);
                                continue;
                        }
                    }
                    reader.Skip();
                }
            }
            // Moves past the end tag, or past an empty element, leaving the reader at the next
            // sibling.
            reader.Read();
            // A missing name element yields an empty literal, keeping Name non-null after a read.
            if (Name == null) { Name = ReportExpression.CreateLiteral(""); }
        }
        public void WriteXml (XmlWriter writer) {
            IFormatProvider invariant = CultureInfo.InvariantCulture;
            writer.WriteStartElement(ElementName);
            // An empty linked control is omitted, and reading it back restores the empty string.
            if (!string.IsNullOrEmpty(this.LinkedControl)) { writer.WriteAttributeString(_attributeLinkedControl, LinkedControl); }
            if (Name != null) { Name.WriteXml(writer, _childName); }
            writer.WriteEndElement();
        }

        public ReportChartAxisRangeItem Clone () {
            return CreateCopy(this);
        }

        /// <summary>
        /// The string is assigned directly and the name expression is copied through its own Clone,
        /// so editing the copy's Name object leaves the source unchanged.
        /// </summary>
        private static void CloneMembers (ReportChartAxisRangeItem from, ReportChartAxisRangeItem to) {
            to.LinkedControl = from.LinkedControl;
            to.Name = from.Name == null ? null : from.Name.Clone();
        }
    }
}
