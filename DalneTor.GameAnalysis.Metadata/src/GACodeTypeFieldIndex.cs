/*
 * Column positions of a code type record, 0 to 2; Count is 3.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GACodeTypeFieldIndex
	{
		fldCodeType				=	0,
		fldDescription,
		fldSortOrder
		,Count
	}
}
