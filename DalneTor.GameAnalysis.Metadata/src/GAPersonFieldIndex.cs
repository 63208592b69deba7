/*
 * Column positions of a person record; four role flags sit at 12 to 15, update stamps at 17 and
 * 18, and Count is 19.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GAPersonFieldIndex
	{
		fldGAPerson				=	0,
		fldInitials,
		fldSurname,
		fldOtherNames,
		fldNameFormat,
		fldDOB,
		fldGender,
		fldHeightCms,
		fldWeightKgs,
		fldBirthCity,
		fldNationality,
		fldNickName,
		fldIsACurator,
		fldIsACoder,
		fldIsAReviewer,
		fldIsACitingCommissioner,
		fldActiveFlag
		,fldUpdateDateTimeUtc
		,fldUpdateLicenceNumber
		,Count
	}
}
