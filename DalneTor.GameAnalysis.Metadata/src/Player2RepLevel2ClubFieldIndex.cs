/*
 * Maps the 16 columns of a player's record per rep level and club; player, rep level, club and
 * sequence number lead at 0 to 3.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum Player2RepLevel2ClubFieldIndex {
		fldPlayer = 0,
		fldRepLevel = 1,
		fldClub = 2,
		fldSeqNo = 3,
		/// <summary>
		/// Selection and run-on debuts each use five columns in the same order, 4 to 8 and 9 to 13,
		/// so each run-on column is its selection twin plus 5.
		/// </summary>
		fldSelectionDebutSeason = 4,
		fldSelectionDebutMatch = 5,
		fldSelectionDebutOpposition = 6,
		fldSelectionDebutVenue = 7,
		fldSelectionDebutNote = 8,
		fldRunOnDebutSeason = 9,
		fldRunOnDebutMatch = 10,
		fldRunOnDebutOpposition = 11,
		fldRunOnDebutVenue = 12,
		fldRunOnDebutNote = 13,
		fldLastSeason = 14,
		fldActiveFlag = 15,
		Count = 16
	}
}
