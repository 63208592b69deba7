/*
 * Column positions of a call type record, 0 to 4; Count is 5.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum CallTypeFieldIndex
	{
		fldCallType		=	0,
		fldCallTypeId,
		fldDescription,
		fldSortOrder,
		fldDefault
		,Count
	}
}
