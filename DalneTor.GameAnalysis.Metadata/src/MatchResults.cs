/*
 * Holds one-letter codes; string == is ordinal and case-sensitive, so "w" does not match Win.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public static class MatchResults {
		public const string Win = "W";
		public const string Loss = "L";
		public const string Tie = "T";
		public const string Draw = "D";
	}
}
