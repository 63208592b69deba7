/*
 * Builds a fixed four-row legend at construction, with a label and an outline and fill colour per
 * row taken from CricketColor. DrawLegend then stacks the rows downward from the legend's
 * location, each row a filled circle followed by its label. All offsets are in scaled units
 * derived from the legend's size.
 */
using System;

namespace DalneTor.Drawing.Cricket
{
    public sealed class ImpactLegend
    {
        private readonly float _locationX;
        private readonly float _locationY;
        private readonly float _sizeX;
        private readonly float _sizeY;
        private readonly float _relativeMillimetreX;
        private readonly float _relativeMillimetreY;
        /// <summary>
        /// The horizontal unit is always this many times the vertical unit.
        /// </summary>
        private const float _widthToLengthRatio = 2;
        private LegendLine[] _legendLines;

        private class LegendLine
        {
            public string Text;
            public int OutlineColorArgb;
            public int FillColorArgb;

            public LegendLine(string text, int outlineColorArgb, int fillColorArgb)
            {
                this.Text = text;
                this.OutlineColorArgb = outlineColorArgb;
                this.FillColorArgb = fillColorArgb;
            }
        }

        public ImpactLegend(float locationX, float locationY, float sizeX, float sizeY)
        {
            _locationX = locationX;
            _locationY = locationY;
            _sizeX = sizeX;
            _sizeY = sizeY;

            // 3030 width 14280 height if scale = 99%
            float relativeMillimetreHorizontal = Math.Min(_sizeX * 0.99f / 3030 / _widthToLengthRatio, sizeY * 0.99f / 14280);
            _relativeMillimetreX = _widthToLengthRatio * relativeMillimetreHorizontal;
            _relativeMillimetreY = relativeMillimetreHorizontal;

            // Array order is the top-to-bottom order in which DrawLegend places the rows.
            _legendLines = new LegendLine[4];
            //-------------------------------------------------
            CricketColor.GetImpactColorArgb(0, 0, 0, 0, 0, 0, 0, out int outlineArgb, out int fillArgb);
            _legendLines[0] = new LegendLine("Dot balls", outlineArgb, fillArgb);
            //-------------------------------------------------
            CricketColor.GetImpactColorArgb(1, 0, 0, 0, 0, 0, 0, out outlineArgb, out fillArgb);
            _legendLines[1] = new LegendLine("1s, 2s and 3s", outlineArgb, fillArgb);
            //-------------------------------------------------
            CricketColor.GetImpactColorArgb(4, 0, 0, 0, 0, 0, 0, out outlineArgb, out fillArgb);
            _legendLines[2] = new LegendLine("4s and 6s", outlineArgb, fillArgb);
            //-------------------------------------------------
            CricketColor.GetImpactColorArgb(0, 0, 0, 0, 0, 0, 1, out outlineArgb, out fillArgb);
            _legendLines[3] = new LegendLine("Wickets", outlineArgb, fillArgb);
        }

        /// <summary>
        /// Each row is 800 vertical units tall. The circle's radius is 100 horizontal units and its
        /// centre sits 400 units across and 400 units down from the row's top-left corner.
        /// </summary>
        public void DrawLegend(IDrawCanvas canvas, int callerContext)
        {
            float circleRadius = 50 * 2 * _relativeMillimetreX;
            float locationY = _locationY;
            for (int index = 0; index < _legendLines.Length; index++)
            {
                float locationX = _locationX + (200 + 200) * _relativeMillimetreX;
                canvas.DrawEllipse(callerContext, locationX - circleRadius, locationY + (200 + 200) * _relativeMillimetreY - circleRadius, locationX + circleRadius, locationY + (200 + 200) * _relativeMillimetreY + circleRadius, _legendLines[index].OutlineColorArgb, 1, DrawCanvasDashStyle.Solid, true, _legendLines[index].FillColorArgb, null);
                // The label starts 200 horizontal units right of the circle's centre, which is 100
                // units past its edge.
                locationX += 200 * _relativeMillimetreX;
                // The text box spans the full row height with middle alignment, so the label's
                // centre lines up with the circle's centre at 400 vertical units.
                canvas.DrawText(callerContext, locationX, locationY, locationX + 5000 * 2 * _relativeMillimetreX, locationY + 400 * 2 * _relativeMillimetreY, unchecked((int)0xFF000000), _legendLines[index].Text, "Arial", 8, false, false, false, DrawCanvasTextAlignment.MiddleLeft, "", DrawCanvasClipMode.NoClip, false);
                locationY += 400 * 2 * _relativeMillimetreY;
            }
        }
    }
}
