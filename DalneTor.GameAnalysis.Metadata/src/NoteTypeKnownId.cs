/*
 * Ids run 1 to 9 without gaps, then jump to 100 and 110; no member is 0, so an unset field matches
 * no name.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum NoteTypeKnownId {
		General = 1,
		Caution = 2,
		Injury = 3,
		GameNotes = 4,
		ClubStatsToWatch = 5,
		PlayerBiography = 6,
		OfficialBiography = 7,
		ClubBiography = 8,
		GameFacts = 9,
		MatchDatesByDay = 100,
		MatchBreak = 110
	}
}
