/*
 * Numbers a session's fields from zero in declaration order, so fldAnyDayCount is 27 and Count is
 * 28, and inserting a member shifts every later value.
 */
using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCSessionEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCSessionFieldIndex
	{
		fldSessionId,
		fldName,
		fldWeekId,
		fldCreatedById,
		fldUpdatedById,
		fldDateCreated,
		fldDateUpdated,
		fldDescription,
		fldTimeMinutes,
		fldDistance,
		fldDayIntoWeek,
		fldCloneable,
		fldTimeOfDay,
        /// <summary>
        /// fldDayIntoWeek1 to fldDayIntoWeek7 take 13 to 19, while fldDayIntoWeek itself is 10.
        /// </summary>
        fldDayIntoWeek1,
        fldDayIntoWeek2,
        fldDayIntoWeek3,
        fldDayIntoWeek4,
        fldDayIntoWeek5,
        fldDayIntoWeek6,
        fldDayIntoWeek7,
		fldCustomHeading,
		fldLevelId,
		fldPredictedRPE,
		fldColumnSortOrder,
        fldProgramType,
		fldBatchId,
		fldStreamIndex,
        fldAnyDayCount,
        /// <summary>The SessionEntity field.</summary>
        Count,
	};
}
