using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCPersonSessionEntity. </summary>
	[Obfuscation(Exclude=true)]
	public enum SCPersonSessionFieldIndex
	{
		/// <summary>
		/// Field indexes come from position, starting at zero; this enum and the history enum share
		/// names but not positions, so never map one onto the other by numeric value.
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
        fldIsComplete,
        fldActualRPE,
		fldLocationId,
		fldActualTimeMinutes,
		fldSurfaceId,
		/// <summary>
		/// Appended after fldSurfaceId, so existing indexes are unchanged; Count follows
		/// fldIsWeekly and equals 42.
		/// </summary>
		fldActualRPE2,
		fldIsNotComplete,
		fldIsWeekly,
		/// <summary>The SCPersonSessionEntity field.</summary>
		Count,
	};

	/// <summary>
	/// Enumeration for the types of PersonSessionEntities
	/// </summary>
	public enum SCPersonSessionEntityType
	{
		/// <summary>An unknown type</summary>
		Unknown = 28,

		/// <summary>Session is assigned to a Person</summary>
		Person = 1,

		/// <summary>Session is assigned to a Group</summary>
		Group = 2,

		/// <summary>Session is assigned to a Group Calendar</summary>
		GroupCalendar = 3
	}
}
