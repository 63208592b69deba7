using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the ScheduledTaskToPayloadEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum ScheduledTaskToPayloadFieldIndex
	{
		/// <summary>The PayloadId field.</summary>
		fldPayloadId,
		/// <summary>The fldScheduledTaskId field.</summary>
		fldScheduledTaskId,
		/// <summary>The fldCreator field.</summary>
		fldCreator,
		/// <summary>The fldModifiedBy field.</summary>
		fldModifiedBy,
		/// <summary>The fldDateCreatedUTC field.</summary>
		fldDateCreatedUTC,
		/// <summary>The fldDateModifiedUtc field.</summary>
		fldDateModifiedUtc,
		/// <summary>The fldTaskType field.</summary>
		fldTaskType,
		/// <summary>The fldReport field.</summary>
		fldReport,
		/// <summary>The fldReportGroups field.</summary>
		fldReportGroups,
		/// <summary>The fldReportPersons field.</summary>
		fldReportPersons,
		/// <summary>The fldExportType field.</summary>
		fldExportType,
		/// <summary>The fldIgnoreIfEmpty field.</summary>
		fldIgnoreIfEmpty,
		/// <summary>The fldExportSourceType field.</summary>
		fldExportSourceType,
		/// <summary>The fldSelectionStartDateOffsetFromRunDateUtcUnit field.</summary>
		fldSelectionStartDateOffsetFromRunDateUtcUnit,
		/// <summary>The fldSelectionStartDateUnitsOffsetFromRunDateUtc field.</summary>
		fldSelectionStartDateUnitsOffsetFromRunDateUtc,
		/// <summary>The fldSelectionStartDateTimeOfDay field.</summary>
		fldSelectionStartDateTimeOfDay,
		/// <summary>The fldSelectionStartDateTimeOfDayIsInclusive field.</summary>
		fldSelectionStartDateTimeOfDayIsInclusive,
		/// <summary>The fldSelectionEndDateOffsetFromRunDateUtcUnit field.</summary>
		fldSelectionEndDateOffsetFromRunDateUtcUnit,
		/// <summary>The fldSelectionEndDateUnitsOffsetFromRunDateUtc field.</summary>
		fldSelectionEndDateUnitsOffsetFromRunDateUtc,
		/// <summary>The fldSelectionEndDateTimeOfDay field.</summary>
		fldSelectionEndDateTimeOfDay,
		/// <summary>The fldSelectionEndDateTimeOfDayIsInclusive field.</summary>
		fldSelectionEndDateTimeOfDayIsInclusive,
		/// <summary>The fldReportItem1 field.</summary>
		fldReportItem1,
		/// <summary>The fldReportItem2 field.</summary>
		fldReportItem2,
		/// <summary>The fldReportRoles field.</summary>
		fldReportRoles,
		/// <summary>The fldReportGroupMemberShowMode field.</summary>
		fldReportGroupMemberShowMode,
		/// <summary>The fldCurrentGroupMembersOnly field.</summary>
		fldCurrentGroupMembersOnly,
		/// <summary>The fldIncludeReportInEmailBody field.</summary>
		fldIncludeReportInEmailBody,
		/// <summary>The fldSortOrder field.</summary>
		fldSortOrder,
		/// <summary>The fldIncludeSubGroups field.</summary>
		fldIncludeSubGroups,
		/// <summary>The fldIncludeSubGroupMembers field.</summary>
		fldIncludeSubGroupMembers,
		/// <summary>The fldBreakdownParameters field.</summary>
		fldBreakdownParameters,

		/// <summary>
		/// Thirty-one fields precede Count, so Count is 31.
		/// </summary>
		Count
	};
}
