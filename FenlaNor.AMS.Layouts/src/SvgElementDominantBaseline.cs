/*
 * Lists the dominant-baseline choices for vertical alignment of SVG text.
 */
namespace FenlaNor.AMS.Layouts
{
    public enum SvgElementDominantBaseline
	{
		Baseline = 0,
		Middle = 1,
		Hanging = 2,
	}
}
