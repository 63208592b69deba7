/*
 * Lists the font-style choices for SVG text: normal, italic, oblique.
 */
namespace FenlaNor.AMS.Layouts
{
	public enum SvgElementFontStyle
	{
		Normal = 0,
		Italic = 1,
		Oblique = 2,
	}
}
