/*
 * Default is an alias of Ignore (300), so that value may print as either name.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum StatTypeAcquisitionTypeId {
		Acquire = 100,
		Dispose = 200,
		Ignore = 300,
		Default = 300
	}
}
