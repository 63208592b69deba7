/*
 * Lays out a cricket oval in a drawing box and draws the field, zone heat maps, fielder markers
 * and highlight arcs onto an IDrawCanvas. It also converts between canvas points and polar hit-to
 * angle and length pairs. The constructor computes all geometry once into readonly fields: centre,
 * oval radius, pitch size, striker point and ellipse bounds. Zones are numbered sector by sector
 * with the ring changing fastest (index = ringCount × sector + ring), and the polygon, label,
 * mirroring and hit-to-zone methods all share that numbering. Polar lengths in the newer methods
 * are percentages of the distance from the striker to the oval boundary along the angle, found by
 * intersecting a ray with the ellipse.
 */
namespace DalneTor.Drawing.Cricket
{
    #region Using Directives

using System;
using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;
    using DalneTor.Drawing;
    using DalneTor.GameAnalysis.Metadata;
    

    #endregion

    /// <summary>
    /// Every field is readonly and set in the constructor, so a different size, mapping or striker
    /// end needs a new instance.
    /// </summary>
    public sealed class Field
    {
        /// <summary>
        /// Fixed font for the zone labels drawn by DrawZoneText; the title font in DrawBackground
        /// comes from the caller instead.
        /// </summary>
        const string _zoneTextFontName = "Arial";
        const int _zoneTextFontSize = 14;

        /// <summary>
        /// Decides the sector and ring counts; a value outside the four handled mappings is not
        /// rejected here but throws on the first zone call.
        /// </summary>
        private readonly FieldZoneMapping _zoneMapping;
        /// <summary>
        /// Unadjusted box size; only the crosshair lines in DrawBackground span it, while
        /// everything else uses the aspect-corrected size.
        /// </summary>
        private readonly float _sizeFullWidth;
        private readonly float _sizeFullHeight;

        /// <summary>
        /// New oval eccentricity factor aspect ratio (verical) eg every 10 metres of horizontal distance
        /// equals 11.5 metres of vertical distance.
        /// </summary>
        public const float NewOvalEccentricity = 1.15f;
        /// <summary>
        /// When set, DrawZoneMap mirrors zone indices, and GetLateralityMultiplier falls back to it
        /// for any Laterality other than Right or Left.
        /// </summary>
        private readonly bool _isLeftHand;
        /// <summary>
        /// Picks the pitch end the striker stands at; StrikerY and the short crosshair line follow
        /// it.
        /// </summary>
        private readonly bool _strikerAtTop;

        /// <summary>
        /// Centre of the full box given to the constructor, not of the aspect-corrected area.
        /// </summary>
        public float CentreX { get; }
        public float CentreY { get; }

        /// <summary>
        /// Largest width and height inside the box whose ratio is 1 : NewOvalEccentricity; the
        /// pitch size and title area derive from these.
        /// </summary>
        private readonly float _sizeWidth;
        private readonly float _sizeHeight;
        /// <summary>
        /// Pitch rectangle: its height is an eighth of _sizeHeight and its width two fifths of that
        /// height.
        /// </summary>
        private readonly float _pitchSizeX;
        private readonly float _pitchSizeY;
        private readonly float _creaseDepth;

        /// <summary>
        /// Corners of the drawn oval, centred on (CentreX, CentreY): horizontal semi-axis
        /// OvalRadius / NewOvalEccentricity, vertical semi-axis OvalRadius.
        /// </summary>
        private readonly float _ellipseX1;
        private readonly float _ellipseY1;
        private readonly float _ellipseX2;
        private readonly float _ellipseY2;

        /// <summary>
        /// Same ellipse as a normalised rectangle, used as the boundary in every ray intersection.
        /// </summary>
        private readonly RectangleF _enclosingRectangle;
        /// <summary>
        /// Vertical semi-axis of the oval. The two candidates in the constructor agree up to
        /// rounding, so it equals 0.48 × _sizeHeight.
        /// </summary>
        public float OvalRadius { get; }

        /// <summary>
        /// The striker stands on the vertical centre line, which the polar conversions rely on for
        /// left-right symmetry.
        /// </summary>
        public float StrikerX
        {
            get { return this.CentreX; }
        }
        public float StrikerY
        {
            get
            {
                // Half a pitch from centre, moved back towards centre by _creaseDepth. Example:
                // CentreY 250, pitch height 57.5 and crease depth 6.9 give 271.85 at the bottom
                // end or 228.15 at the top.
                if (!this._strikerAtTop)
                    return this.CentreY + (_pitchSizeY / 2) - _creaseDepth;
                else
                    return this.CentreY - (_pitchSizeY / 2) + _creaseDepth;
            }
        }

        /// <summary>
        /// Example: a 400 × 500 box at (0, 0) gives _sizeWidth 400, _sizeHeight 460, centre (200,
        /// 250), OvalRadius 220.8, pitch 23 × 57.5, crease depth 6.9, and an ellipse from x 8 to
        /// 392 and y 29.2 to 470.8.
        /// </summary>
        public Field(FieldZoneMapping zoneMapping,
            float locationX, float locationY, 
			float sizeWidth, float sizeHeight, bool isLeftHand, 
			bool strikerAtTop)
        {
            _zoneMapping = zoneMapping;
            _sizeFullWidth = sizeWidth;
            _sizeFullHeight = sizeHeight;
            _isLeftHand = isLeftHand;
            _strikerAtTop = strikerAtTop;

			// Shrinks whichever dimension is too large for the oval's aspect ratio, so the oval
			// keeps its shape in any box.
			_sizeWidth = Math.Min(sizeHeight / DalneTor.Drawing.Cricket.Field.NewOvalEccentricity, sizeWidth);
			_sizeHeight = Math.Min(sizeHeight, sizeWidth * DalneTor.Drawing.Cricket.Field.NewOvalEccentricity);
			// The centre uses the raw size, so in a box with extra width or height the oval stays
			// centred with margins on both sides.
			this.CentreX = locationX + (sizeWidth / 2);
			this.CentreY = locationY + (sizeHeight / 2);
			// 0.48 leaves a margin inside the corrected area. Because _sizeWidth ×
			// NewOvalEccentricity equals _sizeHeight up to rounding, both Math.Min arguments
			// agree.
			this.OvalRadius = Convert.ToSingle(Math.Min(0.48 * _sizeHeight, 0.48 * _sizeWidth * DalneTor.Drawing.Cricket.Field.NewOvalEccentricity));

            // The pitch scales with the oval, and the striker's offset from centre stays under
            // _sizeHeight / 16 against a vertical semi-axis of 0.48 × _sizeHeight, so the striker
            // is inside the oval for any positive box.
            _pitchSizeY = _sizeHeight / 8;
            _pitchSizeX = 2 * _pitchSizeY / 5;

            //depth to which batsman must step into the field to face the striker position
            _creaseDepth = 0.3f * _pitchSizeX;

            // Dividing the horizontal semi-axis by the eccentricity makes the oval
            // NewOvalEccentricity times taller than it is wide.
            this._ellipseX1 = this.CentreX - this.OvalRadius/DalneTor.Drawing.Cricket.Field.NewOvalEccentricity;
            this._ellipseY1 = this.CentreY - this.OvalRadius;
            this._ellipseX2 = this.CentreX + this.OvalRadius/DalneTor.Drawing.Cricket.Field.NewOvalEccentricity;
            this._ellipseY2 = this.CentreY + this.OvalRadius;

            // Min and Abs give a rectangle with non-negative size whatever order the corners are
            // in.
            this._enclosingRectangle = new RectangleF(
                    Math.Min(this._ellipseX1, this._ellipseX2),
                    Math.Min(this._ellipseY1, this._ellipseY2),
                    Math.Abs(this._ellipseX2 - this._ellipseX1),
                    Math.Abs(this._ellipseY2 - this._ellipseY1));

        }

        /// <summary>
        /// 4 zones for Quadrants, 8 for Semiquadrants and Octants, 16 for Semioctants.
        /// </summary>
        public int GetZoneCount()
        {
            return checked(this.GetSectorCount() * this.GetRingCount());
        }

        /// <summary>
        /// Each sector is 360 / count degrees wide.
        /// </summary>
        internal int GetSectorCount()
        {
            switch(_zoneMapping)
            {
                case FieldZoneMapping.Quadrants:
                case FieldZoneMapping.Semiquadrants:
                    return 4;
                case FieldZoneMapping.Semioctants:
                case FieldZoneMapping.Octants:
                    return 8;
                default:
                    // Any mapping outside these four cases throws here and in GetRingCount, so
                    // both switches must list the same members.
                    throw new InvalidOperationException(string.Format("Invalid zone mapping = {0}", this._zoneMapping));
            }
        }

        /// <summary>
        /// With two rings the inner band covers 0–50 percent of the striker-to-boundary distance
        /// and the outer band covers 50–100.
        /// </summary>
        internal int GetRingCount()
        {
            switch(_zoneMapping)
            {
                case FieldZoneMapping.Quadrants:
                    return 1;
                case FieldZoneMapping.Semiquadrants:
                    return 2;
                case FieldZoneMapping.Octants:
                    return 1;
                case FieldZoneMapping.Semioctants:
                    return 2;
                default:
                    throw new InvalidOperationException(string.Format("Invalid zone mapping = {0}", this._zoneMapping));
            }
        }

        #region Drawing methods

        /// <summary>
        /// Draws back to front: filled oval, optional title, optional crosshairs, the crease band
        /// with its two half-circle ends, then the pitch rectangle on top.
        /// </summary>
        public void DrawBackground(IDrawCanvas canvas, int callerContext, string title, string fontName, float fontSize, bool fontBold, bool fontItalic, bool fontUnderline, bool drawCrossHairs)
        {
            // Convert.ToInt32 rounds the offset to a whole unit, so this line can differ slightly
            // from StrikerY, which uses the unrounded _creaseDepth. Example: 0.3 × 23 = 6.9
            // becomes 7.
            float shortCrossHairTopY = this.CentreY - (_pitchSizeY / 2) + System.Convert.ToInt32(0.3 * _pitchSizeX);
            float shortCrossHairBottomY = this.CentreY + (_pitchSizeY / 2) - System.Convert.ToInt32(0.3 * _pitchSizeX);

            //Main oval
            canvas.DrawEllipse(callerContext,
                this._ellipseX1, this._ellipseY1, this._ellipseX2, this._ellipseY2, -16777216/*Black*/, 1, DrawCanvasDashStyle.Solid, true, -4128832/*0xFFC0FFC0*/, null
            );

            //Title
            if (!String.IsNullOrEmpty(title) && !string.IsNullOrEmpty(fontName))
            {
                // The title box is anchored at the canvas origin, is _sizeWidth wide and a tenth
                // of _sizeHeight tall, and ignores the constructor's location.
                canvas.DrawText(callerContext,
                    0, 
                    0, 
                    this._sizeWidth,
                    this._sizeHeight / 10d,
                    -16777216/*Black*/,
                    title,
                    fontName,
                    fontSize,
                    fontBold, fontItalic, fontUnderline,
                    DrawCanvasTextAlignment.TopLeft,
                    ""/*hyperlink*/,
                    DrawCanvasClipMode.NoClip,
                    false/*double height*/);
            }

            //Midline
            if (drawCrossHairs)
            {
                // The vertical line runs the whole raw box height at CentreX; the horizontal one
                // is drawn only at the striker's pitch end.
                canvas.DrawLine(callerContext,
                    this.CentreX, 0, this.CentreX, this._sizeFullHeight,
                    -16777216/*Black*/, 1, DrawCanvasDashStyle.Solid
                    );
                // The horizontal line lies across the full raw width, 0.3 pitch widths (rounded)
                // inside the striker's end of the pitch.
                if (_strikerAtTop)
                    canvas.DrawLine(callerContext,
                        0, shortCrossHairTopY, this._sizeFullWidth, shortCrossHairTopY,
                        -16777216/*Black*/, 1, DrawCanvasDashStyle.Solid
                    );
                else
                    canvas.DrawLine(callerContext,
                        0, shortCrossHairBottomY, this._sizeFullWidth, shortCrossHairBottomY,
                        -16777216/*Black*/, 1, DrawCanvasDashStyle.Solid
                    );
            }

            //Striker pad boundaries
            double padX1 = this.CentreX - (_pitchSizeX / 2);
            double padX2 = this.CentreX + (_pitchSizeX / 2);
            double padY1 = this.CentreY - (_pitchSizeY / 2);
            double padY2 = this.CentreY + (_pitchSizeY / 2);

            //Popping crease
            canvas.DrawRectangle(callerContext,
                this.CentreX - (this.OvalRadius / 3), padY1, this.CentreX + (this.OvalRadius / 3), padY2,
                -6226016/*0xFFA0FFA0*/, 0, DrawCanvasDashStyle.Solid, true, -6226016/*0xFFA0FFA0*/, null
            );

            //Return crease top left
            double arcX1 = this.CentreX + (this.OvalRadius / 3);
            // Each crease end is a circle of radius OvalRadius / 3 centred on a pitch end, here
            // (CentreX, padY1). Both radial points are the ends of its horizontal diameter, so the
            // shape is half of that circle.
            double arcY1 = padY1 - (this.OvalRadius / 3);
            double arcX2 = this.CentreX - (this.OvalRadius / 3);
            double arcY2 = padY1 + (this.OvalRadius / 3);
            // The corners go right-then-left here and left-then-right in the bottom call; besides
            // the pitch end, that is the only difference between the two calls.
            canvas.DrawArc(callerContext,
                arcX1, arcY1, arcX2, arcY2, //rectangle containing ellipse
                arcX1, padY1, arcX2, padY1, //start and end radial points
                -6226016/*0xFFA0FFA0*/, 0, DrawCanvasDashStyle.Solid,true/*closed shape option ie include chords to center in the line drawing*/, -6226016/*0xFFA0FFA0*/);

            //Return crease bottom right
            arcX1 = this.CentreX - (this.OvalRadius / 3);
            arcY1 = padY2 - (this.OvalRadius / 3);
            arcX2 = this.CentreX + (this.OvalRadius / 3);
            arcY2 = padY2 + (this.OvalRadius / 3);
            canvas.DrawArc(callerContext,
                arcX1, arcY1, arcX2, arcY2, 
                arcX1, padY2, arcX2, padY2,
                -6226016/*0xFFA0FFA0*/,  0, DrawCanvasDashStyle.Solid, true, -6226016/*0xFFA0FFA0*/);

            //Striker pads
            canvas.DrawRectangle(callerContext,
                padX1, padY1, padX2, padY2,
                -16777216/*Black*/, 1, DrawCanvasDashStyle.Solid, true, -992584/*0xFFF0DAB8*/, null);
        }

        /// <summary>
        /// Draws a red wedge outline from the striker point: one line along each of the two angles
        /// from lengths[0] to lengths[1], and an arc at each positive length between the angles.
        /// Lengths are canvas units, not percentages, and both arrays need at least two entries.
        /// </summary>
        public void DrawFielderLocationMap(IDrawCanvas canvas, int callerContext, bool strikerAtTop, bool strikerIsLeftHanded, int[] lengths, short[] angles, Int32 lineColorArgb, bool doFill, Int32 fillColorArgb)
        {
            float startX = this.CentreX, startY = this.StrikerY;
            // The lines and arcs all use this red at width 2.
            const int colourArgb = -65536;//Red
            checked
            {
                // Adding 90 degrees moves the angle into the standard cos/sin convention, so angle
                // 0 points towards larger y and 90 towards smaller x. Example: angles {-45, 45}
                // become 45 and 135 degrees.
                double[] radians = new double[2] { (Math.PI * (((double)angles[0]) + 90) / 180), (Math.PI * (((double)angles[1]) + 90) / 180) };
                // Example: lengths {50, 100} at angle -45 give a line from (x + 35.4, y + 35.4) to
                // (x + 70.7, y + 70.7).
                double angleLeftZone4StartX = startX + (lengths[0] * Math.Cos(radians[0]));
                double angleLeftZone4StartY = startY + (lengths[0] * Math.Sin(radians[0]));
                double angleLeftZone4EndX = startX + (lengths[1] * Math.Cos(radians[0]));
                double angleLeftZone4EndY = startY + (lengths[1] * Math.Sin(radians[0]));
                double angleRightZone4StartX = startX + (lengths[0] * Math.Cos(radians[1]));
                double angleRightZone4StartY = startY + (lengths[0] * Math.Sin(radians[1]));
                double angleRightZone4EndX = startX + (lengths[1] * Math.Cos(radians[1]));
                double angleRightZone4EndY = startY + (lengths[1] * Math.Sin(radians[1]));
                double[] xStarts = new double[]{angleLeftZone4StartX,angleRightZone4StartX};
                double[] yStarts = new double[]{angleLeftZone4StartY,angleRightZone4StartY};
                double[] xEnds = new double[] { angleLeftZone4EndX, angleRightZone4EndX };
                double[] yEnds = new double[] { angleLeftZone4EndY, angleRightZone4EndY };
                // Index 0 of each array holds the line at angles[0] and index 1 the line at
                // angles[1].
                for (int i = 0; i < xStarts.Length; ++i)
                {
                    canvas.DrawLine(callerContext, xStarts[i], yStarts[i], xEnds[i], yEnds[i], colourArgb, 2, DrawCanvasDashStyle.Solid);
                }
                // Each arc starts at the same 90-degree-shifted angle and sweeps angles[1] -
                // angles[0], so it joins the two lines at that length. Zero or negative lengths
                // are skipped.
                for (int i = 0; i < lengths.Length; ++i)
                {
                    int length = lengths[i];
                    if (length > 0)
                    {
                        // A square of side 2 × length around the striker makes the arc circular.
                        double arcX1 = startX - length, arcY1 = startY - length, arcX2 = startX + length, arcY2 = startY + length;
                        canvas.DrawArc(callerContext,
                            arcX1, arcY1, arcX2, arcY2, 90 + (float)angles[0], angles[1] - angles[0], colourArgb, 2, DrawCanvasDashStyle.Solid, false, colourArgb);
                    }
                }
            }
        }

        #endregion

        #region Zone Mapping

        /// <summary>
        /// Draws the zone map on the supplied canvas: each zone is optionally filled with its heat colour
        /// and labelled with its display value, together with the zone's hyperlink.
        /// </summary>
		public void DrawZoneMap(IDrawCanvas canvas, int callerContext, ZoneMapValue[] zoneMapValues, string[] hyperlinkValues, ZoneMapValueType zoneMapValueType, ZoneMapDisplayOptionId zoneMapDisplayOptionId, bool showHeat, bool suppressZeroes)
        {
            int minColourValue, maxColourValue;
            // Only minColourValue seeds the heat scale; maxColourValue is used when each zone's
            // text is formatted.
            ZoneMapDisplayValueAggregator.GetAggregateValues(zoneMapValueType, zoneMapValues, out minColourValue, out maxColourValue);
            Heat heat = null;
            if (showHeat)
            {
                // heat stays null without showHeat and is read only inside showHeat branches.
                heat = Heat.CreateQuartiles(minColourValue, 160, 255, 153);
            }
            int zoneCount = this.GetZoneCount();
            // z indexes the value and hyperlink arrays, which both need at least GetZoneCount()
            // entries. zoneIndex is where the zone is drawn, so for a left-hander each value lands
            // in the mirrored zone.
            for(int z = 0; z < zoneCount; ++z)
            {
                int zoneIndex;
                if (this._isLeftHand)
                {
                    zoneIndex = this.MirrorZoneIndexForLeftHander(zoneIndex: z);
                }
                else
                    zoneIndex = z;

                ZoneMapValue zoneMapValue = zoneMapValues[z];
                if (showHeat)
                {
                    int value = zoneMapValue.Value(zoneMapValueType);
                    // With suppressZeroes, zones whose value is zero or negative get no fill,
                    // although their text may still be drawn.
                    if (value > 0 || !suppressZeroes)
                    {
                        int fillColorArgb = heat.GetColorArgb(value);
                        DrawZone(canvas, callerContext, zoneIndex, fillColorArgb);
                    }
                }
                // The text goes after the fill so it sits on top of its zone; an empty string
                // skips the label.
                string text = zoneMapValue.ToString(zoneMapValueType, zoneMapDisplayOptionId, maxColourValue, suppressZeroes);
                if (!string.IsNullOrEmpty(text))
                {
                    // The hyperlink follows the value's index z, not the drawn position.
                    DrawZoneText(canvas, callerContext, zoneIndex, text, hyperlinkValues[z]);
                }
            }
        }

        /// <summary>
        /// Returns the zone mirrored across the vertical centre line, on the same ring. One ring
        /// gives zoneCount - z - 1, so Quadrants map 0↔3 and 1↔2. Two rings subtract 2 on ring 0
        /// and 0 on ring 1: Semiquadrants zone 0 (sector 0, ring 0) becomes 6 (sector 3, ring 0), 1
        /// becomes 7 and 2 becomes 4.
        /// </summary>
        internal int MirrorZoneIndexForLeftHander(int zoneIndex)
        {
            var zoneCount = GetZoneCount();
            var sectorsPerRing = 1;
            var ringCount = this.GetRingCount();
            checked
            {
                // For two rings, (z + 1) % 2 is 1 on ring 0 and 0 on ring 1, giving the offsets 2
                // and 0. This matches the one- and two-ring mappings handled by GetRingCount.
                if (ringCount != 1)
                    sectorsPerRing = ringCount*(((zoneIndex + 1)%ringCount));
            }
            return checked(zoneCount - (zoneIndex) - sectorsPerRing);
        }

        /// <summary>
        /// Draw the specified text in the zone specified by zoneIndex
        /// </summary>
        /// <param name="canvas">The canvas to draw on </param>
        /// <param name="callerContext">Base raster api calling context</param>
        /// <param name="zoneIndex">Zone in which to draw</param>
        /// <param name="text">Text to draw</param>
        /// <param name="hyperlinkValue">Any hyperlink to associate with anchor region of the text</param>
        private void DrawZoneText(IDrawCanvas canvas, int callerContext, int zoneIndex, string text, string hyperlinkValue)
        {
            double x1, y1, x2, y2;
            // The returned box is small and leans away from the centre line. The steps below widen
            // it further away from CentreX, so longer labels grow outward.
            this.GetZoneTextRectangle(zoneIndex, out x1, out y1, out x2, out y2);
            
            double sizeX = x2 - x1;
            // x1WithPadding holds the box's horizontal midpoint, which decides the side of the
            // centre line.
            double x1WithPadding = x1 + sizeX / 2;

            var alignment = DrawCanvasTextAlignment.MiddleLeft;
            // Example: x1 100, x2 120, CentreX 200 give sizeX 20 and midpoint 110, left of centre.
            // The box becomes 80 to 118.75 with right alignment, ending just short of the original
            // right edge.
            if (x1WithPadding < this.CentreX)
            {
                alignment = DrawCanvasTextAlignment.MiddleRight;
                x1 -= sizeX;
                x2 -= sizeX / 16;
            }
            else if (x1WithPadding > this.CentreX)
            {
                alignment = DrawCanvasTextAlignment.MiddleLeft;
                x2 += sizeX;
                x1 += sizeX / 16;
            }
            else
            {
                // A box exactly on the centre line is centred and widened by half its width on
                // each side.
                alignment = DrawCanvasTextAlignment.MiddleCenter;
                x1 -= sizeX / 2;
                x2 += sizeX / 2;
            }
            canvas.DrawText(callerContext,
                x1, y1, x2, y2,
                -16777216/*Black*/,
                text, _zoneTextFontName, _zoneTextFontSize, false, false, false,
                alignment, hyperlinkValue, DrawCanvasClipMode.NoClip, false);
        }

        /// <summary>
        /// The outline has width 0 and the fill colour, so no border shows.
        /// </summary>
        private void DrawZone(IDrawCanvas canvas, int callerContext, int zoneIndex, int fillColorArgb)
        {
            // Get the polygon geometry
            double[] cartesianXs, cartesianYs;
            this.GetZonePolygonPoints(zoneIndex, out cartesianXs, out cartesianYs);
            // Draw the polygon on the canvas
            canvas.DrawPolygon(callerContext, cartesianXs, cartesianYs, fillColorArgb, 0, DrawCanvasDashStyle.Solid, true/*fill*/, fillColorArgb);
        }

        /// <summary>
        /// Calculate the Cartesian field coordinate points of the sequential polygon vertices that represent a zone's area
        /// </summary>
        private void GetZonePolygonPoints(int zoneIndex, out double[] x, out double[] y)
        {
			// Builds a closed outline. A band starting at the striker (one ring, or ring 0 of two)
			// is a triangle plus 10 outer arc points, 13 vertices in all. Ring 1 of two is a
			// quadrilateral between two ring boundaries plus 10 inner and 10 outer arc points, 24
			// vertices in all.
			int zoneCount = this.GetZoneCount();
			if (zoneIndex < 0 || zoneIndex >= zoneCount)
				throw new ArgumentOutOfRangeException("zoneIndex",
					string.Format("Invalid zone index = {0} for zone mapping = {1}",
						zoneIndex, this._zoneMapping));

			int sectorCount = this.GetSectorCount();
			int ringCount = this.GetRingCount();

            int sectorIndex, ringIndex;
            // Sector is the quotient and ring the remainder, matching index = ringCount × sector +
            // ring. Example: Semioctants zone 5 is sector 2, ring 1.
            sectorIndex = Math.DivRem(zoneIndex, ringCount, out ringIndex);

            // Angles step down from 180 by one sector width. Under the strikerAtTop = true
            // convention used below, 180 points to smaller y, 90 to smaller x, 0 to larger y and
            // -90 to larger x. Example: Octants sector 2 spans 90 to 45.
            int sectorAngle = 360 / sectorCount;
            short angleStart = (short)(180 - (sectorIndex * sectorAngle));
            short angleEnd = (short)(180 - ((sectorIndex + 1) * sectorAngle));

            byte polarStart, polarEnd;
            if (ringCount == 1)
            {
                // Outer ring, therefore polar range from zero = striker
                polarStart = 0;
                polarEnd = 100;
            }
            else
            {
                // Some inner ring to zone
                int percentagePerRing = 100 / ringCount;
                // Two rings give 0–50 and 50–100 percent.
                polarStart = (byte)(ringIndex * percentagePerRing);
                polarEnd = (byte)((ringIndex + 1) * percentagePerRing);
            }

            // 1) Outer rectangle
			double rectinnerBobX1, rectInnerTopY, rectInnerBobX2, rectInnerBottomY;
            // Receives whichever coordinate each conversion below does not need.
            double unused;
            // The outermost band uses the oval itself. An inner boundary is approximated by the
            // axis-aligned ellipse through the four points at polarEnd percent up, left, down and
            // right of the striker. Its centre lies between the striker and the field centre,
            // polarEnd percent of the way from the striker.
            if (polarEnd == 100)
            {
				// Using the ellipse bounds directly makes the outer band's edge meet the
				// background oval.
				rectinnerBobX1 = _ellipseX1; rectInnerTopY = _ellipseY1; rectInnerBobX2 = _ellipseX2; rectInnerBottomY = _ellipseY2;
            }
            else
            {
                // Zone conversions always pass Right and strikerAtTop = true, fixing one
                // orientation for the layout; only the striker position inside the conversion
                // follows the field.
                ConvertPolarToCartesian2(polarEnd, 180, Laterality.Right, true, out unused, out rectInnerTopY);
				ConvertPolarToCartesian2(polarEnd, 90, Laterality.Right, true, out rectinnerBobX1, out unused);
				ConvertPolarToCartesian2(polarEnd, 0, Laterality.Right, true, out unused, out rectInnerBottomY);
				ConvertPolarToCartesian2(polarEnd, -90, Laterality.Right, true, out rectInnerBobX2, out unused);
            }
            // 2) Inner wedge arc points
            double arcStartX, arcStartY, arcEndX, arcEndY, arcIntersectX2, arcIntersectY2;
            // The outer corners of the wedge, at the sector's two edge angles.
            ConvertPolarToCartesian2(polarEnd, angleStart, Laterality.Right, true, out arcStartX, out arcStartY);
            ConvertPolarToCartesian2(polarEnd, angleEnd, Laterality.Right, true, out arcIntersectX2, out arcIntersectY2);


            int uncheckedPointCount;
            // The band touches the striker, so its inner edge collapses to the striker point.
            if (polarStart == 0)
            {
                x = new double[] { arcStartX, this.StrikerX, arcIntersectX2 };
                y = new double[] { arcStartY, this.StrikerY, arcIntersectY2 };
                uncheckedPointCount = 3;
            }
            else
            {
                // The inner boundary of the band: these four extreme points define the ellipse the
                // inner arc is sampled on.
                double intersectX1, intersectY1;
                ConvertPolarToCartesian2(polarStart, 180, Laterality.Right, true, out unused, out intersectY1);
                ConvertPolarToCartesian2(polarStart, 90, Laterality.Right, true, out intersectX1, out unused);
                ConvertPolarToCartesian2(polarStart, 0, Laterality.Right, true, out unused, out arcEndY);
                ConvertPolarToCartesian2(polarStart, -90, Laterality.Right, true, out arcEndX, out unused);
                double arcIntersectX1, arcIntersectY1;
                ConvertPolarToCartesian2(polarStart, angleStart, Laterality.Right, true, out arcIntersectX1, out arcIntersectY1);
                double arcIntersectX3, arcIntersectY3;
                ConvertPolarToCartesian2(polarStart, angleEnd, Laterality.Right, true, out arcIntersectX3, out arcIntersectY3);

                x = new double[] { arcStartX, arcIntersectX1, arcIntersectX3, arcIntersectX2 };
                y = new double[] { arcStartY, arcIntersectY1, arcIntersectY3, arcIntersectY2 };
                // Both arcs are generated in the same angular direction from a start-then-end pair
                // of points, but the outline walks them in opposite directions. The inner arc is
                // therefore reversed and placed at index 2, between the two inner points.
                InsertArcPoints(intersectX1, intersectY1, arcEndX, arcEndY, arcIntersectX1, arcIntersectY1, arcIntersectX3, arcIntersectY3, false, 10, 2, ref x, ref y);
                // The outer arc goes after the last vertex, between the outer end point and the
                // wrap back to the first vertex.
                uncheckedPointCount = x.Length;
            }
            InsertArcPoints(rectinnerBobX1, rectInnerTopY, rectInnerBobX2, rectInnerBottomY, arcStartX, arcStartY, arcIntersectX2, arcIntersectY2, true, 10, uncheckedPointCount, ref x, ref y);
        }

        /// <summary>
        /// Turns a bounding rectangle and two points on its ellipse into a start angle and sweep,
        /// then samples the arc between them.
        /// </summary>
        private static void InsertArcPoints(double x1, double y1, double x2, double y2, double intersectX1, double intersectY1, double intersectX2, double intersectY2, bool drawClockwise, int pointCount, int insertionIndex, ref double[] x, ref double[] y)
        {

            double centreX = (x2 + x1) / 2, centreY = (y2 + y1) / 2;
            //Should really be called vectorX because not a location point, 
            //has more radial properties,
            //used subtly differently, in the absolute sense,
            //when converting the relative arc point to an absolute position
            double radiusX = (x2 - x1), radiusY = (y2 - y1);
            double startAngle, sweepAngle;
            string direction;
            // The start angle and sweep are measured about the rectangle's centre, from the two
            // given points.
            DrawCanvasUtilities.CalculateArcAngles(centreX, centreY, intersectX1, intersectY1, intersectX2, intersectY2, out startAngle, out sweepAngle, out direction);
            InsertArcPoints(centreX, centreY, radiusX, radiusY, startAngle, sweepAngle, drawClockwise, pointCount, insertionIndex, ref x, ref y);
        }

        /// <summary>
        /// Override which is nice and simple becaus eit does not caur about the x, y 'starting' points
        /// of the arc, but receives a start angle and sweep angle instead
        /// </summary>
        private static void InsertArcPoints(double centreX, double centreY, double sizeX, double sizeY, double startAngle, double sweepAngle, bool drawClockwise, int pointCount, int insertionIndex, ref double[] x, ref double[] y)
        {
            // Dividing by pointCount + 1 leaves out both ends, which the caller already holds as
            // vertices. Example: a sweep of 90 with 10 points steps by 90 / 11 ≈ 8.18, giving 8.18
            // up to 81.82 past the start.
            double sweepAngleIncrement = sweepAngle / (pointCount + 1);

            double angleStart = startAngle;
            double[] incrementalXs = new double[pointCount];
            double[] incrementalYs = new double[pointCount];
            checked
            {
                for(int i = 0; i < pointCount; ++i)
                {
                    double angle = angleStart + (sweepAngleIncrement * (i + 1));
                    // sizeX and sizeY are full extents, halved here into semi-axes.
                    CalculateArcPoint(centreX, centreY, sizeX / 2, sizeY / 2, angle, out incrementalXs[i], out incrementalYs[i]);
                }
            }
            // Reversing puts the samples in the opposite order to the sweep, for outlines that
            // cross the arc the other way.
            if (!drawClockwise)
            {
                Array.Reverse(incrementalXs); Array.Reverse(incrementalYs);
            }
            // InsertArrayIntoArray returns new arrays, so the ref parameters are replaced rather
            // than changed in place.
            x = InsertArrayIntoArray(x, insertionIndex, incrementalXs);
            y = InsertArrayIntoArray(y, insertionIndex, incrementalYs);
        }

        /// <summary>
        /// A point on an axis-aligned ellipse: angle 0 is its larger-x end and 90 its larger-y end.
        /// </summary>
        private static void CalculateArcPoint(double centreX, double centreY, double halfSizeX, double halfSizeY, double angleDegrees, out double x, out double y)
        {
            double angleRadians = angleDegrees * Math.PI / 180;
            x = centreX + (halfSizeX * Math.Cos(angleRadians));
            y = centreY + (halfSizeY * Math.Sin(angleRadians));
        }

        /// <summary>
        /// Insert the second array into the first at the insertion index
        /// </summary>
        private static double[] InsertArrayIntoArray(double[] array1, int insertionIndex, double[] array2)
        {
            // insertionIndex must lie within 0..array1.Length or Array.Copy throws. Example: [a,
            // b, c] with [p, q] inserted at 2 gives [a, b, p, q, c].
            double[] combined = new double[checked(array1.Length + array2.Length)];
            Array.Copy(array1, 0, combined, 0, insertionIndex);
            Array.Copy(array2, 0, combined, insertionIndex, array2.Length);
            Array.Copy(array1, insertionIndex, combined, checked(insertionIndex + array2.Length), checked(array1.Length - insertionIndex));
            return combined;
        }

        /// <summary>
        /// Small label box placed 60 percent of the way through the zone's radial band, along the
        /// sector's middle angle.
        /// </summary>
        internal void GetZoneTextRectangle(int zoneIndex, out double x1, out double y1, out double x2, out double y2)
        {
            int zoneCount = this.GetZoneCount();
            if (zoneIndex < 0 || zoneIndex >= zoneCount)
                throw new ArgumentOutOfRangeException("zoneIndex",
                    string.Format("Invalid zone index = {0} for zone mapping = {1}",
                        zoneIndex, this._zoneMapping));

            int sectorCount = this.GetSectorCount();
            int ringCount = this.GetRingCount();

            int sectorIndex, ringIndex;
            sectorIndex = Math.DivRem(zoneIndex, ringCount, out ringIndex);

            int sectorAngle = 360 / sectorCount;
            short angleStart = (short)(180 - (sectorIndex * sectorAngle));
            short angleEnd = (short)(180 - ((sectorIndex + 1) * sectorAngle));

            // Sectors whose start angle is above 0 lie on the smaller-x side in this layout. Their
            // box extends further towards smaller x, and all other boxes extend towards larger x.
            bool isLeadingHalfOfZone = angleStart > 0;
            // Integer midpoint. Example: Quadrants sector 0 gives (180 + 90) / 2 = 135; Octants
            // sector 1 gives (135 + 90) / 2 = 112.
            int angle = (angleStart + angleEnd) / 2;

            byte polarStart, polarEnd;
            if (ringCount == 1)
            {
                // Outer ring, therefore polar range from zero = striker
                polarStart = 0;
                polarEnd = 100;
            }
            else
            {
                // Some inner ring to zone
                int percentagePerRing = 100 / ringCount;
                polarStart = (byte)(ringIndex * percentagePerRing);
                polarEnd = (byte)((ringIndex + 1) * percentagePerRing);
            }
            // Example: one ring gives 60; two rings give 30 on ring 0 and 80 on ring 1.
            byte zonePolarLengthValue = (byte)(polarStart + ((polarEnd - polarStart) * 6 / 10));

            double rectInnerLeftX, rectInnerTopY, rectInnerRightX, rectInnerBottomY, unused;
            // Uses the same four-point ellipse approximation as the zone polygons, at the label's
            // radial percentage.
            this.ConvertPolarToCartesian2(zonePolarLengthValue, 180, Laterality.Right, true, out unused, out rectInnerTopY);
            this.ConvertPolarToCartesian2(zonePolarLengthValue, 90, Laterality.Right, true, out rectInnerLeftX, out unused);
            this.ConvertPolarToCartesian2(zonePolarLengthValue, 0, Laterality.Right, true, out unused, out rectInnerBottomY);
            this.ConvertPolarToCartesian2(zonePolarLengthValue, -90, Laterality.Right, true, out rectInnerRightX, out unused);

            double zoneTextCentreX = (rectInnerLeftX + rectInnerRightX) / 2;
            double zoneTextCentreY = (rectInnerTopY + rectInnerBottomY) / 2;

            // The half-sizes become the ellipse's semi-axes for CalculateArcPoint.
            double innerRectHalfXSize = (rectInnerRightX - rectInnerLeftX) / 2, innerRectHalfYSize = (rectInnerBottomY - rectInnerTopY) / 2;
            // Subtracting 270 maps the polar angle to CalculateArcPoint's convention, since cos(θ
            // − 270) = −sin θ and sin(θ − 270) = cos θ, as in ConvertPolarToCartesian2 with
            // strikerAtTop = true. Example: 135 becomes −135, up and to the smaller-x side.
            int angleFixedTemp = checked(angle - 270);
            double zoneTextX, zoneTextY;
            CalculateArcPoint(zoneTextCentreX, zoneTextCentreY, innerRectHalfXSize, innerRectHalfYSize, angleFixedTemp, out zoneTextX, out zoneTextY);

            // One offset unit is a thirty-second of the oval's width or height, so label boxes
            // scale with the field.
            float xOffset = (_ellipseX2 - _ellipseX1)/32, yOffset = (_ellipseY2 - _ellipseY1)/32;
            if (isLeadingHalfOfZone)
            {
                // Leading-half box: one unit towards smaller x, a quarter unit towards larger x,
                // and one unit up and down.
                x1 = zoneTextX - xOffset;
                y1 = zoneTextY - yOffset;
                x2 = zoneTextX + (xOffset / 4);
                y2 = zoneTextY + (yOffset * 1);
            }
            else
            {
                x1 = zoneTextX - (xOffset / 4);
                y1 = zoneTextY - yOffset;
                x2 = zoneTextX + (xOffset * 1);
                y2 = zoneTextY + (yOffset * 1);
            }
        }

        #region Nested Helper methods to Convert Polar coordinates to your Cartesian plane 

        /// <summary>
        /// Converts a polar hit-to length and angle into field coordinates, relative to the field centre.
        /// </summary>
        /// <param name="length">Length as a percentage of the oval radius.</param>
        /// <param name="angle">Degrees compared to 180 degrees head on in a cricket oval.</param>
        /// <param name="x1">Resulting x coordinate</param>
        /// <param name="y1">Resulting y coordinate</param>
        public void ConvertPolarToCartesian_deprecated(byte length, short angle, Laterality strikerHandId, bool strikerAtTop, out double x1, out double y1)
        {
            // Centre-based variant in which length 100 reaches the oval, because dividing x by 115
            // rather than 100 applies the 1.15 eccentricity. Example: length 100 at angle 90 gives
            // endX = OvalRadius / 1.15, the horizontal semi-axis.
            float directionSingle = GetLateralityMultiplier(strikerHandId);
            float x = this.CentreX, y = this.CentreY;
            double endX = directionSingle * this.OvalRadius * length * Math.Sin(Math.PI * angle / 180) / 115;
            double endY = this.OvalRadius * length * Math.Cos(Math.PI * angle / 180) / 100;

            // Striker at top flips both axes compared with the bottom-end case.
            if (strikerAtTop)
            {
                x1 = x - endX;
                y1 = y + endY;
            }
            else
            {
                x1 = x + endX;
                y1 = y - endY;
            }
        }
        /// <summary>
        /// Converts a polar hit-to length and angle into field coordinates, relative to the striker.
        /// </summary>
        /// <param name="length">Length as a percentage of the distance from the striker to the oval boundary along the angle.</param>
        /// <param name="angle">Degrees compared to 180 degrees head on in a cricket oval.</param>
        /// <param name="x1">Resulting x coordinate</param>
        /// <param name="y1">Resulting y coordinate</param>
        public void ConvertPolarToCartesian2(byte length, short angle, Laterality strikerHandId, bool strikerAtTop, out double x1, out double y1)
        {
            // Right gives +1, Left -1, and anything else follows the field's handedness; -1
            // mirrors the result across the striker's vertical line.
            float directionSingle = this.GetLateralityMultiplier(strikerHandId);
            // Works from the striker, not the centre, so a length is a share of the
            // striker-to-boundary distance in that direction.
            float x = this.StrikerX, y = this.StrikerY;
            double angleRadians = (Math.PI * angle / 180);
            // The point 400 units away only fixes a direction. The intersection routine extends
            // the ray as far as needed, so the distance itself does not matter. The ray runs up
            // or down the field as the result below does, by the striker's end.
            float outsideX = (float)(x + (400 * Math.Sin(angleRadians)));
            // The probe ray goes towards x + 400 sin, while with strikerAtTop the result uses x −
            // endX. The striker sits on the oval's vertical axis of symmetry, so the mirrored ray
            // meets the boundary at the same distance.
            float outsideY = (float)(y + ((strikerAtTop ? 400 : -400) * Math.Cos(angleRadians)));

            PointF ptIntersection; byte ptLen;
            // For a positive box the striker is inside the oval, so the intersection routine finds
            // a non-negative root and the intersection exists.
            FindDirectedLineIntersectionWithEllipse(this._enclosingRectangle, new PointF(x, y), new PointF(outsideX, outsideY), out ptIntersection, out ptLen);
            // length2 is the full distance from the striker to the boundary along this direction.
            double length2 = Math.Sqrt((ptIntersection.X - x) * (ptIntersection.X - x) + (ptIntersection.Y - y) * (ptIntersection.Y - y));

            // Example: length 50, a boundary 200 away and angle 90 with Right give endX = 100 and
            // endY ≈ 0.
            double endX = directionSingle * ((length / 100d) * length2 * Math.Sin(angleRadians));
            double endY = ((length / 100d) * length2 * Math.Cos(angleRadians));

            // Striker at top with Right: angle 0 points towards larger y and 90 towards smaller x.
            // With the striker at the bottom, both directions are reversed.
            if (strikerAtTop)
            {
                x1 = x - endX;
                y1 = y + endY;
            }
            else
            {
                x1 = x + endX;
                y1 = y - endY;
            }
        }
        private float GetLateralityMultiplier(Laterality strikerHandId)
        {
            float directionSingle;
            switch (strikerHandId) {
            case Laterality.Right:
                directionSingle = 1;
                break;
            case Laterality.Left:
                directionSingle = -1;
                break;
            default:
                directionSingle = (this._isLeftHand ? -1 : 1);
                break;
            }
            return directionSingle;
        }

        /// <summary>
        /// Centre-based inverse of ConvertPolarToCartesian_deprecated: x offsets are stretched by
        /// NewOvalEccentricity, turning the oval into a circle of radius OvalRadius before the
        /// angle and length are taken.
        /// </summary>
        public void GetHitToAngleLength_Deprecated(float fieldedAtX, float fieldedAtY, bool strikerHandIsLeft, out short angle_deprecated, out byte length_deprecated)
        {
            double centreX = this.CentreX, centreY = this.CentreY;
            // Striker at top: a point straight above centre gives 180 and straight below gives 0.
            // On the smaller-x side the angle is 90 plus the elevation; on the larger-x side it is
            // −90 minus it. Example: a point level with centre gives 90 or −90.
            if (_strikerAtTop)
            {
                if (fieldedAtX == centreX)
                {
                    angle_deprecated = (short)((fieldedAtY < centreY) ? 180 : 0);
                }
                else
                {
                    int angle1;
                    if (fieldedAtX > centreX)
                    {
                        angle1 = System.Convert.ToInt32(-90 - (180 * Math.Atan((double)(centreY - fieldedAtY) / ((fieldedAtX - centreX) * DalneTor.Drawing.Cricket.Field.NewOvalEccentricity)) / Math.PI));
                    }
                    else
                    {
                        angle1 = System.Convert.ToInt32(90 + (180 * Math.Atan((double)(centreY - fieldedAtY) / ((centreX - fieldedAtX) * DalneTor.Drawing.Cricket.Field.NewOvalEccentricity)) / Math.PI));
                    }
                    // A left-hander's angle has its sign flipped, mirroring it across the centre
                    // line.
                    if (strikerHandIsLeft)
                        angle1 = 0 - angle1;
                    angle_deprecated = (short)angle1;
                }
            }
            else
            {
                // Striker at bottom: the same formulas with the sides swapped, so a level point on
                // the smaller-x side gives −90 and a point straight above gives 0.
                if ((double)(fieldedAtX - centreX) == 0)
                {
                    angle_deprecated = (short)((fieldedAtY > centreY) ? 180 : 0);
                }
                else
                {
                    int angle1;
                    if (fieldedAtX < centreX)
                    {
						angle1 = System.Convert.ToInt32(-90 - (180 * Math.Atan((double)(centreY - fieldedAtY) / ((fieldedAtX - centreX) * DalneTor.Drawing.Cricket.Field.NewOvalEccentricity)) / Math.PI));
                    }
                    else
                    {
						angle1 = System.Convert.ToInt32(90 + (180 * Math.Atan((double)(centreY - fieldedAtY) / ((centreX - fieldedAtX) * DalneTor.Drawing.Cricket.Field.NewOvalEccentricity)) / Math.PI));
                    }
                    if (strikerHandIsLeft)
                        angle1 = 0 - angle1;
                    angle_deprecated = (short)angle1;
                }
            }
			// Length is 100 on the oval boundary. Convert.ToByte rounds and throws
			// OverflowException past 255, about 2.55 oval radii from centre.
			length_deprecated = System.Convert.ToByte(100 * Math.Sqrt(DalneTor.Drawing.Cricket.Field.NewOvalEccentricity * (fieldedAtX - centreX) * DalneTor.Drawing.Cricket.Field.NewOvalEccentricity * (fieldedAtX - centreX) + (fieldedAtY - centreY) * (fieldedAtY - centreY)) / OvalRadius);
        }

        /// <summary>
        /// Striker-based inverse of ConvertPolarToCartesian2: the angle comes from plain atan with
        /// no eccentricity stretch, and the length comes from the ray intersection.
        /// </summary>
        public void GetHitToAngleLength2(float fieldedAtX, float fieldedAtY, bool strikerHandIsLeft, out short hitToAngle2, out byte hitToLength2)
        {
            float striker_X = this.StrikerX, striker_Y = this.StrikerY;

            double hitToAngleCalc;
            // Same angle conventions as the deprecated method, but measured from the striker
            // point.
            if (_strikerAtTop)
            {
                if (fieldedAtX == striker_X)
                {
                    hitToAngleCalc = (fieldedAtY < striker_Y) ? 180 : 0;
                }
                else
                {
                    double angle1;
                    if (fieldedAtX > striker_X)
                    {
                        angle1 = -90 - (180 * Math.Atan((double)((striker_Y - fieldedAtY) / (fieldedAtX - striker_X))) / Math.PI);
                    }
                    else
                    {
						angle1 = 90 + (180 * Math.Atan((double)((striker_Y - fieldedAtY) / (striker_X - fieldedAtX))) / Math.PI);
                    }
                    if (strikerHandIsLeft)
                        angle1 = 0 - angle1;
                    hitToAngleCalc = angle1;
                }
            }
            else
            {
                if ((fieldedAtX - striker_X) == 0)
                {
                    hitToAngleCalc = (fieldedAtY > striker_Y) ? 180 : 0;
                }
                else
                {
                    double angle1;
                    if (fieldedAtX < striker_X)
                    {
						angle1 = -90 - (180 * Math.Atan((double)((striker_Y - fieldedAtY) / (fieldedAtX - striker_X))) / Math.PI);
                    }
                    else
                    {
						angle1 = 90 + (180 * Math.Atan((double)((striker_Y - fieldedAtY) / (striker_X - fieldedAtX))) / Math.PI);
                    }
                    if (strikerHandIsLeft)
                        angle1 = 0 - angle1;
                    hitToAngleCalc = angle1;
                }
            }
            // The cast truncates towards zero, so 89.7 becomes 89; the atan formulas keep the
            // angle within ±180, well inside the short range.
            hitToAngle2 = checked((short)hitToAngleCalc);

            PointF intersection; byte outlen;
            // If the fielded point equals the striker point, the routine returns false and the
            // length stays 0.
            FindDirectedLineIntersectionWithEllipse(this._enclosingRectangle, new PointF(this.StrikerX, this.StrikerY), new PointF(fieldedAtX, fieldedAtY), out intersection, out outlen);
            hitToLength2 = outlen;
        }
            
        /// <summary>
        /// Intersects the ray from ptnStriker through ptnHitTo with the ellipse inscribed in the
        /// rectangle. It reports the hit-to point's distance as a percentage of the
        /// striker-to-boundary distance, capped at 110. Returns false with zero outputs for an
        /// empty rectangle, coincident points, or no crossing ahead of the striker.
        /// </summary>
        private static bool FindDirectedLineIntersectionWithEllipse(RectangleF enclosingRectangle, PointF ptnStriker, PointF ptnHitTo, out PointF ptIntersection, out byte hitToLength2)
        {
            // The outputs are set first so every early return leaves them at zero and (0, 0).
            hitToLength2 = 0; ptIntersection = default(PointF);
            double outLength = 0;

            if (enclosingRectangle.Width == 0 || enclosingRectangle.Height == 0 || (ptnStriker.X == ptnHitTo.X && ptnStriker.Y == ptnHitTo.Y))
                return false;

            // PointF and RectangleF are structs passed by value, so these normalising and shifting
            // steps change only local copies.
            if (enclosingRectangle.Width < 0)
            {
                enclosingRectangle.X = enclosingRectangle.Right;
                enclosingRectangle.Width = -enclosingRectangle.Width;
            }
            if (enclosingRectangle.Height < 0)
            {
                enclosingRectangle.Y = enclosingRectangle.Bottom;
                enclosingRectangle.Height = -enclosingRectangle.Height;
            }

            // Moves the origin to the ellipse centre so the ellipse becomes x²/rx² + y²/ry² = 1.
            float oldLocalX = (float)(enclosingRectangle.Left + enclosingRectangle.Width / 2d);
            float oldLocalY = (float)(enclosingRectangle.Top + enclosingRectangle.Height / 2d);
            enclosingRectangle.X -= oldLocalX; enclosingRectangle.Y -= oldLocalY;
            ptnStriker.X -= oldLocalX; ptnStriker.Y -= oldLocalY;
            ptnHitTo.X -= oldLocalX; ptnHitTo.Y -= oldLocalY;

            double rectHalfWidth = (double)enclosingRectangle.Width / 2, rectHalfHeight = (double)enclosingRectangle.Height / 2;

            // Substituting P = S + t(H − S) gives a t² + b t + c = 0, where t = 1 is the hit-to
            // point and each root is a boundary crossing.
            double a = (ptnHitTo.X - ptnStriker.X) * (ptnHitTo.X - ptnStriker.X) / (rectHalfWidth * rectHalfWidth) + (ptnHitTo.Y - ptnStriker.Y) * (ptnHitTo.Y - ptnStriker.Y) / (rectHalfHeight * rectHalfHeight);
            double b = 2 * ptnStriker.X * (ptnHitTo.X - ptnStriker.X) / (rectHalfWidth * rectHalfWidth) + 2 * ptnStriker.Y * (ptnHitTo.Y - ptnStriker.Y) / (rectHalfHeight * rectHalfHeight);
            // c is negative when the striker is inside the ellipse, which makes d positive with
            // one root of each sign.
            double c = ptnStriker.X * ptnStriker.X / (rectHalfWidth * rectHalfWidth) + ptnStriker.Y * ptnStriker.Y / (rectHalfHeight * rectHalfHeight) - 1;
            List<double> disparity = new List<double>();
            // d < 0 means the line misses the ellipse; the list stays empty and the method returns
            // false. d = 0 is a tangent with a single root.
            double d = b * b - 4 * a * c;
            if (d == 0)
            {
                disparity.Add(-b / 2 / a);
            }
            else if (d > 0)
            {
                // The + root is added first and, since a > 0, is the larger one, so the loop takes
                // the forward crossing.
                disparity.Add((-b + Math.Sqrt(d)) / 2 / a);
                disparity.Add((-b - Math.Sqrt(d)) / 2 / a);
            }

            // The foreach variable narrows each root to float; negative roots lie behind the
            // striker and are skipped.
            foreach (float ratio in disparity.Where(t => t >= 0))
            {
                float resultX = (float)(ptnStriker.X + (ptnHitTo.X - ptnStriker.X) * ratio);
                float resultY = (float)(ptnStriker.Y + (ptnHitTo.Y - ptnStriker.Y) * ratio);
                ptIntersection = new PointF(resultX, resultY);
                double Distance1 = Math.Sqrt((ptIntersection.X - ptnStriker.X) * (ptIntersection.X - ptnStriker.X) + (ptIntersection.Y - ptnStriker.Y) * (ptIntersection.Y - ptnStriker.Y));
                double Distance2 = Math.Sqrt((ptnHitTo.X - ptnStriker.X) * (ptnHitTo.X - ptnStriker.X) + (ptnHitTo.Y - ptnStriker.Y) * (ptnHitTo.Y - ptnStriker.Y));
                if (Distance1 == 0)
                {
                    outLength = 0;
                }
                else
                {
                    // Distance1 = t × Distance2, so this equals 100 / t. Example: t = 2, with the
                    // hit point halfway to the boundary, gives 50. Points beyond the boundary
                    // exceed 100 and are capped at 110 so they fit a byte.
                    outLength = Math.Min(110, 100 * Distance2 / Distance1);
                }
                // Shifts the intersection back to canvas coordinates; the length does not depend
                // on position.
                ptIntersection.X += oldLocalX; ptIntersection.Y += oldLocalY;
                // outLength lies within 0..110, and the cast truncates, so 49.9 becomes 49.
                hitToLength2 = checked((byte)outLength);
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Draws a closed arc shape of radius length percent around the crosshair point, from
        /// startAngle to endAngle in 0–360 degrees: 0 towards larger y, 90 smaller x, 180 smaller
        /// y, 270 larger x. The range is split at 90 and 270 into up to three pieces. The lower
        /// half (below 90 or from 270) uses an ellipse 1.1 times taller, and the upper half one 1.1
        /// times shorter.
        /// </summary>
        public void DrawHighlight(IDrawCanvas canvas, int callerContext, int length, int startAngle, int endAngle, Int32 colorArgb, bool currentStrikerAtTop)
        {
            // The centre is the crosshair line at the current striker end, not StrikerY; the same
            // Convert.ToInt32 rounding as DrawBackground makes the shape meet the drawn crosshair.
            double shortCrossHairTopY = this.CentreY - (_pitchSizeY / 2) + System.Convert.ToInt32(0.3 * _pitchSizeX);
            double shortCrossHairBottomY = this.CentreY + (_pitchSizeY / 2) - System.Convert.ToInt32(0.3 * _pitchSizeX);

            double centreX = this.CentreX;
            double centreY;
            if (currentStrikerAtTop)
                centreY = shortCrossHairTopY;
            else
                centreY = shortCrossHairBottomY;

            // The end points use the centre-based scaling of ConvertPolarToCartesian_deprecated (x
            // divided by 115, y by 100), oriented as if the striker were at top.
            double x1 = centreX - this.OvalRadius * length * Math.Sin(Math.PI * startAngle / 180) / 115;
            double y1 = centreY + this.OvalRadius * length * Math.Cos(Math.PI * startAngle / 180) / 100;

            double x2 = centreX - this.OvalRadius * length * Math.Sin(Math.PI * endAngle / 180) / 115;
            double y2 = centreY + this.OvalRadius * length * Math.Cos(Math.PI * endAngle / 180) / 100;

            // Default box: half-width is length percent of OvalRadius / NewOvalEccentricity,
            // half-height is length percent of OvalRadius. Example: length 50 and OvalRadius 220.8
            // give ±96 across and ±110.4 down, which becomes ±121.44 or ±100.36 after the 1.1
            // adjustment.
            double maxOvelHalfWidth = centreX - length / 100d * (this.OvalRadius / NewOvalEccentricity);
            double offsetCentreY = centreY - length / 100d * this.OvalRadius;
            double maxOvelHalfWidth4 = centreX + length / 100d * (this.OvalRadius / NewOvalEccentricity);
            double offsetCentreY4 = centreY + length / 100d * this.OvalRadius;

            // −1 marks a split point that is not used; the drawing step tests midX > 0 to count
            // the pieces.
            double midX1 = -1;
            double midY1 = -1;

            double arc2Top = -1;
            double arc2Bottom = -1;

            double midX2 = -1;
            double midY2 = -1;

            double arc3Top = -1;
            double arc3Bottom = -1;

            // Non-wrapping range: a piece boundary is added wherever the range crosses 90 or 270.
            if (startAngle < endAngle)
            {
                if (startAngle < 90)
                {
                    if (endAngle < 90)
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius * 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius * 1.1;
                    }
                    else if (endAngle < 270)
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius * 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius * 1.1;

                        // Split point at 90 degrees: towards smaller x, level with the centre.
                        midX1 = centreX - this.OvalRadius * length * Math.Sin(Math.PI / 2) / 115;
                        midY1 = centreY + this.OvalRadius * length * Math.Cos(Math.PI / 2) / 100;

                        arc2Top = centreY - length / 100d * this.OvalRadius / 1.1;
                        arc2Bottom = centreY + length / 100d * this.OvalRadius / 1.1;
                    }
                    else
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius * 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius * 1.1;

                        midX1 = centreX - this.OvalRadius * length * Math.Sin(Math.PI / 2) / 115;
                        midY1 = centreY + this.OvalRadius * length * Math.Cos(Math.PI / 2) / 100;

                        arc2Top = centreY - length / 100d * this.OvalRadius / 1.1;
                        arc2Bottom = centreY + length / 100d * this.OvalRadius / 1.1;

                        // Second split at 270, towards larger x.
                        midX2 = centreX - this.OvalRadius * length * Math.Sin(3 * Math.PI / 2) / 115;
                        midY2 = centreY + this.OvalRadius * length * Math.Cos(3 * Math.PI / 2) / 100;

                        arc3Top = centreY - length / 100d * this.OvalRadius * 1.1;
                        arc3Bottom = centreY + length / 100d * this.OvalRadius * 1.1;
                    }
                }
                else if (startAngle >= 90 && startAngle < 270)
                {
                    if (endAngle < 270)
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius / 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius / 1.1;
                    }
                    else
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius / 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius / 1.1;

                        midX1 = centreX - this.OvalRadius * length * Math.Sin(3 * Math.PI / 2) / 115;
                        midY1 = centreY + this.OvalRadius * length * Math.Cos(3 * Math.PI / 2) / 100;

                        arc2Top = centreY - length / 100d * this.OvalRadius * 1.1;
                        arc2Bottom = centreY + length / 100d * this.OvalRadius * 1.1;
                    }
                }
                else if (startAngle >= 270)
                {
                    offsetCentreY = centreY - length / 100d * this.OvalRadius * 1.1;
                    offsetCentreY4 = centreY + length / 100d * this.OvalRadius * 1.1;
                }
            }
            else
            {
                // Wrapping range (startAngle ≥ endAngle) passes through 0/360. A start below 90
                // crosses both 270 and 90, and a start from 270 with an end below 90 stays in the
                // lower half.
                if (startAngle < 90)
                {
                    offsetCentreY = centreY - length / 100d * this.OvalRadius * 1.1;
                    offsetCentreY4 = centreY + length / 100d * this.OvalRadius * 1.1;

                    midX1 = centreX - this.OvalRadius * length * Math.Sin(Math.PI / 2) / 115;
                    midY1 = centreY + this.OvalRadius * length * Math.Cos(Math.PI / 2) / 100;

                    arc2Top = centreY - length / 100d * this.OvalRadius / 1.1;
                    arc2Bottom = centreY + length / 100d * this.OvalRadius / 1.1;

                    midX2 = centreX - this.OvalRadius * length * Math.Sin(3 * Math.PI / 2) / 115;
                    midY2 = centreY + this.OvalRadius * length * Math.Cos(3 * Math.PI / 2) / 100;

                    arc3Top = centreY - length / 100d * this.OvalRadius * 1.1;
                    arc3Bottom = centreY + length / 100d * this.OvalRadius * 1.1;
                }
                else if (startAngle >= 90 && startAngle < 270)
                {
                    if (endAngle < 90)
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius / 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius / 1.1;

                        midX1 = centreX - this.OvalRadius * length * Math.Sin(3 * Math.PI / 2) / 115;
                        midY1 = centreY + this.OvalRadius * length * Math.Cos(3 * Math.PI / 2) / 100;

                        arc2Top = centreY - length / 100d * this.OvalRadius * 1.1;
                        arc2Bottom = centreY + length / 100d * this.OvalRadius * 1.1;
                    }
                    else
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius / 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius / 1.1;

                        midX1 = centreX - this.OvalRadius * length * Math.Sin(3 * Math.PI / 2) / 115;
                        midY1 = centreY + this.OvalRadius * length * Math.Cos(3 * Math.PI / 2) / 100;

                        arc2Top = centreY - length / 100d * this.OvalRadius * 1.1;
                        arc2Bottom = centreY + length / 100d * this.OvalRadius * 1.1;

                        midX2 = centreX - this.OvalRadius * length * Math.Sin(Math.PI / 2) / 115;
                        midY2 = centreY + this.OvalRadius * length * Math.Cos(Math.PI / 2) / 100;

                        arc3Top = centreY - length / 100d * this.OvalRadius / 1.1;
                        arc3Bottom = centreY + length / 100d * this.OvalRadius / 1.1;
                    }
                }
                else if (startAngle >= 270)
                {
                    if (endAngle < 90)
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius * 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius * 1.1;
                    }
                    else if (endAngle < 270)
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius * 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius * 1.1;

                        midX1 = centreX - this.OvalRadius * length * Math.Sin(Math.PI / 2) / 115;
                        midY1 = centreY + this.OvalRadius * length * Math.Cos(Math.PI / 2) / 100;

                        arc2Top = centreY - length / 100d * this.OvalRadius / 1.1;
                        arc2Bottom = centreY + length / 100d * this.OvalRadius / 1.1;
                    }
                    else
                    {
                        offsetCentreY = centreY - length / 100d * this.OvalRadius * 1.1;
                        offsetCentreY4 = centreY + length / 100d * this.OvalRadius * 1.1;

                        midX1 = centreX - this.OvalRadius * length * Math.Sin(Math.PI / 2) / 115;
                        midY1 = centreY + this.OvalRadius * length * Math.Cos(Math.PI / 2) / 100;

                        arc2Top = centreY - length / 100d * this.OvalRadius / 1.1;
                        arc2Bottom = centreY + length / 100d * this.OvalRadius / 1.1;

                        midX2 = centreX - this.OvalRadius * length * Math.Sin(3 * Math.PI / 2) / 115;
                        midY2 = centreY + this.OvalRadius * length * Math.Cos(3 * Math.PI / 2) / 100;

                        arc3Top = centreY - length / 100d * this.OvalRadius * 1.1;
                        arc3Bottom = centreY + length / 100d * this.OvalRadius * 1.1;
                    }
                }
            }

            // Three pieces: start to first split, first split to second split, and second split to
            // end, each on the ellipse for its half.
            if (midX2 > 0)
            {
                canvas.DrawArc(callerContext,
                                   maxOvelHalfWidth, offsetCentreY, maxOvelHalfWidth4, offsetCentreY4,
                                   midX1, midY1, x1, y1,
                                   colorArgb, 1, DrawCanvasDashStyle.Solid, true, colorArgb);
                canvas.DrawArc(callerContext,
                                   maxOvelHalfWidth, arc2Top, maxOvelHalfWidth4, arc2Bottom,
                                   midX2, midY2, midX1, midY1,
                                   colorArgb, 1, DrawCanvasDashStyle.Solid, true, colorArgb);
                canvas.DrawArc(callerContext,
                                   maxOvelHalfWidth, arc3Top, maxOvelHalfWidth4, arc3Bottom,
                                   x2, y2, midX2, midY2,
                                   colorArgb, 1, DrawCanvasDashStyle.Solid, true, colorArgb);
            }
            else if (midX1 > 0)
            {
                // Two pieces, joined at the single split point.
                canvas.DrawArc(callerContext,
                                    maxOvelHalfWidth, offsetCentreY, maxOvelHalfWidth4, offsetCentreY4,
                                    midX1, midY1, x1, y1,
                                    colorArgb, 1, DrawCanvasDashStyle.Solid, true, colorArgb);
                canvas.DrawArc(callerContext,
                                    maxOvelHalfWidth, arc2Top, maxOvelHalfWidth4, arc2Bottom,
                                    x2, y2, midX1, midY1,
                                    colorArgb, 1, DrawCanvasDashStyle.Solid, true, colorArgb);
            }
            else
            {
                // One piece when the range stays within one half.
                canvas.DrawArc(callerContext,
                    maxOvelHalfWidth, offsetCentreY, maxOvelHalfWidth4, offsetCentreY4,
                    x2, y2, x1, y1,
                    colorArgb, 1, DrawCanvasDashStyle.Solid, true, colorArgb);
            }

        }

        #endregion

        /// <summary>
        /// Inverse of the zone layout. It finds the sector holding hitToAngle2 by walking the
        /// dividers down from 180, then the ring from hitToLen2, and returns ringCount × sector +
        /// ring. No left-hand mirroring is applied.
        /// </summary>
        public int GetZoneFromHitLenAngle(byte hitToLen2, short hitToAngle2)
        {
            int sectorCount = this.GetSectorCount();

            
            int sectorIndex;
            // Example: 4 sectors are 90 degrees wide and 8 sectors are 45.
            int sectorAngle = 360 / sectorCount;
            int sectorDividerAngle = 180;
            checked
            {
                // Example with Quadrants, whose dividers are 90, 0 and −90: angles of 90 or more
                // give sector 0, 0 to 89 sector 1, −89 to −1 sector 2, and −90 or less runs off
                // the loop into sector 3.
                for (sectorIndex = 0; sectorIndex < (sectorCount - 1); ++sectorIndex)
                {
                    sectorDividerAngle = sectorDividerAngle - sectorAngle;
                    // Dividers at or above 0 test with < and those below 0 with >. A hit exactly
                    // on a non-negative divider therefore falls in the lower-numbered sector, and
                    // one exactly on a negative divider in the higher-numbered sector.
                    if (sectorDividerAngle >= 0)
                    {
                        if (hitToAngle2 < sectorDividerAngle) continue;
                        break;
                    }
                    else
                    {
                        if (hitToAngle2 > sectorDividerAngle) break;
                        continue;
                    }
                }
            }

            int ringCount = this.GetRingCount();
            // Single-ring mappings use the sector index directly as the zone index.
            if (ringCount == 1)
                return sectorIndex;
            // Each ring's width in percent: 50 for two rings.
            int ringRange = 100 / ringCount;
            int ringDividerLocation = 0;
            int ringIndex;
            checked
            {
                for (ringIndex = 0; ringIndex < (ringCount - 1); ++ringIndex)
                {
                    ringDividerLocation = ringDividerLocation + ringRange;
                    // Length exactly 50 stays in ring 0. Example with Semioctants: angle 100 and
                    // length 70 give sector 1, ring 1, zone 3.
                    if (hitToLen2 <= ringDividerLocation) break;
                }
                return ringCount * sectorIndex + ringIndex;
            }
        }
    }
}
