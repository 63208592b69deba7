/*
 * Default shares 300 with Ignore, so the two names are interchangeable for that value.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatTypeAntiTypeId {
		Pro = 100,
		Anti = 200,
		Ignore = 300,
		Default = 300
	}
}
