using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Enumeration for the different task types which can be scheduled to be run.
	/// </summary>
	public enum ScheduledTaskType
	{
		/// <summary>
		/// An unknown type of task - this indicates some internal error/problem
		/// </summary>
		Unknown = 28,
		/// <summary>
		/// A scheduled task which should generate an email with attachment as a layout based report. One of the email bodies.
		/// </summary>
		AssessmentLayoutReport = 201,

		/// <summary>
		/// A scheduled task which should generate an email with attachment as a group/person administration based report
		/// </summary>
		AdministrationReport = 202,

		/// <summary>
		/// A scheduled task which should generate an email with attachment as a medical/person injury based report
		/// </summary>
		MedicalReport = 203,

		/// <summary>
		/// A scheduled task which simply sends a reminder email to a set of users
		/// </summary>
		Reminder = 204,

		/// <summary>
		/// A scheduled task which should generate an email with attachment as a layout based report. One of the email bodies.
		/// </summary>
		MedicalLayoutReport = 209,

		/// <summary>
		/// A scheduled task which should generate an email with attachment as a group/person administration based report
		/// </summary>
		AdministrationLayoutReport = 210,

		/// <summary>
		/// A scheduled task which should regenerate the cached planning schedules for all users and send an email to selected groups html email with them - a daily version
		/// </summary>
		PlanningDailySchedule = 211,

		/// <summary>
		/// A scheduled task which should regenerate the cached planning schedules for all users and send an html email with them - a coming week version
		/// </summary>
		PlanningComingWeekSchedule = 212,

		/// <summary>
		/// A scheduled task which should de-dup certain potentially duplicate records in the SSM_Activity table
		/// </summary>
		DeleteDuplicateSSM_Activity = 213,

		/// <summary>
		/// A scheduled task which should regenerate the cached planning schedules for all users and send an html email with them - a coming week version - but only to Group members based on Group specific schedule time
		/// </summary>
		PlanningComingWeekScheduleGroupEmail = 214,


		/// <summary>
		/// A scheduled task which should delete all cloud videos from the cloud video servers after the grace period has expired
		/// </summary>
		DeleteCloudVideosFromVideoServers = 216,

		/// <summary>
		/// A scheduled task which gets the AMSWorkLoadAnalysis to run to de-dup AMS_Wellness records
		/// </summary>
		DeleteDuplicateSSM_Wellness = 219,

		/// <summary>
		/// A scheduled task which gets the AMSWorkLoadAnalysis to run to create missing Clip records
		/// </summary>
		UpdateMissingClips = 220,

		/// <summary>
		/// A scheduled task which generate an email with attachment as a layout based report for all opposition analysis assessments and sends it to all the ClubManager GetScheduledTasksForAllAdminManagers
		/// </summary>
		OppositionAnalysisAssessmentsReport = 222,

		/// <summary>
		/// A scheduled task which should check servers for video files to check they are present and update the database
		/// </summary>
		ScanServersForVideoFiles = 224,

		/// <summary>
		/// A scheduled task which should check servers for non-video files to check they are present and update the database
		/// </summary>
		ScanServersForNonVideoFiles = 225,

		/// <summary>
		/// A scheduled task which should delete old PerformanceTuningAudit records
		/// </summary>
		DeleteOldPerformanceTuningAudits = 226,

		/// <summary>
		/// Task to import GPS Ball Data to Database 
		/// </summary>
		GPS_Import_Ball_Data = 228,

		/// <summary>
		/// Task to open field from AMS 
		/// </summary>
		OpenField_RefreshAMSMappings = 229,

        /// <summary>
        /// Task to import GPS Load Data to Database 
        /// </summary>
        GPS_Import_Load_Data = 230,

		/// <summary>
		/// A scheduled task which gets the AMSWorkLoadAnalysis to run to create missing Clip records for exports in the last three days
		/// </summary>
		UpdateMissingClipsRecentOnly = 231,

        /// <summary>
        /// A scheduled task which gets the AMSWorkLoadAnalysis to create AMSConversation records for League Matches that have recently ended since the last run
        /// </summary>
        CreateConversationsForMatches = 232,

        /// <summary>
        /// A scheduled task which should delete old PreEncodings video files
        /// </summary>
        DeleteOldPreEncodingVideos = 233,

		/// <summary>
		/// A scheduled task which updates the report run statistics on those reports that have been run
		/// </summary>
		UpdateReportRunStats = 234,

        /// <summary>
        /// A scheduled task which gets the AMSConsolidatedSynchronisation to export newly updated leagues matches with event counts above a threshold 
        /// which have not been transferred to domo
        /// </summary>
        ExportMatchesToDomo = 235,

		/// <summary>
		/// A scheduled task which updates the group memberships based on user rankings
		/// </summary>
		UpdateGroupMembershipsFromRankings = 237,

		/// <summary>
		/// A scheduled task which should de-dup certain GPS Ball records in the GPS_PV_Ball_Data & GPS_Team_Ball_Data tables
		/// </summary>
		Delete_Duplicated_GPS_Records_Ball = 238,

		/// <summary>
		/// A scheduled task which should de-dup certain GPS Load records in the GPS_PV_Data & GPS_Team_Data tables
		/// </summary>
		Delete_Duplicated_GPS_Records_Load = 239,

        /// <summary>
        /// A scheduled task which gets the AMSWorkLoadAnalysis to run to update the preferred video server for the clip by matching against the ip address
        /// </summary>
        UpdatePreferredVideoServerByIPAddress = 240,

        /// <summary>
        /// A scheduled task which rebuilds quick to run database indexes
        /// </summary>
        RebuildDBIndexesFast = 241,

        /// <summary>
        /// A scheduled task which rebuids slow database indexes
        /// </summary>
        RebuildDBIndexesSlow = 242,

        /// <summary>
        /// A scheduled task which deletes old GPS / Wellness and HRM health data
        /// </summary>
        DeleteOldHealthData = 243,

		/// <summary>
		/// A scheduled task which gets the AMSConsolidatedSynchronisation to export newly updated leagues matches with event counts above a threshold
		/// which have not been transferred to the consolidated analytics database - latest month based only
		/// </summary>
		ExportMatchesToConsolidatedDB_RecentOnly = 244,

		/// <summary>
		/// A scheduled task which gets the AMSConsolidatedSynchronisation to export newly updated leagues matches with event counts above a threshold
		/// which have not been transferred to the consolidated analytics database - all matches
		/// </summary>
		ExportMatchesToConsolidatedDB_All = 245,

        /// <summary>
        /// A scheduled task that imports sonic health data
        /// </summary>
        SonicHealthImport = 246,

        /// <summary>
        /// A scheduled task which should regenerate the cached planning schedule for all users that have recently edited sessions
        /// </summary>
        PlanningCalendar = 247,

		/// <summary>
		/// A scheduled task to open vald dashboard
		/// </summary>
		Vald_ForceDeck_RefreshAMSMappings = 248,

        /// <summary>
        /// A scheduled task to open vald dashboard
        /// </summary>
        Vald_DashBord_RefreshAMSMappings = 249,

		/// <summary>
		/// A scheduled task sync vald data
		/// </summary>
		Vald_ForceDeck_SyncData = 250,

        /// <summary>
        /// A scheduled task sync vald dashboard data
        /// </summary>
        Vald_DashBord_SyncData = 251,

		/// <summary>
		/// A scheduled task to import XY Video data
		/// </summary>
		XYVideoImport = 252,

        /// <summary>
        /// A scheduled task which updates the Match Missed Injury Statistics
        /// </summary>
        UpdateMatchesMissedInjuryStatistics = 253,

		/// <summary>
		/// A scheduled task which deletes old email logs
		/// </summary>
		DeleteOldEmailLogs = 254,

        /// <summary>
        /// A scheduled task which converts GA databases from collation to code page
        /// </summary>
        ConvertGADatabases = 255,
        
        /// <summary>
		/// A scheduled task sync vald Dynamo data
		/// </summary>
		Vald_Dynamo_SyncData = 256,

		/// <summary>
		/// A scheduled task which synchronises users to the public web site
		/// </summary>
		SyncUsersToFenlaNorCom = 257,

        /// <summary>
        /// A scheduled task to import consulting Match concussion codes
        /// </summary>
        MatchConcussionCodedEventsImport = 258,
        /// <summary>
        /// Task to import GPS Ball Data to Database 
        /// </summary>
        GPS_Import_Ball_Data_Fast = 259,
        /// <summary>
        /// Task to import GPS Load Data to Database 
        /// </summary>
        GPS_Import_Load_Data_Fast = 260,
    }

	/// <summary>
	/// When a scheduled task is to be in a repeating fashion, this enum is used to indicate the unit by which the repeating count is described in;
	/// e.g. Repeat every 6 Hours, Repeat every 1 day, Repeat every 2 months
	/// </summary>
	public enum ScheduledTaskEveryCountUnit
	{
		/// <summary>
		/// An unknown Unit - this indicates some internal error/problem
		/// </summary>
		Unknown = 28,

		/// <summary>
		/// Repeat Task - every N hours
		/// </summary>
		Hourly = 100,

		/// <summary>
		/// Repeat Task - every N days
		/// </summary>
		Daily = 101,

		/// <summary>
		/// Repeat Task - every N months
		/// </summary>
		Monthly = 103
	}


/// <summary>
	/// When a scheduled task initially starts and is repeated (if requested) at some point in the future, this enum is used to indicate the unit by which the offset is described in;
	///  e.g. Start in 6 months, 
	/// </summary>
	public enum ScheduledTaskDateOffsetUnit
	{
		/// <summary>
		/// An unknown Unit - this indicates some internal error/problem
		/// </summary>
		Unknown = 28,

		/// <summary>
		/// Hours based offset
		/// </summary>
		Hours = 600,

		/// <summary>
		/// Days based offset
		/// </summary>
		Days = 601,

		/// <summary>
		/// Months based offset
		/// </summary>
		Months = 603,

		/// <summary>
		/// Years based offset
		/// </summary>
		Years = 604
	}

	/// <summary>Field index enum for the ScheduledTaskEntity. </summary>
	[Obfuscation(Exclude=true)]
	public enum ScheduledTaskFieldIndex
	{
		/// <summary>The Id field.</summary>
		fldId,
		/// <summary>The fldName field.</summary>
		fldName,
		/// <summary>The fldCreator field.</summary>
		fldCreator,
		/// <summary>The fldModifiedBy field.</summary>
		fldModifiedBy,
		/// <summary>The fldDateCreatedUTC field.</summary>
		fldDateCreatedUTC,
		/// <summary>The fldDateModifiedUtc field.</summary>
		fldDateModifiedUtc,
		/// <summary>The fldStartDate field.</summary>
		fldStartDate,
		/// <summary>The fldCreatorTimeZoneDescription field.</summary>
		fldCreatorTimeZoneDescription,
		/// <summary>The fldEveryCount field.</summary>
		fldEveryCount,
		/// <summary>The fldEveryCountUnit field.</summary>
		fldEveryCountUnit, 
		/// <summary>The fldDateNextScheduledUTC field.</summary>
		fldDateNextScheduledUTC,
		/// <summary>The fldUsePrimaryEmail field.</summary>
		fldUsePrimaryEmail,
		/// <summary>The fldUseSecondaryEmail field.</summary>
		fldUseSecondaryEmail,
		/// <summary>The fldUsePushNotifications field.</summary>
		fldUsePushNotifications,
		/// <summary>The fldIsActive field.</summary>
		fldIsActive,
		/// <summary>The fldEndDateUtc field.</summary>
		fldEndDateUtc,	
		/// <summary>The fldDateLastRunStartedUtc field.</summary>
		fldDateLastRunStartedUtc,
		/// <summary>The fldElapsedMillisecs field.</summary>
		fldElapsedMillisecs,
		/// <summary>The fldRecipientUtcOffset field.</summary>
		fldRecipientUtcOffset,

		/// <summary>
		/// The two try-combine fields were appended after fldRecipientUtcOffset, so all earlier
		/// indexes keep their values.
		/// </summary>
		fldTryCombine,
		fldTryCombineBreakdownType,

		/// <summary>
		/// Twenty-one fields precede Count, so Count is 21.
		/// </summary>
		Count
	}
}
