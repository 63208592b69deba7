/*
 * Holds the settings of one chart series and moves them to and from an XML "series" element. The
 * reading constructor first walks the element's attributes into fields and local legacy values,
 * then walks its child elements, rejecting duplicates, and finally fills gaps with defaults and
 * folds the legacy fill-color and legend attributes into expression objects. WriteXml emits the
 * type, the two sparkline show flags and the other attributes only when they differ from the
 * values the reader assumes, then writes the child elements. Paired private parse and to-string
 * switches translate each enum to its attribute text. CreateCopy and Clone build a fresh instance
 * through CreateEmpty and overwrite it with CloneMembers, and the static Supports predicates tell
 * which chart types accept fill modes, line styles, radar drawing or a rotated axis.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using DalneTor.Core;

namespace FenlaNor.AMS.Reporting
{
    /// <summary>
    /// One series of a report chart; all settings are public fields, and instances come only from
    /// the static factories because both constructors are private.
    /// </summary>
    public sealed class ReportChartSeries
    {
        /// <summary>
        /// Starts as Unspecified, but both constructors replace it: with Bar2D for the code-built
        /// series, or with the type attribute or the caller's default when reading XML. WriteXml
        /// throws while it is still Unspecified, because ChartTypeToString has no case for it.
        /// </summary>
        public ReportChartType Type = ReportChartType.Unspecified;
        /// <summary>
        /// Non-null after either constructor; when reading XML without a title child, a default
        /// title with empty text is created.
        /// </summary>
        public ReportChartTitle Title;
        public ReportChartLabel Label;
        /// <summary>
        /// Set to a literal or a binding by the code-built constructor; after reading XML it stays
        /// null when the element has no argument child, and WriteXml then writes no argument child
        /// either.
        /// </summary>
        public ReportExpression Argument;
        public string PaneName;
        public string ArgumentFormatString;
        /// <summary>
        /// Same rules as Argument: a literal 0 or a binding when built in code, null after reading
        /// XML without a value child.
        /// </summary>
        public ReportExpression Value;
        public string ValueFormatString;
        public string CustomLabelTextPattern;
        public string CustomLegendTextPattern;
        /// <summary>
        /// Holds FP.UnknownId until the valueBenchmarkSet attribute sets it; WriteXml leaves that
        /// attribute out while the field still equals FP.UnknownId.
        /// </summary>
        public int BenchmarkSet = FP.UnknownId;
        /// <summary>
        /// Non-null after either constructor, and after reading XML its length equals the number of
        /// point children exactly. WriteXml loops over it without a null check, so the array must
        /// be non-null whenever WriteXml is called.
        /// </summary>
        public ReportChartPoint[] Points;
        /// <summary>
        /// Both scale fields share one enum. The reader assumes Unspecified for the argument scale
        /// and Numerical for the value scale, and WriteXml skips each attribute when the field
        /// still holds that value, so defaults survive a round trip.
        /// </summary>
        public ReportChartSeriesArgumentScaleType ArgumentScaleType;
        public ReportChartSeriesArgumentScaleType ValueScaleType;
        /// <summary>
        /// When true, WriteXml writes hideMarkers and leaves out markerSize and markerType
        /// entirely, so marker settings made while markers are hidden are not saved.
        /// </summary>
        public bool HideMarkers;
        /// <summary>
        /// Written only when it differs from DefaultMarkerSize, which is also what the reader
        /// assumes when the attribute is absent.
        /// </summary>
        public int MarkerSize = DefaultMarkerSize;
        public const int DefaultMarkerSize = 10;
        public ReportChartSeriesMarkerType MarkerType = DefaultMarkerType;
        public const ReportChartSeriesMarkerType DefaultMarkerType = ReportChartSeriesMarkerType.Circle;
        /// <summary>
        /// Defaults to true; WriteXml writes the attribute only when it is false.
        /// </summary>
        public bool ShowEmptyValues = true;
        public bool ShowOnSecondaryAxis;
        /// <summary>
        /// While this is Auto, WriteXml leaves out gradientMode, hatchStyle, the second fill color
        /// and the fillColor1 child, so those settings are saved only for non-Auto fill modes.
        /// </summary>
        public ReportChartSeriesFillMode FillMode = ReportChartSeriesFillMode.Auto;
        public ReportChartSeriesGradientMode GradientMode;
        public ReportChartSeriesHatchStyle HatchStyle;
        public ReportChartSeriesRadarDrawingStyle RadarDrawingStyle = ReportChartSeriesRadarDrawingStyle.Auto;
        /// <summary>
        /// An expression rather than a number; on reading it comes from a fillColor1 child, or else
        /// from the legacy fillColor1, hasFillColor1 and colorFormula1 attributes.
        /// </summary>
        public ReportExpression FillColor1;
        public ReportExpression Stack;
        public ReportExpression Visible;
        /// <summary>
        /// Only meaningful together with HasFillColor2; both are written only when FillMode is not
        /// Auto and HasFillColor2 is true. The reader starts it at -1.
        /// </summary>
        public int FillColor2;
        public bool HasFillColor2 = false;
        public ReportChartLineStyle LineStyle;
        public bool OverrideLabelsWithAnnotations = false;
        public bool UseAnnotationAsTooltip;
        /// <summary>
        /// Written only when non-empty; read back as the raw attribute text.
        /// </summary>
        public string TrendForSeries;
        /// <summary>
        /// Defaults to 1, and WriteXml writes the attribute only for other values.
        /// </summary>
        public int TrendNumberOfPoints = 1;
        public bool IsRotated;
        /// <summary>
        /// An expression; after reading XML it is never null, because a missing showInLegend child
        /// is replaced by a literal 1 or 0 taken from the legacy showInLegend attribute.
        /// </summary>
        public ReportExpression ShowInLegend;
        public bool IsTemplate;
        /// <summary>
        /// Written only when IsTemplate is true and this is not None_, so a breakdown type on a
        /// non-template series is not saved.
        /// </summary>
        public ReportBreakdownType TemplateBreakdownType = ReportBreakdownType.None_;
        /// <summary>
        /// The two sparkline show flags are written on every save; each of the six sparkline colour
        /// fields is written only when it differs from its Default constant, which is also the
        /// value the reader assumes.
        /// </summary>
        public bool SparklineShowMinMax = true;
        public int SparkLineMinColor = DefaultSparkLineMinColor;
        public const int DefaultSparkLineMinColor = -1523097;
        public int SparkLineMaxColor = DefaultSparkLineMaxColor;
        public const int DefaultSparkLineMaxColor = -1748397;
        public bool SparklineShowFirstLast = true;
        public int SparklineLineColor = DefaultSparklineLineColor;
        public const int DefaultSparklineLineColor = -10066330;
        public int SparkLineFirstLastColor = DefaultSparkLineFirstLastColor;
        public const int DefaultSparkLineFirstLastColor = -10066330;
        public int SparkLineWinColor = DefaultSparkLineWinColor;
        public const int DefaultSparkLineWinColor = -5658199;
        public int SparkLineLossColor = DefaultSparkLineLossColor;
        public const int DefaultSparkLineLossColor = -2631721;

        /// <summary>
        /// XML attribute names used by the reader switch and by WriteXml. hasFillColor1, fillColor1
        /// and colorFormula1 are only read, into locals, and showInLegend as an attribute is only
        /// read too, while WriteXml stores those settings as child elements instead.
        /// </summary>
        private const string _attributeType = "type";
        private const string _attributePaneName = "paneName";
        private const string _attributeArgumentFormatString = "argumentFormatString";
        private const string _attributeArgumentScaleType = "argumentScaleType";
        private const string _attributeValueScaleType = "valueScaleType";
        private const string _attributeValueFormatString = "valueFormatString";
        private const string _attributeCustomLabelTextPattern = "customLabelTextPattern";
        private const string _attributeCustomLegendTextPattern = "customLegendTextPattern";
        private const string _attributeValueBenchmarkSet = "valueBenchmarkSet";
        private const string _attributeHideMarkers = "hideMarkers";
        private const string _attributeMarkerSize = "markerSize";
        private const string _attributeMarkerType = "markerType";
        private const string _attributeShowEmptyValues = "showEmptyValues";
        private const string _attributeOverrideLabelsWithAnnotations = "overrideLabelsWithAnnotations";
        private const string _attributeUseAnnotationAsTooltip = "useAnnotationAsTooltip";
        private const string _attributeShowOnSecondaryAxis = "showOnSecondaryAxis";
        private const string _attributeFillMode = "fillMode";
        private const string _attributeGradientMode = "gradientMode";
        private const string _attributeHatchStyle = "hatchStyle";
        private const string _attributeFillColor1 = "fillColor1";
        private const string _attributeFillColor2 = "fillColor2";
        private const string _attributeHasFillColor1 = "hasFillColor1";
        private const string _attributeHasFillColor2 = "hasFillColor2";
        private const string _attributeColorFormula1 = "colorFormula1";
        private const string _attributeRadarDrawingStyle = "radarDrawingStyle";
        private const string _attributeTrendForSeries = "trendForSeries";
        private const string _attributeTrendNumberOfPoints = "trendNumberOfPoints";
        private const string _attributeIsRotated = "isRotated";
        private const string _attributeShowInLegend = "showInLegend";
        private const string _attributeIsTemplate = "isTemplate";
        private const string _attributeTemplateBreakdownType = "templateBreakdownType";
        private const string _attributeSparklineShowMinMax = "sparklineShowMinMax";
        private const string _attributeSparkLineMinColor = "sparkLineMinColor";
        private const string _attributeSparkLineMaxColor = "sparkLineMaxColor";
        private const string _attributeSparklineShowFirstLast = "sparklineShowFirstLast";
        private const string _attributeSparklineLineColor = "sparklineLineColor";
        private const string _attributeSparkLineFirstLastColor = "sparkLineFirstLastColor";
        private const string _attributeSparkLineWinColor = "sparkLineWinColor";
        private const string _attributeSparkLineLossColor = "sparkLineLossColor";

        /// <summary>
        /// Child element names. showInLegend and fillColor1 have the same text as the matching
        /// attribute constants, which is harmless because attributes and child elements are looked
        /// up separately.
        /// </summary>
        private const string _childTitle = "title";
        private const string _childLabel = "label";
        private const string _childArgument = "argument";
        private const string _childVisible = "visible";
        private const string _childShowInLegend = "showInLegend";
        private const string _childValue = "value";
        private const string _childFillColor1 = "fillColor1";
        private const string _childStack = "stack";
        private const string _childPoint = "point";
        private const string _childLineStyle = "lineStyle";

        /// <summary>
        /// Used both to check the reader's current element in the reading constructor and as the
        /// element WriteXml opens.
        /// </summary>
        public const string ElementName = "series";

        /// <summary>
        /// Builds a series in code with chart type Bar2D. empty selects placeholder content (an
        /// empty title, a literal "Value" argument and a literal 0 value) versus bindings to
        /// fields. FillColor1, Stack, Visible and ShowInLegend stay null, and the fields not set
        /// here keep their initializer values.
        /// </summary>
        private ReportChartSeries(bool empty)
        {
            this.Type = ReportChartType.Bar2D;

            if (empty)
            {
                this.Title = ReportChartTitle.CreateDefault("");
                this.Argument = ReportExpression.CreateLiteral("Value");
                this.Value = ReportExpression.CreateLiteral((Double)0);
            }
            else
            {
                this.Title = ReportChartTitle.CreateDefault("Date");
                this.Argument = ReportExpression.CreateBinding("Person.FullName", "", null);
                this.Value = ReportExpression.CreateBinding("Assessment.Date", "", null);
            }

            // Label, Points and LineStyle are given non-null defaults so that WriteXml, which
            // iterates Points unchecked, can save a freshly built series.
            this.Label = ReportChartLabel.CreateDefault();
            this.Points = new ReportChartPoint[0];
            this.LineStyle = ReportChartLineStyle.CreateDefault();
            this.TemplateBreakdownType = ReportBreakdownType.None_;
        }

        /// <summary>
        /// Reads one series element. The reader must be positioned on a start element named
        /// "series", or InvalidOperationException is thrown. On return the reader has moved past
        /// the whole element, including its end tag. defaultType is used when the type attribute is
        /// absent, and defaultHideMarkers sets HideMarkers before the attributes are read.
        /// </summary>
        private ReportChartSeries(XmlReader reader, ReportChartType defaultType, Boolean defaultHideMarkers)
        {
            if ((reader.NodeType != XmlNodeType.Element) || (reader.Name != ReportChartSeries.ElementName))
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
            // Numbers are parsed with the invariant culture, matching the invariant formatting
            // used by WriteXml.
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;

            // Every field is set to the value WriteXml treats as its default, so an attribute
            // missing from the XML yields the same value that made WriteXml omit it.
            this.Type = ReportChartType.Unspecified;
            this.PaneName = null;
            this.ArgumentFormatString = null;
            this.ValueFormatString = null;
            this.CustomLabelTextPattern = null;
            this.CustomLegendTextPattern = null;
            this.ArgumentScaleType = ReportChartSeriesArgumentScaleType.Unspecified;
            this.ValueScaleType = ReportChartSeriesArgumentScaleType.Numerical;
            this.BenchmarkSet = FP.UnknownId;
            this.HideMarkers = defaultHideMarkers;
            this.MarkerSize = ReportChartSeries.DefaultMarkerSize;
            this.MarkerType = ReportChartSeriesMarkerType.Circle;
            this.ShowEmptyValues = true;
            this.ShowOnSecondaryAxis = false;
            this.FillMode = ReportChartSeriesFillMode.Auto;
            // GradientMode and HatchStyle start at LeftToRight and Horizontal, the same values
            // their parse methods return for unknown text.
            this.GradientMode = ReportChartSeriesGradientMode.LeftToRight;
            this.HatchStyle = ReportChartSeriesHatchStyle.Horizontal;
            this.RadarDrawingStyle = ReportChartSeriesRadarDrawingStyle.Auto;
            this.FillColor1 = null;
            this.FillColor2 = -1;
            this.Stack = null;
            this.Visible = null;
            this.HasFillColor2 = false;
            // Starts true, so a series without any showInLegend attribute or child ends with
            // ShowInLegend as a literal 1.
            Boolean legacyShowInLegend = true;
            this.IsRotated = false;
            this.IsTemplate = false;
            this.TemplateBreakdownType = ReportBreakdownType.None_;
            this.SparklineShowMinMax = true;
            this.SparkLineMinColor = ReportChartSeries.DefaultSparkLineMinColor;
            this.SparkLineMaxColor = ReportChartSeries.DefaultSparkLineMaxColor;
            this.SparklineShowFirstLast = true;
            this.SparklineLineColor = ReportChartSeries.DefaultSparklineLineColor;
            this.SparkLineFirstLastColor = ReportChartSeries.DefaultSparkLineFirstLastColor;
            this.SparkLineWinColor = ReportChartSeries.DefaultSparkLineWinColor;
            this.SparkLineLossColor = ReportChartSeries.DefaultSparkLineLossColor;

            // Legacy fill-color attributes go into locals instead of fields, because they are only
            // turned into FillColor1 after the children are read, and only if no fillColor1 child
            // supplied it.
            Int32 legacyFillColor1 = -1;
            String legacyFillColor1Formula = String.Empty;
            Boolean legacyHasFillColor1 = false;

            // The attribute pass runs only when at least one attribute exists. Attribute names
            // that have no case below are ignored.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    switch (reader.Name)
                    {
                        case _attributeType:
                            // ParseChartType throws ArgumentOutOfRangeException for unknown text,
                            // so an unrecognised type attribute aborts the whole read instead of
                            // falling back to defaultType.
                            this.Type = ReportChartSeries.ParseChartType(reader.Value);
                            break;

                        case _attributePaneName:
                            this.PaneName = reader.Value;
                            break;

                        case _attributeArgumentFormatString:
                            this.ArgumentFormatString = reader.Value;
                            break;

                        case _attributeValueFormatString:
                            this.ValueFormatString = reader.Value;
                            break;

                        case _attributeCustomLabelTextPattern:
                            this.CustomLabelTextPattern = reader.Value;
                            break;

                        case _attributeCustomLegendTextPattern:
                            this.CustomLegendTextPattern = reader.Value;
                            break;

                        case _attributeArgumentScaleType:
                            this.ArgumentScaleType = ReportChartSeries.ParseArgumentScaleType(reader.Value);
                            break;

                        case _attributeValueScaleType:
                            this.ValueScaleType = ReportChartSeries.ParseArgumentScaleType(reader.Value);
                            break;

                        case _attributeValueBenchmarkSet:
                            // Int32.Parse throws FormatException or OverflowException for
                            // non-numeric or out-of-range text; the same holds for every integer
                            // attribute in this switch.
                            this.BenchmarkSet = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeHideMarkers:
                            this.HideMarkers = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeIsTemplate:
                            this.IsTemplate = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeTemplateBreakdownType:
                            this.TemplateBreakdownType = ReportBreakdown.Type_Parse(reader.Value);
                            break;

                        case _attributeMarkerSize:
                            this.MarkerSize = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMarkerType:
                            this.MarkerType = ReportChartSeries.ParseMarkerType(reader.Value);
                            break;

                        case _attributeOverrideLabelsWithAnnotations:
                            this.OverrideLabelsWithAnnotations = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeUseAnnotationAsTooltip:
                            this.UseAnnotationAsTooltip = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeTrendForSeries:
                            this.TrendForSeries = reader.Value;
                            break;

                        case _attributeTrendNumberOfPoints:
                            this.TrendNumberOfPoints = Int32.Parse(reader.Value);
                            break;

                        case _attributeShowEmptyValues:
                            this.ShowEmptyValues = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeShowOnSecondaryAxis:
                            this.ShowOnSecondaryAxis = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeFillMode:
                            this.FillMode = ReportChartSeries.ParseFillMode(reader.Value);
                            break;

                        case _attributeGradientMode:
                            this.GradientMode = ReportChartSeries.ParseGradientMode(reader.Value);
                            break;

                        case _attributeHatchStyle:
                            this.HatchStyle = ReportChartSeries.ParseHatchStyle(reader.Value);
                            break;

                        case _attributeRadarDrawingStyle:
                            this.RadarDrawingStyle = ReportChartSeries.ParseRadarDrawingStyle(reader.Value);
                            break;

                        case _attributeFillColor1:
                            // Stored but used only if hasFillColor1 parses as true and
                            // colorFormula1 is empty.
                            legacyFillColor1 = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeFillColor2:
                            this.FillColor2 = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeHasFillColor1:
                            legacyHasFillColor1 = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeHasFillColor2:
                            this.HasFillColor2 = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeColorFormula1:
                            // A non-empty formula takes precedence over the numeric legacy colour
                            // when FillColor1 is built after the children.
                            legacyFillColor1Formula = reader.Value;
                            break;

                        case _attributeIsRotated:
                            this.IsRotated = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeShowInLegend:
                            // Feeds the literal ShowInLegend expression only when no showInLegend
                            // child element is present.
                            legacyShowInLegend = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeSparklineShowMinMax:
                            this.SparklineShowMinMax = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeSparkLineMinColor:
                            this.SparkLineMinColor = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeSparkLineMaxColor:
                            this.SparkLineMaxColor = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeSparklineShowFirstLast:
                            this.SparklineShowFirstLast = ReportUtils.ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeSparklineLineColor:
                            this.SparklineLineColor = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeSparkLineFirstLastColor:
                            this.SparkLineFirstLastColor = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeSparkLineWinColor:
                            this.SparkLineWinColor = Int32.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeSparkLineLossColor:
                            this.SparkLineLossColor = Int32.Parse(reader.Value, formatProvider);
                            break;
                    }
                }
                while (reader.MoveToNextAttribute());
                // Moves the reader from the last attribute back to the element, which
                // IsEmptyElement and the following Read need.
                reader.MoveToElement();
            }
            // The attribute wins over defaultType. Example: with no type attribute and defaultType
            // Line2D, Type becomes Line2D; with both Unspecified, the read fails.
            if (this.Type == ReportChartType.Unspecified)
            {
                this.Type = defaultType;
                if (this.Type == ReportChartType.Unspecified)
                    throw new InvalidOperationException("Missing/invalid type");
            }

            // Child-backed fields are cleared so that the duplicate checks below can tell whether
            // a child has already been seen; Stack, Visible and FillColor1 were already cleared
            // above.
            this.Title = null;
            this.Label = null;
            this.Argument = null;
            this.Value = null;
            this.Points = null;
            this.LineStyle = null;
            this.ShowInLegend = null;
            // Number of points stored so far; it also serves as the next free slot in Points.
            Int32 pointIndex = 0;

            // For a self-closing element there are no children, so control goes straight to the
            // final Read and the defaulting steps.
            if (!reader.IsEmptyElement)
            {
                // Steps from the series start tag to its first child node.
                reader.Read();
                while (true)
                {
                    // Each round reacts to the current node, and every branch either advances the
                    // reader or leaves the loop.
                    switch (reader.NodeType)
                    {
                        // None, which appears when the reader has run out of input, or the series
                        // end tag stops the walk.
                        case XmlNodeType.None:
                        case XmlNodeType.EndElement:
                            goto processed;
                        case XmlNodeType.Element:
                            {
                                // Each case uses continue without calling Skip, so the loop only
                                // makes progress if the called CreateFromXml moves the reader past
                                // the child it read.
                                String name = reader.Name;
                                switch (name)
                                {
                                    case _childTitle:
                                        // A second child of the same name throws
                                        // InvalidOperationException naming that child; the same
                                        // rule applies to every single-valued child below.
                                        if (this.Title != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.Title = ReportChartTitle.CreateFromXml(reader);
                                        continue;

                                    case _childLabel:
                                        if (this.Label != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.Label = ReportChartLabel.CreateFromXml(reader);
                                        continue;

                                    case _childArgument:
                                        if (this.Argument != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.Argument = ReportExpression.CreateFromXml(reader, _childArgument);
                                        continue;

                                    case _childValue:
                                        if (this.Value != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.Value = ReportExpression.CreateFromXml(reader, _childValue);
                                        continue;

                                    case _childFillColor1:
                                        if (this.FillColor1 != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.FillColor1 = ReportExpression.CreateFromXml(reader, _childFillColor1);
                                        continue;

                                    case _childShowInLegend:
                                        if (this.ShowInLegend != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.ShowInLegend = ReportExpression.CreateFromXml(reader, _childShowInLegend);
                                        continue;

                                    case _childStack:
                                        if (this.Stack != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.Stack = ReportExpression.CreateFromXml(reader, _childStack);
                                        continue;

                                    case _childVisible:
                                        if (this.Visible != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.Visible = ReportExpression.CreateFromXml(reader, _childVisible);
                                        continue;

                                    // Points grows by doubling. Trace: first point allocates
                                    // length 1; the second finds length 1 <= index 1 and resizes
                                    // to 2; the third resizes to 4; the fifth resizes to 8. The
                                    // surplus slots are trimmed after the loop.
                                    case _childPoint:
                                        if (this.Points == null)
                                            this.Points = new ReportChartPoint[1];
                                        else if (this.Points.Length <= pointIndex)
                                            Array.Resize(ref this.Points, 2 * pointIndex);
                                        this.Points[pointIndex] = ReportChartPoint.CreateFromXml(reader);
                                        ++pointIndex;
                                        continue;

                                    case _childLineStyle:
                                        if (this.LineStyle != null)
                                            throw new InvalidOperationException("Duplicate " + name);
                                        this.LineStyle = ReportChartLineStyle.CreateFromXml(reader);
                                        continue;
                                }
                                // Unknown child elements are skipped together with their whole
                                // subtree.
                                reader.Skip();
                                continue;
                            }
                        // Whitespace, comments, text and other non-element nodes are stepped over
                        // one at a time.
                        default:
                            reader.Skip();
                            continue;
                    }
                }
            }
            // Reached from the end-tag case or directly for a self-closing element; the Read
            // consumes that end tag or self-closing tag, leaving the reader on the node after the
            // series.
            processed:
            reader.Read();
            // Trims the growth slack to the exact count. With three points the length-4 array
            // becomes length 3; with no points Points is still null and Array.Resize allocates an
            // empty array, so Points is never null afterwards.
            Array.Resize(ref this.Points, pointIndex);

            if (this.Title == null)
                this.Title = ReportChartTitle.CreateDefault(String.Empty);

            // The legacy attributes apply only when no fillColor1 child was read and hasFillColor1
            // parsed as true; otherwise FillColor1 may remain null.
            if (this.FillColor1 == null)
                if (legacyHasFillColor1)
                {
                    // Example: hasFillColor1 true, fillColor1 "255" and no colorFormula1 give a
                    // literal expression of 255; adding a non-empty colorFormula1 gives a formula
                    // expression and the number is ignored.
                    if (String.IsNullOrEmpty(legacyFillColor1Formula))
                        this.FillColor1 = ReportExpression.CreateLiteral(legacyFillColor1);
                    else
                        this.FillColor1 = ReportExpression.CreateFormula(legacyFillColor1Formula);
                }

            // Example: showInLegend attribute parsed as false and no child gives a literal 0; no
            // attribute at all gives a literal 1.
            if (this.ShowInLegend == null)
                this.ShowInLegend = ReportExpression.CreateLiteral(legacyShowInLegend ? 1 : 0);

            if (this.Label == null)
                this.Label = ReportChartLabel.CreateDefault();

            if (this.LineStyle == null)
                this.LineStyle = ReportChartLineStyle.CreateDefault();
        }

        /// <summary>
        /// Returns a Bar2D series with placeholder content: empty title, literal "Value" argument,
        /// literal 0 value and no points.
        /// </summary>
        public static ReportChartSeries CreateEmpty()
        {
            return new ReportChartSeries(true);
        }

        /// <summary>
        /// Returns a Bar2D series whose argument and value are bindings to fields and whose title
        /// text is "Date".
        /// </summary>
        public static ReportChartSeries CreateDefault()
        {
            return new ReportChartSeries(false);
        }

        /// <summary>
        /// Starts from an empty series and lets CloneMembers overwrite every field, so none of the
        /// placeholder content remains in the copy.
        /// </summary>
        public static ReportChartSeries CreateCopy(ReportChartSeries from)
        {
            ReportChartSeries to = ReportChartSeries.CreateEmpty();
            CloneMembers(from, to);
            return to;
        }

        /// <summary>
        /// Thin wrapper over the reading constructor; see there for the reader position required
        /// before and left after the call.
        /// </summary>
        public static ReportChartSeries CreateFromXml(XmlReader reader, ReportChartType defaultType, Boolean defaultHideMarkers)
        {
            return new ReportChartSeries(reader, defaultType, defaultHideMarkers);
        }

        /// <summary>
        /// Writes one series element with attributes first, since XmlWriter accepts attributes only
        /// before any child content, then the child elements. Most attributes are skipped when they
        /// hold the reader's default, so reading the output gives back the same values for those
        /// fields.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;

            writer.WriteStartElement(ReportChartSeries.ElementName);

            // Always written; throws ArgumentOutOfRangeException for Unspecified or any type
            // without a string mapping.
            writer.WriteAttributeString(_attributeType, ReportChartSeries.ChartTypeToString(this.Type));

            if (!String.IsNullOrEmpty(this.PaneName))
                writer.WriteAttributeString(_attributePaneName, this.PaneName);

            if (!String.IsNullOrEmpty(this.ArgumentFormatString))
                writer.WriteAttributeString(_attributeArgumentFormatString, this.ArgumentFormatString);

            // isTemplate is written only when true, and the breakdown type only inside that
            // branch.
            if (this.IsTemplate)
            {
                writer.WriteAttributeString(_attributeIsTemplate, ReportUtils.BooleanToAttributeString(this.IsTemplate));
                if (this.TemplateBreakdownType != ReportBreakdownType.None_)
                    writer.WriteAttributeString(_attributeTemplateBreakdownType, ReportBreakdown.Type_ToString(this.TemplateBreakdownType));
            }

            if (!String.IsNullOrEmpty(this.ValueFormatString))
                writer.WriteAttributeString(_attributeValueFormatString, this.ValueFormatString);

            if (!String.IsNullOrEmpty(this.TrendForSeries))
                writer.WriteAttributeString(_attributeTrendForSeries, this.TrendForSeries);

            if (!String.IsNullOrEmpty(this.CustomLabelTextPattern))
                writer.WriteAttributeString(_attributeCustomLabelTextPattern, this.CustomLabelTextPattern);

            if (!String.IsNullOrEmpty(this.CustomLegendTextPattern))
                writer.WriteAttributeString(_attributeCustomLegendTextPattern, this.CustomLegendTextPattern);

            // ArgumentScaleTypeToString returns an empty string for unmapped values, which the
            // reader maps back to Unspecified.
            if (this.ArgumentScaleType != ReportChartSeriesArgumentScaleType.Unspecified)
                writer.WriteAttributeString(_attributeArgumentScaleType, ReportChartSeries.ArgumentScaleTypeToString(this.ArgumentScaleType));

            if (this.ValueScaleType != ReportChartSeriesArgumentScaleType.Numerical)
                writer.WriteAttributeString(_attributeValueScaleType, ReportChartSeries.ArgumentScaleTypeToString(this.ValueScaleType));

            // Invariant formatting keeps the digits readable by the invariant Int32.Parse in the
            // reader.
            if (this.BenchmarkSet != FP.UnknownId)
                writer.WriteAttributeString(_attributeValueBenchmarkSet, this.BenchmarkSet.ToString(formatProvider));

            if (this.TrendNumberOfPoints != 1)
                writer.WriteAttributeString(_attributeTrendNumberOfPoints, this.TrendNumberOfPoints.ToString(formatProvider));

            // Marker size and type are only considered when markers are shown; each is written
            // only when it differs from DefaultMarkerSize or Circle.
            if (this.HideMarkers)
            {
                writer.WriteAttributeString(_attributeHideMarkers, ReportUtils.BooleanToAttributeString(this.HideMarkers));
            }
            else
            {
                if (this.MarkerSize != ReportChartSeries.DefaultMarkerSize)
                    writer.WriteAttributeString(_attributeMarkerSize, this.MarkerSize.ToString(formatProvider));
                if (this.MarkerType != ReportChartSeriesMarkerType.Circle)
                    writer.WriteAttributeString(_attributeMarkerType, ReportChartSeries.MarkerTypeToString(this.MarkerType));
            }

            // Written only when false, since the reader assumes true.
            if (!this.ShowEmptyValues)
                writer.WriteAttributeString(_attributeShowEmptyValues, ReportUtils.BooleanToAttributeString(this.ShowEmptyValues));

            if (this.ShowOnSecondaryAxis)
                writer.WriteAttributeString(_attributeShowOnSecondaryAxis, ReportUtils.BooleanToAttributeString(this.ShowOnSecondaryAxis));

            if (this.OverrideLabelsWithAnnotations)
                writer.WriteAttributeString(_attributeOverrideLabelsWithAnnotations, ReportUtils.BooleanToAttributeString(this.OverrideLabelsWithAnnotations));

            if (this.UseAnnotationAsTooltip)
                writer.WriteAttributeString(_attributeUseAnnotationAsTooltip, ReportUtils.BooleanToAttributeString(this.UseAnnotationAsTooltip));

            // Gradient mode and hatch style are both written whenever a non-Auto fill mode is set,
            // even if only one applies to that mode.
            if (this.FillMode != ReportChartSeriesFillMode.Auto)
            {
                writer.WriteAttributeString(_attributeFillMode, ReportChartSeries.FillModeToString(this.FillMode));
                writer.WriteAttributeString(_attributeGradientMode, ReportChartSeries.GradientModeToString(this.GradientMode));
                writer.WriteAttributeString(_attributeHatchStyle, ReportChartSeries.HatchStyleToString(this.HatchStyle));
                // hasFillColor2 and fillColor2 are written together, so a read-back sets both
                // fields.
                if (this.HasFillColor2) {
                    writer.WriteAttributeString(_attributeHasFillColor2, ReportUtils.BooleanToAttributeString(this.HasFillColor2));
                    writer.WriteAttributeString(_attributeFillColor2, this.FillColor2.ToString(formatProvider));
                }
            }

            if (this.RadarDrawingStyle != ReportChartSeriesRadarDrawingStyle.Auto)
                writer.WriteAttributeString(_attributeRadarDrawingStyle, ReportChartSeries.RadarDrawingStyleToString(this.RadarDrawingStyle));

            if (this.IsRotated)
                writer.WriteAttributeString(_attributeIsRotated, ReportUtils.BooleanToAttributeString(this.IsRotated));

            // The show-min-max and show-first-last flags are written on every save; the colours
            // that follow are written only when they differ from their Default constants.
            writer.WriteAttributeString(_attributeSparklineShowMinMax, ReportUtils.BooleanToAttributeString(this.SparklineShowMinMax));
            if (this.SparkLineMinColor != ReportChartSeries.DefaultSparkLineMinColor)
                writer.WriteAttributeString(_attributeSparkLineMinColor, this.SparkLineMinColor.ToString(formatProvider));
            if (this.SparkLineMaxColor != ReportChartSeries.DefaultSparkLineMaxColor)
                writer.WriteAttributeString(_attributeSparkLineMaxColor, this.SparkLineMaxColor.ToString(formatProvider));
            writer.WriteAttributeString(_attributeSparklineShowFirstLast, ReportUtils.BooleanToAttributeString(this.SparklineShowFirstLast));
            if (this.SparklineLineColor != ReportChartSeries.DefaultSparklineLineColor)
                writer.WriteAttributeString(_attributeSparklineLineColor, this.SparklineLineColor.ToString(formatProvider));
            if (this.SparkLineFirstLastColor != ReportChartSeries.DefaultSparkLineFirstLastColor)
                writer.WriteAttributeString(_attributeSparkLineFirstLastColor, this.SparkLineFirstLastColor.ToString(formatProvider));
            if (this.SparkLineWinColor != ReportChartSeries.DefaultSparkLineWinColor)
                writer.WriteAttributeString(_attributeSparkLineWinColor, this.SparkLineWinColor.ToString(formatProvider));
            if (this.SparkLineLossColor != ReportChartSeries.DefaultSparkLineLossColor)
                writer.WriteAttributeString(_attributeSparkLineLossColor, this.SparkLineLossColor.ToString(formatProvider));

            // Child order is title, label, argument, fillColor1, showInLegend, stack, visible,
            // value, points, lineStyle; the reader accepts these children in any order.
            if (this.Title != null)
                this.Title.WriteXml(writer);

            if (this.Label != null)
                this.Label.WriteXml(writer);

            if (this.Argument != null)
                this.Argument.WriteXml(writer, _childArgument);

            // The literal "fillColor1" matches _childFillColor1, which the reader looks for; the
            // child is written only with a non-Auto fill mode.
            if ((this.FillMode != ReportChartSeriesFillMode.Auto) && (this.FillColor1 != null))
                this.FillColor1.WriteXml(writer, "fillColor1");

            if (this.ShowInLegend != null)
                this.ShowInLegend.WriteXml(writer, _childShowInLegend);

            if (this.Stack != null)
                this.Stack.WriteXml(writer, _childStack);

            if (this.Visible != null)
                this.Visible.WriteXml(writer, _childVisible);

            if (this.Value != null)
                this.Value.WriteXml(writer, _childValue);

            // Each point writes its own element; a null slot in Points would throw here.
            for (Int32 pointIndex = 0; pointIndex < this.Points.Length; ++pointIndex)
                this.Points[pointIndex].WriteXml(writer);

            if (this.LineStyle != null)
                this.LineStyle.WriteXml(writer);

            // Closes the series element opened at the start of the method.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Maps attribute text to a chart type by exact, case-sensitive match. Unlike the other
        /// parse methods it has no fallback and throws for unknown text, which makes the reading
        /// constructor fail.
        /// </summary>
        public static ReportChartType ParseChartType(String value)
        {
            switch (value)
            {
                case "area2D": return ReportChartType.Area2D;
                case "bar2D": return ReportChartType.Bar2D;
                case "doughnut2D": return ReportChartType.Doughnut2D;
                case "fullStackedArea2D": return ReportChartType.FullStackedArea2D;
                case "fullStackedBar2D": return ReportChartType.FullStackedBar2D;
                case "line2D": return ReportChartType.Line2D;
                case "pie2D": return ReportChartType.Pie2D;
                case "spline2D": return ReportChartType.Spline2D;
                case "splineArea2D": return ReportChartType.SplineArea2D;
                case "stackedArea2D": return ReportChartType.StackedArea2D;
                case "stackedBar2D": return ReportChartType.StackedBar2D;
                case "stepLine2D": return ReportChartType.StepLine2D;
                case "stepArea2D": return ReportChartType.StepArea2D;
                case "rangeArea2D": return ReportChartType.RangeArea2D;
                case "rangeBar2D": return ReportChartType.RangeBar2D;
                case "area3D": return ReportChartType.Area3D;
                case "bar3D": return ReportChartType.Bar3D;
                case "doughnut3D": return ReportChartType.Doughnut3D;
                case "fullStackedArea3D": return ReportChartType.FullStackedArea3D;
                case "fullStackedBar3D": return ReportChartType.FullStackedBar3D;
                case "line3D": return ReportChartType.Line3D;
                case "pie3D": return ReportChartType.Pie3D;
                case "spline3D": return ReportChartType.Spline3D;
                case "splineArea3D": return ReportChartType.SplineArea3D;
                case "stackedArea3D": return ReportChartType.StackedArea3D;
                case "stackedBar3D": return ReportChartType.StackedBar3D;
                case "stepLine3D": return ReportChartType.StepLine3D;
                case "point": return ReportChartType.Point;
                case "radarArea": return ReportChartType.RadarArea;
                case "radarLine": return ReportChartType.RadarLine;
                case "radarPoint": return ReportChartType.RadarPoint;
                case "gantt2D": return ReportChartType.Gantt2D;
                case "stock": return ReportChartType.Stock;
                case "candleStick": return ReportChartType.CandleStick;
                case "stackedLine2D": return ReportChartType.StackedLine2D;
                case "fullStackedLine2D": return ReportChartType.FullStackedLine2D;
                case "stackedSplineArea2D": return ReportChartType.StackedSplineArea2D;
                case "fullStackedSplineArea2D": return ReportChartType.FullStackedSplineArea2D;
                case "bubble": return ReportChartType.Bubble;
                // The XML text "nestedDoughnut" maps to NestedDoughnut2D, and ChartTypeToString
                // maps it back to the same text.
                case "nestedDoughnut": return ReportChartType.NestedDoughnut2D;
                case "sideBySideGantt": return ReportChartType.SideBySideGantt;
                case "sideBySideStackedBar2D": return ReportChartType.SideBySideStackedBar2D;
                case "sparklineLine": return ReportChartType.SparklineLine;
                case "sparklineArea": return ReportChartType.SparklineArea;
                case "sparklineBar": return ReportChartType.SparklineBar;
                case "sparklineWinLoss": return ReportChartType.SparklineWinLoss;
                case "sparklineSpline": return ReportChartType.SparklineSpline;
                case "sparklineSplineArea": return ReportChartType.SparklineSplineArea;
                case "sparklineStepArea": return ReportChartType.SparklineStepArea;
                case "sparklineStepLine": return ReportChartType.SparklineStepLine;
                // The parameter name given is the constant whose text is "value", matching this
                // method's parameter name.
                default: throw new ArgumentOutOfRangeException(_childValue, "Unexpected value = " + value);
            }
        }

        /// <summary>
        /// Inverse of ParseChartType; every text it returns is accepted there, so written types
        /// read back unchanged. Unspecified and any other unmapped value throw.
        /// </summary>
        private static String ChartTypeToString(ReportChartType value)
        {
            switch (value)
            {
                case ReportChartType.Area2D: return "area2D";
                case ReportChartType.Bar2D: return "bar2D";
                case ReportChartType.Doughnut2D: return "doughnut2D";
                case ReportChartType.FullStackedArea2D: return "fullStackedArea2D";
                case ReportChartType.FullStackedBar2D: return "fullStackedBar2D";
                case ReportChartType.Line2D: return "line2D";
                case ReportChartType.Pie2D: return "pie2D";
                case ReportChartType.Spline2D: return "spline2D";
                case ReportChartType.SplineArea2D: return "splineArea2D";
                case ReportChartType.StackedArea2D: return "stackedArea2D";
                case ReportChartType.StackedBar2D: return "stackedBar2D";
                case ReportChartType.StepLine2D: return "stepLine2D";
                case ReportChartType.StepArea2D: return "stepArea2D";
                case ReportChartType.RangeArea2D: return "rangeArea2D";
                case ReportChartType.RangeBar2D: return "rangeBar2D";
                case ReportChartType.Area3D: return "area3D";
                case ReportChartType.Bar3D: return "bar3D";
                case ReportChartType.Doughnut3D: return "doughnut3D";
                case ReportChartType.FullStackedArea3D: return "fullStackedArea3D";
                case ReportChartType.FullStackedBar3D: return "fullStackedBar3D";
                case ReportChartType.Line3D: return "line3D";
                case ReportChartType.Pie3D: return "pie3D";
                case ReportChartType.Spline3D: return "spline3D";
                case ReportChartType.SplineArea3D: return "splineArea3D";
                case ReportChartType.StackedArea3D: return "stackedArea3D";
                case ReportChartType.StackedBar3D: return "stackedBar3D";
                case ReportChartType.StepLine3D: return "stepLine3D";
                case ReportChartType.Point: return "point";
                case ReportChartType.RadarArea: return "radarArea";
                case ReportChartType.RadarLine: return "radarLine";
                case ReportChartType.RadarPoint: return "radarPoint";
                case ReportChartType.Gantt2D: return "gantt2D";
                case ReportChartType.Stock: return "stock";
                case ReportChartType.CandleStick: return "candleStick";
                case ReportChartType.StackedLine2D: return "stackedLine2D";
                case ReportChartType.FullStackedLine2D: return "fullStackedLine2D";
                case ReportChartType.StackedSplineArea2D: return "stackedSplineArea2D";
                case ReportChartType.FullStackedSplineArea2D: return "fullStackedSplineArea2D";
                case ReportChartType.Bubble: return "bubble";
                case ReportChartType.NestedDoughnut2D: return "nestedDoughnut";
                case ReportChartType.SideBySideGantt: return "sideBySideGantt";
                case ReportChartType.SideBySideStackedBar2D: return "sideBySideStackedBar2D";
                case ReportChartType.SparklineLine: return "sparklineLine";
                case ReportChartType.SparklineArea: return "sparklineArea";
                case ReportChartType.SparklineBar: return "sparklineBar";
                case ReportChartType.SparklineWinLoss: return "sparklineWinLoss";
                case ReportChartType.SparklineSpline: return "sparklineSpline";
                case ReportChartType.SparklineSplineArea: return "sparklineSplineArea";
                case ReportChartType.SparklineStepArea: return "sparklineStepArea";
                case ReportChartType.SparklineStepLine: return "sparklineStepLine";
                default: throw new ArgumentOutOfRangeException(_childValue, "Unexpected value = " + value.ToString());
            }
        }

        /// <summary>
        /// Unknown or missing marker text falls back to Circle, the same value the reader assumes
        /// without the attribute.
        /// </summary>
        private static ReportChartSeriesMarkerType ParseMarkerType(String value)
        {
            switch (value)
            {
                case "circle": return ReportChartSeriesMarkerType.Circle;
                case "cross": return ReportChartSeriesMarkerType.Cross;
                case "diamond": return ReportChartSeriesMarkerType.Diamond;
                case "plus": return ReportChartSeriesMarkerType.Plus;
                case "square": return ReportChartSeriesMarkerType.Square;
                case "triangle": return ReportChartSeriesMarkerType.Triangle;
                default: return ReportChartSeriesMarkerType.Circle;
            }
        }

        /// <summary>
        /// Returns an empty string for unmapped values; WriteXml never passes Circle, because that
        /// value is skipped before the call.
        /// </summary>
        private static String MarkerTypeToString(ReportChartSeriesMarkerType value)
        {
            switch (value)
            {
                case ReportChartSeriesMarkerType.Circle: return "circle";
                case ReportChartSeriesMarkerType.Cross: return "cross";
                case ReportChartSeriesMarkerType.Diamond: return "diamond";
                case ReportChartSeriesMarkerType.Plus: return "plus";
                case ReportChartSeriesMarkerType.Square: return "square";
                case ReportChartSeriesMarkerType.Triangle: return "triangle";
                default: return "";
            }
        }

        /// <summary>
        /// Used for both the argument and the value scale attributes. Unknown text, including the
        /// empty string written for unmapped values, gives Unspecified.
        /// </summary>
        internal static ReportChartSeriesArgumentScaleType ParseArgumentScaleType(String value)
        {
            switch (value)
            {
                case "dateTime": return ReportChartSeriesArgumentScaleType.DateTime;
                case "qualitative": return ReportChartSeriesArgumentScaleType.Qualitative;
                case "numerical": return ReportChartSeriesArgumentScaleType.Numerical;
                default: return ReportChartSeriesArgumentScaleType.Unspecified;
            }
        }

        /// <summary>
        /// Inverse of ParseArgumentScaleType; Unspecified and other unmapped values become an empty
        /// string.
        /// </summary>
        internal static String ArgumentScaleTypeToString(ReportChartSeriesArgumentScaleType value)
        {
            switch (value)
            {
                case ReportChartSeriesArgumentScaleType.DateTime: return "dateTime";
                case ReportChartSeriesArgumentScaleType.Qualitative: return "qualitative";
                case ReportChartSeriesArgumentScaleType.Numerical: return "numerical";
                default: return "";
            }
        }

        /// <summary>
        /// Unknown fill-mode text falls back to Auto, which also suppresses all fill-related output
        /// on the next save.
        /// </summary>
        private static ReportChartSeriesFillMode ParseFillMode(String value)
        {
            switch (value)
            {
                case "auto": return ReportChartSeriesFillMode.Auto;
                case "gradient": return ReportChartSeriesFillMode.Gradient;
                case "hatch": return ReportChartSeriesFillMode.Hatch;
                case "solid": return ReportChartSeriesFillMode.Solid;
                default: return ReportChartSeriesFillMode.Auto;
            }
        }

        /// <summary>
        /// Inverse of ParseFillMode; WriteXml only calls it for non-Auto modes.
        /// </summary>
        private static String FillModeToString(ReportChartSeriesFillMode value)
        {
            switch (value)
            {
                case ReportChartSeriesFillMode.Auto: return "auto";
                case ReportChartSeriesFillMode.Gradient: return "gradient";
                case ReportChartSeriesFillMode.Hatch: return "hatch";
                case ReportChartSeriesFillMode.Solid: return "solid";
                default: return "";
            }
        }

        /// <summary>
        /// Only two gradient directions exist; anything else reads as LeftToRight.
        /// </summary>
        private static ReportChartSeriesGradientMode ParseGradientMode(String value)
        {
            switch (value)
            {
                case "leftToRight": return ReportChartSeriesGradientMode.LeftToRight;
                case "topToBottom": return ReportChartSeriesGradientMode.TopToBottom;
                default: return ReportChartSeriesGradientMode.LeftToRight;
            }
        }

        /// <summary>
        /// Inverse of ParseGradientMode; unmapped values give an empty string, which reads back as
        /// LeftToRight.
        /// </summary>
        private static String GradientModeToString(ReportChartSeriesGradientMode value)
        {
            switch (value)
            {
                case ReportChartSeriesGradientMode.LeftToRight: return "leftToRight";
                case ReportChartSeriesGradientMode.TopToBottom: return "topToBottom";
                default: return "";
            }
        }

        /// <summary>
        /// Unknown text falls back to Auto, the value the reader assumes without the attribute.
        /// </summary>
        internal static ReportChartSeriesRadarDrawingStyle ParseRadarDrawingStyle(String value)
        {
            switch (value)
            {
                case "auto": return ReportChartSeriesRadarDrawingStyle.Auto;
                case "circle": return ReportChartSeriesRadarDrawingStyle.Circle;
                case "polygon": return ReportChartSeriesRadarDrawingStyle.Polygon;
                default: return ReportChartSeriesRadarDrawingStyle.Auto;
            }
        }

        /// <summary>
        /// Maps hatch-style text by exact, case-sensitive match; any unknown text falls back to
        /// Horizontal, the reader's starting value.
        /// </summary>
        internal static ReportChartSeriesHatchStyle ParseHatchStyle(String value)
        {
            switch (value)
            {
                case "horizontal": return ReportChartSeriesHatchStyle.Horizontal;
                case "vertical": return ReportChartSeriesHatchStyle.Vertical;
                case "forwardDiagonal": return ReportChartSeriesHatchStyle.ForwardDiagonal;
                case "backwardDiagonal": return ReportChartSeriesHatchStyle.BackwardDiagonal;
                case "diagonalCross": return ReportChartSeriesHatchStyle.DiagonalCross;
                case "largeConfetti": return ReportChartSeriesHatchStyle.LargeConfetti;
                case "horizontalBrick": return ReportChartSeriesHatchStyle.HorizontalBrick;
                case "percent05": return ReportChartSeriesHatchStyle.Percent05;
                case "percent10": return ReportChartSeriesHatchStyle.Percent10;
                case "percent20": return ReportChartSeriesHatchStyle.Percent20;
                case "percent25": return ReportChartSeriesHatchStyle.Percent25;
                case "percent30": return ReportChartSeriesHatchStyle.Percent30;
                case "percent40": return ReportChartSeriesHatchStyle.Percent40;
                case "percent50": return ReportChartSeriesHatchStyle.Percent50;
                case "percent60": return ReportChartSeriesHatchStyle.Percent60;
                case "percent70": return ReportChartSeriesHatchStyle.Percent70;
                case "percent75": return ReportChartSeriesHatchStyle.Percent75;
                case "percent80": return ReportChartSeriesHatchStyle.Percent80;
                case "percent90": return ReportChartSeriesHatchStyle.Percent90;
                case "plaid": return ReportChartSeriesHatchStyle.Plaid;
                case "largeGrid": return ReportChartSeriesHatchStyle.LargeGrid;
                case "darkDownwardDiagonal": return ReportChartSeriesHatchStyle.DarkDownwardDiagonal;
                case "darkHorizontal": return ReportChartSeriesHatchStyle.DarkHorizontal;
                case "darkUpwardDiagonal": return ReportChartSeriesHatchStyle.DarkUpwardDiagonal;
                case "darkVertical": return ReportChartSeriesHatchStyle.DarkVertical;
                case "dashedDownwardDiagonal": return ReportChartSeriesHatchStyle.DashedDownwardDiagonal;
                case "dashedHorizontal": return ReportChartSeriesHatchStyle.DashedHorizontal;
                case "dashedUpwardDiagonal": return ReportChartSeriesHatchStyle.DashedUpwardDiagonal;
                case "dashedVertical": return ReportChartSeriesHatchStyle.DashedVertical;
                case "diagonalBrick": return ReportChartSeriesHatchStyle.DiagonalBrick;
                case "divot": return ReportChartSeriesHatchStyle.Divot;
                case "dottedDiamond": return ReportChartSeriesHatchStyle.DottedDiamond;
                case "dottedGrid": return ReportChartSeriesHatchStyle.DottedGrid;
                case "largeCheckerBoard": return ReportChartSeriesHatchStyle.LargeCheckerBoard;
                case "lightDownwardDiagonal": return ReportChartSeriesHatchStyle.LightDownwardDiagonal;
                case "lightHorizontal": return ReportChartSeriesHatchStyle.LightHorizontal;
                case "lightUpwardDiagonal": return ReportChartSeriesHatchStyle.LightUpwardDiagonal;
                case "lightVertical": return ReportChartSeriesHatchStyle.LightVertical;
                case "narrowHorizontal": return ReportChartSeriesHatchStyle.NarrowHorizontal;
                case "narrowVertical": return ReportChartSeriesHatchStyle.NarrowVertical;
                case "outlinedDiamond": return ReportChartSeriesHatchStyle.OutlinedDiamond;
                case "shingle": return ReportChartSeriesHatchStyle.Shingle;
                case "smallCheckerBoard": return ReportChartSeriesHatchStyle.SmallCheckerBoard;
                case "smallConfetti": return ReportChartSeriesHatchStyle.SmallConfetti;
                case "smallGrid": return ReportChartSeriesHatchStyle.SmallGrid;
                case "sphere": return ReportChartSeriesHatchStyle.Sphere;
                case "trellis": return ReportChartSeriesHatchStyle.Trellis;
                case "wave": return ReportChartSeriesHatchStyle.Wave;
                case "weave": return ReportChartSeriesHatchStyle.Weave;
                case "wideDownwardDiagonal": return ReportChartSeriesHatchStyle.WideDownwardDiagonal;
                case "wideUpwardDiagonal": return ReportChartSeriesHatchStyle.WideUpwardDiagonal;
                case "zigZag": return ReportChartSeriesHatchStyle.ZigZag;
                default: return ReportChartSeriesHatchStyle.Horizontal;
            }
        }

        /// <summary>
        /// Auto is handled in the default branch, so it still returns "auto"; any other unmapped
        /// value gives an empty string, which reads back as Auto.
        /// </summary>
        internal static String RadarDrawingStyleToString(ReportChartSeriesRadarDrawingStyle value)
        {
            switch (value)
            {
                case ReportChartSeriesRadarDrawingStyle.Circle: return "circle";
                case ReportChartSeriesRadarDrawingStyle.Polygon: return "polygon";
                default:
                    return value == ReportChartSeriesRadarDrawingStyle.Auto ? "auto" : "";
            }
        }

        /// <summary>
        /// Inverse of ParseHatchStyle, listed in a different order but covering the same names;
        /// unmapped values give an empty string, which reads back as Horizontal.
        /// </summary>
        internal static String HatchStyleToString(ReportChartSeriesHatchStyle value)
        {
            switch (value)
            {
                case ReportChartSeriesHatchStyle.ForwardDiagonal: return "forwardDiagonal";
                case ReportChartSeriesHatchStyle.BackwardDiagonal: return "backwardDiagonal";
                case ReportChartSeriesHatchStyle.DiagonalCross: return "diagonalCross";
                case ReportChartSeriesHatchStyle.Horizontal: return "horizontal";
                case ReportChartSeriesHatchStyle.Vertical: return "vertical";
                case ReportChartSeriesHatchStyle.LargeConfetti: return "largeConfetti";
                case ReportChartSeriesHatchStyle.HorizontalBrick: return "horizontalBrick";
                case ReportChartSeriesHatchStyle.Percent05: return "percent05";
                case ReportChartSeriesHatchStyle.Percent10: return "percent10";
                case ReportChartSeriesHatchStyle.Percent20: return "percent20";
                case ReportChartSeriesHatchStyle.Percent25: return "percent25";
                case ReportChartSeriesHatchStyle.Percent30: return "percent30";
                case ReportChartSeriesHatchStyle.Percent40: return "percent40";
                case ReportChartSeriesHatchStyle.Percent50: return "percent50";
                case ReportChartSeriesHatchStyle.Percent60: return "percent60";
                case ReportChartSeriesHatchStyle.Percent70: return "percent70";
                case ReportChartSeriesHatchStyle.Percent75: return "percent75";
                case ReportChartSeriesHatchStyle.Percent80: return "percent80";
                case ReportChartSeriesHatchStyle.Percent90: return "percent90";
                case ReportChartSeriesHatchStyle.Plaid: return "plaid";
                case ReportChartSeriesHatchStyle.LargeGrid: return "largeGrid";
                case ReportChartSeriesHatchStyle.DarkDownwardDiagonal: return "darkDownwardDiagonal";
                case ReportChartSeriesHatchStyle.DarkHorizontal: return "darkHorizontal";
                case ReportChartSeriesHatchStyle.DarkUpwardDiagonal: return "darkUpwardDiagonal";
                case ReportChartSeriesHatchStyle.DarkVertical: return "darkVertical";
                case ReportChartSeriesHatchStyle.DashedDownwardDiagonal: return "dashedDownwardDiagonal";
                case ReportChartSeriesHatchStyle.DashedHorizontal: return "dashedHorizontal";
                case ReportChartSeriesHatchStyle.DashedUpwardDiagonal: return "dashedUpwardDiagonal";
                case ReportChartSeriesHatchStyle.DashedVertical: return "dashedVertical";
                case ReportChartSeriesHatchStyle.DiagonalBrick: return "diagonalBrick";
                case ReportChartSeriesHatchStyle.Divot: return "divot";
                case ReportChartSeriesHatchStyle.DottedDiamond: return "dottedDiamond";
                case ReportChartSeriesHatchStyle.DottedGrid: return "dottedGrid";
                case ReportChartSeriesHatchStyle.LargeCheckerBoard: return "largeCheckerBoard";
                case ReportChartSeriesHatchStyle.LightDownwardDiagonal: return "lightDownwardDiagonal";
                case ReportChartSeriesHatchStyle.LightHorizontal: return "lightHorizontal";
                case ReportChartSeriesHatchStyle.LightUpwardDiagonal: return "lightUpwardDiagonal";
                case ReportChartSeriesHatchStyle.LightVertical: return "lightVertical";
                case ReportChartSeriesHatchStyle.NarrowHorizontal: return "narrowHorizontal";
                case ReportChartSeriesHatchStyle.NarrowVertical: return "narrowVertical";
                case ReportChartSeriesHatchStyle.OutlinedDiamond: return "outlinedDiamond";
                case ReportChartSeriesHatchStyle.Shingle: return "shingle";
                case ReportChartSeriesHatchStyle.SmallCheckerBoard: return "smallCheckerBoard";
                case ReportChartSeriesHatchStyle.SmallConfetti: return "smallConfetti";
                case ReportChartSeriesHatchStyle.SmallGrid: return "smallGrid";
                case ReportChartSeriesHatchStyle.Sphere: return "sphere";
                case ReportChartSeriesHatchStyle.Trellis: return "trellis";
                case ReportChartSeriesHatchStyle.Wave: return "wave";
                case ReportChartSeriesHatchStyle.Weave: return "weave";
                case ReportChartSeriesHatchStyle.WideDownwardDiagonal: return "wideDownwardDiagonal";
                case ReportChartSeriesHatchStyle.WideUpwardDiagonal: return "wideUpwardDiagonal";
                case ReportChartSeriesHatchStyle.ZigZag: return "zigZag";
                default: return "";
            }
        }

        /// <summary>
        /// Same result as CreateCopy(this).
        /// </summary>
        public ReportChartSeries Clone()
        {
            return ReportChartSeries.CreateCopy(this);
        }

        /// <summary>
        /// Chart types that accept a non-Auto fill mode at all. The list is identical to
        /// SupportsFillModeSolid. The serializer itself does not consult these predicates and saves
        /// fill settings for any type.
        /// </summary>
        public static Boolean SupportsFillMode(ReportChartType reportChartType)
        {
            Boolean result = false;
            switch (reportChartType)
            {
                case ReportChartType.Area2D:
                case ReportChartType.Bar2D:
                case ReportChartType.FullStackedArea2D:
                case ReportChartType.FullStackedBar2D:
                case ReportChartType.Line2D:
                case ReportChartType.Spline2D:
                case ReportChartType.SplineArea2D:
                case ReportChartType.StackedArea2D:
                case ReportChartType.StackedBar2D:
                case ReportChartType.StepArea2D:
                case ReportChartType.RangeArea2D:
                case ReportChartType.Point:
                case ReportChartType.RadarLine:
                case ReportChartType.RangeBar2D:
                case ReportChartType.StackedLine2D:
                case ReportChartType.FullStackedLine2D:
                case ReportChartType.StackedSplineArea2D:
                case ReportChartType.FullStackedSplineArea2D:
                case ReportChartType.Bubble:
                case ReportChartType.SideBySideStackedBar2D:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same type list as SupportsFillMode. Line2D, Spline2D, RangeArea2D and RangeBar2D are
        /// here but absent from the hatch and gradient lists, so for them only a solid fill passes
        /// all checks.
        /// </summary>
        public static Boolean SupportsFillModeSolid(ReportChartType reportChartType)
        {
            Boolean result = false;
            switch (reportChartType)
            {
                case ReportChartType.Area2D:
                case ReportChartType.Bar2D:
                case ReportChartType.FullStackedArea2D:
                case ReportChartType.FullStackedBar2D:
                case ReportChartType.Line2D:
                case ReportChartType.Spline2D:
                case ReportChartType.SplineArea2D:
                case ReportChartType.StackedArea2D:
                case ReportChartType.StackedBar2D:
                case ReportChartType.StepArea2D:
                case ReportChartType.RangeArea2D:
                case ReportChartType.Point:
                case ReportChartType.RadarLine:
                case ReportChartType.RangeBar2D:
                case ReportChartType.StackedLine2D:
                case ReportChartType.FullStackedLine2D:
                case ReportChartType.StackedSplineArea2D:
                case ReportChartType.FullStackedSplineArea2D:
                case ReportChartType.Bubble:
                case ReportChartType.SideBySideStackedBar2D:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same type list as SupportsFillModeGradient. None of the 3D, pie, doughnut, radar-area,
        /// radar-point or sparkline types appear in any fill predicate.
        /// </summary>
        public static Boolean SupportsFillModeHatch(ReportChartType reportChartType)
        {
            Boolean result = false;
            switch (reportChartType)
            {
                case ReportChartType.Area2D:
                case ReportChartType.Bar2D:
                case ReportChartType.FullStackedArea2D:
                case ReportChartType.FullStackedBar2D:
                case ReportChartType.SplineArea2D:
                case ReportChartType.StackedArea2D:
                case ReportChartType.StackedBar2D:
                case ReportChartType.StepArea2D:
                case ReportChartType.Point:
                case ReportChartType.RadarLine:
                case ReportChartType.StackedLine2D:
                case ReportChartType.FullStackedLine2D:
                case ReportChartType.StackedSplineArea2D:
                case ReportChartType.FullStackedSplineArea2D:
                case ReportChartType.Bubble:
                case ReportChartType.SideBySideStackedBar2D:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Line2D and RadarLine return true; the reader and writer keep LineStyle for every
        /// type regardless.
        /// </summary>
        public static Boolean SupportsLineStyle(ReportChartType reportChartType)
        {
            Boolean result = false;
            if (reportChartType == ReportChartType.Line2D || reportChartType == ReportChartType.RadarLine)
                result = true;
            else
                result = false;
            return result;
        }

        /// <summary>
        /// True only for the three radar types.
        /// </summary>
        public static Boolean SupportsRadarDrawingStyle(ReportChartType reportChartType)
        {
            Boolean result = false;
            switch (reportChartType)
            {
                case ReportChartType.RadarArea:
                case ReportChartType.RadarLine:
                case ReportChartType.RadarPoint:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// True for the bar families, both 2D and 3D, plus SideBySideStackedBar2D; other types keep
        /// the initial false because the default branch does not assign.
        /// </summary>
        public static Boolean SupportsRotatedAxis(ReportChartType reportChartType)
        {
            Boolean result = false;
            switch (reportChartType)
            {
                case ReportChartType.Bar2D:
                case ReportChartType.FullStackedBar2D:
                case ReportChartType.StackedBar2D:
                case ReportChartType.Bar3D:
                case ReportChartType.FullStackedBar3D:
                case ReportChartType.StackedBar3D:
                case ReportChartType.SideBySideStackedBar2D:
                    result = true;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same list as SupportsFillModeHatch.
        /// </summary>
        public static Boolean SupportsFillModeGradient(ReportChartType reportChartType)
        {
            Boolean result = false;
            switch (reportChartType)
            {
                case ReportChartType.Area2D:
                case ReportChartType.Bar2D:
                case ReportChartType.FullStackedArea2D:
                case ReportChartType.FullStackedBar2D:
                case ReportChartType.SplineArea2D:
                case ReportChartType.StackedArea2D:
                case ReportChartType.StackedBar2D:
                case ReportChartType.StepArea2D:
                case ReportChartType.Point:
                case ReportChartType.RadarLine:
                case ReportChartType.StackedLine2D:
                case ReportChartType.FullStackedLine2D:
                case ReportChartType.StackedSplineArea2D:
                case ReportChartType.FullStackedSplineArea2D:
                case ReportChartType.Bubble:
                case ReportChartType.SideBySideStackedBar2D:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Assigns every public instance field of to from from. Argument, Label, LineStyle, Title,
        /// Value and the points are cloned, while FillColor1, Stack, Visible and ShowInLegend are
        /// assigned as the same objects, so the copy and the source share those expressions.
        /// </summary>
        private static void CloneMembers(ReportChartSeries from, ReportChartSeries to)
        {
            to.Argument = from.Argument == null ? null : from.Argument.Clone();
            to.ArgumentFormatString = from.ArgumentFormatString;
            to.ArgumentScaleType = from.ArgumentScaleType;
            to.BenchmarkSet = from.BenchmarkSet;
            to.CustomLabelTextPattern = from.CustomLabelTextPattern;
            to.CustomLegendTextPattern = from.CustomLegendTextPattern;
            to.FillColor1 = from.FillColor1;
            to.FillColor2 = from.FillColor2;
            to.Stack = from.Stack;
            to.Visible = from.Visible;
            to.FillMode = from.FillMode;
            to.GradientMode = from.GradientMode;
            to.HasFillColor2 = from.HasFillColor2;
            to.HatchStyle = from.HatchStyle;
            to.HideMarkers = from.HideMarkers;
            to.IsRotated = from.IsRotated;
            to.Label = from.Label == null ? null : from.Label.Clone();
            to.LineStyle = from.LineStyle == null ? null : from.LineStyle.Clone();
            to.MarkerSize = from.MarkerSize;
            to.MarkerType = from.MarkerType;
            to.OverrideLabelsWithAnnotations = from.OverrideLabelsWithAnnotations;
            to.PaneName = from.PaneName;
            // A null array stays null in the copy, unlike arrays built by the constructors.
            to.Points = ReportChartSeries.ClonePoints(from.Points);
            to.RadarDrawingStyle = from.RadarDrawingStyle;
            to.ShowEmptyValues = from.ShowEmptyValues;
            to.ShowInLegend = from.ShowInLegend;
            to.ShowOnSecondaryAxis = from.ShowOnSecondaryAxis;
            to.IsTemplate = from.IsTemplate;
            to.TemplateBreakdownType = from.TemplateBreakdownType;
            to.Title = from.Title == null ? null : from.Title.Clone();
            to.TrendForSeries = from.TrendForSeries;
            to.TrendNumberOfPoints = from.TrendNumberOfPoints;
            to.Type = from.Type;
            to.UseAnnotationAsTooltip = from.UseAnnotationAsTooltip;
            to.Value = from.Value == null ? null : from.Value.Clone();
            to.ValueFormatString = from.ValueFormatString;
            to.ValueScaleType = from.ValueScaleType;
            to.SparklineShowMinMax = from.SparklineShowMinMax;
            to.SparkLineMinColor = from.SparkLineMinColor;
            to.SparkLineMaxColor = from.SparkLineMaxColor;
            to.SparklineShowFirstLast = from.SparklineShowFirstLast;
            to.SparklineLineColor = from.SparklineLineColor;
            to.SparkLineFirstLastColor = from.SparkLineFirstLastColor;
            to.SparkLineWinColor = from.SparkLineWinColor;
            to.SparkLineLossColor = from.SparkLineLossColor;
        }

        /// <summary>
        /// Returns a new array of the same length with each point cloned; a null array gives null
        /// and null entries stay null, so the copy has the same shape as the source.
        /// </summary>
        private static ReportChartPoint[] ClonePoints(ReportChartPoint[] from)
        {
            if (from == null)
                return null;
            ReportChartPoint[] to = new ReportChartPoint[from.Length];
            for (Int32 index = 0; index < from.Length; ++index)
                to[index] = from[index] == null ? null : from[index].Clone();
            return to;
        }
    }
}
