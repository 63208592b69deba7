/*
 * Checks the pitch drawing helpers by drawing onto a recording canvas and comparing what it
 * captured: dashed and mirrored lines, an arc scaled into a box, the striker image of a beehive
 * view, the pitch colours, a round trip between polar and canvas positions on a field, and the
 * zones of a pitch impact grid. LineCanvas keeps the coordinates of each line and arc and the file
 * of each image, in call order, and ignores every other drawing call, so each test reads back only
 * what it asserts on.
 */
using System.Collections.Generic;
using System.Linq;
using DalneTor.Drawing;
using DalneTor.Drawing.Cricket;
using DalneTor.Drawing.Generic;
using DalneTor.GameAnalysis.Metadata;
using Xunit;

namespace AMS.Tests
{
    public class PitchTests
    {
        /// <summary>
        /// Of the two DrawArc overloads, only the one given two end points is recorded; it keeps
        /// the bounding box first and the two end points after it.
        /// </summary>
        sealed class LineCanvas : IDrawCanvas
        {
            public readonly List<double[]> Lines = new List<double[]>();
            public readonly List<double[]> Arcs = new List<double[]>();
            public readonly List<string> Images = new List<string>();
            public void DrawBegin(int c) { }
            public void DrawEnd(int c) { }
            public void DrawLine(int c, double x1, double y1, double x2, double y2, int color, int thickness, DrawCanvasDashStyle dash) => Lines.Add(new[] { x1, y1, x2, y2 });
            public void DrawRectangle(int c, double x1, double y1, double x2, double y2, int lc, int lt, DrawCanvasDashStyle d, bool f, int fc, string h) { }
            public void DrawEllipse(int c, double x1, double y1, double x2, double y2, int lc, int lt, DrawCanvasDashStyle d, bool f, int fc, string h) { }
            public void DrawPolygon(int c, double[] x, double[] y, int lc, int lt, DrawCanvasDashStyle d, bool f, int fc) { }
            public void DrawArc(int c, double x1, double y1, double x2, double y2, double ix1, double iy1, double ix2, double iy2, int lc, int lt, DrawCanvasDashStyle d, bool f, int fc) => Arcs.Add(new[] { x1, y1, x2, y2, ix1, iy1, ix2, iy2 });
            public void DrawArc(int c, double x1, double y1, double x2, double y2, float sa, float sw, int lc, int lt, DrawCanvasDashStyle d, bool f, int fc) { }
            public void DrawText(int c, double x1, double y1, double x2, double y2, int tc, string t, string fn, float fs, bool b, bool i, bool u, DrawCanvasTextAlignment a, string h, DrawCanvasClipMode cm, bool w) { }
            public void DrawImage(int c, double x1, double y1, double x2, double y2, string f) => Images.Add(f);
        }

        [Fact]
        public void DashedPitchLineIsCutIntoDashesAndMirroredItemsSwapTheirEnds()
        {
            // At 0.075 long with dashes of 0.03, the line yields a dash, a gap of the same length
            // and a shorter final piece, so the last dash must be cut at the line's end.
            var dashed = new PitchItem { ItemType = PitchItemType.DashedLine, XX1 = 0, YY1 = 0, XX2 = 0.075, YY2 = 0, DashLength = 0.03 };
            var solid = new PitchItem { ItemType = PitchItemType.SolidLine, XX1 = 0.2, YY1 = 0.1, XX2 = 0.5, YY2 = 0.4 };
            var canvas = new LineCanvas();
            // With zero sizes, the expected values are the items' own units, changed only by the
            // mirroring.
            PitchUtilities.DrawPitchItems(new Pitch(), new[] { dashed, solid }, canvas, 0, false, true, false, 0, 0);

            // Mirrored, the dashed line runs from -0.075 to 0: one dash, a gap, then the 0.015 tail.
            double[][] expected = { new[] { -0.075, 0, -0.045, 0 }, new[] { -0.015, 0, 0, 0 }, new[] { -0.5, 0.1, -0.2, 0.4 } };
            // The solid line shows how mirroring works: x is negated and the two x values swap
            // places while y keeps its order, so the line from 0.2 to 0.5 becomes one from -0.5 to
            // -0.2.
            Assert.Equal(expected.Length, canvas.Lines.Count);
            for (int i = 0; i < expected.Length; i++)
                for (int j = 0; j < 4; j++)
                    Assert.Equal(expected[i][j], canvas.Lines[i][j], 9);
        }

        [Fact]
        public void SizedPitchArcScalesItsEndPointsWithItsBox()
        {
            var arc = new PitchItem { ItemType = PitchItemType.Arc, XX1 = -0.5, YY1 = -0.5, XX2 = 0.5, YY2 = 0.5, XX3 = 0.5, YY3 = 0, XX4 = -0.5, YY4 = 0.2 };
            var canvas = new LineCanvas();
            // With a box of 200 by 100, units scale by half the width and half the height: x of
            // 0.5 becomes 50 and y of 0.2 becomes 10, for the box corners and both end points
            // alike.
            PitchUtilities.DrawPitchItems(new Pitch(), new[] { arc }, canvas, 0, false, false, false, 200, 100);
            Assert.Equal(new[] { -50.0, -25, 50, 25, 50, 0, -50, 10 }, canvas.Arcs.Single());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NearViewBeehiveDrawsTheCallersStrikerImage(bool leftHand)
        {
            var canvas = new LineCanvas();
            // The same file is expected whichever hand is passed, so the image drawn is the one
            // handed to the constructor.
            new Beehive(0, 0, 400, 300, leftHand, false, BeehiveLocationId.AtStriker, 0, "images/stk.png", 0, null, null).DrawBackground(canvas, 0, null);
            Assert.Equal("images/stk.png", canvas.Images.Single());
        }

        [Fact]
        public void PitchHighlightDarkensEachChannelBySixtyFromTheOleBackColour()
        {
            // The stored colour is read with its low byte as red, so 0x50A030 gives red 0x30,
            // green 0xA0 and blue 0x50, shown as 0xFF30A050 with full alpha; taking 60 from each
            // channel gives red 0 (48 clamped), green 100 and blue 20, which is 0xFF006414.
            PitchUtilities.GetPitchColors(new Pitch { PitchBackColor = 0x50A030 }, out int back, out int highlight);
            Assert.Equal(unchecked((int)0xFF30A050), back);
            Assert.Equal(unchecked((int)0xFF006414), highlight);
        }

        [Theory]
        [InlineData(true, false, 45, 50)]
        [InlineData(false, false, -120, 80)]
        [InlineData(true, true, 150, 100)]
        public void FieldPolarPositionRoundTripsThroughCanvasPoint(bool strikerAtTop, bool leftHand, short angle, byte length)
        {
            // The cases cover the striker at either end, both hands, and angles past 90 degrees on
            // both sides.
            var field = new Field(FieldZoneMapping.Octants, 0, 0, 400, 460, leftHand, strikerAtTop);
            field.ConvertPolarToCartesian2(length, angle, leftHand ? Laterality.Left : Laterality.Right, strikerAtTop, out double x, out double y);
            // The way back goes through float and ends in a short and a byte, so one unit of
            // rounding is allowed either way.
            field.GetHitToAngleLength2((float)x, (float)y, leftHand, out short backAngle, out byte backLength);
            Assert.InRange(backAngle, angle - 1, angle + 1);
            Assert.InRange(backLength, length - 1, length + 1);
        }

        [Fact]
        public void EveryPitchImpactZoneContainsTheCentreOfItsOwnLimits()
        {
            var impact = new PitchImpact(0, 0, 100, 100, false, true, false, 0, null, null);
            // Zones are numbered from zero up to GetZoneCount, and every one of them must report
            // its limits.
            for (int zone = 0; zone < impact.GetZoneCount(); zone++)
            {
                Assert.True(impact.GetPositionLimitsFromZone(zone, out int xLo, out int xHi, out int yLo, out int yHi));
                // Integer division puts the midpoint on a whole position inside the zone's own
                // limits, which must map back to that same zone.
                Assert.Equal(zone, impact.GetZoneFromPitchXY((xLo + xHi) / 2, (yLo + yHi) / 2));
            }
        }
    }
}
