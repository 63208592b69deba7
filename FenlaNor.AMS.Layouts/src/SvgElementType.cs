/*
 * Kinds of SVG element; no member is zero, so default(SvgElementType) matches none.
 */
namespace FenlaNor.AMS.Layouts
{
	public enum SvgElementType
	{
		Unknown = 28,
		Path = 1,
		Group = 2,
		Title = 3,
		Rectangle = 4,
		Circle = 5,
		Ellipse = 6,
		Line = 7,
		Polyline = 8,
		Polygon = 9,
		Text = 10,
		Image = 11,
	}
}
