/*
 * Column positions of a free reason record; nine game area columns sit at 6 to 14, and Count is
 * 17.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum FreeReasonFieldIndex
	{
		fldFreeReason			=	0,
		fldDescription,
		fldActiveFlag,
		fldSortOrder,
		fldDefault,
		fldIsAttack,
		fldIsGameArea1,
		fldIsGameArea2,
		fldIsGameArea3,
		fldIsGameArea4,
		fldIsGameArea5,
		fldIsGameArea6,
		fldIsGameArea7,
		fldIsGameArea8,
		fldIsGameArea9
		,fldExternalId0
		,fldExternalId1
		,Count
	}
}
