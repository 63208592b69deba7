/*
 * Column positions of a cricket event definition record, 0 to 8; Count is 9.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum EventCricketFieldIndex
	{
		fldEventType	=	0,
		fldEventId,
		fldDescription,
		fldAbbreviation,
		fldDBFieldName,
		fldDBFieldInt32Mask,
		fldSortOrder,
		fldActiveFlag,
		fldFlags
		,Count
	}
}
