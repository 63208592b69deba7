/*
 * Injured is 1 and the next four members follow as 2 to 5; Unknown is 28.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum InjuryStatus
	{
		Injured = 1,
		Modified,
		Good,
		NotSet,
		ModifiedMinor,
		Unknown = 28
	}
}
