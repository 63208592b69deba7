/*
 * Default is an alias of FirstGrade (3), so that value may print as either name.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum RepLevelId {
		Junior = 1,
		FirstGrade = 3,
		Origin = 5,
		Test = 10,
		International_Cricket = 12,
		Default = RepLevelId.FirstGrade
	}
}
