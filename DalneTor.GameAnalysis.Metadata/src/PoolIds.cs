/*
 * Names pool id 1 as Default; no member is 0.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PoolIds {
		Default = 1
	}
}
