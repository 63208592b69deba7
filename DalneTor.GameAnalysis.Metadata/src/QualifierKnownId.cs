/*
 * Names qualifier id 1 as Distance; no member is 0.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum QualifierKnownId {
		Distance = 1
	}
}
