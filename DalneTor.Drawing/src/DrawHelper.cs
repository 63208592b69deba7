/*
 * Draws a string inside a rectangle with the given horizontal and vertical alignment, and disposes
 * the temporary StringFormat once drawing ends.
 */
namespace DalneTor.Drawing
{
	using System.Drawing;

	public static class DrawHelper
	{
		public static void Graphics_DrawString(Graphics graphics, string text, Font font, Brush brush, RectangleF stringRectangle, StringAlignment alignmentH, StringAlignment alignmentV)
		{
			using (var stringFormat = new StringFormat())
			{
				stringFormat.LineAlignment = alignmentV;
				stringFormat.Alignment = alignmentH;
				graphics.DrawString(text, font, brush, stringRectangle, stringFormat);
			}
		}
	}
}
