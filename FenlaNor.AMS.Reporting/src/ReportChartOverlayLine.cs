/*
 * Describes a titled line drawn across a chart at a value. It holds expressions for its name,
 * value and title color, an integer color, a line style, a title font, and flags for legend,
 * layering, title placement, secondary axis and templating. The class converts it to and from an
 * "overlayLine" element. Attributes carry the color, axis target and flags. Name, value,
 * foreColor, font and lineStyle are child elements that may appear in any order, and a repeated
 * child is rejected. Parsing fills absent children with defaults, so afterwards Name, Value,
 * LineStyle and Font are non-null while ForeColor may stay null. Writing omits most values equal
 * to the parse defaults, and copies share all reference members with their source.
 */
using System;
using System.Globalization;
using System.Xml;
using FenlaNor.AMS.Expressions;

namespace FenlaNor.AMS.Reporting
{
    /// <summary>
    /// ReportChartOverLine defines a series of overlay dash lines across a chart
    /// </summary>
    public sealed class ReportChartOverlayLine
    {
        #region XML Schema

        /// <summary>The XML element name</summary>
        public const string ElementName = "overlayLine";
        /// <summary>
        /// Integer color, written only when non-zero; parsing treats a missing attribute as 0.
        /// </summary>
        const string _attributeColor = "color";
        /// <summary>
        /// Always written, even when Target still holds None_ from its field initializer.
        /// </summary>
        const string _attributeTarget = "target";
        const string _attributeShowInLegend = "showInLegend";
        const string _attributeShowBehind = "showBehind";
        const string _attributeTitleAlignment = "titleAlignment";
        const string _attributeShowTitleBelowLine = "showTitleBelowLine";
        const string _attributeShowOnSecondaryAxis = "showOnSecondaryAxis";
        /// <summary>
        /// isTemplate is written only when true, and templateBreakdownType only alongside it, so a
        /// breakdown type on a non-template line is not kept through a write and reread.
        /// </summary>
        const string _attributeIsTemplate = "isTemplate";
        const string _attributeTemplateBreakdownType = "templateBreakdownType";

        const string _childName = "name";
        const string _childValue = "value";
        const string _childLineStyle = "lineStyle";
        /// <summary>
        /// Parsed by ReportFontXml.CreateFromXml, and written only when the font is not equivalent
        /// to the shared default.
        /// </summary>
        const string _childFont = "font";
        const string _childForeColor = "foreColor";

        #endregion

        #region Public Define

        /// <summary>
        /// The color
        /// </summary>
        public int Color;

        /// <summary>
        /// ShowInLegend determines if this overlay is included in the chart's legend
        /// </summary>
        public bool ShowInLegend;

        /// <summary>
        /// ShowBehind determines if this strip is rendered behind or in front
        /// </summary>
        public bool ShowBehind;

        /// <summary>
        /// Name expression
        /// </summary>
        public ReportExpression Name;

        /// <summary>
        /// Value expression
        /// </summary>
        public ReportExpression Value;

        /// <summary>
        /// LineStyle sets the LineStyle
        /// </summary>
        public ReportChartLineStyle LineStyle;

        /// <summary>
        /// Gets or sets the TitleAlignment
        /// </summary>
        public ReportChartOverlayLineTitleAlignment TitleAlignment;

        /// <summary>
        /// Gets Or sets ShowTitleBelowLine
        /// </summary>
        public bool ShowTitleBelowLine;

        /// <summary>
        /// Gets or sets ShowOnSecondaryAxis
        /// </summary>
        public bool ShowOnSecondaryAxis;

        /// <summary>
        /// Indicates this overlay line is a template
        /// </summary>
        public bool IsTemplate;

        /// <summary>
        /// Font for the overlay line title
        /// </summary>
        public ReportFontXml Font;

        /// <summary>
        /// Text color for the overlay line title
        /// </summary>
        public ReportExpression ForeColor;
        #endregion

        #region Factories
        /// <summary>
        /// Create a ReportChartOverlayLine with reasonable defaults
        /// </summary>
        /// <param name="color">The color of the overlay line</param>
        /// <param name="target">The axis target, typically X or Y</param>
        /// <returns>A newly created ReportChartOverlayLine</returns>
        public static ReportChartOverlayLine CreateDefault(
                int color,
                ReportChartAxisTarget target)
        {
            return new ReportChartOverlayLine(color, target);
        }

        /// <summary>
        /// Create a ReportChartOverlayLine from XmlReader positioned at start
        /// </summary>
        /// <param name="reader">The XmlReader source</param>
        /// <returns>A newly created ReportChartOverlayLine</returns>
        public static ReportChartOverlayLine CreateFromXml(
                XmlReader reader)
        {
            return new ReportChartOverlayLine(reader);
        }
        #endregion

        #region Defaults

        /// <summary>
        /// Gets or sets the Target
        /// </summary>
        /// <remarks>
        /// This should have a default value but every creation could be XML expected
        /// and not all existing definitions have a current default value
        /// </remarks>
        public ReportChartAxisTarget Target = ReportChartAxisTarget.None_;
        /// <summary>
        /// Gets or sets the TemplateBreakdownType
        /// </summary>
        public ReportBreakdownType TemplateBreakdownType = ReportBreakdownType.None_;
        /// <summary>
        /// One shared instance is both the fallback font for parsed lines without a font child and
        /// the reference WriteXml compares against, so all such lines hold this same object.
        /// </summary>
        static readonly ReportFontXml _defaultFont = ReportFontXml.Default;

        #endregion

        #region Construction

        // default creation
        private ReportChartOverlayLine(
                int color,

                ReportChartAxisTarget target)
        {
            // A fresh font from CreateDefault rather than the shared _defaultFont; WriteXml still
            // omits it if it is equivalent to the default.
            this.Font = ReportFontXml.CreateDefault();

            this.Color = color;

            this.Target = target;

            // Placeholder values; ForeColor stays null and the boolean flags stay false on a
            // default line.
            this.Name = ReportExpression.CreateLiteral("Name");
            this.Value = ReportExpression.CreateLiteral(0.0);
            this.LineStyle = ReportChartLineStyle.CreateDefault();
        }

        /// <summary>
        /// Blank instance for CreateCopy; CloneMembers then assigns every instance field.
        /// </summary>
        private ReportChartOverlayLine()
        {
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Create a duplicate of an existing object
        /// </summary>
        /// <returns>A newly created object</returns>
        public ReportChartOverlayLine Clone()
        {
            return ReportChartOverlayLine.CreateCopy(this);
        }

        /// <summary>
        /// Create a duplicate of an existing object
        /// </summary>
        /// <param name="from">The object to copy</param>
        /// <returns>A newly created clone of the object supplied</returns>
        public static ReportChartOverlayLine CreateCopy(
            ReportChartOverlayLine from)
        {
            ReportChartOverlayLine to = new ReportChartOverlayLine();

            CloneMembers(from, to);

            return to;
        }

        /// <summary>
        /// Shallow copy: Name, Value, LineStyle, Font and ForeColor are shared with the source, so
        /// mutating the shared LineStyle through either line affects both.
        /// ReportChartLineStyle.Clone is not used here.
        /// </summary>
        static void CloneMembers(
            ReportChartOverlayLine from,
            ReportChartOverlayLine to)
        {
            to.Color = from.Color;
            to.Target = from.Target;
            to.ShowInLegend = from.ShowInLegend;
            to.ShowBehind = from.ShowBehind;
            to.Name = from.Name;
            to.Value = from.Value;
            to.LineStyle = from.LineStyle;
            to.TitleAlignment = from.TitleAlignment;
            to.ShowTitleBelowLine = from.ShowTitleBelowLine;
            to.ShowOnSecondaryAxis = from.ShowOnSecondaryAxis;
            to.IsTemplate = from.IsTemplate;
            to.TemplateBreakdownType = from.TemplateBreakdownType;
            to.Font = from.Font;
            to.ForeColor = from.ForeColor;
        }
        #endregion

        #region XML Construction
        private ReportChartOverlayLine(
                XmlReader reader)
        {
            // Must be called with the reader on this element's start tag; otherwise it throws
            // without consuming input.
            if (reader.NodeType != XmlNodeType.Element ||
                reader.Name != ReportChartOverlayLine.ElementName)
                throw new InvalidOperationException(
                    "Invalid node = " + reader.NodeType.ToString() + '/' + reader.Name);

            IFormatProvider culture = CultureInfo.InvariantCulture;

            // Defaults for attributes that may be missing; Target becomes Y when parsing, whereas
            // the field initializer gives None_.
            this.Color = 0;
            this.Target = ReportChartAxisTarget.Y;
            this.ShowInLegend = false;
            this.ShowBehind = false;
            this.ShowTitleBelowLine = false;
            this.ShowOnSecondaryAxis = false;
            this.TitleAlignment = ReportChartOverlayLineTitleAlignment.Near;
            this.IsTemplate = false;
            this.TemplateBreakdownType = ReportBreakdownType.None_;

            // Attribute names not listed here are ignored. Boolean text goes through
            // ReportUtils.ParseAttributeBoolean, color through Int32.Parse with the invariant
            // culture, and an unknown title alignment throws from ParseTitleAlignment.
            // MoveToElement puts the reader back on the element before the child scan.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeShowInLegend:
                            this.ShowInLegend = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeShowBehind:
                            this.ShowBehind = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeColor:
                            this.Color = Int32.Parse(reader.Value, culture);
                            break;
                        case _attributeTarget:
                            this.Target = ReportChartAxis.ParseTarget(reader.Value);
                            break;
                        case _attributeTitleAlignment:
                            this.TitleAlignment = ParseTitleAlignment(reader.Value);
                            break;
                        case _attributeShowTitleBelowLine:
                            this.ShowTitleBelowLine = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeShowOnSecondaryAxis:
                            this.ShowOnSecondaryAxis = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeIsTemplate:
                            this.IsTemplate = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;
                        case _attributeTemplateBreakdownType:
                            this.TemplateBreakdownType = ReportBreakdown.Type_Parse(reader.Value);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }

            // Null here means "child not yet seen", which the duplicate checks below rely on;
            // defaults are filled in after the loop.
            this.ForeColor = null;
            this.Name = null;
            this.Value = null;
            this.LineStyle = null;
            this.Font = null;

            if (!reader.IsEmptyElement)
            {
                reader.Read();
                // The loop advances through Skip for unknown elements and non-element nodes. It
                // relies on each CreateFromXml call leaving the reader past the child it consumed,
                // and it ends at the parent's end tag or at end of input.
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
                                case _childFont:
                                    if (this.Font != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.Font = ReportFontXml.CreateFromXml(reader);
                                    break;

                                case _childName:
                                    if (this.Name != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.Name = ReportExpression.CreateFromXml(reader, _childName);
                                    break;

                                case _childValue:
                                    if (this.Value != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.Value = ReportExpression.CreateFromXml(reader, _childValue);
                                    break;

                                case _childLineStyle:
                                    if (this.LineStyle != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    // ReportChartLineStyle.ElementName is the same text as
                                    // _childLineStyle, so the nested constructor's own start-tag
                                    // check passes here.
                                    this.LineStyle = ReportChartLineStyle.CreateFromXml(reader);
                                    break;

                                case _childForeColor:
                                    if (this.ForeColor != null)
                                        throw new InvalidOperationException("Duplicate " + name);
                                    this.ForeColor = ReportExpression.CreateFromXml(reader, _childForeColor);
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
            // Consumes the end tag, or the element itself when it was empty, leaving the reader
            // after this line.
            reader.Read();

            // The fallback is the shared _defaultFont instance, unlike CreateDefault, which makes
            // a new one.
            if (this.Font == null)
                this.Font = ReportChartOverlayLine._defaultFont;

            // A parsed line without children gets an empty name and value 0.0; ForeColor is not
            // defaulted and stays null.
            if (this.Name == null)
                this.Name = ReportExpression.CreateLiteral("");
            if (this.Value == null)
                this.Value = ReportExpression.CreateLiteral(0.0);

            if (this.LineStyle == null)
                this.LineStyle = ReportChartLineStyle.CreateDefault();
        }
        #endregion

        #region Writing
        /// <summary>
        /// Output the XML representation of this ReportChartOverlayLine
        /// </summary>
        /// <param name="writer">The XmlWriter destination</param>
        public void WriteXml(
                XmlWriter writer)
        {
            IFormatProvider culture = CultureInfo.InvariantCulture;
            writer.WriteStartElement(ReportChartOverlayLine.ElementName);

            // Example: a line parsed from <overlayLine/> writes back only the target attribute,
            // then the name, value and lineStyle children; its font is the default and is skipped.
            if (this.Color != 0)
                writer.WriteAttributeString(_attributeColor, this.Color.ToString(culture));
            writer.WriteAttributeString(_attributeTarget, ReportChartAxis.TargetToString(this.Target));
            if (this.ShowBehind == true)
                writer.WriteAttributeString(_attributeShowBehind, ReportUtils.BooleanToAttributeString(this.ShowBehind));
            if (this.IsTemplate)
            {
                writer.WriteAttributeString(_attributeIsTemplate, ReportUtils.BooleanToAttributeString(this.IsTemplate));
                if (this.TemplateBreakdownType != ReportBreakdownType.None_)
                    writer.WriteAttributeString(_attributeTemplateBreakdownType, ReportBreakdown.Type_ToString(this.TemplateBreakdownType));
            }

            if (this.ShowTitleBelowLine == true)
                writer.WriteAttributeString(_attributeShowTitleBelowLine, ReportUtils.BooleanToAttributeString(this.ShowTitleBelowLine));
            if (this.TitleAlignment != ReportChartOverlayLineTitleAlignment.Near)
                writer.WriteAttributeString(_attributeTitleAlignment, TitleAlignmentToString(this.TitleAlignment));

            if (this.ShowInLegend == true)
                writer.WriteAttributeString(_attributeShowInLegend, ReportUtils.BooleanToAttributeString(this.ShowInLegend));
            if (this.ShowOnSecondaryAxis == true)
                writer.WriteAttributeString(_attributeShowOnSecondaryAxis, ReportUtils.BooleanToAttributeString(this.ShowOnSecondaryAxis));

            // Children are written in a fixed order, though the reader accepts them in any order.
            if (this.ForeColor != null)
                this.ForeColor.WriteXml(writer, _childForeColor);
            if (this.Name != null)
                this.Name.WriteXml(writer, _childName);
            if (this.Value != null)
                this.Value.WriteXml(writer, _childValue);
            // Leaving out a default-equivalent font keeps a reread consistent, because a missing
            // font child falls back to _defaultFont.
            if (Font != null && !ReportFontXml.FontsAreEquivalent(Font, _defaultFont))
                Font.WriteXml(writer);
            // ReportChartLineStyle.WriteXml decides itself whether to emit its element.
            if (this.LineStyle != null)
                this.LineStyle.WriteXml(writer);

            writer.WriteEndElement();
        }
        #endregion

        #region Enum Parse/ToString
        /// <summary>
        /// Exact, case-sensitive match of the two words written by TitleAlignmentToString; anything
        /// else throws with the parameter name "value", taken from _childValue.
        /// </summary>
        internal static ReportChartOverlayLineTitleAlignment ParseTitleAlignment(string value)
        {
            // order is explicit not alphabetic
            switch (value)
            {
                case "near":
                    return ReportChartOverlayLineTitleAlignment.Near;
                case "far":
                    return ReportChartOverlayLineTitleAlignment.Far;
                default:
                    throw new ArgumentOutOfRangeException(_childValue, "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Inverse of ParseTitleAlignment; values other than Near and Far throw instead of writing
        /// text the parser would reject.
        /// </summary>
        internal static string TitleAlignmentToString(ReportChartOverlayLineTitleAlignment value)
        {
            switch (value)
            {
                case ReportChartOverlayLineTitleAlignment.Near:
                    return "near";
                case ReportChartOverlayLineTitleAlignment.Far:
                    return "far";
                default:
                    throw new ArgumentOutOfRangeException(_childValue, "Unexpected value = " + value.ToString());
            }
        }
        #endregion
    }
}
