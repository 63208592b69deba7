/*
 * Numbers the properties an SVG element can carry, each value given explicitly.
 */
namespace FenlaNor.AMS.Layouts
{
	public enum SvgElementProperty
	{
		Name = 0,
		Fill = 1,
		Stroke = 2,
		StrokeWidth = 3,
		Transform = 4,
		/// <summary>
		/// The values are not contiguous, since 5 and 7 have no member, so never treat this enum as
		/// a dense 0-based range or array index.
		/// </summary>
		Data = 6,
		Children = 8,
		Text = 9,
		PositionX = 10,
		PositionY = 11,
		Width = 12,
		Height = 13,
		Margin = 14,
		FontSize = 15,
		FontFamily = 16,
		Value = 17,
		Visible = 18,
		GoTo = 19,
		PositionX1 = 20,
		PositionX2 = 21,
		PositionY1 = 22,
		PositionY2 = 23,
		TextAnchor = 24,
		LinkedControl = 25,
		DominantBaseline = 26,
		Cx = 27,
		Cy = 28,
		Rx = 29,
		Ry = 30,
		StrokeDasharray = 31,
		Points = 32,
		Dy = 33,
		IsBold = 34,
		IsItalic = 35,
		Href = 36,
		Rotate = 37,
	}
}
