/*
 * Names the platforms that EventRefXml matches stat levels against when loading.
 */
namespace DalneTor.GameAnalysis.EventRef
{
	public enum EventRefPlatform
	{
		DesktopSelectEvents = 100,
		DesktopDesign = 110,
		AmsSelectEvents = 200,
		AmsDesign = 210
	}
}
