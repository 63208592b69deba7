/*
 * Default is 0, the value of an unset field; Ignore is 1.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatTypeElapsedTimeAction {
		Default = 0,
		Ignore = 1
	}
}
