/*
 * No member is 0, so an unset field of this type is not Unknown (28).
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchPlayerRunOnStatus {
		RunOn = 1,
		Interchange = 2,
		StayedOnBench = 3,
		Unknown = 28
	}
}
