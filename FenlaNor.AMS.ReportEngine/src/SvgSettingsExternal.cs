/*
 * Converts SVG drawing settings in both directions between the external types declared here and
 * SvgSettings, SvgElement and SvgPoint from FenlaNor.AMS.Layouts. ToSvgSettings and
 * ToSvgSettingsExternal copy the scalar settings and pass each element to the matching
 * SvgElementExternal method. That method copies every property declared on SvgElementExternal,
 * recurses into Children and converts Points through SvgPointExternal. Each conversion builds new
 * objects and new arrays, so the two object graphs share no arrays, while strings and enum values
 * are carried over as they are. No state is kept between calls, and null collections are not
 * checked, so callers must supply empty arrays instead.
 */
using FenlaNor.AMS.Layouts;
using System;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// SVG Settings External version
    /// </summary>
    public class SvgSettingsExternal
    {
        /// <summary>
        /// Width and Height are plain integers, copied unchanged in both directions with no scaling
        /// or range check here.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        public SvgAspect Aspect { get; set; }
        /// <summary>
        /// This must not be null when ToSvgSettings runs, because Enumerable.Select throws
        /// ArgumentNullException on a null source. An empty array yields an SvgSettings with no
        /// elements.
        /// </summary>
        public SvgElementExternal[] Elements { get; set; }

        /// <summary>
        /// Builds a new SvgSettings from the given value. The argument is dereferenced without a
        /// check, so a null value throws NullReferenceException. Element order is kept because
        /// Select followed by ToArray preserves sequence order.
        /// </summary>
        public static SvgSettings ToSvgSettings(SvgSettingsExternal value)
        {
            SvgSettings result = new SvgSettings()
            {
                Elements = value.Elements.Select(x => SvgElementExternal.ToSvgElement(x)).ToArray(),
                Width = value.Width,
                Height = value.Height,
                Aspect = value.Aspect
            };
            return result;
        }

        /// <summary>
        /// Works like ToSvgSettings in the opposite direction, with the same rules: value and
        /// value.Elements must be non-null, and each element subtree is converted depth-first
        /// through ToSvgElementExternal.
        /// </summary>
        public static SvgSettingsExternal ToSvgSettingsExternal(SvgSettings value)
        {
            SvgSettingsExternal result = new SvgSettingsExternal()
            {
                Elements = value.Elements.Select(x => SvgElementExternal.ToSvgElementExternal(x)).ToArray(),
                Width = value.Width,
                Height = value.Height,
                Aspect = value.Aspect
            };
            return result;
        }
    }

    /// <summary>
    /// SvgPoint
    /// </summary>
    public sealed class SvgPointExternal
    {
        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>
        /// Uses the two-argument SvgPoint constructor, passing X then Y, rather than an
        /// initializer. A null value throws NullReferenceException.
        /// </summary>
        public static SvgPoint ToSvgPoint(SvgPointExternal value)
        {
            SvgPoint result = new SvgPoint(value.X, value.Y);
            return result;
        }

        /// <summary>
        /// Reads X and Y back from the SvgPoint, so a point converted one way and then back keeps
        /// the same coordinates.
        /// </summary>
        public static SvgPointExternal ToSvgPointExternal(SvgPoint value)
        {
            SvgPointExternal result = new SvgPointExternal()
            {
                X = value.X,
                Y = value.Y
            };
            return result;
        }
    }

    /// <summary>
    /// An SVG element to apply to a control in a report.
    /// </summary>
    /// <remarks>
    /// <para>This element is designed in a way that a single class can represent multiple types of SVG Elements.  This avoids the requirement of either having many polution derived classes dues to slight propery differences or subclassing and type casting.  The down side of this is that many properties may appear not applicable casueing some confusion. </para>
    /// <para>To help resolve this, look for the element Type to determine which properties apply to which types of elements.  Some properties are partially applicable to certain types of elements.</para>
    /// </remarks>
    public sealed class SvgElementExternal
    {
        public SvgElementType Type { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public double MarginTop { get; set; }
        public double MarginLeft { get; set; }
        public double MarginBottom { get; set; }
        public double MarginRight { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public double Cx { get; set; }
        public double Cy { get; set; }
        public double Rx { get; set; }
        public double Ry { get; set; }
        public double PositionX1 { get; set; }
        public double PositionY1 { get; set; }
        public double PositionX2 { get; set; }
        public double PositionY2 { get; set; }
        public double PositionX { get; set; }
        public double PositionY { get; set; }
        /// <summary>
        /// Fill, Stroke and their Selected and Hover variants are stored as int and copied as raw
        /// values. Nothing in this class interprets them.
        /// </summary>
        public int Fill { get; set; }
        /// <summary>
        /// All the expression strings are copied verbatim in both directions, with no parsing or
        /// evaluation here.
        /// </summary>
        public string FillExpressionString { get; set; }
        public int SelectedFill { get; set; }
        public string SelectedFillExpressionString { get; set; }
        public int HoverFill { get; set; }
        public string HoverFillExpressionString { get; set; }
        public int Stroke { get; set; }
        public double StrokeWidth { get; set; }
        public int SelectedStroke { get; set; }
        public double SelectedStrokeWidth { get; set; }
        public int HoverStroke { get; set; }
        public double HoverStrokeWidth { get; set; }
        /// <summary>
        /// Each conversion copies this into a new array, so editing the dash values on one side
        /// leaves the other unchanged. Null is not allowed; use an empty array when there are no
        /// values.
        /// </summary>
        public double[] StrokeDasharray { get; set; }
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
        public double MatrixA { get; set; }
        public double MatrixB { get; set; }
        public double MatrixC { get; set; }
        public double MatrixD { get; set; }
        public double MatrixE { get; set; }
        public double MatrixF { get; set; }
        /// <summary>
        /// Each point is converted on its own through SvgPointExternal. A null array or a null
        /// entry makes the conversion throw.
        /// </summary>
        public SvgPointExternal[] Points { get; set; }
        public string Data { get; set; }
        public string Text { get; set; }
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public double Dy { get; set; }
        public double Rotate { get; set; }
        public SvgElementDominantBaseline DominantBaseline { get; set; }
        public SvgElementTextAnchor TextAnchor { get; set; }
        public string LinkedControl { get; set; }
        /// <summary>
        /// Nested elements form a tree that ToSvgElement and ToSvgElementExternal walk recursively,
        /// one call per element. Conversion cost therefore grows with the total element count, and
        /// stack depth grows with nesting depth. Leaf elements need an empty array, not null.
        /// </summary>
        public SvgElementExternal[] Children { get; set; }

        public int Value { get; set; }

        public bool TextIsFormula { get; set; }
        public double Scale { get; set; }
        public string Href { get; set; }

        public string GoToExpressionString { get; set; }

        /// <summary>
        /// Copies every property declared on SvgElementExternal into a new SvgElement. Children
        /// comes first in the initializer, so a whole subtree is converted before the parent's
        /// other properties are assigned. Example: a group with two child elements, each holding
        /// three points, produces three SvgElement objects and six SvgPoint objects.
        /// </summary>
        public static SvgElement ToSvgElement(SvgElementExternal value)
        {
            SvgElement result = new SvgElement()
            {
                Children = value.Children.Select(x => ToSvgElement(x)).ToArray(),
                Data = value.Data,
                DominantBaseline = value.DominantBaseline,
                Fill = value.Fill,
                FillExpressionString = value.FillExpressionString,
                FontFamily = value.FontFamily,
                FontSize = value.FontSize,
                GoToExpressionString = value.GoToExpressionString,
                Height = value.Height,
                HoverFill = value.HoverFill,
                HoverFillExpressionString = value.HoverFillExpressionString,
                HoverStroke = value.HoverStroke,
                HoverStrokeWidth = value.HoverStrokeWidth,
                LinkedControl = value.LinkedControl,
                MarginBottom = value.MarginBottom,
                MarginLeft = value.MarginLeft,
                MarginRight = value.MarginRight,
                MarginTop = value.MarginTop,
                MatrixA = value.MatrixA,
                MatrixB = value.MatrixB,
                MatrixC = value.MatrixC,
                MatrixD = value.MatrixD,
                MatrixE = value.MatrixE,
                MatrixF = value.MatrixF,
                Name = value.Name,
                PositionX = value.PositionX,
                PositionX1 = value.PositionX1,
                PositionX2 = value.PositionX2,
                PositionY = value.PositionY,
                PositionY1 = value.PositionY1,
                PositionY2 = value.PositionY2,
                Scale = value.Scale,
                SelectedFill = value.SelectedFill,
                SelectedFillExpressionString = value.SelectedFillExpressionString,
                SelectedStroke = value.SelectedStroke,
                SelectedStrokeWidth = value.SelectedStrokeWidth,
                Stroke = value.Stroke,
                StrokeWidth = value.StrokeWidth,
                Text = value.Text,
                TextAnchor = value.TextAnchor,
                TextIsFormula = value.TextIsFormula,
                TranslateX = value.TranslateX,
                TranslateY = value.TranslateY,
                Type = value.Type,
                Value = value.Value,
                Visible = value.Visible,
                Width = value.Width,
                Cx = value.Cx,
                Cy = value.Cy,
                Rx = value.Rx,
                Ry = value.Ry,
                StrokeDasharray = value.StrokeDasharray.Select(x => x).ToArray(),
                Points = value.Points.Select(x => SvgPointExternal.ToSvgPoint(x)).ToArray(),
                Dy = value.Dy,
                IsBold = value.IsBold,
                IsItalic = value.IsItalic,
                Href = value.Href,
                Rotate = value.Rotate
            };
            return result;
        }

        /// <summary>
        /// SvgElementExternal
        /// </summary>
        public static SvgElementExternal ToSvgElementExternal(SvgElement value)
        {
            // Children is again converted first, so the external tree is built from the leaves
            // upward before this element's own fields are copied.
            SvgElementExternal result = new SvgElementExternal()
            {
                Children = value.Children.Select(x => ToSvgElementExternal(x)).ToArray(),
                Data = value.Data,
                DominantBaseline = value.DominantBaseline,
                Fill = value.Fill,
                FillExpressionString = value.FillExpressionString,
                FontFamily = value.FontFamily,
                FontSize = value.FontSize,
                GoToExpressionString = value.GoToExpressionString,
                Height = value.Height,
                HoverFill = value.HoverFill,
                HoverFillExpressionString = value.HoverFillExpressionString,
                HoverStroke = value.HoverStroke,
                HoverStrokeWidth = value.HoverStrokeWidth,
                LinkedControl = value.LinkedControl,
                MarginBottom = value.MarginBottom,
                MarginLeft = value.MarginLeft,
                MarginRight = value.MarginRight,
                MarginTop = value.MarginTop,
                MatrixA = value.MatrixA,
                MatrixB = value.MatrixB,
                MatrixC = value.MatrixC,
                MatrixD = value.MatrixD,
                MatrixE = value.MatrixE,
                MatrixF = value.MatrixF,
                Name = value.Name,
                PositionX = value.PositionX,
                PositionX1 = value.PositionX1,
                PositionX2 = value.PositionX2,
                PositionY = value.PositionY,
                PositionY1 = value.PositionY1,
                PositionY2 = value.PositionY2,
                Scale = value.Scale,
                SelectedFill = value.SelectedFill,
                SelectedFillExpressionString = value.SelectedFillExpressionString,
                SelectedStroke = value.SelectedStroke,
                SelectedStrokeWidth = value.SelectedStrokeWidth,
                Stroke = value.Stroke,
                StrokeWidth = value.StrokeWidth,
                Text = value.Text,
                TextAnchor = value.TextAnchor,
                TextIsFormula = value.TextIsFormula,
                TranslateX = value.TranslateX,
                TranslateY = value.TranslateY,
                Type = value.Type,
                Value = value.Value,
                Visible = value.Visible,
                Width = value.Width,
                Cx = value.Cx,
                Cy = value.Cy,
                Rx = value.Rx,
                Ry = value.Ry,
                StrokeDasharray = value.StrokeDasharray.Select(x => x).ToArray(),
                Points = value.Points.Select(x => SvgPointExternal.ToSvgPointExternal(x)).ToArray(),
                Dy = value.Dy,
                IsBold = value.IsBold,
                IsItalic = value.IsItalic,
                Href = value.Href,
                Rotate = value.Rotate
            };
            return result;
        }
    }
}
