/*
 * ImportExport is 0, so an unset field of this type reads as ImportExport.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum RecordExportTypeGameAnalysis {
		ImportExport = 0,
		Standalone = 1
	}
}
