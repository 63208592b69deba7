/*
 * Holds a chart legend's visibility, position, optional fore and back colors and font, and
 * converts it to and from a "legend" XML element. The XML constructor reads attributes, then at
 * most one font child, and uses a shared default font when none is given. WriteXml writes only
 * values that differ from the reader's defaults, and a color is written only when its Has flag is
 * set. Unlike the axis and label parsers, an unknown position word does not throw here; it maps to
 * Unspecified.
 */
using System;
using System.Xml;
using System.Globalization;

namespace FenlaNor.AMS.Reporting
{
    // describes the rules for a chart Legend
    public sealed class ReportChartLegend
    {
        public const string ElementName = "legend";

        private const string _attributeVisible = "visible";
        private const string _attributePosition = "position";
        private const string _attributeHasForeColor = "hasForeColor";
        private const string _attributeForeColor = "foreColor";
        private const string _attributeHasBackColor = "hasBackColor";
        private const string _attributeBackColor = "backColor";
        private const string _childFont = "font";

        /// <summary>
        /// Each HasX flag decides whether its color is written; the color value alone does nothing
        /// in WriteXml.
        /// </summary>
        public bool Visible;
        public ReportChartLegendPosition Position;
        public ReportFontXml Font;
        public bool HasForeColor;
        public int ForeColor;
        public bool HasBackColor;
        public int BackColor;

        public static ReportChartLegend CreateDefault()
        {
            return new ReportChartLegend();
        }
        public static ReportChartLegend CreateCopy(ReportChartLegend from)
        {
            var to = new ReportChartLegend();
            CloneMembers(from, to);
            return to;
        }

        public static ReportChartLegend CreateFromXml(XmlReader reader)
        {
            return new ReportChartLegend(reader);
        }

        /// <summary>
        /// Visible starts true and Position starts Unspecified, matching the defaults WriteXml
        /// omits.
        /// </summary>
        private ReportChartLegend()
        {
            Font = ReportFontXml.CreateDefault();
            Visible = true;
            Position = ReportChartLegendPosition.Unspecified;
        }

        /// <summary>
        /// Reads one legend element and leaves the reader past it. Visible defaults to true,
        /// Position to Unspecified, and ForeColor and BackColor to -1 unless given as attributes; a
        /// malformed color number throws from int.Parse.
        /// </summary>
        private ReportChartLegend(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);

            var ic = CultureInfo.InvariantCulture;
            Visible = true;
            Position = ReportChartLegendPosition.Unspecified;
            HasForeColor = false;
            ForeColor = -1;

            if (reader.MoveToFirstAttribute())
            {
                HasBackColor = false;
            }
            BackColor = -1;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeVisible:
                            Visible = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributePosition:
                            Position = ParsePosition(reader.Value);
                            break;
                        case _attributeHasForeColor:
                            HasForeColor = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeForeColor:
                            ForeColor = int.Parse(reader.Value, ic);
                            break;
                        case _attributeHasBackColor:
                            HasBackColor = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeBackColor:
                            BackColor = int.Parse(reader.Value, ic);
                            break;
                        default:
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }
            // Cleared so that a second font child is rejected as a duplicate, and restored to the
            // shared default font below if no font element appears.
            Font = null!;
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                while (true)
                {
                    // The font reader is expected to leave the reader past its element. Other
                    // children and non-element nodes are skipped, and the loop stops at this
                    // element's end tag or at the end of input.
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            goto ReadDone;
                        case XmlNodeType.Element:
                            {
                                var name = reader.Name;
                                switch (name)
                                {
                                    case _childFont:
                                        if (Font != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        Font = ReportFontXml.CreateFromXml(reader);
                                        break;
                                    default:
                                        reader.Skip();
                                        break;
                                }
                            }
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }
            ReadDone:
                ;
            }

            // Steps past the end tag or the self-closing element so the caller sees the next node.
            reader.Read();
            if (Font == null)
                Font = _defaultFont;
        }

        /// <summary>
        /// Shared by the reader as the fallback font and by WriteXml as the comparison target.
        /// Static field initializers run before any instance is built, so its placement after the
        /// constructor does not matter.
        /// </summary>
        private static readonly ReportFontXml _defaultFont = ReportFontXml.Default;

        /// <summary>
        /// Matches exact, case-sensitive words for the four sides, each with three placements and
        /// an inside or outside variant (24 in all). Any other text, including an empty string,
        /// becomes Unspecified instead of throwing.
        /// </summary>
        private static ReportChartLegendPosition ParsePosition(string value)
        {
            switch (value)
            {
                case "topLeftOutside":
                    return ReportChartLegendPosition.TopLeftOutside;
                case "topLeftInside":
                    return ReportChartLegendPosition.TopLeftInside;
                case "topCenterOutside":
                    return ReportChartLegendPosition.TopCenterOutside;
                case "topCenterInside":
                    return ReportChartLegendPosition.TopCenterInside;
                case "topRightOutside":
                    return ReportChartLegendPosition.TopRightOutside;
                case "topRightInside":
                    return ReportChartLegendPosition.TopRightInside;

                case "bottomLeftOutside":
                    return ReportChartLegendPosition.BottomLeftOutside;
                case "bottomLeftInside":
                    return ReportChartLegendPosition.BottomLeftInside;
                case "bottomCenterOutside":
                    return ReportChartLegendPosition.BottomCenterOutside;
                case "bottomCenterInside":
                    return ReportChartLegendPosition.BottomCenterInside;
                case "bottomRightOutside":
                    return ReportChartLegendPosition.BottomRightOutside;
                case "bottomRightInside":
                    return ReportChartLegendPosition.BottomRightInside;

                case "leftTopOutside":
                    return ReportChartLegendPosition.LeftTopOutside;
                case "leftTopInside":
                    return ReportChartLegendPosition.LeftTopInside;
                case "leftCenterOutside":
                    return ReportChartLegendPosition.LeftCenterOutside;
                case "leftCenterInside":
                    return ReportChartLegendPosition.LeftCenterInside;
                case "leftBottomOutside":
                    return ReportChartLegendPosition.LeftBottomOutside;
                case "leftBottomInside":
                    return ReportChartLegendPosition.LeftBottomInside;

                case "rightTopOutside":
                    return ReportChartLegendPosition.RightTopOutside;
                case "rightTopInside":
                    return ReportChartLegendPosition.RightTopInside;
                case "rightCenterOutside":
                    return ReportChartLegendPosition.RightCenterOutside;
                case "rightCenterInside":
                    return ReportChartLegendPosition.RightCenterInside;
                case "rightBottomOutside":
                    return ReportChartLegendPosition.RightBottomOutside;
                case "rightBottomInside":
                    return ReportChartLegendPosition.RightBottomInside;

                default:
                    return ReportChartLegendPosition.Unspecified;
            }
        }

        /// <summary>
        /// Returns an empty string for Unspecified or an unlisted value; WriteXml calls this only
        /// when Position is not Unspecified.
        /// </summary>
        private static string PositionToString(ReportChartLegendPosition value)
        {
            switch (value)
            {
                case ReportChartLegendPosition.TopLeftOutside:
                    return "topLeftOutside";
                case ReportChartLegendPosition.TopLeftInside:
                    return "topLeftInside";
                case ReportChartLegendPosition.TopCenterOutside:
                    return "topCenterOutside";
                case ReportChartLegendPosition.TopCenterInside:
                    return "topCenterInside";
                case ReportChartLegendPosition.TopRightOutside:
                    return "topRightOutside";
                case ReportChartLegendPosition.TopRightInside:
                    return "topRightInside";

                case ReportChartLegendPosition.BottomLeftOutside:
                    return "bottomLeftOutside";
                case ReportChartLegendPosition.BottomLeftInside:
                    return "bottomLeftInside";
                case ReportChartLegendPosition.BottomCenterOutside:
                    return "bottomCenterOutside";
                case ReportChartLegendPosition.BottomCenterInside:
                    return "bottomCenterInside";
                case ReportChartLegendPosition.BottomRightOutside:
                    return "bottomRightOutside";
                case ReportChartLegendPosition.BottomRightInside:
                    return "bottomRightInside";

                case ReportChartLegendPosition.LeftTopOutside:
                    return "leftTopOutside";
                case ReportChartLegendPosition.LeftTopInside:
                    return "leftTopInside";
                case ReportChartLegendPosition.LeftCenterOutside:
                    return "leftCenterOutside";
                case ReportChartLegendPosition.LeftCenterInside:
                    return "leftCenterInside";
                case ReportChartLegendPosition.LeftBottomOutside:
                    return "leftBottomOutside";
                case ReportChartLegendPosition.LeftBottomInside:
                    return "leftBottomInside";

                case ReportChartLegendPosition.RightTopOutside:
                    return "rightTopOutside";
                case ReportChartLegendPosition.RightTopInside:
                    return "rightTopInside";
                case ReportChartLegendPosition.RightCenterOutside:
                    return "rightCenterOutside";
                case ReportChartLegendPosition.RightCenterInside:
                    return "rightCenterInside";
                case ReportChartLegendPosition.RightBottomOutside:
                    return "rightBottomOutside";
                case ReportChartLegendPosition.RightBottomInside:
                    return "rightBottomInside";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Visible is written only when false, since the reader assumes true. Each color pair is
        /// written only when its Has flag is true, and the font only when it is not equivalent to
        /// the shared default.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            var ic = CultureInfo.InvariantCulture;
            writer.WriteStartElement(ElementName);
            if (!Visible)
                writer.WriteAttributeString(_attributeVisible, ReportUtils.BooleanToAttributeString(Visible));
            if (Position != ReportChartLegendPosition.Unspecified)
                writer.WriteAttributeString(_attributePosition, PositionToString(Position));
            if (HasForeColor)
            {
                writer.WriteAttributeString(_attributeHasForeColor, ReportUtils.BooleanToAttributeString(HasForeColor));
                writer.WriteAttributeString(_attributeForeColor, ForeColor.ToString(ic));
            }
            if (HasBackColor)
            {
                writer.WriteAttributeString(_attributeHasBackColor, ReportUtils.BooleanToAttributeString(HasBackColor));
                writer.WriteAttributeString(_attributeBackColor, BackColor.ToString(ic));
            }
            if (Font != null && !ReportFontXml.FontsAreEquivalent(Font, _defaultFont))
                Font.WriteXml(writer);
            writer.WriteEndElement();
        }

        public ReportChartLegend Clone()
        {
            return CreateCopy(this);
        }
        /// <summary>
        /// Copies every field by assignment, including Font, which is assigned rather than cloned.
        /// </summary>
        private static void CloneMembers(ReportChartLegend from, ReportChartLegend to)
        {
            to.Visible = from.Visible;
            to.Position = from.Position;
            to.Font = from.Font;
            to.HasForeColor = from.HasForeColor;
            to.ForeColor = from.ForeColor;
            to.HasBackColor = from.HasBackColor;
            to.BackColor = from.BackColor;
        }
	}
}
