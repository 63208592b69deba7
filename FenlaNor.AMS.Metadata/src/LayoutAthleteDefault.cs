/*
 * Creator is 1 and Unknown is 28; zero names no member.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum LayoutAthleteDefault
	{
		Creator = 1,
		Unknown = 28
	}
}
