/*
 * Holds a chart line's dash style and thickness and converts them to and from a "lineStyle" XML
 * element. Thickness is kept twice: the integer Thickness, which maps to the "thickness"
 * attribute, and ThicknessExpression, which maps to a child element. When only the attribute is
 * present, reading turns it into a literal expression, so callers can rely on the expression. The
 * default, XML and copy paths all leave ThicknessExpression non-null unless a caller clears it
 * later. The XML constructor expects the reader on the element's start tag and leaves it on the
 * node after the element, so a parent parser can continue its own child loop.
 */
using System;
using System.Globalization;
using System.Xml;
using FenlaNor.AMS.Expressions;

namespace FenlaNor.AMS.Reporting
{
    /// <summary>
    /// ReportChartLineStyle defines the line style for a ReportChartOverlayLine
    /// </summary>
    public sealed class ReportChartLineStyle
    {
        #region XML Schema

        /// <summary>The XML element name</summary>
        public const string ElementName = "lineStyle";

        /// <summary>
        /// Attribute values are the exact lowercase words handled by ParseDashStyle and
        /// DashStyleToString.
        /// </summary>
        const string _attributeDashStyle = "dashStyle";
        /// <summary>
        /// Still read and written; its value seeds ThicknessExpression when no thicknessExpression
        /// child is present.
        /// </summary>
        const string _attributeThickness_Deprecated = "thickness";

        const string _childThicknessExpression = "thicknessExpression";

        #endregion

        #region Defaults

        /// <summary>The default dash style (Solid)</summary>
        public const ReportLineDashStyle DefaultDashStyle = ReportLineDashStyle.Solid;
        /// <summary>The default thickness (1)</summary>
        public const int DefaultThickness = 1;

        #endregion

        #region Public Define

        /// <summary>
        /// Dash style
        /// </summary>
        public ReportLineDashStyle DashStyle = ReportLineDashStyle.Solid;

        /// <summary>
        /// Line's thickness (as literal integer)
        /// </summary>
        public int Thickness = DefaultThickness;

        /// <summary>
        /// An optional expression that overrides Thickness
        /// </summary>
        public ReportExpression ThicknessExpression;

        #endregion

        #region Factories

        /// <summary>
        /// Create the a default ReportChartLineStyle
        /// </summary>
        /// <returns>A new default object</returns>
        public static ReportChartLineStyle CreateDefault()
        {
            // The private constructor gives ThicknessExpression a literal of DefaultThickness, so
            // a default style reports thickness 1 through both members.
            return new ReportChartLineStyle();
        }

        /// <summary>
        /// Create a copy of the given object
        /// </summary>
        /// <param name="from">The source of information to copy</param>
        /// <returns>A newly created clone</returns>
        public static ReportChartLineStyle CreateCopy(
            ReportChartLineStyle from)
        {
            // The fresh object already holds a default literal expression; CloneMembers overwrites
            // every instance field, including setting ThicknessExpression to null when the source
            // has none.
            ReportChartLineStyle to = new ReportChartLineStyle();

            CloneMembers(from, to);

            return to;
        }

        /// <summary>
        /// Create a ReportChartLineStyle from XmlReader positioned at start
        /// </summary>
        /// <param name="reader">The XmlReader source</param>
        /// <returns>A newly created ReportChartLineStyle</returns>
        public static ReportChartLineStyle CreateFromXml(
            XmlReader reader)
        {
            return new ReportChartLineStyle(reader);
        }

        #endregion

        #region Construction

        private ReportChartLineStyle()
        {
            // Keeps the default object consistent with the XML path, which also never leaves the
            // expression null.
            this.ThicknessExpression = ReportExpression.CreateLiteral(DefaultThickness);
        }

        private ReportChartLineStyle(
                XmlReader reader)
        {
            // Callers must position the reader on the start tag of this element; any other node or
            // element name throws before anything is consumed.
            if (reader.NodeType != XmlNodeType.Element ||
                reader.Name != ReportChartLineStyle.ElementName)
                throw new InvalidOperationException(
                    "Invalid node = " + reader.NodeType.ToString() + '/' + reader.Name);

            IFormatProvider culture = CultureInfo.InvariantCulture;

            // Attributes are visited in document order and unknown names are ignored. A dash style
            // word outside the four known ones throws from ParseDashStyle, and a non-integer
            // thickness throws from int.Parse. MoveToElement brings the reader back from the last
            // attribute to the element, so IsEmptyElement and Read below act on the element
            // itself.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeDashStyle:
                            this.DashStyle = ParseDashStyle(reader.Value);
                            break;
                        case _attributeThickness_Deprecated:
                            this.Thickness = int.Parse(reader.Value, culture);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // Null marks "no child seen yet" for the duplicate check; the literal fallback is
            // applied only after the children are read.
            this.ThicknessExpression = null;

            // An empty element has no end tag, so the child loop is skipped and the single Read
            // after it consumes the element itself.
            if (!reader.IsEmptyElement)
            {
                reader.Read();

                // Each pass must move the reader forward. Skip does this for unknown elements,
                // text, whitespace and comments, and the loop relies on
                // ReportExpression.CreateFromXml leaving the reader past the child it reads. None
                // (end of input) or the parent's end tag stops the loop.
                while (true)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            goto finished;
                        case XmlNodeType.Element:
                            string name = reader.Name;
                            if (name == _childThicknessExpression)
                            {
                                if (this.ThicknessExpression != null)
                                    throw new InvalidOperationException("Duplicate " + name);
                                this.ThicknessExpression = ReportExpression.CreateFromXml(reader, _childThicknessExpression);
                            }
                            else
                                reader.Skip();
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }
                finished:;
            }
            // Consumes either the end tag or the empty element, leaving the reader on the
            // following sibling for the caller.
            reader.Read();

            // Example: <lineStyle thickness="3"/> yields Thickness 3 and ThicknessExpression as
            // literal 3; with a thicknessExpression child, the child wins and Thickness only keeps
            // the attribute value.
            if (this.ThicknessExpression == null)
                this.ThicknessExpression = ReportExpression.CreateLiteral(this.Thickness);
        }
        #endregion

        #region Writing Routines

        /// <summary>
        /// Write the XML representation of this ReportChartLineStyle 
        /// </summary>
        /// <param name="writer">The XmlWriter destination</param>
        public void WriteXml(
            XmlWriter writer)
        {
            IFormatProvider culture = CultureInfo.InvariantCulture;

            // Objects from these factories have a non-null ThicknessExpression, so the element is
            // written unless a caller cleared that field; it is skipped only when all three
            // members are at their defaults.
            if (this.DashStyle != ReportLineDashStyle.Solid ||
                this.Thickness != DefaultThickness ||
                this.ThicknessExpression != null)
            {
                writer.WriteStartElement(ReportChartLineStyle.ElementName);

                if (this.DashStyle != ReportLineDashStyle.Solid)
                    writer.WriteAttributeString(_attributeDashStyle, DashStyleToString(this.DashStyle));
                // Writing the attribute only when it differs from 1 matches the read side, where a
                // missing attribute leaves Thickness at DefaultThickness.
                if (this.Thickness != DefaultThickness)
                    writer.WriteAttributeString(_attributeThickness_Deprecated, this.Thickness.ToString(culture));

                if (this.ThicknessExpression != null)
                    this.ThicknessExpression.WriteXml(
                        writer,
                        _childThicknessExpression);

                writer.WriteEndElement();
            }
        }

        #endregion

        #region Enum Parse/ToString

        /// <summary>
        /// Matching is exact and case-sensitive, so "Dash" or " dash" throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static ReportLineDashStyle ParseDashStyle(string value)
        {
            // order is explicit not alphabetic
            switch (value)
            {
                case "none":
                    return ReportLineDashStyle.None;
                case "solid":
                    return ReportLineDashStyle.Solid;
                case "dash":
                    return ReportLineDashStyle.Dash;
                case "dot":
                    return ReportLineDashStyle.Dot;
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected dash style = " + value);
            }
        }

        /// <summary>
        /// Inverse of ParseDashStyle; an enum value outside the four named members throws rather
        /// than writing text the reader would reject.
        /// </summary>
        private static string DashStyleToString(ReportLineDashStyle value)
        {
            switch (value)
            {
                case ReportLineDashStyle.None:
                    return "none";
                case ReportLineDashStyle.Solid:
                    return "solid";
                case ReportLineDashStyle.Dash:
                    return "dash";
                case ReportLineDashStyle.Dot:
                    return "dot";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected dash style = " + value.ToString());
            }
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Create a deep clone of an existing ReportChartLineStyle
        /// </summary>
        /// <returns>A newly created clone</returns>
        public ReportChartLineStyle Clone()
        {
            return ReportChartLineStyle.CreateCopy(this);
        }

        static void CloneMembers(
            ReportChartLineStyle from,
            ReportChartLineStyle to)
        {
            to.DashStyle = from.DashStyle;
            to.Thickness = from.Thickness;
            // The copy receives the result of ReportExpression.Clone rather than the source's own
            // instance, unlike the overlay types' CloneMembers, which copy expression references.
            to.ThicknessExpression = from.ThicknessExpression == null ? null : from.ThicknessExpression.Clone();
        }
        #endregion
    }
}
