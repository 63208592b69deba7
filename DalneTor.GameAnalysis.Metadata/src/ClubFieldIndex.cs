/*
 * Column positions of a club record, numbered consecutively from 0, so Count (34) is the field
 * total and inserting a member shifts every later index.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum ClubFieldIndex
	{
		fldClub					=	0,
		fldCode,
		fldName,
		fldNickName,
		fldLadderPosition,
		fldActiveFlag,
		fldSortOrder,
		fldDefault,
		fldCoach,
		fldRepLevel,
		fldProvince,
		fldCountry,
		fldGender,
		fldButtonForeColor,
		fldButtonBackColor,
		fldButtonInterchangeForeColor,
		fldButtonInterchangeBackColor,
		fldPrintForeColor,
		/// <summary>
		/// Twelve external id slots occupy indexes 18 to 29.
		/// </summary>
		fldExternalIds0,
		fldExternalIds1,
		fldExternalIds2,
		fldExternalIds3,
		fldExternalIds4,
		fldExternalIds5,
		fldExternalIds6,
		fldExternalIds7,
		fldExternalIds8,
		fldExternalIds9,
		fldExternalIds10,
		fldExternalIds11
		,fldForeColor
		,fldBackColor
		,fldUpdateDateTimeUtc
		,fldUpdateLicenceNumber
		,Count
	}
}
