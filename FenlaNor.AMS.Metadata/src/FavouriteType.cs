/*
 * Favourite categories; Unknown is declared first, but its value is 28, not zero.
 */
namespace FenlaNor.AMS.Metadata
{
	public enum FavouriteType
	{
		Unknown = 28,
		AssessmentLayouts = 1,
		Reports = 2
	}
}
