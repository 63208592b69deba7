/*
 * Builds GDI+ drawing objects: a font shrunk step by step until a string fits a box, and pens and
 * fonts drawn from caller-supplied dictionaries. Each cache is keyed by colour or size, with a
 * list per key that is searched in order for a match on the other settings; a miss creates the
 * object and appends it, so later identical requests return that same instance.
 */
namespace DalneTor.Drawing
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	public static class DrawCanvasUtilitiesGraphics
	{
		// uses fontOriginalSizePoints as a starting point
		public static System.Drawing.Font UpdateFontSizeToFitString(Graphics graphics, string fontName, float fontOriginalSizePoints, FontStyle fontStyle, SizeF boundingSize, StringAlignment alignmentV, StringAlignment alignmentH, bool wordWrap, string value)
		{
			using (var stringFormat = new StringFormat())
			{
				stringFormat.LineAlignment = alignmentV;
				stringFormat.Alignment = alignmentH;

				SizeF stringMeasureSz;
				// With wrapping, the measure width is the box width, so the text breaks onto lines
				// and mostly height can overflow; without wrapping, an empty size measures the
				// text as one unbroken line.
				if (wordWrap)
				{
					stringFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
					stringMeasureSz = new SizeF(boundingSize.Width, 0);
				}
				else
				{
					stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
					stringMeasureSz = SizeF.Empty;
				}

				var fontSize = fontOriginalSizePoints;
				Font font;
				// Each pass builds a font, measures the text and stops once both width and height
				// fit; otherwise that font is disposed and the size drops by 0.5. Starting at 2,
				// the sizes tried are 2, 1.5, 1 and 0.5, and the 0.5 font is returned even if it
				// still does not fit.
				for ( ; ; )
				{
					font = new Font(fontName, fontSize, fontStyle);
					var stringSz = graphics.MeasureString(value, font, stringMeasureSz, stringFormat);
					if (stringSz.Width <= boundingSize.Width && stringSz.Height <= boundingSize.Height)
					{
						break;
					}
					var smaller = fontSize - 0.5f;   // step smaller by half point sizes
					if (smaller < 0.5f)
					{
						break;
					}
					fontSize = smaller;
					font.Dispose();
					font = null;
				}

				return font;
			}
		}

		/// <summary>
		/// Dash gives a 6-on, 6-off pattern and Dot gives 3-on, 3-off; every other value gets no
		/// pattern. Cached pens must match on width, then on solid versus non-solid, then on each
		/// dash pattern element.
		/// </summary>
		public static Pen CreatePen(Dictionary<int, List<Pen>> penCache, int colorArgb, int width, DrawCanvasDashStyle dashStyle)
		{
			float[] dashPattern;
			switch (dashStyle)
			{
				case DrawCanvasDashStyle.Dash:
					dashPattern = new float[2] { 6, 6 };
					break;
				case DrawCanvasDashStyle.Dot:
					dashPattern = new float[2] { 3, 3 };
					break;
				default:
					dashPattern = null;
					break;
			}

			List<Pen> colorDashCache;
			Pen pen;
			if (penCache.TryGetValue(colorArgb, out colorDashCache))
			{
				foreach (var candidatePen in colorDashCache)
				{
					if (candidatePen.Width == width)
					{
						if (dashStyle == DrawCanvasDashStyle.Solid)
						{
							if (candidatePen.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
							{
								return candidatePen;
							}
						}
						else
						{
							// non-solid
							if (candidatePen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
							{
								var otherDashPattern = candidatePen.DashPattern;
								if (otherDashPattern != null && otherDashPattern.Length == dashPattern.Length)
								{
									bool same = true;
									for (int k = 0; k < dashPattern.Length; k++)
									{
										if (dashPattern[k] != otherDashPattern[k])
										{
											same = false;
											break;
										}
									}
									if (same)
									{
										return candidatePen;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				colorDashCache = new List<Pen>();
				penCache.Add(colorArgb, colorDashCache);
			}

			pen = new Pen(System.Drawing.Color.FromArgb(colorArgb), width);
			if (dashPattern != null)
			{
				pen.DashPattern = dashPattern;
			}
			colorDashCache.Add(pen);
			return pen;
		}

		public static Font CreateFont(Dictionary<float, List<Font>> fontCache, string name, float size, FontStyle style)
		{
			List<Font> sizeCache;
			Font font = null;
			if (fontCache.TryGetValue(size, out sizeCache))
			{
				foreach (var candidateFont in sizeCache)
				{
					// A cached font matches if its name or the name it was requested with equals
					// the name, ignoring case, and its style is equal; size already matched
					// through the dictionary key.
					if (string.Equals(candidateFont.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(candidateFont.OriginalFontName, name, StringComparison.OrdinalIgnoreCase))
					{
						if (candidateFont.Style == style)
						{
							return candidateFont;
						}
					}
				}
			}
			else
			{
				sizeCache = new List<Font>();
				fontCache.Add(size, sizeCache);
			}

			font = new Font(name, size, style);
			sizeCache.Add(font);
			return font;
		}
	}
}
