/*
 * Converts a two-coordinate point to and from one svgPoint XML element, with X and Y attributes
 * written and parsed in the invariant culture. CreateFromXml reads from a reader already on that
 * element, WriteXml writes it, and CreateCopy and Clone make separate copies. Reading and writing
 * agree that a missing attribute means zero.
 */
namespace FenlaNor.AMS.Layouts
{
    using System;
    using System.Xml;
    using System.Globalization;

    public sealed class SvgPoint
    {
        public double X { get; set; }
        public double Y { get; set; }

        public const string ElementName = "svgPoint";
        private const string _attributeX = "X";
        private const string _attributeY = "Y";

        /// <summary>
        /// constructor
        /// </summary>
        public SvgPoint() { }

        public SvgPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// The reader must be on the start of an svgPoint element, or InvalidOperationException is
        /// thrown. Attributes other than X and Y are ignored, and a malformed number makes
        /// double.Parse throw.
        /// </summary>
        private SvgPoint(XmlReader reader)
        {
            // make sure, that reader is at start of my element
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

            // Default
            X = default(double);
            Y = default(double);

            // With no attributes both coordinates stay zero. Otherwise the attributes are read and
            // the reader is moved back to the element node, so it is not advanced past the
            // element.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeX: X = double.Parse(reader.Value, CultureInfo.InvariantCulture); break;
                        case _attributeY: Y = double.Parse(reader.Value, CultureInfo.InvariantCulture); break;
                    }
                }
                while (reader.MoveToNextAttribute());

                // Move the reader back to the element node
                reader.MoveToElement();
            } // if
        }

        /// <summary>
        /// Factory constructor for XmlReader
        /// </summary>
        public static SvgPoint CreateFromXml(XmlReader reader)
        {
            return new SvgPoint(reader);
        }
        /// <summary>
        /// Write XML
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            IFormatProvider culture = CultureInfo.InvariantCulture;

            writer.WriteStartElement(ElementName);
            // Zero coordinates are left out, so a point at (0, 5) is written with only Y="5" and
            // reads back as (0, 5).
            if (this.X != default(double)) writer.WriteAttributeString(_attributeX, this.X.ToString(culture));
            if (this.Y != default(double)) writer.WriteAttributeString(_attributeY, this.Y.ToString(culture));
            writer.WriteEndElement();
        }

        public static SvgPoint CreateCopy(SvgPoint svgPoint)
        {
            return new SvgPoint(svgPoint.X, svgPoint.Y);
        }
        public SvgPoint Clone()
        {
            return CreateCopy(this);
        }
    }
}
