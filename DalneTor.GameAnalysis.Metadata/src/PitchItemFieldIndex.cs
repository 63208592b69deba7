/*
 * Maps the 23 columns of one pitch item, with pitch at 0 and item number at 1.
 */
namespace DalneTor.GameAnalysis.Metadata {
	public enum PitchItemFieldIndex {
		fldPitch = 0,
		fldItemNo = 1,
		fldDescription = 2,
		/// <summary>
		/// Four points alternate XX then YY from 3 to 10, so point n has x at 1 + 2n and y at 2 +
		/// 2n; for example, point 3 uses 7 and 8.
		/// </summary>
		fldXX1 = 3,
		fldYY1 = 4,
		fldXX2 = 5,
		fldYY2 = 6,
		fldXX3 = 7,
		fldYY3 = 8,
		fldXX4 = 9,
		fldYY4 = 10,
		fldFillColor = 11,
		fldIsFilled = 12,
		fldItemType = 13,
		fldForeColor = 14,
		fldFontName = 15,
		fldFontBold = 16,
		fldFontItalic = 17,
		fldFontSize = 18,
		fldLineWeight = 19,
		fldDashLength = 20,
		fldEccentricity = 21,
		fldText = 22,
		Count = 23
	}
}
