/*
 * Maps the 8 columns of a note record; Count 8 equals the column total.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum NoteFieldIndex {
		fldMatch = 0,
		fldNoteType = 1,
		fldClub = 2,
		fldPeriod = 3,
		fldId = 4,
		fldOpposition = 5,
		fldPlayer = 6,
		fldText = 7,
		Count = 8
	}
}
