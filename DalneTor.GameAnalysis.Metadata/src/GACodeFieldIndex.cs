/*
 * Column positions of a generic code record: five integer (7 to 11), five boolean (12 to 16) and
 * five string (17 to 21) slots; Count is 24.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum GACodeFieldIndex
	{
		fldCodeType				=	0,
		fldCode,
		fldDescription,
		fldExportCode1,
		fldSortOrder,
		fldDefault,
		fldActive,
		fldInteger1,
		fldInteger2,
		fldInteger3,
		fldInteger4,
		fldInteger5,
		fldBoolean1,
		fldBoolean2,
		fldBoolean3,
		fldBoolean4,
		fldBoolean5,
		fldString1,
		fldString2,
		fldString3,
		fldString4,
		fldString5,
		fldExternalId0,
		fldExternalId1
		,Count
	}
}
