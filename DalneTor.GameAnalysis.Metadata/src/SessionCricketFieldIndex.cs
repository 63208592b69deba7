/*
 * Maps the 9 columns of a cricket session record, with match, day and session at 1 to 3.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum SessionCricketFieldIndex {
		fldSessionId = 0,
		fldMatch = 1,
		fldDay = 2,
		fldSession = 3,
		fldRecordType = 4,
		fldClub = 5,
		fldSessionResult = 6,
		fldMatchPosition = 7,
		fldComment = 8,
		Count = 9
	}
}
