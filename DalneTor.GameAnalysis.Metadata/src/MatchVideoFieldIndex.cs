/*
 * Maps the 8 columns of a match-video record, with match at 0 and sequence number at 1; Count 8
 * equals the column total.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum MatchVideoFieldIndex {
		fldMatch = 0,
		fldVideoSeqNo = 1,
		fldAngle = 2,
		fldFilename = 3,
		fldOffset = 4,
		fldExists = 5,
		fldUpdateDateTimeUtc = 6,
		fldUpdateLicenceNumber = 7,
		Count = 8
	}
}
