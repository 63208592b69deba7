/*
 * Checks drawing helpers without a screen: heat-map bands and colour darkening, where Skia-drawn
 * text lands in its box for two alignments, and the start and sweep angles of an arc between two
 * points on a circle around the origin. The text check renders into an in-memory bitmap and then
 * measures the columns that hold dark pixels.
 */
using System.Linq;
using AMSApp.Helpers;
using DalneTor.Drawing;
using SkiaSharp;
using Xunit;

namespace AMS.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection, here "App", never run in parallel with one another.
    /// </summary>
    [Collection("App")]
    public class DrawingTests
    {
        [Fact]
        public void HeatQuartilesPickBandWithInclusiveTopAndMergedEqualThresholds()
        {
            var heat = Heat.CreateQuartiles(100, 0, 255, 255);
            int blue = FPColor.ComponentsToArgb(255, 0, 0, 255), cyan = FPColor.ComponentsToArgb(255, 0, 255, 255);
            int yellow = FPColor.ComponentsToArgb(255, 255, 255, 0), red = FPColor.ComponentsToArgb(255, 255, 0, 0);
            // A value below the range falls into the first band, and 25, a quarter of the way to
            // 100, already falls into the second.
            Assert.Equal(blue, heat.GetColorArgb(-5));
            Assert.Equal(cyan, heat.GetColorArgb(25));
            // 99.9 is still in the third band; only 100 itself reaches the top band, so the top
            // bound is inclusive.
            Assert.Equal(yellow, heat.GetColorArgb(99.9));
            Assert.Equal(red, heat.GetColorArgb(100));
            // When every threshold is 0, the equal bands merge and 0 picks the top one.
            Assert.Equal(red, Heat.CreateQuartiles(0, 0, 255, 255).GetColorArgb(0));
            // A factor of -0.25 scales each component by 0.75: 200 to 150, 100 to 75, and 0 stays
            // 0.
            Assert.Equal(FPColor.ComponentsToArgb(150, 150, 75, 0), FPColor.Pastellize(FPColor.ComponentsToArgb(200, 200, 100, 0), -0.25f));
        }

        // Text in the box from 100 to 200 stands around its middle when centred and ends at its right edge when right-aligned.
        [Fact]
        public void SkiaTextStandsInItsBoxAsAligned()
        {
            (int, int) Ink(DrawCanvasTextAlignment alignment)
            {
                using var bitmap = new SKBitmap(300, 40);
                using var canvas = new SKCanvas(bitmap);
                canvas.Clear(SKColors.White);
                new SkiaDrawCanvas(canvas).DrawText(0, 100, 0, 200, 30, FPColor.ComponentsToArgb(255, 0, 0, 0), "MM", "DejaVu Sans", 20, false, false, false, alignment, "", DrawCanvasClipMode.NoClip, false);
                // A column counts as inked when any pixel in it has red below 128, that is, black
                // text on the white ground; the first and last such columns bound the text.
                var columns = Enumerable.Range(0, 300).Where(x => Enumerable.Range(0, 40).Any(y => bitmap.GetPixel(x, y).Red < 128)).ToList();
                return (columns.Min(), columns.Max());
            }
            var (left, right) = Ink(DrawCanvasTextAlignment.MiddleCenter);
            // When centred, the ink's midpoint must lie within 2 pixels of 150, the box's middle,
            // so left + right must be 300 ± 4.
            Assert.True(left > 100 && right < 200 && System.Math.Abs(left + right - 300) <= 4, left + ".." + right);
            (left, right) = Ink(DrawCanvasTextAlignment.BottomRight);
            // When right-aligned, the ink must end no more than 6 pixels short of the box's right
            // edge at 200.
            Assert.True(left > 100 && right < 200 && right >= 194, left + ".." + right);
        }

        /// <summary>
        /// Each row puts both points on the circle of radius 10. In the first row, the second point
        /// (0,10) lies at 90°, and a sweep of 270 ends at 360°, which is the first point (10,0). In
        /// the third row, (0,-10) lies at 270° and 270 more ends at 540°, that is 180°, the point
        /// (-10,0). In the second row, a start at (10,0) is reported as 360 rather than 0.
        /// </summary>
        [Theory]
        [InlineData(10, 0, 0, 10, 90, 270)]
        [InlineData(0, 10, 10, 0, 360, 90)]
        [InlineData(-10, 0, 0, -10, 270, 270)]
        public void ArcRunsClockwiseFromSecondPointToFirst(double x1, double y1, double x2, double y2, double start, double sweep)
        {
            DrawCanvasUtilities.CalculateArcAngles(0, 0, x1, y1, x2, y2, out double sa, out double sw, out string error);
            Assert.Null(error);
            // Angles are compared to 6 decimal places.
            Assert.Equal(start, sa, 6);
            Assert.Equal(sweep, sw, 6);
        }
    }
}
