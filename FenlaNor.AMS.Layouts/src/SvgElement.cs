/*
 * Converts one shape of a layout diagram to and from XML and answers which properties each shape
 * type uses. The private reading constructor fills the properties from attributes and then
 * recurses into nested svgElement and svgPoint children. WriteXml emits the same attribute names,
 * skipping values equal to the constructor defaults, and then writes the points and children. The
 * HasProperty family maps a type, or a type and an SvgElementProperty, to a yes or no answer.
 * SVGTagToTagType and SVGTagTypeToString translate type tags, and the static DefaultType fills in
 * when a read finds no usable type. Clone, CreateCopy and CloneMembers build deep copies of the
 * nested arrays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using DalneTor.Core;

namespace FenlaNor.AMS.Layouts
{
    /// <summary>
    /// A single shape in a layout diagram, stored as one "svgElement" XML element. Each property is
    /// an attribute, and nested shapes and points are child elements. A missing attribute reads
    /// back as the default set in the constructors, so every default and every write test must stay
    /// in step.
    /// </summary>
    public sealed class SvgElement
    {
        /// <summary>
        /// This tag name is used in three places: the reader constructor accepts only this name,
        /// the child loop recognises nested shapes by it, and WriteXml opens each element with it.
        /// </summary>
        public const string ElementName = "svgElement";

        /// <summary>
        /// Each constant is both a case label in the reader and the name WriteXml writes. Renaming
        /// one changes the file format, and older files then lose that value without any error,
        /// because the reader ignores attribute names it does not know.
        /// </summary>
        private const string _attributeType = "type";
        private const string _attributeName = "name";
        private const string _attributeFillExpressionString = "fillExpressionString";
        private const string _attributeHoverFillExpressionString = "hoverFillExpressionString";
        private const string _attributeSelectedFillExpressionString = "selectedFillExpressionString";
        private const string _attributeFill = "fill";
        private const string _attributeStroke = "stroke";
        private const string _attributeStrokeWidth = "strokeWidth";
        private const string _attributeTranslateX = "translateX";
        private const string _attributeTranslateY = "translateY";
        private const string _attributeMatrixA = "matrixA";
        private const string _attributeMatrixB = "matrixB";
        private const string _attributeMatrixC = "matrixC";
        private const string _attributeMatrixD = "matrixD";
        private const string _attributeMatrixE = "matrixE";
        private const string _attributeMatrixF = "matrixF";
        /// <summary>
        /// Holds the Data string, which is read and written verbatim with no parsing.
        /// </summary>
        private const string _attributeData = "data";
        private const string _attributeScale = "scale";
        private const string _attributeText = "text";
        private const string _attributePositionX = "positionX";
        private const string _attributePositionY = "positionY";
        private const string _attributePositionX1 = "positionX1";
        private const string _attributePositionY1 = "positionY1";
        private const string _attributePositionX2 = "positionX2";
        private const string _attributePositionY2 = "positionY2";
        private const string _attributeWidth = "width";
        private const string _attributeHeight = "height";
        private const string _attributeMarginTop = "marginTop";
        private const string _attributeMarginRight = "marginRight";
        private const string _attributeMarginBottom = "marginBottom";
        private const string _attributeMarginLeft = "marginLeft";
        private const string _attributeHoverFill = "hoverFill";
        private const string _attributeSelectedFill = "selectedFill";
        private const string _attributeHoverStroke = "hoverStroke";
        private const string _attributeHoverStrokeWidth = "hoverStrokeWidth";
        private const string _attributeSelectedStroke = "selectedStroke";
        private const string _attributeSelectedStrokeWidth = "selectedStrokeWidth";
        /// <summary>
        /// Like the other Boolean attributes, this one is stored as "1" or "0", and nothing else
        /// parses.
        /// </summary>
        private const string _attributeTextIsFormula = "textIsFormula";
        private const string _attributeFontSize = "fontSize";
        private const string _attributeFontFamily = "fontFamily";
        private const string _attributeValue = "value";
        private const string _attributeVisible = "visible";
        private const string _attributeGoToExpressionString = "goToExpressionString";
        private const string _attributeDominantBaseline = "dominantBaseline";
        private const string _attributeTextAnchor = "textAnchor";
        private const string _attributeLinkedControl = "linkedControl";
        private const string _attributeCx = "cx";
        private const string _attributeCy = "cy";
        private const string _attributeRx = "rx";
        private const string _attributeRy = "ry";
        /// <summary>
        /// The values of this attribute are joined with the '~' separator rather than written as
        /// separate attributes.
        /// </summary>
        private const string _attributeStrokeDasharray = "strokeDasharray";
        private const string _attributePoints = "points";
        private const string _attributeDy = "dy";
        private const string _attributeIsBold = "isBold";
        private const string _attributeIsItalic = "isItalic";
        private const string _attributeHref = "href";
        private const string _attributeRotate = "rotate";
        /// <summary>
        /// Separates the values of StrokeDasharray in its attribute, for example "4~2".
        /// </summary>
        private const char _defaultSelectionSep = '~';

        /// <summary>
        /// Static and writable, so it is shared by every read. An element with a missing or
        /// unrecognised type takes this value. If it is set to Unknown, such elements fail to read.
        /// </summary>
        public static SvgElementType DefaultType = SvgElementType.Path;

        /// <summary>
        /// Only a new element from the public constructor has Unknown here. After a successful read
        /// the type is never Unknown, because the reader either puts DefaultType in its place or
        /// throws.
        /// </summary>
        public SvgElementType Type { get; set; }
        public string Name { get; set; }
        public string FillExpressionString { get; set; }
        /// <summary>
        /// An int written with the invariant culture. Zero is its default: it is never set in a
        /// constructor and it is not written.
        /// </summary>
        public int Fill { get; set; }
        public int Stroke { get; set; }
        /// <summary>
        /// Defaults to 1.0 rather than 0. A width of exactly 1.0 is never written and comes back
        /// only from the constructor.
        /// </summary>
        public double StrokeWidth { get; set; }
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
        /// <summary>
        /// MatrixA to MatrixF are six transform coefficients. Each one is written only when it
        /// differs from identity, so an untransformed element carries none of the six attributes.
        /// </summary>
        public double MatrixA { get; set; }
        public double MatrixB { get; set; }
        public double MatrixC { get; set; }
        public double MatrixD { get; set; }
        public double MatrixE { get; set; }
        public double MatrixF { get; set; }
        public string Data { get; set; }
        public double Scale { get; set; }
        /// <summary>
        /// Both constructors leave this as a non-empty-safe empty array. WriteXml loops over it
        /// without a null test, so it must be non-null when the element is written.
        /// </summary>
        public SvgElement[] Children { get; set; }
        public string Text { get; set; }
        public bool TextIsFormula { get; set; }
        public double PositionX { get; set; }
        public double PositionY { get; set; }
        public double PositionX1 { get; set; }
        public double PositionX2 { get; set; }
        public double PositionY1 { get; set; }
        public double PositionY2 { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double MarginTop { get; set; }
        public double MarginRight { get; set; }
        public double MarginBottom { get; set; }
        public double MarginLeft { get; set; }
        public int HoverFill { get; set; }
        public string HoverFillExpressionString { get; set; }
        public string GoToExpressionString { get; set; }
        public int HoverStroke { get; set; }
        public double HoverStrokeWidth { get; set; }
        public int SelectedStroke { get; set; }
        public double SelectedStrokeWidth { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
        /// <summary>
        /// Defaults to FP.UnknownId, and WriteXml skips any value equal to it.
        /// </summary>
        public int Value { get; set; }
        public int SelectedFill { get; set; }
        public string SelectedFillExpressionString { get; set; }
        /// <summary>
        /// Defaults to true. Only false is written, as "0".
        /// </summary>
        public Boolean Visible { get; set; }
        public string LinkedControl { get; set; }
        public SvgElementTextAnchor TextAnchor { get; set; }
        public SvgElementDominantBaseline DominantBaseline { get; set; }
        public double Cx { get; set; }
        public double Cy { get; set; }
        public double Rx { get; set; }
        public double Ry { get; set; }
        /// <summary>
        /// An empty array means there is no dash pattern, and WriteXml then writes no
        /// strokeDasharray attribute.
        /// </summary>
        public double[] StrokeDasharray { get; set; }
        /// <summary>
        /// Filled from svgPoint child elements, not from an attribute. WriteXml loops over it
        /// without a null test.
        /// </summary>
        public SvgPoint[] Points { get; set; }
        public double Dy { get; set; }
        public Boolean IsBold { get; set; }
        public Boolean IsItalic { get; set; }
        public string Href { get; set; }
        public double Rotate { get; set; }

        /// <summary>
        /// Because every case sets true, HasProperty(type, Children) is true for every type,
        /// Unknown included.
        /// </summary>
        public static bool HasPropertyChildren(SvgElementType type)
        {
            // Every type reports that it has children. The Title and Text cases set the same value
            // and change nothing.
            Boolean result = true;      // delibrately opposite to usual preference.
            switch (type)
            {
                case SvgElementType.Title: result = true;
                    break;
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Path has Data. For example, HasPropertyData(Polygon) is false, because a polygon
        /// keeps its shape in Points instead.
        /// </summary>
        public static bool HasPropertyData(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Path: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Path applies here, the same set as HasPropertyData.
        /// </summary>
        public static bool HasPropertyGoTo(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Path: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Path and Text apply. The Visible attribute is still read and written for every
        /// type, so this test only reports applicability.
        /// </summary>
        public static bool HasPropertyVisible(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Path: result = true;
                    break;
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Text applies. HasProperty tests TextAnchor inline with the same result.
        /// </summary>
        public static bool HasPropertyDominantBaseline(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The types that apply are Path, Rectangle, Ellipse, Polygon and Text. Circle and Line are
        /// not in this set, although both are in HasPropertyStroke.
        /// </summary>
        public static bool HasPropertyFill(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Path: result = true;
                    break;
                case SvgElementType.Rectangle: result = true;
                    break;
                case SvgElementType.Ellipse: result = true;
                    break;
                case SvgElementType.Polygon: result = true;
                    break;
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The types that apply are Path, Rectangle, Circle, Ellipse, Line and Polygon. Text is not
        /// in this set. HasProperty uses this test for both Stroke and StrokeWidth.
        /// </summary>
        public static bool HasPropertyStroke(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Path: result = true;
                    break;
                case SvgElementType.Rectangle: result = true;
                    break;
                case SvgElementType.Circle: result = true;
                    break;
                case SvgElementType.Ellipse: result = true;
                    break;
                case SvgElementType.Line: result = true;
                    break;
                case SvgElementType.Polygon: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Title and Text apply, the same two types that HasPropertyChildren names explicitly.
        /// </summary>
        public static bool HasPropertyText(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Title: result = true;
                    break;
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The types that apply are Rectangle, Ellipse, Circle and Polygon. One answer covers all
        /// four margin properties, since HasProperty has a single Margin entry.
        /// </summary>
        public static bool HasPropertyMargin(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Rectangle: result = true;
                    break;
                case SvgElementType.Ellipse: result = true;
                    break;
                case SvgElementType.Circle: result = true;
                    break;
                case SvgElementType.Polygon: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Rectangle and Text apply, the same pair as HasPropertyPosition.
        /// </summary>
        public static bool HasPropertyWidthHeight(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Rectangle: result = true;
                    break;
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The types here are the HasPropertyFill set plus Circle. Line, Polyline, Group, Title and
        /// Image give false.
        /// </summary>
        public static bool HasPropertyLinkedControl(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Path: result = true;
                    break;
                case SvgElementType.Rectangle: result = true;
                    break;
                case SvgElementType.Circle: result = true;
                    break;
                case SvgElementType.Ellipse: result = true;
                    break;
                case SvgElementType.Polygon: result = true;
                    break;
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Rectangle and Text use PositionX and PositionY. Line uses the four end-point
        /// properties instead, which HasProperty tests inline.
        /// </summary>
        public static bool HasPropertyPosition(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Rectangle: result = true;
                    break;
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Ellipse applies. Circle is not included, so HasProperty(Circle, Cx) is false.
        /// HasPropertyCy, HasPropertyRx and HasPropertyRy give the same answers.
        /// </summary>
        public static bool HasPropertyCx(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Ellipse: result = true;
                    break;
            }
            return result;
        }

        public static bool HasPropertyCy(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Ellipse: result = true;
                    break;
            }
            return result;
        }

        public static bool HasPropertyRx(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Ellipse: result = true;
                    break;
            }
            return result;
        }

        public static bool HasPropertyRy(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Ellipse: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// This set is the HasPropertyStroke set without Circle. For example, a Circle has a stroke
        /// but reports no dash array.
        /// </summary>
        public static bool HasPropertyStrokeDasharray(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Path: result = true;
                    break;
                case SvgElementType.Rectangle: result = true;
                    break;
                case SvgElementType.Ellipse: result = true;
                    break;
                case SvgElementType.Line: result = true;
                    break;
                case SvgElementType.Polygon: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Polygon applies. Polyline gives false, even though the tag table maps "polyline" to
        /// it.
        /// </summary>
        public static bool HasPropertyPoints(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Polygon: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Text applies. HasPropertyIsBold and HasPropertyIsItalic give the same answers.
        /// </summary>
        public static bool HasPropertyDy(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        public static bool HasPropertyIsBold(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        public static bool HasPropertyIsItalic(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Text: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Image applies.
        /// </summary>
        public static bool HasPropertyHref(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Image: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only Group applies, so a rotation is reported for "g" elements only.
        /// </summary>
        public static bool HasPropertyRotate(SvgElementType type)
        {
            Boolean result = false;
            switch (type)
            {
                case SvgElementType.Group: result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Any property not listed returns false. Name and Transform apply to every type. Width and
        /// Height share one test, StrokeWidth follows Stroke, and the four line end points apply
        /// only to Line.
        /// </summary>
        public static bool HasProperty(SvgElementType type, SvgElementProperty property)
        {
            Boolean result = false;
            // Worked example: HasProperty(Circle, Fill) goes to HasPropertyFill(Circle) and gives
            // false, while HasProperty(Circle, StrokeWidth) goes to HasPropertyStroke(Circle) and
            // gives true.
            switch (property)
            {
                case SvgElementProperty.Children: result = HasPropertyChildren(type);
                    break;
                case SvgElementProperty.Visible: result = HasPropertyVisible(type);
                    break;
                case SvgElementProperty.Data: result = HasPropertyData(type);
                    break;
                case SvgElementProperty.GoTo: result = HasPropertyGoTo(type);
                    break;
                case SvgElementProperty.Fill: result = HasPropertyFill(type);
                    break;
                case SvgElementProperty.Width: result = HasPropertyWidthHeight(type);
                    break;
                case SvgElementProperty.Height: result = HasPropertyWidthHeight(type);
                    break;
                case SvgElementProperty.Margin: result = HasPropertyMargin(type);
                    break;
                case SvgElementProperty.Name: result = true;
                    break;
                case SvgElementProperty.PositionX: result = HasPropertyPosition(type);
                    break;
                case SvgElementProperty.PositionY: result = HasPropertyPosition(type);
                    break;
                // This is tested inline rather than through a helper, and it gives the same answer
                // as HasPropertyDominantBaseline.
                case SvgElementProperty.TextAnchor: result = type == SvgElementType.Text;
                    break;
                // All four Line end points are tested inline. For example, HasProperty(Rectangle,
                // PositionX1) is false.
                case SvgElementProperty.PositionX1: result = type == SvgElementType.Line;
                    break;
                case SvgElementProperty.PositionX2: result = type == SvgElementType.Line;
                    break;
                case SvgElementProperty.PositionY1: result = type == SvgElementType.Line;
                    break;
                case SvgElementProperty.PositionY2: result = type == SvgElementType.Line;
                    break;
                case SvgElementProperty.Transform: result = true;
                    break;
                case SvgElementProperty.Stroke: result = HasPropertyStroke(type);
                    break;
                case SvgElementProperty.StrokeWidth: result = HasPropertyStroke(type);
                    break;
                case SvgElementProperty.Text: result = HasPropertyText(type);
                    break;
                case SvgElementProperty.LinkedControl: result = HasPropertyLinkedControl(type);
                    break;
                case SvgElementProperty.DominantBaseline: result = HasPropertyDominantBaseline(type);
                    break;
                case SvgElementProperty.Cx: result = HasPropertyCx(type);
                    break;
                case SvgElementProperty.Cy: result = HasPropertyCy(type);
                    break;
                case SvgElementProperty.Rx: result = HasPropertyRx(type);
                    break;
                case SvgElementProperty.Ry: result = HasPropertyRy(type);
                    break;
                case SvgElementProperty.StrokeDasharray:  result = HasPropertyStrokeDasharray(type);
                    break;
                case SvgElementProperty.Points: result = HasPropertyPoints(type);
                    break;
                case SvgElementProperty.Dy: result = HasPropertyDy(type);
                    break;
                case SvgElementProperty.IsBold: result = HasPropertyIsBold(type);
                    break;
                case SvgElementProperty.IsItalic: result = HasPropertyIsItalic(type);
                    break;
                case SvgElementProperty.Href: result = HasPropertyHref(type);
                    break;
                case SvgElementProperty.Rotate: result = HasPropertyRotate(type);
                    break;
            }
            return result;
        }

        /// <summary>
        /// These values must match the second constructor and the "skip if default" tests in
        /// WriteXml. For example, Value 28 and StrokeWidth 1.0 are never written, and they come
        /// back only because both constructors set them. The matrix starts as identity (A = D = 1,
        /// the rest 0).
        /// </summary>
        public SvgElement()
        {
            StrokeWidth = 1.0;
            HoverStrokeWidth = 1.0;
            SelectedStrokeWidth = 1.0;
            Scale = 1.0;
            Text = String.Empty;
            // A caller must set Type before writing. Otherwise WriteXml writes an empty type, and
            // that reloads as DefaultType.
            Type = SvgElementType.Unknown;
            FillExpressionString = String.Empty;
            Name = String.Empty;
            Data = String.Empty;
            // Children, Points and StrokeDasharray start as empty arrays rather than null, so
            // WriteXml can loop over all three on a new element.
            Children = new SvgElement[] { };
            HoverFillExpressionString = String.Empty;
            GoToExpressionString = String.Empty;
            FontFamily = String.Empty;
            // This is the same constant that WriteXml skips, so a new element writes no value
            // attribute.
            Value = FP.UnknownId;
            SelectedFillExpressionString = String.Empty;
            Visible = true;
            MatrixA = 1.0;
            MatrixB = 0.0;
            MatrixC = 0.0;
            MatrixD = 1.0;
            MatrixE = 0.0;
            MatrixF = 0.0;
            TextAnchor = SvgElementTextAnchor.Start;
            LinkedControl = String.Empty;
            DominantBaseline = SvgElementDominantBaseline.Baseline;
            Cx = 0.0;
            Cy = 0.0;
            Rx = 0.0;
            Ry = 0.0;
            StrokeDasharray = new double[] { };
            Points = new SvgPoint[] { };
            Dy = 0.0;
            IsBold = false;
            IsItalic = false;
            Href = String.Empty;
            Rotate = 0.0;
        }

        /// <summary>
        /// This is the public way into the private reading constructor. The child loop uses the
        /// same call for nested svgElement tags, so a tree is read by recursion.
        /// </summary>
        public static SvgElement CreateFromXml(XmlReader reader)
        {
            return new SvgElement(reader);
        }

        /// <summary>
        /// Any tag not listed, including null, gives Unknown. The reader then replaces Unknown with
        /// DefaultType.
        /// </summary>
        public static SvgElementType SVGTagToTagType(String value)
        {
            SvgElementType result = SvgElementType.Unknown;
            // The match is case-sensitive. For example, "Rect" or "PATH" gives Unknown and then
            // DefaultType.
            switch (value)
            {
                case "circle": result = SvgElementType.Circle; break;
                case "ellipse": result = SvgElementType.Ellipse; break;
                case "g": result = SvgElementType.Group; break;
                case "line": result = SvgElementType.Line; break;
                case "path": result = SvgElementType.Path; break;
                case "polygon": result = SvgElementType.Polygon; break;
                case "polyline": result = SvgElementType.Polyline; break;
                case "rect": result = SvgElementType.Rectangle; break;
                // Both spellings read as Rectangle, but it is always written back as "rect".
                case "rectangle": result = SvgElementType.Rectangle; break; // Allow both rectangle and rect.
                case "text": result = SvgElementType.Text; break;
                case "title": result = SvgElementType.Title; break;
                case "image": result = SvgElementType.Image; break;
                default:
                    return SvgElementType.Unknown;
            }
            return result;
        }

        /// <summary>
        /// Unknown and any unlisted type give an empty string. That string reads back as Unknown,
        /// so the element reloads as DefaultType.
        /// </summary>
        public static String SVGTagTypeToString(SvgElementType value)
        {
            // The Unknown case and the default case both produce the empty string, so nothing
            // written for them names a real tag.
            String result = "";
            switch (value)
            {
                case SvgElementType.Circle: result = "circle"; break;
                case SvgElementType.Ellipse: result = "ellipse"; break;
                case SvgElementType.Group: result = "g"; break;
                case SvgElementType.Line: result = "line"; break;
                case SvgElementType.Path: result = "path"; break;
                case SvgElementType.Polygon: result = "polygon"; break;
                case SvgElementType.Polyline: result = "polyline"; break;
                // Rectangle is always written as "rect", so a file that used "rectangle" changes
                // spelling after one load and save.
                case SvgElementType.Rectangle: result = "rect"; break;
                case SvgElementType.Text: result = "text"; break;
                case SvgElementType.Title: result = "title"; break;
                case SvgElementType.Image: result = "image"; break;
                case SvgElementType.Unknown: break;
                default:
                    return String.Empty;
            }
            return result;
        }

        /// <summary>
        /// Reads one element and its whole subtree. It leaves the reader on the node after this
        /// element's end tag, so a caller can read the next sibling straight away.
        /// </summary>
        private SvgElement(XmlReader reader)
        {
            // The reader must be on the start tag of an svgElement. Anything else, including an
            // end tag or another element name, throws.
            if ((reader.NodeType != XmlNodeType.Element) || (reader.Name != SvgElement.ElementName))
            {
                // The message names the node type and name, for example "Invalid node =
                // EndElement/svgElement".
                throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
            }

            // Create with default values, since only attributes with non-default settings are written to the XML output.
            StrokeWidth = 1.0;
            // Fill, Width, Height, FontSize, the margins, the positions and the translations are
            // not set here. They keep the zero default of their type, which matches the != 0 tests
            // in WriteXml.
            HoverStrokeWidth = 1.0;
            SelectedStrokeWidth = 1.0;
            Scale = 1.0;
            Text = String.Empty;
            Type = SvgElementType.Unknown;
            FillExpressionString = String.Empty;
            Name = String.Empty;
            Data = String.Empty;
            Children = new SvgElement[] { };
            HoverFillExpressionString = String.Empty;
            GoToExpressionString = String.Empty;
            FontFamily = String.Empty;
            Value = FP.UnknownId;
            SelectedFillExpressionString = String.Empty;
            Visible = true;
            MatrixA = 1.0;
            MatrixB = 0.0;
            MatrixC = 0.0;
            MatrixD = 1.0;
            MatrixE = 0.0;
            MatrixF = 0.0;
            TextAnchor = SvgElementTextAnchor.Start;
            LinkedControl = String.Empty;
            DominantBaseline = SvgElementDominantBaseline.Baseline;
            Cx = 0.0;
            Cy = 0.0;
            Rx = 0.0;
            Ry = 0.0;
            StrokeDasharray = new double[] { };
            Points = new SvgPoint[] { };
            Dy = 0.0;
            IsBold = false;
            IsItalic = false;
            Href = String.Empty;
            Rotate = 0.0;

            // Some values are stored in non-human-readable form, so must use invariant.
            IFormatProvider formatProvider = System.Globalization.CultureInfo.InvariantCulture;

            // Unrecognised attribute names are ignored. If an attribute appears twice, the last
            // one read wins.
            Type = SvgElementType.Unknown;
            // When there are no attributes this returns false and the reader stays on the element.
            // Type then remains Unknown and becomes DefaultType below.
            if (true == reader.MoveToFirstAttribute())
            {
                // The loop runs once per attribute. MoveToNextAttribute, in the step clause,
                // returns false after the last one and leaves the reader on that attribute.
                for (Boolean blLoopAttrs = true; blLoopAttrs; blLoopAttrs = reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case _attributeType:
                            // An unrecognised tag gives Unknown here and is replaced after the
                            // loop. A later type attribute overwrites an earlier one.
                            Type = SvgElement.SVGTagToTagType(reader.Value);
                            break;

                        case _attributeName:
                            Name = reader.Value;
                            break;

                        case _attributeData:
                            Data = reader.Value;
                            break;

                        case _attributeFill:
                            // An int attribute must hold a whole number in invariant form. "12.5"
                            // or an empty value throws FormatException, and a number beyond Int32
                            // throws OverflowException. Either exception leaves the constructor
                            // and aborts the read of every enclosing element.
                            Fill = int.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeFillExpressionString:
                            FillExpressionString = reader.Value;
                            break;

                        case _attributeHoverFillExpressionString:
                            HoverFillExpressionString = reader.Value;
                            break;

                        case _attributeGoToExpressionString:
                            GoToExpressionString = reader.Value;
                            break;

                        case _attributeSelectedFillExpressionString:
                            SelectedFillExpressionString = reader.Value;
                            break;

                        case _attributeHeight:
                            // Parsing with the invariant culture reads "2.5" as 2.5 on any
                            // machine. A comma-decimal value such as "2,5" is not read as 2.5.
                            Height = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeHoverFill:
                            HoverFill = int.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeSelectedFill:
                            SelectedFill = int.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeHoverStroke:
                            HoverStroke = int.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeSelectedStroke:
                            SelectedStroke = int.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeTextIsFormula:
                            // Only "1" or "0" is accepted. "true" throws and stops the read.
                            TextIsFormula = ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeHoverStrokeWidth:
                            HoverStrokeWidth = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeSelectedStrokeWidth:
                            SelectedStrokeWidth = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMarginBottom:
                            MarginBottom = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMarginRight:
                            MarginRight = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMarginTop:
                            MarginTop = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMarginLeft:
                            MarginLeft = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributePositionX:
                            PositionX = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributePositionY:
                            PositionY = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributePositionX1:
                            PositionX1 = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributePositionY1:
                            PositionY1 = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributePositionX2:
                            PositionX2 = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributePositionY2:
                            PositionY2 = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeScale:
                            Scale = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeStroke:
                            Stroke = int.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeStrokeWidth:
                            StrokeWidth = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeText:
                            Text = reader.Value;
                            break;

                        case _attributeFontFamily:
                            FontFamily = reader.Value;
                            break;

                        case _attributeFontSize:
                            FontSize = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeTranslateX:
                            TranslateX = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeTranslateY:
                            TranslateY = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMatrixA:
                            MatrixA = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMatrixB:
                            MatrixB = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMatrixC:
                            MatrixC = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMatrixD:
                            MatrixD = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMatrixE:
                            MatrixE = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeMatrixF:
                            MatrixF = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeWidth:
                            Width = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeValue:
                            // When this attribute is absent, Value keeps FP.UnknownId from the
                            // defaults above.
                            Value = int.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeVisible:
                            Visible = ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeTextAnchor:
                            // Only the exact words start, middle and end are accepted. "Middle"
                            // with a capital letter throws FormatException.
                            TextAnchor = ParseAttributeTextAnchor(reader.Value);
                            break;

                        case _attributeDominantBaseline:
                            DominantBaseline = ParseAttributeDominantBaseline(reader.Value);
                            break;

                        case _attributeLinkedControl:
                            LinkedControl = reader.Value;
                            break;

                        case _attributeCx:
                            Cx = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeCy:
                            Cy = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeRx:
                            Rx = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeRy:
                            Ry = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeStrokeDasharray:
                            // For example, "4~2" gives {4, 2}. An empty attribute throws, which is
                            // why WriteXml never writes an empty dash array.
                            StrokeDasharray = ParseAttributeDoubleArray(reader.Value);
                            break;

                        case _attributeDy:
                            Dy = double.Parse(reader.Value, formatProvider);
                            break;

                        case _attributeIsBold:
                            IsBold = ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeIsItalic:
                            IsItalic = ParseAttributeBoolean(reader.Value);
                            break;

                        case _attributeHref:
                            // Read verbatim. WriteXml writes it back unchanged when it is not
                            // empty.
                            Href = reader.Value;
                            break;

                        case _attributeRotate:
                            Rotate = double.Parse(reader.Value, formatProvider);
                            break;
                    }
                }
                // Moves back from the last attribute to the element itself, so the IsEmptyElement
                // test below applies to the element.
                reader.MoveToElement();
            }

            // Reached both when the type attribute is missing and when its tag is not recognised.
            if (Type == SvgElementType.Unknown)
            {
                // DefaultType is read at this moment, so changing it affects only reads that start
                // afterwards.
                Type = SvgElement.DefaultType;
                if (Type == SvgElementType.Unknown)
                {
                    // This throws before any child is read, so the reader is left on this
                    // element's start tag.
                    throw new InvalidOperationException("Missing/invalid type");
                }
            }

            // Create extra property arrays, try to use efficient memory approach.
            Children = null;
            // While the children are being read both properties are null. The lists' arrays
            // replace them at the end of the constructor.
            Points = null;
            // Children and points are gathered into lists first, because their count is not known
            // until the end tag.
            List<SvgElement> subTags = new List<SvgElement>();
            List<SvgPoint> points = new List<SvgPoint>();

            // Loop through sub tags, in any order and build their lists.
            if (false == reader.IsEmptyElement)
            {
                // Steps into the first child node. For an empty element this is skipped, and the
                // Read below moves past the element itself.
                reader.Read();     // Read once to have a concrete node type to test in the loop.
                // Stops at this element's own end tag, or at the end of input.
                while ((reader.NodeType != XmlNodeType.None) && (reader.NodeType != XmlNodeType.EndElement))
                {
                    // Example: an svgElement of type "rect" holding one svgPoint and one nested
                    // svgElement of type "text" ends with one entry in Points and one in Children.
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // The name test is case-sensitive, so a child tag "SvgElement" falls to
                        // the default case and is skipped with its subtree.
                        switch (reader.Name)
                        {
                            case SvgElement.ElementName:
                                // The nested read consumes the child's end tag itself, so no Skip
                                // is needed here. Nesting depth sets the recursion depth.
                                subTags.Add(SvgElement.CreateFromXml(reader));
                                break;

                            // The loop does no Read of its own, so SvgPoint.CreateFromXml must
                            // leave the reader past the point, or the loop sees the same node
                            // again.
                            case "svgPoint":
                                // Points and nested elements may be mixed in any order. Each keeps
                                // its own order within its own list.
                                points.Add(SvgPoint.CreateFromXml(reader));
                                break;

                            default:
                                // Unknown child elements are skipped together with their whole
                                // subtree.
                                reader.Skip();
                                break;
                        }
                    }
                    else
                    {
                        // Text, whitespace and comments between children are passed over.
                        reader.Skip();
                    }
                }
            }
            // Moves past this element's end tag. For an empty element it moves past the element
            // itself. This leaves the reader where the caller expects it.
            reader.Read();      // Read past this tag creator's end element tag.
            // Both arrays are always non-null after a read, empty when there are no children.
            Children = subTags.ToArray();
            Points = points.ToArray();
        }

        // Write XML in same form as it is read.
        public void WriteXml(XmlWriter writer)
        {
            // Some values are stored in non-human-readable form, so must use invariant.
            IFormatProvider formatProvider = System.Globalization.CultureInfo.InvariantCulture;

            // XmlWriter accepts attributes only before any child content. So every attribute below
            // must come before the first point or child, and new attributes must be added above
            // the point loop.
            writer.WriteStartElement(ElementName);

            // The type is always written, even when it maps to an empty string, so that the reader
            // never has to rely on DefaultType for elements this class wrote.
            writer.WriteAttributeString(_attributeType, SVGTagTypeToString(Type));

            // Null and empty strings are both skipped, so either value reloads as String.Empty.
            if (false == String.IsNullOrEmpty(Name))
            {
                writer.WriteAttributeString(_attributeName, Name);
            }

            if (false == String.IsNullOrEmpty(FillExpressionString))
            {
                writer.WriteAttributeString(_attributeFillExpressionString, FillExpressionString);
            }

            if (false == String.IsNullOrEmpty(HoverFillExpressionString))
            {
                writer.WriteAttributeString(_attributeHoverFillExpressionString, HoverFillExpressionString);
            }

            if (false == String.IsNullOrEmpty(GoToExpressionString))
            {
                writer.WriteAttributeString(_attributeGoToExpressionString, GoToExpressionString);
            }

            if (false == String.IsNullOrEmpty(SelectedFillExpressionString))
            {
                writer.WriteAttributeString(_attributeSelectedFillExpressionString, SelectedFillExpressionString);
            }

            if (false == String.IsNullOrEmpty(LinkedControl))
            {
                writer.WriteAttributeString(_attributeLinkedControl, LinkedControl);
            }

            // Each attribute is written only when it differs from the constructor default. If a
            // default changes here, change it in both constructors too, or values equal to the old
            // default will be lost.
            if (Fill != 0)
            {
                // A Fill of 0 is left out and reads back as 0 through the int default. Any other
                // value, negative ones included, is written.
                writer.WriteAttributeString(_attributeFill, Fill.ToString(formatProvider));
            }

            if (Stroke != 0)
            {
                writer.WriteAttributeString(_attributeStroke, Stroke.ToString(formatProvider));
            }

            // Only Hanging or Middle reach the converter here. Any value outside the three defined
            // ones throws, so the whole write fails instead of producing an attribute the reader
            // would reject.
            if (DominantBaseline != SvgElementDominantBaseline.Baseline)
            {
                writer.WriteAttributeString(_attributeDominantBaseline, DominantBaselineToAttributeString(DominantBaseline));
            }

            // The comparison is exact. A width of exactly 1.0 is omitted, while 1.0000001 is
            // written.
            if (StrokeWidth != 1.0)
            {
                writer.WriteAttributeString(_attributeStrokeWidth, StrokeWidth.ToString(formatProvider));
            }

            if (TranslateX != 0.0)
            {
                writer.WriteAttributeString(_attributeTranslateX, TranslateX.ToString(formatProvider));
            }

            if (TranslateY != 0.0)
            {
                writer.WriteAttributeString(_attributeTranslateY, TranslateY.ToString(formatProvider));
            }

            // MatrixA and MatrixD are compared with 1.0, while MatrixB, MatrixC, MatrixE and
            // MatrixF are compared with 0.0, so each is measured against identity.
            if (MatrixA != 1.0)
            {
                writer.WriteAttributeString(_attributeMatrixA, MatrixA.ToString(formatProvider));
            }

            if (MatrixB != 0.0)
            {
                writer.WriteAttributeString(_attributeMatrixB, MatrixB.ToString(formatProvider));
            }

            if (MatrixC != 0.0)
            {
                writer.WriteAttributeString(_attributeMatrixC, MatrixC.ToString(formatProvider));
            }

            if (MatrixD != 1.0)
            {
                writer.WriteAttributeString(_attributeMatrixD, MatrixD.ToString(formatProvider));
            }

            if (MatrixE != 0.0)
            {
                writer.WriteAttributeString(_attributeMatrixE, MatrixE.ToString(formatProvider));
            }

            if (MatrixF != 0.0)
            {
                writer.WriteAttributeString(_attributeMatrixF, MatrixF.ToString(formatProvider));
            }

            // Data is written verbatim, without the invariant provider, because it is already a
            // string.
            if (!String.IsNullOrEmpty(Data))
            {
                writer.WriteAttributeString(_attributeData, Data);
            }

            if (Scale != 1.0)
            {
                writer.WriteAttributeString(_attributeScale, Scale.ToString(formatProvider));
            }

            // Neither constructor sets FontSize, so its default is 0, and 0 is skipped to match.
            if (FontSize != 0.0)
            {
                writer.WriteAttributeString(_attributeFontSize, FontSize.ToString(formatProvider));
            }

            if (false == String.IsNullOrEmpty(FontFamily))
            {
                writer.WriteAttributeString(_attributeFontFamily, FontFamily);
            }

            if (false == String.IsNullOrEmpty(Text))
            {
                writer.WriteAttributeString(_attributeText, Text);
            }

            // Each of the six position attributes is skipped at 0.0. An element placed at the
            // origin therefore has no position attributes, and the reader rebuilds 0 from the type
            // default.
            if (PositionX != 0.0)
            {
                writer.WriteAttributeString(_attributePositionX, PositionX.ToString(formatProvider));
            }

            if (PositionY != 0.0)
            {
                writer.WriteAttributeString(_attributePositionY, PositionY.ToString(formatProvider));
            }

            if (PositionX1 != 0.0)
            {
                writer.WriteAttributeString(_attributePositionX1, PositionX1.ToString(formatProvider));
            }

            if (PositionY1 != 0.0)
            {
                writer.WriteAttributeString(_attributePositionY1, PositionY1.ToString(formatProvider));
            }

            if (PositionX2 != 0.0)
            {
                writer.WriteAttributeString(_attributePositionX2, PositionX2.ToString(formatProvider));
            }

            if (PositionY2 != 0.0)
            {
                writer.WriteAttributeString(_attributePositionY2, PositionY2.ToString(formatProvider));
            }

            // Width and Height are tested separately, so a shape with width 10 and height 0 writes
            // only the width.
            if (Width != 0.0)
            {
                writer.WriteAttributeString(_attributeWidth, Width.ToString(formatProvider));
            }

            if (Height != 0.0)
            {
                writer.WriteAttributeString(_attributeHeight, Height.ToString(formatProvider));
            }

            if (MarginTop != 0.0)
            {
                writer.WriteAttributeString(_attributeMarginTop, MarginTop.ToString(formatProvider));
            }

            if (MarginRight != 0.0)
            {
                writer.WriteAttributeString(_attributeMarginRight, MarginRight.ToString(formatProvider));
            }

            if (MarginBottom != 0.0)
            {
                writer.WriteAttributeString(_attributeMarginBottom, MarginBottom.ToString(formatProvider));
            }

            if (MarginLeft != 0.0)
            {
                writer.WriteAttributeString(_attributeMarginLeft, MarginLeft.ToString(formatProvider));
            }

            if (HoverFill != 0)
            {
                writer.WriteAttributeString(_attributeHoverFill, HoverFill.ToString(formatProvider));
            }

            if (SelectedFill != 0)
            {
                writer.WriteAttributeString(_attributeSelectedFill, SelectedFill.ToString(formatProvider));
            }

            if (HoverStroke != 0)
            {
                writer.WriteAttributeString(_attributeHoverStroke, HoverStroke.ToString(formatProvider));
            }

            // Like StrokeWidth, the hover and selected stroke widths default to 1.0 and are
            // compared against 1.0 rather than 0.
            if (HoverStrokeWidth != 1.0)
            {
                writer.WriteAttributeString(_attributeHoverStrokeWidth, HoverStrokeWidth.ToString(formatProvider));
            }

            // Only true is written, as "1". A false value never appears in output and reloads from
            // the default.
            if (TextIsFormula)
            {
                writer.WriteAttributeString(_attributeTextIsFormula, SvgElement.BooleanToAttributeString(TextIsFormula));
            }

            // Only Middle or End are written. Start is left out and reloads from the constructor
            // default.
            if (TextAnchor != SvgElementTextAnchor.Start)
            {
                writer.WriteAttributeString(_attributeTextAnchor, TextAnchorToAttributeString(TextAnchor));
            }

            // Only false is written, as "0", because true is the default.
            if (!Visible)
            {
                writer.WriteAttributeString(_attributeVisible, SvgElement.BooleanToAttributeString(Visible));
            }

            // 28 is the constructor default for Value, so it is left out here and restored on
            // read.
            if (Value != FP.UnknownId)
            {
                writer.WriteAttributeString(_attributeValue, Value.ToString(formatProvider));
            }

            if (SelectedStroke != 0)
            {
                writer.WriteAttributeString(_attributeSelectedStroke, SelectedStroke.ToString(formatProvider));
            }

            if (SelectedStrokeWidth != 1.0)
            {
                writer.WriteAttributeString(_attributeSelectedStrokeWidth, SelectedStrokeWidth.ToString(formatProvider));
            }

            if (Cx != 0.0)
            {
                writer.WriteAttributeString(_attributeCx, Cx.ToString(formatProvider));
            }

            if (Cy != 0.0)
            {
                writer.WriteAttributeString(_attributeCy, Cy.ToString(formatProvider));
            }

            if (Rx != 0.0)
            {
                writer.WriteAttributeString(_attributeRx, Rx.ToString(formatProvider));
            }

            if (Ry != 0.0)
            {
                writer.WriteAttributeString(_attributeRy, Ry.ToString(formatProvider));
            }

            // This relies on StrokeDasharray being non-null, which both constructors and
            // CloneMembers ensure for an element built from a non-null source. An empty array is
            // omitted, so an empty attribute is never produced.
            if (StrokeDasharray.Count() > 0)
            {
                // For example, {4, 2.5} is written as "4~2.5".
                writer.WriteAttributeString(_attributeStrokeDasharray, DoubleArrayToString(StrokeDasharray, formatProvider));
            }

            if (Dy != 0.0)
            {
                writer.WriteAttributeString(_attributeDy, Dy.ToString(formatProvider));
            }

            // IsBold and IsItalic are written only when true, as "1".
            if (IsBold)
            {
                writer.WriteAttributeString(_attributeIsBold, SvgElement.BooleanToAttributeString(IsBold));
            }

            if (IsItalic)
            {
                writer.WriteAttributeString(_attributeIsItalic, SvgElement.BooleanToAttributeString(IsItalic));
            }

            if (!String.IsNullOrEmpty(Href))
            {
                // String.ToString with a format provider returns the same string, so Href is
                // written unchanged.
                writer.WriteAttributeString(_attributeHref, Href.ToString(formatProvider));
            }

            // Rotate is written only when it is not 0.0, the default.
            if (Rotate != 0.0)
            {
                writer.WriteAttributeString(_attributeRotate, Rotate.ToString(formatProvider));
            }

            // Points are written before children. The reader accepts either order, so this only
            // fixes the output layout.
            for (int index = 0; index < Points.Length; index++)
            {
                // Each point writes its own child element through SvgPoint.WriteXml. A null entry
                // here would throw.
                Points[index].WriteXml(writer);
            }
            for (int index = 0; index < Children.Length; index++)
            {
                // Each child writes its whole subtree, so the recursion is as deep as the nesting.
                Children[index].WriteXml(writer);
            }

            // When no points or children were written, XmlWriter closes the element in
            // self-closing form, and the reader then takes its IsEmptyElement path.
            writer.WriteEndElement();
        }

        /// <summary>
        /// The three words match what ParseAttributeDominantBaseline accepts. The Baseline case
        /// matters only for direct calls, since WriteXml never passes Baseline.
        /// </summary>
        private static String DominantBaselineToAttributeString(SvgElementDominantBaseline value)
        {
            switch (value)
            {
                case SvgElementDominantBaseline.Hanging: return "hanging";
                case SvgElementDominantBaseline.Middle: return "middle";
                case SvgElementDominantBaseline.Baseline: return "baseline";
                // Any value outside the three listed throws rather than writing an attribute the
                // reader would reject.
                default: throw new FormatException("Invalid XML textanchor = " + value.ToString());
            }
        }

        /// <summary>
        /// The words match what ParseAttributeTextAnchor accepts. The Start case matters only for
        /// direct calls, since WriteXml never passes Start.
        /// </summary>
        private static String TextAnchorToAttributeString(SvgElementTextAnchor value)
        {
            switch (value)
            {
                case SvgElementTextAnchor.Start: return "start";
                case SvgElementTextAnchor.Middle: return "middle";
                case SvgElementTextAnchor.End: return "end";
                default: throw new FormatException("Invalid XML textanchor = " + value.ToString());
            }
        }

        /// <summary>
        /// The match is case-sensitive and has no fallback. An empty value or "Hanging" throws
        /// FormatException and aborts the whole read.
        /// </summary>
        private static SvgElementDominantBaseline ParseAttributeDominantBaseline(String value)
        {
            switch (value)
            {
                case "hanging": return SvgElementDominantBaseline.Hanging;
                case "middle": return SvgElementDominantBaseline.Middle;
                case "baseline": return SvgElementDominantBaseline.Baseline;
                default: throw new FormatException("Invalid XML textanchor = " + value);
            }
        }

        /// <summary>
        /// This follows the same rule as ParseAttributeDominantBaseline: an exact lowercase word,
        /// or a FormatException.
        /// </summary>
        private static SvgElementTextAnchor ParseAttributeTextAnchor(String value)
        {
            switch (value)
            {
                case "start": return SvgElementTextAnchor.Start;
                case "middle": return SvgElementTextAnchor.Middle;
                case "end": return SvgElementTextAnchor.End;
                default: throw new FormatException("Invalid XML textanchor = " + value);
            }
        }

        /// <summary>
        /// Only "1" and "0" are accepted. "true", "false" and an empty string throw a
        /// FormatException that stops the whole read.
        /// </summary>
        private static Boolean ParseAttributeBoolean(String value)
        {
            switch (value)
            {
                case "1": return true;
                case "0": return false;
                default: throw new FormatException("Invalid XML boolean = " + value);
            }
        }

        /// <summary>
        /// This is the inverse of ParseAttributeBoolean. WriteXml calls it only for values that
        /// differ from their defaults.
        /// </summary>
        private static String BooleanToAttributeString(Boolean value)
        {
            return value ? "1" : "0";
        }

        /// <summary>
        /// double.Parse allows white space before and after each piece, so "4 ~ 2" still gives {4,
        /// 2}. A piece such as "abc" throws FormatException.
        /// </summary>
        private double[] ParseAttributeDoubleArray(String doubleArrayString)
        {
            // Example: "4~2.5" gives {4, 2.5}. An empty string or a trailing separator leaves an
            // empty piece, which fails to parse.
            return doubleArrayString.Split(_defaultSelectionSep).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// An empty array gives an empty string, but WriteXml calls this only when the array has
        /// entries.
        /// </summary>
        private String DoubleArrayToString(double[] value, IFormatProvider formatProvider)
        {
            // Example: {4, 2.5} gives "4~2.5", the form that ParseAttributeDoubleArray splits
            // back.
            return String.Join(_defaultSelectionSep.ToString(formatProvider), value.Select(x => x.ToString(formatProvider)));
        }

        /// <summary>
        /// Deep copy: nested elements, points and the dash array are new arrays with cloned
        /// entries.
        /// </summary>
        public SvgElement Clone()
        {
            // Clone delegates to CreateCopy, which starts from a default element and overwrites
            // its properties from this one.
            return SvgElement.CreateCopy(this);
        }

        public static SvgElement CreateCopy(SvgElement from)
        {
            // A default element comes first, so any property that CloneMembers does not assign
            // keeps its constructor default in the copy.
            SvgElement to = new SvgElement();
            SvgElement.CloneMembers(from, to);
            return to;
        }

        /// <summary>
        /// A null array stays null, and null entries stay null at the same index.
        /// </summary>
        public static SvgElement[] CloneSvgElements(SvgElement[] from)
        {
            // Each entry's Clone copies its own subtree, so copying the root copies the whole
            // tree. The recursion is as deep as the nesting.
            SvgElement[] to;
            if (from == null)
            {
                return null;
            }
            to = new SvgElement[from.Length];
            for (int index = 0; index < from.Length; index++)
            {
                to[index] = from[index] == null ? null : from[index].Clone();
            }
            return to;
        }

        public static SvgPoint[] CloneSvgPoints(SvgPoint[] from)
        {
            SvgPoint[] to;
            if (from == null)
            {
                return null;
            }
            to = new SvgPoint[from.Length];
            for (int index = 0; index < from.Length; index++)
            {
                // Each point is copied through SvgPoint.Clone, so the new array does not hold the
                // source's point objects.
                to[index] = from[index] == null ? null : from[index].Clone();
            }
            return to;
        }

        /// <summary>
        /// This copies element by element into a new array. For example, {4, 2} gives a separate
        /// {4, 2}, and changing the copy leaves the source unchanged.
        /// </summary>
        public static double[] CloneDoubleArray(double[] from)
        {
            double[] to;
            if (from == null)
            {
                return null;
            }
            to = new double[from.Length];
            for (int index = 0; index < from.Length; index++)
            {
                to[index] = from[index];
            }
            return to;
        }

        /// <summary>
        /// Strings are copied by reference, which is enough because .NET strings are immutable.
        /// Every array is copied so that the two elements never share mutable state. Any new
        /// property must be added here too, or clones will keep its default.
        /// </summary>
        private static void CloneMembers(SvgElement from, SvgElement to)
        {
            // The assignments do not depend on each other, so their order does not matter.
            // Children are deep-copied through CloneSvgElements.
            to.Children = CloneSvgElements(from.Children);
            to.Data = from.Data;
            to.DominantBaseline = from.DominantBaseline;
            to.Fill = from.Fill;
            to.FillExpressionString = from.FillExpressionString;
            to.FontFamily = from.FontFamily;
            to.FontSize = from.FontSize;
            to.GoToExpressionString = from.GoToExpressionString;
            to.Height = from.Height;
            to.HoverFill = from.HoverFill;
            to.HoverFillExpressionString = from.HoverFillExpressionString;
            to.HoverStroke = from.HoverStroke;
            to.HoverStrokeWidth = from.HoverStrokeWidth;
            to.LinkedControl = from.LinkedControl;
            to.MarginBottom = from.MarginBottom;
            to.MarginLeft = from.MarginLeft;
            to.MarginRight = from.MarginRight;
            to.MarginTop = from.MarginTop;
            to.MatrixA = from.MatrixA;
            to.MatrixB = from.MatrixB;
            to.MatrixC = from.MatrixC;
            to.MatrixD = from.MatrixD;
            to.MatrixE = from.MatrixE;
            to.MatrixF = from.MatrixF;
            to.Name = from.Name;
            to.PositionX = from.PositionX;
            to.PositionX1 = from.PositionX1;
            to.PositionX2 = from.PositionX2;
            to.PositionY = from.PositionY;
            to.PositionY1 = from.PositionY1;
            to.PositionY2 = from.PositionY2;
            to.Scale = from.Scale;
            to.SelectedFill = from.SelectedFill;
            to.SelectedFillExpressionString = from.SelectedFillExpressionString;
            to.SelectedStroke = from.SelectedStroke;
            to.SelectedStrokeWidth = from.SelectedStrokeWidth;
            to.Stroke = from.Stroke;
            to.StrokeWidth = from.StrokeWidth;
            to.Text = from.Text;
            to.TextAnchor = from.TextAnchor;
            to.TextIsFormula = from.TextIsFormula;
            to.TranslateX = from.TranslateX;
            to.TranslateY = from.TranslateY;
            // Type is copied as is, so a clone writes the same tag as its source.
            to.Type = from.Type;
            to.Value = from.Value;
            to.Visible = from.Visible;
            to.Width = from.Width;
            to.Cx = from.Cx;
            to.Cy = from.Cy;
            to.Rx = from.Rx;
            to.Ry = from.Ry;
            // The dash array and the points are given new arrays, so editing them on the clone
            // does not touch the source.
            to.StrokeDasharray = CloneDoubleArray(from.StrokeDasharray);
            to.Points = CloneSvgPoints(from.Points);
            to.Dy = from.Dy;
            to.IsBold = from.IsBold;
            to.IsItalic = from.IsItalic;
            to.Href = from.Href;
            to.Rotate = from.Rotate;
        }
    }
}
