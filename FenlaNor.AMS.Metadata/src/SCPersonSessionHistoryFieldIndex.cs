/*
 * Numbers a person session history record's fields from zero in declaration order, so fldIsWeekly
 * is 45 and Count is 46.
 */
using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCPersonSessionHistoryEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCPersonSessionHistoryFieldIndex
	{
		fldHistoryId,
		/// <summary>
		/// Up to fldConsultationId, each value is one above the same-named
		/// SCPersonSessionFieldIndex member, because fldHistoryId takes 0.
		/// </summary>
		fldPersonSessionId,
		fldPersonWeekId,
		fldPersonId,
		fldEntityType,
		fldDateSession,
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
		fldProgramType,
		fldCustomHeading,
		fldSessionGroupId,
		fldLevelId,
		fldPredictedRPE, 
		fldColumnSortOrder,
        fldTagList,
        fldLocation,
        fldDateSessionEnd,
		fldCalendarItemType,
		fldSinglesWins,
		fldSinglesLosses,
		fldDoublesWins,
		fldDoublesLosses,
		fldTournamentLinkId,
		fldBatchId,
        fldPlannedBalls,
        fldConsultationId,
        /// <summary>
        /// These three members exist only here, so values stop lining up after them: fldIsComplete
        /// is 41 here but 34 in SCPersonSessionFieldIndex.
        /// </summary>
        fldDateLastUpdatedUtc,
        fldLastUpdatedById,
        fldActionType,
		fldLocationId,
		fldActualTimeMinutes,
		fldSurfaceId,
		fldIsComplete,
		fldActualRPE,
		fldActualRPE2,
		fldIsNotComplete,
		fldIsWeekly,
		/// <summary>The PersonSessionHistoryEntity field.</summary>
		Count,
	};
}
