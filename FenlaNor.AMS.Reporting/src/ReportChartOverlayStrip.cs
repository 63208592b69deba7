/*
 * Describes a colored band spanning a chart between a minimum and maximum value. It holds
 * expressions for its name, bounds and two colors, plus an axis target, fill mode, hatch style,
 * and flags for legend, axis label, secondary axis and templating. The class converts it to and
 * from an "overlayStrip" element. Reading accepts the current form, where colors are child
 * expressions, and the older color and colorFormula attributes, which become expressions once all
 * children are read. Writing produces only the child form, so one read and write upgrades old XML.
 * Its internal fill mode parser and formatter also serve ReportChartOverlayBenchmarkStrip, and
 * copies share every expression with their source.
 */
using System;
using System.Globalization;
using System.Xml;
using FenlaNor.AMS.Expressions;

namespace FenlaNor.AMS.Reporting
{
    /// <summary>
    /// A ReportChartOverlayStrip is colored band spanning a chart at some data range
    /// </summary>
    public sealed class ReportChartOverlayStrip
    {
        #region XML Schema
        /// <summary>The XML element name</summary>
        public const string ElementName = "overlayStrip";
        /// <summary>
        /// Integer color attribute; a value of -1 also counts as absent when the color is resolved
        /// after parsing.
        /// </summary>
        const string _attributeColor = "color";										// deprecated
        /// <summary>
        /// Formula text used only when there is no color child and the color attribute is absent or
        /// -1.
        /// </summary>
        const string _attributeColorFormula = "colorFormula";						// deprecated
        const string _attributeColor2 = "color2";									// deprecated
        const string _attributeColor2Formula = "color2Formula";						// deprecated
        /// <summary>
        /// Always written; parsing defaults to Y when it is missing.
        /// </summary>
        const string _attributeTarget = "target";
        const string _attributeShowInLegend = "showInLegend";
        const string _attributeShowAxisLabel = "showAxisLabel";
        const string _attributeFillMode = "fillMode";
        /// <summary>
        /// Written only when FillMode is Hatch, so for other modes a reread falls back to
        /// Horizontal.
        /// </summary>
        const string _attributeHatchStyle = "hatchStyle";

        const string _childName = "name";
        const string _childValueMin = "valueMin";
        const string _childValueMax = "valueMax";
        /// <summary>
        /// Despite the deprecated mark, WriteXml emits the strip's colors as these child elements,
        /// and the reader gives them priority over the attributes.
        /// </summary>
        const string _childColor = "color";											// deprecated
        const string _childColor2 = "color2";										// deprecated

        const string _attributeShowOnSecondaryAxis = "showOnSecondaryAxis";
        const string _attributeIsTemplate = "isTemplate";
        const string _attributeTemplateBreakdownType = "templateBreakdownType";

        #endregion

        #region Public Define

        /// <summary>
        /// Color of the overlay strip
        /// </summary>
        public ReportExpression Color;

        /// <summary>
        /// Color2 of the overlay strip
        /// </summary>
        public ReportExpression Color2;

        /// <summary>
        /// ShowInLegend indicates if this strip should occur in the chart's legend
        /// </summary>
        public bool ShowInLegend;

        /// <summary>
        /// ShowAxisLabel indicates if the axis label should be rendered
        /// </summary>
        public bool ShowAxisLabel;

        /// <summary>
        /// Name gets or sets Name
        /// </summary>
        public ReportExpression Name;         // expression that evaluates to a string

        /// <summary>
        /// ValueMin gets or sets ValueMin
        /// </summary>
        public ReportExpression ValueMin;    // expression that evaluates to a double

        /// <summary>
        /// ValueMax gets or sets ValueMax
        /// </summary>
        public ReportExpression ValueMax;    // expression that evaluates to a double

        /// <summary>
        /// FillMode gets or sets the FillMode
        /// </summary>
        public ReportChartOverlayStripFillMode FillMode;

        /// <summary>
        /// ShowOnSecondaryAxis gets or sets the ShowOnSecondaryAxis
        /// </summary>
        public bool ShowOnSecondaryAxis;

        /// <summary>
        /// IsTemplate determines if this strip should be treated as a template on the client
        /// </summary>
        public bool IsTemplate;

        /// <summary>
        /// Gets of Sets horizontal hatching (stripes) unless reversed
        /// </summary>
        public ReportChartSeriesHatchStyle HatchStyle;

        #endregion

        #region Factories
        /// <summary>
        /// Creates a ReportChartOverlayStrip with reasonable defaults
        /// </summary>
        /// <param name="color">The color of the strip</param>
        /// <param name="target">The target axis, may be X or Y</param>
        /// <returns>A newly created ReportChartOverlayStrip</returns>
        public static ReportChartOverlayStrip CreateDefault(
                int color,
                ReportChartAxisTarget target)
        {
            // Color2 is left null, and FillMode and HatchStyle stay at their enums' default
            // values. A null Color2 is not written, so a reread resolves it to literal -1.
            return new ReportChartOverlayStrip(color, target);
        }

        /// <summary>
        /// Create a ReportChartOverlayStrip from XmlReader positioned at start
        /// </summary>
        /// <param name="reader">The XmlReader source</param>
        /// <returns>A newly created ReportChartOverlayStrip</returns>
        public static ReportChartOverlayStrip CreateFromXml(
                XmlReader reader)
        {
            return new ReportChartOverlayStrip(reader);
        }
        #endregion

        #region Defaults

        /// <summary>
        /// Whether this axis is the Y-axis or X-axis
        /// </summary>
        /// <remarks>
        /// Ought to have a default value, but since it's originally not XML,
        /// the nature of the XML scanning means we need some kind of state
        /// indicator like None for not speficated.   No charts have uses default (None) 
        /// without specifying a target (X or Y), therefore it's a moot point.
        /// </remarks>
        public ReportChartAxisTarget Target = ReportChartAxisTarget.None_;
        /// <summary>
        /// Type of grouping that the strip is valid for
        /// </summary>
        public ReportBreakdownType TemplateBreakdownType = ReportBreakdownType.None_;
        #endregion

        #region Construction

        // default creation
        private ReportChartOverlayStrip(
                int color,
                ReportChartAxisTarget target)
        {
            // Placeholder band from 0 to 100 with the given integer as a literal color expression.
            this.Name = ReportExpression.CreateLiteral("Name");
            this.ValueMin = ReportExpression.CreateLiteral(0.0);
            this.ValueMax = ReportExpression.CreateLiteral(100.0);
            this.Color = ReportExpression.CreateLiteral(color);
            this.Target = target;
        }

        /// <summary>
        /// Blank target for CreateCopy; CloneMembers assigns every instance field.
        /// </summary>
        private ReportChartOverlayStrip() { }
        #endregion

        #region Cloning
        /// <summary>
        /// Create a duplicate of this object
        /// </summary>
        /// <returns>A newly created duplicate</returns>
        public ReportChartOverlayStrip Clone()
        {
            return ReportChartOverlayStrip.CreateCopy(this);
        }

        /// <summary>
        /// Create a duplicate of existing object
        /// </summary>
        /// <param name="from">The existing object to duplicate</param>
        /// <returns>A newly created object duplicated from the existing object</returns>
        public static ReportChartOverlayStrip CreateCopy(
            ReportChartOverlayStrip from)
        {
            ReportChartOverlayStrip to = new ReportChartOverlayStrip();

            CloneMembers(from, to);

            return to;
        }

        /// <summary>
        /// Shallow copy: all five expressions are shared with the source rather than cloned.
        /// </summary>
        static void CloneMembers(
            ReportChartOverlayStrip from,
            ReportChartOverlayStrip to)
        {
            to.Color = from.Color;
            to.Color2 = from.Color2;
            to.Target = from.Target;
            to.ShowInLegend = from.ShowInLegend;
            to.ShowAxisLabel = from.ShowAxisLabel;
            to.Name = from.Name;
            to.ValueMin = from.ValueMin;
            to.ValueMax = from.ValueMax;
            to.FillMode = from.FillMode;
            to.ShowOnSecondaryAxis = from.ShowOnSecondaryAxis;
            to.IsTemplate = from.IsTemplate;
            to.TemplateBreakdownType = from.TemplateBreakdownType;
            to.HatchStyle = from.HatchStyle;
        }
        #endregion

        #region XML Construction
        private ReportChartOverlayStrip(
                XmlReader reader)
        {
            // The reader must be on this element's start tag; otherwise nothing is consumed and
            // the exception names the node type and name.
            if (reader.NodeType != XmlNodeType.Element ||
                reader.Name != ReportChartOverlayStrip.ElementName)
            {
                throw new InvalidOperationException(
                    "Invalid node = " + reader.NodeType.ToString() + '/' + reader.Name);
            }

            IFormatProvider culture = CultureInfo.InvariantCulture;

            this.Target = ReportChartAxisTarget.Y;
            this.ShowInLegend = false;
            this.ShowAxisLabel = false;
            this.ShowOnSecondaryAxis = false;

            // -1 and an empty string mean "attribute not given". These locals hold old-style color
            // data until the children have been read, because a color child, if present, must win.
            int deprecatedColor = -1;
            string deprecatedColorFormula = "";
            int deprecatedColor2 = -1;
            string deprecatedColor2Formula = "";

            this.FillMode = ReportChartOverlayStripFillMode.Solid;
            this.IsTemplate = false;
            this.TemplateBreakdownType = ReportBreakdownType.None_;
            // Parse defaults for the enums; FillMode Solid matches what WriteXml omits.
            this.HatchStyle = ReportChartSeriesHatchStyle.Horizontal;

            // Unknown attribute names are ignored. Integer, boolean, target, breakdown, fill mode
            // and hatch style values go through their helpers, which throw on malformed or unknown
            // text. MoveToElement returns the reader to the element before the child scan.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeShowAxisLabel:
                            this.ShowAxisLabel = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeShowInLegend:
                            this.ShowInLegend = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeShowOnSecondaryAxis:
                            this.ShowOnSecondaryAxis = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeTarget:
                            this.Target = ReportChartAxis.ParseTarget(reader.Value);
                            break;
                        case _attributeColor:
                            deprecatedColor = Int32.Parse(reader.Value, culture);
                            break;
                        case _attributeColor2:
                            deprecatedColor2 = Int32.Parse(reader.Value, culture);
                            break;
                        case _attributeIsTemplate:
                            this.IsTemplate = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeTemplateBreakdownType:
                            this.TemplateBreakdownType = ReportBreakdown.Type_Parse(reader.Value);
                            break;
                        case _attributeColorFormula:
                            deprecatedColorFormula = reader.Value;
                            break;
                        case _attributeColor2Formula:
                            deprecatedColor2Formula = reader.Value;
                            break;
                        case _attributeFillMode:
                            this.FillMode = ParseFillMode(reader.Value);
                            break;
                        case _attributeHatchStyle:
                            this.HatchStyle = ReportChartSeries.ParseHatchStyle(reader.Value);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // Null marks "not yet seen" for the duplicate checks; Color and Color2 are already
            // null on a new object because they have no initializer.
            this.Name = null;
            this.ValueMin = null;
            this.ValueMax = null;

            if (!reader.IsEmptyElement)
            {
                reader.Read();
                // Progress relies on Skip for other nodes and on ReportExpression.CreateFromXml
                // moving past each child it reads. The parent's end tag or end of input stops the
                // loop.
                while (true)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            goto finished;
                        case XmlNodeType.Element:
                            string name = reader.Name;
                            switch (name)
                            {
                                case _childName:
                                    if (this.Name != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.Name = ReportExpression.CreateFromXml(reader, _childName);
                                    break;
                                case _childColor:
                                    if (this.Color != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.Color = ReportExpression.CreateFromXml(reader, _childColor);
                                    break;
                                case _childColor2:
                                    if (this.Color2 != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.Color2 = ReportExpression.CreateFromXml(reader, _childColor2);
                                    break;
                                case _childValueMin:
                                    if (this.ValueMin != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.ValueMin = ReportExpression.CreateFromXml(reader, _childValueMin);
                                    break;
                                case _childValueMax:
                                    if (this.ValueMax != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.ValueMax = ReportExpression.CreateFromXml(reader, _childValueMax);
                                    break;
                                default:
                                    reader.Skip();
                                    break;
                            }
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }
                finished:;
            }
            // Consumes the end tag, or the element itself when empty, leaving the reader on the
            // next node for the parent.
            reader.Read();

            // Bounds default to 0 and 100, the same band CreateDefault uses, but the name becomes
            // empty rather than "Name".
            if (this.Name == null)
                this.Name = ReportExpression.CreateLiteral("");	// empty name
            if (this.ValueMin == null)
                this.ValueMin = ReportExpression.CreateLiteral(0.0);
            if (this.ValueMax == null)
                this.ValueMax = ReportExpression.CreateLiteral(100.0);

            // Precedence is the color child, then a color attribute other than -1, then a
            // non-empty colorFormula, then literal -1. Example: colorFormula="F" with no color
            // child or attribute gives formula F. Adding color="5" gives literal 5 instead, while
            // color="-1" counts as absent, so the formula is used.
            if (this.Color == null)		// two "standard" defaults
            {
                if (deprecatedColor != -1)
                    this.Color = ReportExpression.CreateLiteral(deprecatedColor);
                else if (!string.IsNullOrEmpty(deprecatedColorFormula))
                    this.Color = ReportExpression.CreateFormula(deprecatedColorFormula);
                else
                    this.Color = ReportExpression.CreateLiteral(-1);
            }
            // Same precedence for the second color, using color2 and color2Formula; the two colors
            // are resolved independently.
            if (this.Color2 == null)		// two "standard" defaults
            {
                if (deprecatedColor2 != -1)
                    this.Color2 = ReportExpression.CreateLiteral(deprecatedColor2);
                else if (!string.IsNullOrEmpty(deprecatedColor2Formula))
                    this.Color2 = ReportExpression.CreateFormula(deprecatedColor2Formula);
                else
                    this.Color2 = ReportExpression.CreateLiteral(-1);
            }
        }
        #endregion

        #region Writing
        /// <summary>
        /// Write the XML representation of this ReportChartOverlayStrip
        /// </summary>
        /// <param name="writer">The XmlWriter destination</param>
        public void WriteXml(
                XmlWriter writer)
        {
            IFormatProvider culture = CultureInfo.InvariantCulture;

            writer.WriteStartElement(ReportChartOverlayStrip.ElementName);

            // Target is always written and boolean flags only when true. templateBreakdownType is
            // written only when IsTemplate is set, so it is not kept through a write and reread on
            // a non-template strip.
            writer.WriteAttributeString(_attributeTarget, ReportChartAxis.TargetToString(this.Target));
            if (this.ShowInLegend == true)
                writer.WriteAttributeString(_attributeShowInLegend, ReportUtils.BooleanToAttributeString(this.ShowInLegend));
            if (this.ShowAxisLabel == true)
                writer.WriteAttributeString(_attributeShowAxisLabel, ReportUtils.BooleanToAttributeString(this.ShowAxisLabel));
            if (this.IsTemplate)
            {
                writer.WriteAttributeString(_attributeIsTemplate, ReportUtils.BooleanToAttributeString(this.IsTemplate));
                if (this.TemplateBreakdownType != ReportBreakdownType.None_)
                    writer.WriteAttributeString(_attributeTemplateBreakdownType, ReportBreakdown.Type_ToString(this.TemplateBreakdownType));
            }
            if (this.ShowOnSecondaryAxis == true)
                writer.WriteAttributeString(_attributeShowOnSecondaryAxis, ReportUtils.BooleanToAttributeString(this.ShowOnSecondaryAxis));
            if (this.FillMode != ReportChartOverlayStripFillMode.Solid)
                writer.WriteAttributeString(_attributeFillMode, ReportChartOverlayStrip.FillModeToString(this.FillMode));
            if (this.FillMode == ReportChartOverlayStripFillMode.Hatch)
            {
                writer.WriteAttributeString(_attributeHatchStyle, ReportChartSeries.HatchStyleToString(this.HatchStyle));
            }

            // Colors are written only as child elements, never as the deprecated attributes, so
            // data read from old attributes comes back out in child form.
            if (this.Color != null)
                this.Color.WriteXml(writer, _childColor);
            if (this.Color2 != null)
                this.Color2.WriteXml(writer, _childColor2);

            // Children come out in a fixed order; the reader accepts any order.
            if (this.Name != null)
                this.Name.WriteXml(writer, _childName);
            if (this.ValueMin != null)
                this.ValueMin.WriteXml(writer, _childValueMin);
            if (this.ValueMax != null)
                this.ValueMax.WriteXml(writer, _childValueMax);

            writer.WriteEndElement();
        }
        #endregion

        #region Enum Parse/ToString

        /// <summary>
        /// Exact, case-sensitive words; an unknown one throws ArgumentOutOfRangeException. Internal
        /// access lets ReportChartOverlayBenchmarkStrip share it.
        /// </summary>
        internal static ReportChartOverlayStripFillMode ParseFillMode(string value)
        {
            // order is explicit
            switch (value)
            {
                case "solid":
                    return ReportChartOverlayStripFillMode.Solid;
                case "gradient":
                    return ReportChartOverlayStripFillMode.Gradient;
                case "hatch":
                    return ReportChartOverlayStripFillMode.Hatch;
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Inverse of ParseFillMode; enum values outside the three named ones throw rather than
        /// producing text the parser would reject.
        /// </summary>
        internal static string FillModeToString(ReportChartOverlayStripFillMode value)
        {
            switch (value)
            {
                case ReportChartOverlayStripFillMode.Solid:
                    return "solid";
                case ReportChartOverlayStripFillMode.Gradient:
                    return "gradient";
                case ReportChartOverlayStripFillMode.Hatch:
                    return "hatch";
                default:
                    throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value.ToString());
            }
        }
        #endregion
    }
}
