/*
 * Maps the 13 columns of a pitch record, 0 to 12.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PitchFieldIndex {
		fldPitch = 0,
		/// <summary>
		/// The outer bounds are listed as XX1, XX2, YY1, YY2 at 1 to 4, not in the alternating x, y
		/// order that PitchItemFieldIndex uses.
		/// </summary>
		fldOuterXX1 = 1,
		fldOuterXX2 = 2,
		fldOuterYY1 = 3,
		fldOuterYY2 = 4,
		fldOuterBackColor = 5,
		fldPitchBackColor = 6,
		fldPitchWidth2Height = 7,
		fldInFieldXX = 8,
		fldInFieldYY = 9,
		fldPhysicalWidth = 10,
		fldPhysicalLength = 11,
		fldIsVertical = 12,
		Count = 13
	}
}
