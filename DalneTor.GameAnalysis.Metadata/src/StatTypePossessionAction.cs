/*
 * Ignore, Suspend and Resume are 1, 2 and 4, each a distinct single bit, so they do not overlap;
 * Default is 0.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatTypePossessionAction {
		Default = 0,
		Ignore = 1,
		Suspend = 2,
		Resume = 4
	}
}
