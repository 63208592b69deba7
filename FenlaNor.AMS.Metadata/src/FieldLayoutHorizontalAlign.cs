/*
 * Horizontal alignments numbered from zero, so None is the default value.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum FieldLayoutHorizontalAlign
	{
		None,
		Left,
		Center,
		Right,
		Justify
	}
}
