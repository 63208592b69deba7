/*
 * Draws a pitch's layout onto an IDrawCanvas and works out its colours. DrawPitchItems maps each
 * item's coordinates from a -1 to 1 grid into canvas units and applies optional flips. It then
 * makes one canvas call per item between DrawBegin and DrawEnd, and breaks dashed lines into short
 * solid lines. Stored colours go through TranslateOleToArgb before they reach the canvas, and
 * GetPitchColors uses the same conversion to return a background colour and a darker highlight.
 */
using DalneTor.GameAnalysis.Metadata;
using System;

namespace DalneTor.Drawing.Generic
{
    public static class PitchUtilities
    {
        /// <summary>
        /// Both outputs are fully opaque, and the highlight depends only on the pitch's back
        /// colour.
        /// </summary>
        public static void GetPitchColors(Pitch pitch, out int backColorArgb, out int zoneHighlightColorArgb)
        {
            backColorArgb = TranslateOleToArgb(pitch.PitchBackColor);
            // Darkens each channel by 60, clamped at 0. Example: back colour 0x30A050 gives
            // 0x006414 plus full alpha for the highlight.
            int red = Math.Max(checked(((backColorArgb >> 16) & 0xFF) - 60), 0);
            int green = Math.Max(checked(((backColorArgb >> 8) & 0xFF) - 60), 0);
            int blue = Math.Max(checked((backColorArgb & 0xFF) - 60), 0);
            zoneHighlightColorArgb = unchecked((int)0xFF000000u) | (red << 16) | (green << 8) | blue;
        }

        private static double ScaleValue(double scale, double value)
        {
            return scale * value;
        }

        public static void DrawPitchItems(Pitch pitch, PitchItem[] pitchItems, IDrawCanvas canvas, int callerContext, bool flipY, bool mirrorX, bool drawBackColor, double width, double height)
        {
            // Items span -1 to 1 on each axis, a width of 2, so each scale is size divided by 2.
            // For example, a width of 400 gives scaleX 200, so x = -1 lands at -200. If the width
            // or the height is not positive, both scales stay 1 and raw item coordinates reach the
            // canvas.
            double extent = 2.0;
            double scaleX = 1.0;
            double scaleY = 1.0;
            if (width > 0.0 && height > 0.0)
            {
                scaleX = width / extent;
                scaleY = height / extent;
            }
            // Every canvas call for this pitch sits between this call and DrawEnd, and each one
            // passes the same callerContext.
            canvas.DrawBegin(callerContext);
            // On vertical pitches the two flags trade places, so mirrorX then flips the vertical
            // axis and flipY flips the horizontal one.
            if (pitch.IsVertical)
            {
                bool swap = flipY;
                flipY = mirrorX;
                mirrorX = swap;
            }
            if (drawBackColor)
            {
                int backColor = TranslateOleToArgb(pitch.PitchBackColor);
                // The background covers the whole -1 to 1 square and uses one colour for both
                // outline and fill.
                canvas.DrawRectangle(callerContext, ScaleValue(scaleX, -1.0), ScaleValue(scaleY, -1.0), ScaleValue(scaleX, 1.0), ScaleValue(scaleY, 1.0), backColor, 0, DrawCanvasDashStyle.Solid, true, backColor, null);
            }
            for (int i = 0; i < pitchItems.Length; i = checked(i + 1))
            {
                // Flipping negates both ends and swaps them, so the pair keeps its order. For
                // example, YY1 -0.5 and YY2 0.2 give y1 -0.2 and y2 0.5.
                double y1 = ((!flipY) ? ScaleValue(scaleY, pitchItems[i].YY1) : ScaleValue(scaleY, 0.0 - pitchItems[i].YY2));
                double y2 = ((!flipY) ? ScaleValue(scaleY, pitchItems[i].YY2) : ScaleValue(scaleY, 0.0 - pitchItems[i].YY1));
                double x1 = ((!mirrorX) ? ScaleValue(scaleX, pitchItems[i].XX1) : ScaleValue(scaleX, 0.0 - pitchItems[i].XX2));
                double x2 = ((!mirrorX) ? ScaleValue(scaleX, pitchItems[i].XX2) : ScaleValue(scaleX, 0.0 - pitchItems[i].XX1));
                // Item types not listed here are skipped and draw nothing.
                switch (pitchItems[i].ItemType)
                {
                    case PitchItemType.SolidLine:
                        canvas.DrawLine(callerContext, x1, y1, x2, y2, TranslateOleToArgb(pitchItems[i].ForeColor), pitchItems[i].LineWeight, DrawCanvasDashStyle.Solid);
                        break;
                    case PitchItemType.DashedLine:
                        {
                            double dx = x2 - x1;
                            double dy = y2 - y1;
                            double length = Math.Sqrt(dx * dx + dy * dy);
                            // A DashLength outside (0, 2] becomes 0.03. This value is written back
                            // into the caller's array, so later calls see 0.03.
                            if (pitchItems[i].DashLength > 2.0 || pitchItems[i].DashLength <= 0.0)
                            {
                                pitchItems[i].DashLength = 0.03;
                            }
                            // remaining is the line's length measured in dash lengths. Each loop
                            // pass draws one dash, skips a gap of the same size and subtracts 2.
                            // For example, length 0.07 with dash 0.03 gives 2.33: one dash is
                            // drawn, 0.33 is left, and a tail from 0.06 to the end follows. A
                            // zero-length line gives 0 and draws nothing.
                            double remaining = length / pitchItems[i].DashLength;
                            double dashX = pitchItems[i].DashLength * dx / length;
                            double dashY = pitchItems[i].DashLength * dy / length;
                            double posX = x1;
                            double posY = y1;
                            while (remaining >= 1.0)
                            {
                                canvas.DrawLine(callerContext, posX, posY, posX + dashX, posY + dashY, TranslateOleToArgb(pitchItems[i].ForeColor), pitchItems[i].LineWeight, DrawCanvasDashStyle.Solid);
                                posX += 2.0 * dashX;
                                posY += 2.0 * dashY;
                                remaining -= 2.0;
                            }
                            if (remaining > 0.0)
                            {
                                canvas.DrawLine(callerContext, posX, posY, x2, y2, TranslateOleToArgb(pitchItems[i].ForeColor), pitchItems[i].LineWeight, DrawCanvasDashStyle.Solid);
                            }
                            break;
                        }
                    case PitchItemType.Text:
                        // The text is placed in the box from x1,y1 to x2,y2, aligned middle-left
                        // and clipped to that box.
                        canvas.DrawText(callerContext, x1, y1, x2, y2, TranslateOleToArgb(pitchItems[i].ForeColor), pitchItems[i].Text, pitchItems[i].FontName, pitchItems[i].FontSize, pitchItems[i].FontBold, pitchItems[i].FontItalic, false, DrawCanvasTextAlignment.MiddleLeft, null, DrawCanvasClipMode.Clip, false);
                        break;
                    case PitchItemType.Ellipse:
                        canvas.DrawEllipse(callerContext, x1, y1, x2, y2, TranslateOleToArgb(pitchItems[i].ForeColor), pitchItems[i].LineWeight, DrawCanvasDashStyle.Solid, pitchItems[i].IsFilled, TranslateOleToArgb(pitchItems[i].FillColor), null);
                        break;
                    case PitchItemType.Rectangle:
                        canvas.DrawRectangle(callerContext, x1, y1, x2, y2, TranslateOleToArgb(pitchItems[i].ForeColor), pitchItems[i].LineWeight, DrawCanvasDashStyle.Solid, pitchItems[i].IsFilled, TranslateOleToArgb(pitchItems[i].FillColor), null);
                        break;
                    case PitchItemType.Arc:
                        {
                            // Arc control points are multiplied by scaleX and scaleY, like the
                            // bounding box, so they share its units.
                            double arcX1 = ((!mirrorX) ? ScaleValue(scaleX, pitchItems[i].XX3) : ScaleValue(scaleX, 0.0 - pitchItems[i].XX4));
                            double arcX2 = ((!mirrorX) ? ScaleValue(scaleX, pitchItems[i].XX4) : ScaleValue(scaleX, 0.0 - pitchItems[i].XX3));
                            double arcY1 = ((!flipY) ? ScaleValue(scaleY, pitchItems[i].YY3) : ScaleValue(scaleY, 0.0 - pitchItems[i].YY4));
                            double arcY2 = ((!flipY) ? ScaleValue(scaleY, pitchItems[i].YY4) : ScaleValue(scaleY, 0.0 - pitchItems[i].YY3));
                            canvas.DrawArc(callerContext, x1, y1, x2, y2, arcX1, arcY1, arcX2, arcY2, TranslateOleToArgb(pitchItems[i].ForeColor), pitchItems[i].LineWeight, DrawCanvasDashStyle.Solid, pitchItems[i].IsFilled, TranslateOleToArgb(pitchItems[i].FillColor));
                            break;
                        }
                }
            }
            canvas.DrawEnd(callerContext);
        }

        private static int TranslateOleToArgb(int value)
        {
            // The input keeps red in its low byte. The low and third bytes are swapped, the high
            // byte is dropped and alpha is set to 0xFF, so 0x0000FF becomes 0xFFFF0000.
            return unchecked((int)0xFF000000u) | ((value & 0xFF) << 16) | (value & 0xFF00) | ((value & 0xFF0000) >> 16);
        }
    }
}
