/*
 * The byte base limits values to 0 to 255; Unknown is 0, so it is the unset value.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum SessionCricketRecordType : byte {
		Unknown = 0,
		Club = 1,
		Goals = 2,
		Outcomes = 3
	}
}
