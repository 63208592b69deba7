/*
 * Names the two repeat directions; Horizontal is zero, so it is the default value.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum FPRepeatDirection
	{
		Horizontal,
		Vertical
	}
}
