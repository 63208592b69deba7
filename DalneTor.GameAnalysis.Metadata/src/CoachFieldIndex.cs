/*
 * Column positions of a coach record, consecutive from 0; Count, 31, is the field total, and each
 * member's index depends on every member above it.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum CoachFieldIndex
	{
		fldCoach				=	0,
		fldSurname,
		fldOtherNames,
		fldInitials,
		fldNameFormat,
		fldActiveFlag,
		fldDOB,
		fldClub,
		fldDebutNote,
		fldPlayingRecord,
		fldRepPlayingRecord,
		fldCoachingRecord,
		fldRepCoachingRecord,
		fldFinalsRecord,
		fldRunnersUpRecord,
		fldGFRecord,
		fldOtherCoachingRecord,
		/// <summary>
		/// The twelve external id slots run from index 17 to 28.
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
		,fldUpdateDateTimeUtc
		,fldUpdateLicenceNumber
		,Count
	}
}
