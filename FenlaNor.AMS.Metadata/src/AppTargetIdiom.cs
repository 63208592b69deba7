/*
 * Device form factors; zero, the enum default, means Unsupported.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum AppTargetIdiom
	{
		Unsupported = 0,
		Phone = 1,
		Tablet = 2,
		Desktop = 3,
		TV = 4,

	}
}
