/*
 * The levels are single bits 1, 2, 4 and 8. Count 4 is the member count, but it equals Level3, so
 * the value 4 may print as either name.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum OfficialLevel {
		Level1 = 1,
		Level2 = 2,
		Level3 = 4,
		Level4 = 8,
		Count = 4
	}
}
