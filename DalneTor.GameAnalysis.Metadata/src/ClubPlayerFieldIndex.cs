/*
 * Column positions linking a club to a player over a date range; Count is 7.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum ClubPlayerFieldIndex
	{
		fldClub				=	0,
		fldPlayer,
		fldJumperText,
		fldDateStart,
		fldDateEnd
		,fldUpdateDateTimeUtc
		,fldUpdateLicenceNumber
		,Count
	}
}
