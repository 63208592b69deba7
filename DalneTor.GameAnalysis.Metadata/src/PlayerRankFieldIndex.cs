/*
 * Maps the 4 columns of a player rank row: player, rank category and two ratings.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PlayerRankFieldIndex {
		fldPlayer = 0,
		fldRankCategory = 1,
		fldRating = 2,
		fldRating2 = 3,
		Count = 4
	}
}
