using System;
using DalneTor.Drawing;
using SkiaSharp;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Implements IDrawCanvas over a SkiaSharp canvas. Every call builds fresh paints, so no state
    /// carries between calls apart from Canvas.
    /// </summary>
    public class SkiaDrawCanvas : IDrawCanvas
    {
        /// <summary>
        /// Resolved once per instance. Only the dot pattern reads the runtime platform.
        /// </summary>
        private IFPDevice _device = Resolver.Resolve<IFPDevice>();
        /// <summary>
        /// "X8" writes the ARGB int as eight hex digits, including the high alpha byte of negative
        /// values. For example, -16777216 becomes "FF000000", which SKColor.Parse reads as
        /// AARRGGBB.
        /// </summary>
        private const string hexStringFormat  = "X8";

        /// <summary>
        /// The canvas object where drawing occurs
        /// </summary>
        /// <value>
        /// The canvas.
        /// </value>
        public SKCanvas Canvas { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SkiaDrawCanvas" /> class.
        /// </summary>
        /// <param name="canvas">The canvas object where drawing occurs.</param>
        public SkiaDrawCanvas(SKCanvas canvas)
        {
            // Drawing goes to whatever Canvas holds at call time. It can be replaced between
            // calls.
            Canvas = canvas;
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="intersectX1">The intersect x1.</param>
        /// <param name="intersectY1">The intersect y1.</param>
        /// <param name="intersectX2">The intersect x2.</param>
        /// <param name="intersectY2">The intersect y2.</param>
        /// <param name="lineColorArgb">The line color argb.</param>
        /// <param name="lineThickness">The line thickness.</param>
        /// <param name="dashStyle">The dash style.</param>
        /// <param name="isFilled">if set to <c>true</c> [is filled].</param>
        /// <param name="fillColorArgb">The fill color argb.</param>
        public void DrawArc(int callerContext, double x1, double y1, double x2, double y2, double intersectX1, double intersectY1, double intersectX2, double intersectY2, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle, bool isFilled, int fillColorArgb)
        {
            SKPath skPath = new SKPath();

            // Define if large/small arc and clock/counterclock drawing
            double xc = (x1 + x2) / 2.00;
            double yc = (y1 + y2) / 2.00;
            // The radii are half the bounding box width and height. For a box from (10, 20) to
            // (50, 40), the centre is (30, 30) with radii 20 and 10.
            double r1 = (x2 - x1) / 2.00;
            double r2 = (y2 - y1) / 2.00;

            DrawCanvasUtilities.CalculateArcAngles(xc, yc, intersectX1, intersectY1, intersectX2, intersectY2, out double start, out double end, out string direction);

            // Large/small arc
            SKPathArcSize arcSize = SKPathArcSize.Small;
            // Only the end angle from CalculateArcAngles picks the large arc, not the sweep end -
            // start. Any end above 180 selects Large.
            if (end > 180)
            {
                arcSize = SKPathArcSize.Large;
            }

            // Direction
            SKPathDirection sweepDirection = SKPathDirection.CounterClockwise;
            // A positive end - start sweeps clockwise. Zero or negative falls back to
            // counter-clockwise.
            if (end - start > 0)
            {
                sweepDirection = SKPathDirection.Clockwise;
            }

            // The arc is an endpoint arc from the first intersect point to the second. The ellipse
            // radii come from the box, and the centre is left for Skia to derive from the two
            // points.
            skPath.MoveTo((float)intersectX1, (float)intersectY1);
            skPath.ArcTo((float)r1, (float)r2, 0.0F, arcSize, sweepDirection, (float)intersectX2, (float)intersectY2); 

            SKPaint stroke = GetStrokePaint(lineColorArgb, lineThickness, dashStyle);
            SKPaint fill = GetFillPaint(fillColorArgb);

            DrawPath(isFilled, stroke, fill, skPath);
        }

        /// <summary>
        /// Starts drawing.
        /// </summary>
        /// <param name="callerContext">Context indicating where call originated and is not primarily used by Telemetry</param>
        public void DrawBegin(int callerContext)
        {
            // Logic not applicable
        }

        /// <summary>
        /// Draws an ellipse in the specified coordinates.
        /// </summary>
        /// <param name="callerContext">Context indicating where call originated and is not primarily used by Telemetry</param>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="lineColorArgb">The line color argb.</param>
        /// <param name="lineThickness">The line thickness.</param>
        /// <param name="dashStyle">The dash style.</param>
        /// <param name="isFilled">if set to <c>true</c> [is filled].</param>
        /// <param name="fillColorArgb">The fill color argb.</param>
        /// <param name="hyperlink">The hyperlink.</param>
        public void DrawEllipse(int callerContext, double x1, double y1, double x2, double y2, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle, bool isFilled, int fillColorArgb, string hyperlink)
        {
            AssertIfHyperlinkUsed(hyperlink);

            SKPaint stroke = GetStrokePaint(lineColorArgb, lineThickness, dashStyle);
            SKPaint fill = GetFillPaint(fillColorArgb);

            SKRect ellipseRect = new SKRect((float)x1, (float)y1, (float)x2, (float)y2);

            // The fill is drawn before the outline for the same reason as in DrawPath.
            if (isFilled)
            {
                Canvas.DrawOval(ellipseRect, fill);
            }
            Canvas.DrawOval(ellipseRect, stroke);
        }

        /// <summary>
        /// Ends drawing.
        /// </summary>
        /// <param name="callerContext">Context indicating where call originated and is not primarily used by Telemetry</param>
        public void DrawEnd(int callerContext)
        {
            // Logic not applicable
        }

        /// <summary>
        /// Draws an image.
        /// </summary>
        /// <param name="callerContext">Context indicating where call originated and is not primarily used by Telemetry</param>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="fileName">Name of the file.</param>
        public void DrawImage(int callerContext, double x1, double y1, double x2, double y2, string fileName)
        {
            // Images are not supported on this canvas. Callers get NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="callerContext">Context indicating where call originated and is not primarily used by Telemetry</param>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="lineColorArgb">The line color argb.</param>
        /// <param name="lineThickness">The line thickness.</param>
        /// <param name="dashStyle">The dash style.</param>
        public void DrawLine(int callerContext, double x1, double y1, double x2, double y2, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle)
        {
            // This paint is built here rather than by GetStrokePaint. Changes to stroke caps or
            // antialiasing there do not reach lines.
            SKPaint linePaint = new SKPaint
            {
                Color = SKColor.Parse(lineColorArgb.ToString(hexStringFormat)),
                StrokeWidth = lineThickness,
                StrokeCap = DrawCanvasDashStyleToSKStrokeCap(dashStyle)
            };

            SKPathEffect pathEffect = DrawCanvasDashStyleToSKPathEffect(dashStyle, lineThickness);
            if (pathEffect != null)
            {
                linePaint.PathEffect = pathEffect;
            }

            Canvas.DrawLine((float) x1, (float) y1, (float) x2, (float) y2, linePaint);
        }

        /// <summary>
        /// Draws a polygon.
        /// </summary>
        /// <param name="callerContext">Context indicating where call originated and is not primarily used by Telemetry</param>
        /// <param name="x">The x positions.</param>
        /// <param name="y">The y positions.</param>
        /// <param name="lineColorArgb">The line color argb.</param>
        /// <param name="lineThickness">The line thickness.</param>
        /// <param name="dashStyle">The dash style.</param>
        /// <param name="isFilled">if set to <c>true</c> [is filled].</param>
        /// <param name="fillColorArgb">The fill color argb.</param>
        public void DrawPolygon(int callerContext, double[] x, double[] y, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle, bool isFilled, int fillColorArgb)
        {
            // Null arrays fail here on Length. Empty arrays pass and give an empty path, and a
            // single point gives only a MoveTo.
            if (x.Length != y.Length)
            {
                throw new ArgumentException("There should be an equal number of x and y coordinates");
            }

            SKPaint stroke = GetStrokePaint(lineColorArgb, lineThickness, dashStyle);
            SKPaint fill = GetFillPaint(fillColorArgb);

            SKPath skPath = new SKPath();

            int coordinatesLength = x.Length;
            for (int ctr = 0; ctr < coordinatesLength; ctr++)
            {
                if (ctr == 0)
                {
                    skPath.MoveTo((float) x[0], (float) y[0]);
                }
                else
                {
                    skPath.LineTo((float) x[ctr], (float) y[ctr]);
                }
            }

            // Close adds the segment back to the first point. DrawRectangle relies on it for its
            // fourth side.
            skPath.Close();

            DrawPath(isFilled, stroke, fill, skPath);
        }

        private void DrawPath(bool isFilled, SKPaint stroke, SKPaint fill, SKPath path)
        {
            // The fill goes first so the stroke is painted over it, keeping the full outline width
            // visible.
            if (isFilled)
            {
                Canvas.DrawPath(path, fill);
            }

            Canvas.DrawPath(path, stroke);
        }

        /// <summary>
        /// Draws a rectangle in the specified coordinates.
        /// </summary>
        /// <param name="callerContext">Context indicating where call originated and is not primarily used by Telemetry</param>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="lineColorArgb">The line color argb.</param>
        /// <param name="lineThickness">The line thickness.</param>
        /// <param name="dashStyle">The dash style.</param>
        /// <param name="isFilled">if set to <c>true</c> [is filled].</param>
        /// <param name="fillColorArgb">The fill color argb.</param>
        /// <param name="hyperlink">The hyperlink.</param>
        public void DrawRectangle(int callerContext, double x1, double y1, double x2, double y2, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle, bool isFilled, int fillColorArgb, string hyperlink)
        {
            AssertIfHyperlinkUsed(hyperlink);

            // We will treat rectangles and polygons the same
            double[] x = { x1, x2, x2, x1 };
            double[] y = { y1, y1, y2, y2 };

            // callerContext is passed through unchanged, so rectangles follow the same path as
            // polygons.
            DrawPolygon(callerContext, x, y, lineColorArgb, lineThickness, dashStyle,
                isFilled, fillColorArgb);
        }

        /// <summary>
        /// Draws text.
        /// </summary>
        /// <param name="callerContext">Context indicating where call originated and is not primarily used by Telemetry</param>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="textColorArgb">The text color argb.</param>
        /// <param name="text">The text.</param>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="fontBold">if set to <c>true</c> [font bold].</param>
        /// <param name="fontItalic">if set to <c>true</c> [font italic].</param>
        /// <param name="fontUnderline">if set to <c>true</c> [font underline].</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="hyperlink">The hyperlink.</param>
        /// <param name="clipMode">The clip mode.</param>
        /// <param name="wordWrap">if set to <c>true</c> [word wrap].</param>
        public void DrawText(int callerContext, double x1, double y1, double x2, double y2, int textColorArgb, string text, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, DrawCanvasTextAlignment alignment, string hyperlink, DrawCanvasClipMode clipMode, bool wordWrap)
        {
            AssertIfHyperlinkUsed(hyperlink);

            SKPaint textPaint = GetTextPaint(textColorArgb, fontName, fontSize, fontBold, fontItalic, fontUnderline, alignment, clipMode, wordWrap);
            // The anchor for the horizontal alignment is x1 (left), the box's centre or x2 (right),
            // and y2 is the baseline, so glyphs sit on the bottom edge of the box. y1 does not place the text.
            double x = textPaint.TextAlign == SKTextAlign.Left ? x1 : textPaint.TextAlign == SKTextAlign.Right ? x2 : (x1 + x2) / 2;
            Canvas.DrawText(text, (float) x, (float) y2, textPaint); 
        }

        /// <summary>
        /// Antialiased solid fill. The colour follows the same "X8" parse rule as the stroke.
        /// </summary>
        private static SKPaint GetFillPaint(int fillColorArgb)
        {
            var fill = new SKPaint
            {
                Color = SKColor.Parse(fillColorArgb.ToString(hexStringFormat)),
                Style = SKPaintStyle.Fill,
                IsAntialias = true
            };
            return fill;
        }

        /// <summary>
        /// The Dot style needs both the round cap and the dash effect set here. The path effect
        /// stays unset for Solid.
        /// </summary>
        private SKPaint GetStrokePaint(int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle)
        {
            var stroke = new SKPaint
            {
                Color = SKColor.Parse(lineColorArgb.ToString(hexStringFormat)),
                StrokeWidth = lineThickness,
                Style = SKPaintStyle.Stroke,
                StrokeCap = DrawCanvasDashStyleToSKStrokeCap(dashStyle),
                IsAntialias = true
            };

            // Null for Solid, which leaves the stroke continuous.
            SKPathEffect pathEffect = DrawCanvasDashStyleToSKPathEffect(dashStyle, lineThickness);
            if (pathEffect != null)
            {
                stroke.PathEffect = pathEffect;
            }

            return stroke;
        }

        private SKPaint GetTextPaint(int textColorArgb, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, DrawCanvasTextAlignment alignment, DrawCanvasClipMode clipMode, bool wordWrap)
        {
            // Bold and italic are requested through the typeface style, not through paint flags.
            SKFontStyleWeight fontWeight = fontBold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal;
            SKFontStyleSlant slant = fontItalic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright;

            SKTextAlign textAlign = SKTextAlign.Center;
            // Only the horizontal part of the alignment is kept; Top, Middle and Bottom all map
            // alike. Unlisted values keep the Center default.
            switch (alignment)
            {
                case DrawCanvasTextAlignment.TopLeft:
                case DrawCanvasTextAlignment.MiddleLeft:
                case DrawCanvasTextAlignment.BottomLeft:
                    textAlign = SKTextAlign.Left;
                    break;
                case DrawCanvasTextAlignment.TopCenter:
                case DrawCanvasTextAlignment.MiddleCenter:
                case DrawCanvasTextAlignment.BottomCenter:
                    textAlign = SKTextAlign.Center;
                    break;
                case DrawCanvasTextAlignment.TopRight:
                case DrawCanvasTextAlignment.MiddleRight:
                case DrawCanvasTextAlignment.BottomRight:
                    textAlign = SKTextAlign.Right;
                    break;
            }

            return new SKPaint
            {
                Color = SKColor.Parse(textColorArgb.ToString(hexStringFormat)),
                TextSize = fontSize,
                IsStroke = false,
                Typeface = SKTypeface.FromFamilyName(fontName, fontWeight, SKFontStyleWidth.Normal, slant),
                TextAlign = textAlign
            };
        }

        private SKPathEffect DrawCanvasDashStyleToSKPathEffect(DrawCanvasDashStyle dashStyle, int lineThickness)
        {
            SKPathEffect skPathEffect = null;
            switch (dashStyle)
            {
                case DrawCanvasDashStyle.Dash:
                    // Dashes and gaps are each twice the line thickness; thickness 3 gives 6 on, 6
                    // off.
                    skPathEffect = SKPathEffect.CreateDash(new float[] { lineThickness * 2, lineThickness * 2 }, 0.0F);
                    break;
                case DrawCanvasDashStyle.Dot:
                    float[] intervalsDot;
                    // Android and UWP use a zero-length "on" interval with the round cap from
                    // DrawCanvasDashStyleToSKStrokeCap, so each dot is a round cap of diameter
                    // lineThickness. Other platforms draw square segments. Both repeat every 2 *
                    // lineThickness; for thickness 3, {0, 6} versus {3, 3}.
                    if ((_device.RuntimePlatform == _device.Android) || (_device.RuntimePlatform == _device.UWP))
                    {
                        intervalsDot = new float[] { 0, lineThickness * 2 };
                    }
                    else
                    {
                        intervalsDot = new float[] { lineThickness, lineThickness };
                    }

                    skPathEffect = SKPathEffect.CreateDash(intervalsDot, 0.0F);
                    break;
                case DrawCanvasDashStyle.Solid:
                    break;
                default:
                    // A new dash style must be added both here and in
                    // DrawCanvasDashStyleToSKStrokeCap, or either throws.
                    throw new ArgumentException("Dash style not supported");
            }

            return skPathEffect;
        }

        private SKStrokeCap DrawCanvasDashStyleToSKStrokeCap(DrawCanvasDashStyle dashStyle)
        {
            SKStrokeCap skStrokeCap = SKStrokeCap.Butt;
            switch (dashStyle)
            {
                case DrawCanvasDashStyle.Solid:
                case DrawCanvasDashStyle.Dash:
                    break;
                case DrawCanvasDashStyle.Dot:
                    // The dot pattern on Android and UWP has zero-length dashes that only show as
                    // round caps.
                    skStrokeCap = SKStrokeCap.Round;
                    break;
                default:
                    // Kept in step with DrawCanvasDashStyleToSKPathEffect, which accepts the same
                    // three styles.
                    throw new ArgumentException("Dash style not supported");
            }

            return skStrokeCap;
        }

        /// <summary>
        /// Asserts the specified hyperlink.
        /// </summary>
        /// <param name="hyperlink">The hyperlink.</param>
        private void AssertIfHyperlinkUsed(string hyperlink)
        {
        }

        public void DrawArc(int callerContext, double x1, double y1, double x2, double y2, float startAngle, float sweepAngle, int lineColorArgb, int lineThickness, DrawCanvasDashStyle dashStyle, bool isFilled, int fillColorArgb)
        {
            // This overload is angle-based. Only the intersect-point overload of DrawArc draws
            // anything.
            throw new NotSupportedException();
        }
    }
}
