/*
 * Horizontal anchoring of SVG text: start, middle or end.
 */
namespace FenlaNor.AMS.Layouts
{
	public enum SvgElementTextAnchor
	{
		Start = 0,
		Middle = 1,
		End = 2,
	}
}
