/*
 * Text entry modes with explicit values; zero names no member, so default(FPTextMode) has no name.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum FPTextMode
	{
		Auto = 28,
		SingleLine = 100,
		MultiLine = 101
	}
}
