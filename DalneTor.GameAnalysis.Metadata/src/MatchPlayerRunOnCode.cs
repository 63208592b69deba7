/*
 * Holds one-character codes; char comparison is exact, so 'r' does not equal RunOn.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public static class MatchPlayerRunOnCode {
		public const char RunOn = 'R';
		public const char Interchange = 'I';
		public const char StayedOnBench = 'B';
		public const char Unknown = '-';
	}
}
