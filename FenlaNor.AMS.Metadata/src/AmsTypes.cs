/*
 * Defines only enums, in two kinds. The field-index enums give each member its zero-based column
 * position and end with Count. The code enums give fixed numbers to audit kinds, auto-number keys,
 * notification templates, entity kinds, and display or sort options. Since nothing here runs, the
 * rules that matter are about the numbers themselves: an implicit member is one more than the
 * member before it, several enums share Unknown = 28, and a few enums give two names the same
 * value.
 */
using System;
using System.Drawing;
using System.Web;
using System.IO;
using System.Net.Mail;
using System.Reflection;

using DalneTor.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
	#region ADOTypes

	/// <summary>
	/// Each member's value is its zero-based position, from fldAudit 0 to fldRole 10, so Count is
	/// 11: one past the last field and equal to the number of fields. Every FieldIndex enum below
	/// works the same way, with no explicit values. Adding, removing or reordering a member shifts
	/// every later position and Count with it.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum AuditFieldIndex
	{
		fldAudit,
		fldPerson,
		fldDateTime,
		fldIPAddress,
		fldAction,
		fldAuditItem,
		fldKeyValue1,
		fldKeyValue2,
		fldText,
		fldRegion,
		fldRole,

		Count
	}

	/// <summary>
	/// Every member has an explicit value, and the numbers have gaps, so a new member needs a
	/// number of its own; reusing a number makes two names compare equal. Unknown is 28, the same
	/// number Unknown has in every other enum here that declares one. None (16) is a different
	/// value from Unknown.
	/// </summary>
	public enum AuditType
	{
		Person = 1,
		CodeType = 2,
		Code = 3,
		Group = 6,
		Assessment = 9,
		AssessmentLayout = 10,
		ReportTemplate = 11,
		Benchmark = 12,
		Role = 13,
		File = 14,
		Folder = 15,
		None = 16,
		RunReport = 19,
		Consultation = 23,
		Sync = 24,
		Conversion = 25,
		Logon_AMS = 26,
		Unknown = 28,
		MedicalView = 29,
		Logoff_AMS = 30,
		LogonFailure = 32,
		Password = 35,
		ElearnCompleteQuiz = 36,
		ElearnViewSlides = 37,
		Tournament = 39,
		Venue = 40,
		PersonMedicalAlert = 42,
		AssetAccess = 45,
		Region = 48,
		Silverlight_OutOfBrowser = 49,
		PersonRole = 50,
		Season = 52,
		Series = 53,
		Club = 54,
		Player = 55,
		Round = 56,
		Match = 57,
		Coach = 58,
		Country = 59,
		Official = 60,
		ScheduledTask = 61,
		RegistrationRequest = 62,
		MedicalEvent = 63,
		DraftAssessmentReminder = 64,
		DraftConsultationReminder = 65,
		GroupMembership = 66,
		LogonUnusual = 67,
		Logon_AMS_Webservice = 68,
		DbTrace = 70,
		PageTrace = 71,
		KnowledgeBase = 72,
		DbManagement = 73,
		PersonScheduling = 76,
		SendEmail = 77,
		LegalAgreement = 79,
		WebServiceCall = 81,
		Playlist = 82,
		SelectEvents = 83,
		MatchScoreCard = 84,
		AlertTemplate = 85,
		GetDataCompleted = 86,
		SetData = 87,
		SCPersonSession = 88,
		GetUserCredentials = 89,
		GetDataStarted = 90,
		MatchView = 91,
		ICS_Request = 92,
		GetDataFailed = 93,
		/// <summary>
		/// The eight reasons from 94 to 101 follow AuthenticationStatusCode's order from
		/// RoleMembershipExpired 0 to PasswordExpired 7, so each one is 94 plus the matching code.
		/// For example, PasswordMismatch 4 lines up with GetDataFailed_PasswordMismatch 98. Plain
		/// GetDataFailed (93) sits just before this run.
		/// </summary>
		GetDataFailed_RoleMembershipExpired = 94,
		GetDataFailed_TimestampMismatch = 95,
		GetDataFailed_RoleMembershipIdMismatch = 96,
		GetDataFailed_RoleMembershipNotFound = 97,
		GetDataFailed_PasswordMismatch = 98,
		GetDataFailed_NotActive = 99,
		GetDataFailed_PersonNotFound = 100,
		GetDataFailed_PasswordExpired = 101,
		NotificationNotSent = 102,
		SCType = 103,
		PublicPasswordResetFailure = 106,
		SCExercise = 107,
		HomePageRunReport = 108,
		Conversation = 109,
		ConversationThread = 110,
		ConversationThreadComment = 111,
		GroupCalendar = 112,
		PrivacyForgetMe = 113,
		PrivacyGetMyData = 114,
		PersonPreference = 116,
		SCTag = 117,
		SCExerciseTag = 118,
		SCProgram = 119,
		SCWeek = 120,
		SCSession = 121,
		SCSessionElement = 122,
		AppReportRun = 123,
		SPPGetCricketMatchStats = 124,
		SPPGetAmsRatings = 125,
		SPPGetAmsRatingAggregateBenchmarks = 126,
		SPPGetAmsGoals = 127,
		SPPGetAmsRoles = 128,
		SPPGetAmsGroups = 129,
		SPPGetAmsGroupMemberships = 130,
		SPPGetAmsPersons = 131,
		HealthData = 132,
		SCPersonSessionBatch = 133,
		PersonIdentity = 134,
		WebServiceTrace = 135,
		ConversationThreadRole = 136,
		/// <summary>
		/// LogonFailure_PendingApproval (137) is a separate value from LogonFailure (32), and
		/// Logon_AMS_Webservice (68) is separate from Logon_AMS (26). A comparison against the
		/// shorter name alone does not match these members.
		/// </summary>
		LogonFailure_PendingApproval = 137,
		SCExerciseComment = 138,
		HomePageRunPublishedReport = 139,
		RunPublishedReport = 140,
		AppPublishedReportRun = 141,
	}

	/// <summary>
	/// Only the first member and Success are explicit. The failure reasons count up from 0 to
	/// PasswordExpired 7, and Success jumps to 100. New failure members added after PasswordExpired
	/// take 8, 9 and so on, and they stay clear of Success until the run passes 99.
	/// </summary>
	public enum AuthenticationStatusCode
	{
		RoleMembershipExpired = 0,
		TimestampMismatch,
		RoleMembershipIdMismatch,
		RoleMembershipNotFound,
		PasswordMismatch,
		NotActive,
		PersonNotFound,
		PasswordExpired,
		Success = 100
	}

	/// <summary>
	/// fldType is 0 and fldNext is 1, so Count is 2.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum AutoNumberFieldIndex
	{
		fldType,
		fldNext,

		Count
	}

	/// <summary>
	/// Four pairs share a value: Assessment and Layout are both 102, File and Folder 116, Person
	/// and Group 122, and Alert and AlertTemplate 142. The names in a pair compare equal and cannot
	/// both be case labels in one switch. Enum.ToString on such a value may return either name.
	/// </summary>
	public enum AutoNumberType
	{
		Audit = 100,
		Assessment = 102,
		Layout = 102,
		AssessmentHistory = 104,
		LayoutHistory = 105,
		AssessmentBatch = 106,
		AssessmentArea = 107,
		Benchmark = 108,
		BenchmarkSet = 109,
		Code = 110,
		Role = 113,
		ReportLayout = 114,
		ReportLayoutChartSettings = 115,
		File = 116,
		Folder = 116,
		Notification = 118,
		NotificationThread = 119,
		Person = 122,
		Group = 122,
		PersonHistory = 124,
		PersonIdentity = 125,
		Membership = 126,
		InjuryCode = 127,
		AssetAccess = 128,
		Consultation = 129,
		MedicalEvent = 130,
		PersonMedicalAlert = 131,
		Favourite = 132,
		Tournament = 133,
		TournamentType = 134,
		PersonScheduleItem = 135,
		PersonLegalAgreement = 136,
		ScheduledTask = 137,
		ScheduledTaskToPayload = 138,
		DepthChart = 139,
		PersonRank = 140,
		PendingRegistration = 141,
		Alert = 142,
		AlertTemplate = 142,
		DeleteQueue = 144,
		HealthDataPoint = 145,
		SCProgram = 146,
		SCExercise = 147,
		SCWeek = 148,
		SCSession = 149,
		SCSessionElement = 150,
		SCSessionGroup = 151,
		SCPersonProgram = 152,
		SCPersonWeek = 153,
		SCPersonSession = 154,
		SCEntitySessionExercise = 155,
		SCPersonSessionBatch = 156,
		SCTag = 157,
		SCLevel = 158,
		SCType = 159,
		SCExerciseType = 160,
		SCExerciseTag = 161,
		SCOneRM = 162,
		SCOneRMTag = 163,
		SCPersonOneRM = 164,
		PersonSessionHistory = 165,
		AppActivity = 166,
		SvgItem = 167,
		ConversationLayout = 168,
		Conversation = 169,
		ConversationHistory = 170,
		ConversationThread = 171,
		ConversationThreadHistory = 172,
		ConversationThreadComment = 173,
		ConversationThreadCommentHistory = 174,
		PendingUpload = 175,
		GAMatch = 176,
		User = 177,
		UserSite = 178,
		FatalLog = 179,
		ConversationThreadPersonRole = 180,
		SCPersonProgramBatch = 181,
		GroupMemberHistory = 182,
		RoleMemberHistory = 183,
		SCExerciseComment = 184,
		PublishedReport = 185,
		APIHealthDataPointID = 186,
	}

	/// <summary>
	/// Positions run in contiguous numbered series. The cut-off values fldCutOff0 to 9 sit at 4 to
	/// 13, and the names fldCutOffName0 to 10 sit at 14 to 24. So fldCutOff0 + i and fldCutOffName0
	/// + i reach slot i only while no member is inserted inside a series. Each name and colour
	/// series has eleven slots (0 to 10), against ten for the cut-off values.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum BenchmarkFieldIndex
	{
		fldBenchmark,
		fldBenchmarkSet,
		fldGroup,
		fldCutOffCount,
		fldCutOff0,
		fldCutOff1,
		fldCutOff2,
		fldCutOff3,
		fldCutOff4,
		fldCutOff5,
		fldCutOff6,
		fldCutOff7,
		fldCutOff8,
		fldCutOff9,
		fldCutOffName0,
		fldCutOffName1,
		fldCutOffName2,
		fldCutOffName3,
		fldCutOffName4,
		fldCutOffName5,
		fldCutOffName6,
		fldCutOffName7,
		fldCutOffName8,
		fldCutOffName9,
		fldCutOffName10,
		fldCutOffColorARGB0,
		fldCutOffColorARGB1,
		fldCutOffColorARGB2,
		fldCutOffColorARGB3,
		fldCutOffColorARGB4,
		fldCutOffColorARGB5,
		fldCutOffColorARGB6,
		fldCutOffColorARGB7,
		fldCutOffColorARGB8,
		fldCutOffColorARGB9,
		fldCutOffColorARGB10,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUTC,
		fldDateModifiedUtc,
		/// <summary>
		/// The fore-colour series resumes after the four creator and date fields, at 40 to 50. It
		/// is not adjacent to the colour series at 25 to 35, so an offset from one series does not
		/// carry over to the other.
		/// </summary>
		fldCutOffForeColorARGB0,
		fldCutOffForeColorARGB1,
		fldCutOffForeColorARGB2,
		fldCutOffForeColorARGB3,
		fldCutOffForeColorARGB4,
		fldCutOffForeColorARGB5,
		fldCutOffForeColorARGB6,
		fldCutOffForeColorARGB7,
		fldCutOffForeColorARGB8,
		fldCutOffForeColorARGB9,
		fldCutOffForeColorARGB10,
		fldGender,
		fldMinAge,
		fldMaxAge,
		fldPerson,
		fldMinimumReasonableValue,
		fldMaximumReasonableValue,
		/// <summary>
		/// The hover colours occupy 57 to 67 and the hover fore-colours 68 to 78, after the gender,
		/// age, person and reasonable-value fields at 51 to 56. That makes Count 79.
		/// </summary>
		fldCutOffColorHoverARGB0,
		fldCutOffColorHoverARGB1,
		fldCutOffColorHoverARGB2,
		fldCutOffColorHoverARGB3,
		fldCutOffColorHoverARGB4,
		fldCutOffColorHoverARGB5,
		fldCutOffColorHoverARGB6,
		fldCutOffColorHoverARGB7,
		fldCutOffColorHoverARGB8,
		fldCutOffColorHoverARGB9,
		fldCutOffColorHoverARGB10,
		fldCutOffForeColorHoverARGB0,
		fldCutOffForeColorHoverARGB1,
		fldCutOffForeColorHoverARGB2,
		fldCutOffForeColorHoverARGB3,
		fldCutOffForeColorHoverARGB4,
		fldCutOffForeColorHoverARGB5,
		fldCutOffForeColorHoverARGB6,
		fldCutOffForeColorHoverARGB7,
		fldCutOffForeColorHoverARGB8,
		fldCutOffForeColorHoverARGB9,
		fldCutOffForeColorHoverARGB10,
	 
		Count
	}

	/// <summary>
	/// Six positions, from fldBenchmarkSet 0 to fldDateModifiedUtc 5, so Count is 6.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum BenchmarkSetFieldIndex
	{
		fldBenchmarkSet,
		fldName,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,

		Count
	}

	/// <summary>
	/// Apart from Unknown = 28, the numbers in this enum and in CategoryValue never coincide.
	/// SleepAnalysis is 4000 and the CategoryValue members run from 8000 to 8005.
	/// </summary>
	public enum CategoryType
	{
		Unknown = 28,
		SleepAnalysis = 4000,
	}

	public enum CategoryValue
	{
		Unknown = 28,
		InBed = 8000,
		Asleep = 8001,
		Awake = 8002,
		AsleepREM = 8003,
		AsleepCore = 8004,
		AsleepDeep = 8005,
	}

	/// <summary>
	/// fldCodeType is 0 and fldSelectedForegroundColor is 12, giving Count 13. The four colour
	/// fields are the last positions, 9 to 12.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum CodeFieldIndex
	{
		fldCodeType,
		fldCode,
		fldText,
		fldDescription,
		fldSortOrder,
		fldIsActive,
		fldIsDefault,
		fldIntegerValue,
		fldFloatValue,
		fldBackgroundColor,
		fldForegroundColor,
		fldSelectedBackgroundColor,
		fldSelectedForegroundColor,
		Count
	}

    /// <summary>
    /// All values are explicit. Each template from DoctorConsultationPlain 1 to
    /// PersonalPlaylistUploadedPlain 48 has a Text_ twin in the run from 49 to 95. Unknown 28 sits
    /// inside the first run with no twin, so the gap between twins is 48 before it and 47 after it.
    /// For example, AgedDraftAssessmentReplyToAddress 27 pairs with 75, and
    /// AgedDraftAssessmentReplyToText 29 pairs with 76.
    /// </summary>
    public enum CodeId_NotificationTemplate
    {
        DoctorConsultationPlain = 1,
        DoctorConsultationContent = 2,
        DoctorConsultationPDF = 3,
        PhysioConsultationPlain = 4,
        PhysioConsultationContent = 5,
        PhysioConsultationPDF = 6,
        PsychologistConsultationPlain = 7,
        PsychologistConsultationContent = 8,
        PsychologistConsultationPDF = 9,
        GroupResourceUploadedPlain = 10,
        GroupResourceUploadedContent = 11,
        GroupResourceUploadedPDF = 12,
        GlobalResourceUploadedPlain = 13,
        GlobalResourceUploadedContent = 14,
        GlobalResourceUploadedPDF = 15,
        Elearning = 16,
        ExpiredRolesNotification = 17,
        AssessmentsAddedGroupMemberAuto = 18,
        AssessmentsAddedGroupMemberManual = 19,
        AssessmentsAddedMeByAnyoneAuto = 20,
        AssessmentsAddedMeByAnyoneManual = 21,
        MassageTherapyConsultationPlain = 22,
        MassageTherapyConsultationContent = 23,
        MassageTherapyConsultationPDF = 24,
        PersonAdded = 25,
        AgedDraftAssessment = 26,
        AgedDraftAssessmentReplyToAddress = 27,
        Unknown = 28,
        AgedDraftAssessmentReplyToText = 29,
        AgedDraftConsultation = 30,
        AgedDraftConsultationReplyToAddress = 31,
        AgedDraftConsultationReplyToText = 32,
        AssessmentAlert = 33,
        NutritionConsultationPlain = 34,
        NutritionConsultationContent = 35,
        NutritionConsultationPDF = 36,
        AssessmentReport = 37,
        ExportGrid = 38,
        StatusUpdatePlain = 39,
        StatusUpdateContent = 40,
        StatusUpdatePDF = 41,
        PersonalResourceUploadedPlain = 42,
        MatchImportedWithTrx = 43,
        MatchImportedNoTrx = 44,
        GroupPlaylistUploadedPlain = 45,
        PersonalPlaylistUploadedPlain = 48,

        Text_DoctorConsultationPlain = 49,
        Text_DoctorConsultationContent = 50,
        Text_DoctorConsultationPDF = 51,
        Text_PhysioConsultationPlain = 52,
        Text_PhysioConsultationContent = 53,
        Text_PhysioConsultationPDF = 54,
        Text_PsychologistConsultationPlain = 55,
        Text_PsychologistConsultationContent = 56,
        Text_PsychologistConsultationPDF = 57,
        Text_GroupResourceUploadedPlain = 58,
        Text_GroupResourceUploadedContent = 59,
        Text_GroupResourceUploadedPDF = 60,
        Text_GlobalResourceUploadedPlain = 61,
        Text_GlobalResourceUploadedContent = 62,
        Text_GlobalResourceUploadedPDF = 63,
        Text_Elearning = 64,
        Text_ExpiredRolesNotification = 65,
        Text_AssessmentsAddedGroupMemberAuto = 66,
        Text_AssessmentsAddedGroupMemberManual = 67,
        Text_AssessmentsAddedMeByAnyoneAuto = 68,
        Text_AssessmentsAddedMeByAnyoneManual = 69,
        Text_MassageTherapyConsultationPlain = 70,
        Text_MassageTherapyConsultationContent = 71,
        Text_MassageTherapyConsultationPDF = 72,
        Text_PersonAdded = 73,
        Text_AgedDraftAssessment = 74,
        Text_AgedDraftAssessmentReplyToAddress = 75,
        Text_AgedDraftAssessmentReplyToText = 76,
        Text_AgedDraftConsultation = 77,
        Text_AgedDraftConsultationReplyToAddress = 78,
        Text_AgedDraftConsultationReplyToText = 79,
        Text_AssessmentAlert = 80,
        Text_NutritionConsultationPlain = 81,
        Text_NutritionConsultationContent = 82,
        Text_NutritionConsultationPDF = 83,
        Text_AssessmentReport = 84,
        Text_ExportGrid = 85,
        Text_StatusUpdatePlain = 86,
        Text_StatusUpdateContent = 87,
        Text_StatusUpdatePDF = 88,
        Text_PersonalResourceUploadedPlain = 89,
        Text_MatchImportedWithTrx = 90,
        Text_MatchImportedNoTrx = 91,
        Text_GroupPlaylistUploadedPlain = 92,
        Text_PersonalPlaylistUploadedPlain = 95,

        /// <summary>
        /// From here to 119, each template and its Text_ twin take adjacent numbers, template
        /// first: AppLargeDownloadNotification is 98 and its twin is 99.
        /// </summary>
        AppLargeDownloadNotification = 98,
        Text_AppLargeDownloadNotification = 99,
        AppAuthenticationFailedNotification = 100,
        Text_AppAuthenticationFailedNotification = 101,
        ConsultationAddedWithoutPlayerAccess = 102,
        Text_ConsultationAddedWithoutPlayerAccess = 103,
        AppFirstTimeRun = 104,
        Text_AppFirstTimeRun = 105,
        InjuryStatusChange = 106,
        Text_InjuryStatusChange = 107,
        MedicalAssessmentAddedWithoutPlayerAccess = 108,
        Text_MedicalAssessmentAddedWithoutPlayerAccess = 109,
        ConsultationAddedPendingConsent = 110,
        Text_ConsultationAddedPendingConsent = 111,
        MedicalAssessmentAddedPendingConsent = 112,
        Text_MedicalAssessmentAddedPendingConsent = 113,

		LegacyAppRunNotification = 116,
        Text_LegacyAppRunNotification = 117,

        RequestAccessToPersonNotification = 118,
        Text_RequestAccessToPersonNotification = 119,

		/// <summary>
		/// From 120 on, each block lists its templates first and then their Text_ twins in the same
		/// order. For example, AssessmentsAddedMeNotByMeAuto 120 pairs with 122, and
		/// SAndCConsultationPDF 146 pairs with 149.
		/// </summary>
		AssessmentsAddedMeNotByMeAuto = 120,
        AssessmentsAddedMeNotByMeManual = 121,
        Text_AssessmentsAddedMeNotByMeAuto = 122,
        Text_AssessmentsAddedMeNotByMeManual = 123,

        MatchImportedFeaturingMeWithTrx = 124,
        MatchImportedFeaturingMeNoTrx = 125,
        Text_MatchImportedFeaturingMeWithTrx = 126,
        Text_MatchImportedFeaturingMeNoTrx = 127,

        InjuryStatusChangeUnavailable = 128,
        Text_InjuryStatusChangeUnavailable = 129,

        VideoLibraryItemAddedAboutMePlain = 130,
        Text_VideoLibraryItemAddedAboutMePlain = 131,

        GroupMemberPlaylistUpdatedPlain = 132,
        GroupPlaylistUpdatedPlain = 133,
        PersonalPlaylistUpdatedPlain = 134,
        Text_GroupMemberPlaylistUpdatedPlain = 135,
        Text_GroupPlaylistUpdatedPlain = 136,
        Text_PersonalPlaylistUpdatedPlain = 137,
        
        PhysioInterventionConsultationPlain = 138,
        PhysioInterventionConsultationContent = 139,
        PhysioInterventionConsultationPDF = 140,
        Text_PhysioInterventionConsultationPlain = 141,
        Text_PhysioInterventionConsultationContent = 142,
        Text_PhysioInterventionConsultationPDF = 143,

        SAndCConsultationPlain = 144,
        SAndCConsultationContent = 145,
        SAndCConsultationPDF = 146,

        Text_SAndCConsultationPlain = 147,
        Text_SAndCConsultationContent = 148,
        Text_SAndCConsultationPDF = 149,
    }

	/// <summary>
	/// Eight positions, from fldCodeType 0 to fldHasColors 7, so Count is 8.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum CodeTypeFieldIndex
	{
		fldCodeType,
		fldDescription,
		fldSortOrder,
		fldIsSystemOnly,
		fldUseForCodeTypeDropDown,
		fldValueType,
		fldIsActive,
		fldHasColors,
		Count
	}

	/// <summary>
	/// Five positions: the two id fields at 0 and 1, then the string, integer and float value
	/// fields at 2 to 4.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum ConsultationFieldFieldIndex
	{
		fldConsultationId,
		fldLayoutFieldId,
		fldStringValue,
		fldIntegerValue,
		fldFloatValue,

		Count
	}

	/// <summary>
	/// Forty-one positions, from fldConsultation 0 to fldCreatorHasNoAccessToPersonOnDate 40, so
	/// Count is 41. For instance, fldIsDraft is 32 and fldInjuryCode is 37.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum ConsultationFieldIndex
	{
		fldConsultation,
		fldConsultationType,
		fldPerson,
		fldMedicalEvent,
		fldConsultant,
		fldDateConsulted,
		fldChronicity,
		fldHistory,
		fldPhysicalExamination,
		fldDiagnosticTestResults,
		fldDiagnosis,
		fldTreatment,
		fldManagementPlan,
		fldSecurityLevel,
		fldConsultationMedicalType,
		fldTrainingRestrictions,
		fldPlayingRestrictions,
		fldTrainingRestrictionsText,
		fldPlayingRestrictionsText,
		fldCreatedBy,
		fldDateCreated,
		fldUpdatedBy,
		fldDateUpdated,
		fldConsentObtained,
		fldWitnessedBy,
		fldGroup,
		fldActionFollowUpRequiredAthlete,
		fldActionFollowUpRequiredPsychologist,
		fldConsentNotes,
		fldConsentOptionDropDown,
		fldSite,
		fldSummaryPsychologist,
		fldIsDraft,
		fldConsultationTimeOfDayId,
		fldConsultationLength,
		fldLayout,
		fldInjuryStatus,
		fldInjuryCode,
		fldAutoNotificationEnabled,
		fldAutoCommitWithMedicalConsentUpdate,
		fldCreatorHasNoAccessToPersonOnDate,

		Count
	}

	/// <summary>
	/// The values are explicit and start at 1, so a zero-initialized ConsultationType names no
	/// member at all, not even Unknown (28).
	/// </summary>
	public enum ConsultationType
	{
		Initial = 1,
		Followup = 2,
		Unknown = 28
	}

    /// <summary>
    /// None is 1, not 0, so the default zero value of this enum is not None.
    /// </summary>
    public enum ConversationAutoGenType
    {
        None = 1,
        Stats = 2,
        Time = 3,
    }

	public enum ConversationEntityType
	{
		Unknown = 28,
		Match = 100,
		PersonFolder = 400,
		Group = 500
	}

	[Obfuscation(Exclude = true)]
	public enum ConversationFieldIndex
	{
		fldId,
		fldEntityType,
		fldEntityId,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		fldText,
		fldRegion,
		fldSubEntityId,
		Count
	}

	/// <summary>
	/// Match is defined by reference to ConversationEntityType.Match rather than as a literal, so
	/// both stay 100 and a Match value casts between the two enums unchanged. No other member is
	/// mirrored this way.
	/// </summary>
	public enum ConversationHistoryEntityType
	{
		Match = ConversationEntityType.Match
	}

	/// <summary>
	/// This enum adds fldConversationHistoryId at the front, so each shared field sits one position
	/// later than in ConversationFieldIndex; fldText, for example, is 8 here and 7 there.
	/// fldSubEntityId has no counterpart, and the two update fields at 10 and 11 make Count 12
	/// against 10.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum ConversationHistoryFieldIndex
	{
		fldConversationHistoryId,
		fldConversationId,
		fldEntityType,
		fldEntityId,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		fldText,
		fldRegion,
		fldDateLastUpdatedUtc,
		fldLastUpdatedById,

		Count
	}

	/// <summary>
	/// Thirty-four positions. The second rating and trigger fields come late in the list:
	/// fldRatingCodeTypeId is 7 but fldRatingCodeTypeId2 is 22, and fldTriggerCodeTypeId is 15 but
	/// fldTriggerCodeTypeId2 is 33.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum ConversationLayoutFieldIndex
	{
		fldId,
		fldTitle,
		fldFilterTitle,
		fldSortOrder,
		fldShowAddThread,
		fldShowAttachedFile,
		fldShowTVTimeOnAddThread,
		fldRatingCodeTypeId,
		fldIsActive,
		fldThreadSortOrder,
		fldIsRatingRequired,
		fldNewClipText,
		fldAllowCommentsWithoutMatchAccess,
		fldCanBeSendTarget,
		fldAutoGenType,
		fldTriggerCodeTypeId,
		fldValidationRule,
		fldErrorText,
		fldCanBeSendToCurrentMatchTarget,
		fldEventRefLevelId,
		fldEventRefItemKeys,
		fldAllowEditConversation,
		fldRatingCodeTypeId2,
		fldIsRatingRequired2,
		fldAllowEditingIfUnknownCreator,
		fldShowSelectVideoSource,
		fldEntityType,
		fldRatingQualifierId2,
		fldRatingDefaultValueId2,
		fldThreadDefaults,
		fldThreadRoleCodeTypeId,
		fldThreadRoleDefaultValueId,
		fldRoleQualifierId,
		fldTriggerCodeTypeId2,

		Count
	}

	[Obfuscation(Exclude = true)]
	public enum ConversationThreadCommentFieldIndex
	{
		fldId,
		fldParentThreadId,
		fldParentCommentId,
		fldText,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		Count
	}

	/// <summary>
	/// This enum also prepends its own id, so fldParentThreadId is 1 in the comment index and 2
	/// here. It adds fldDateLastUpdatedUtc and fldLastUpdatedById at 9 and 10, giving Count 11
	/// against 8.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum ConversationThreadCommentHistoryFieldIndex
	{
		fldConversationThreadCommentHistoryId,
		fldConversationThreadCommentId,
		fldParentThreadId,
		fldParentCommentId,
		fldText,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		fldDateLastUpdatedUtc,
		fldLastUpdatedById,
		Count
	}

    /// <summary>
    /// With no explicit values, TriggerAreaId is 0, Rating 1, Rating2 2 and TriggerAreaId2 3. These
    /// are not positions in ConversationThreadFieldIndex, where the same fields sit at 24, 18, 29
    /// and 32.
    /// </summary>
    public enum ConversationThreadField
    {
        TriggerAreaId,
        Rating,
        Rating2,
        TriggerAreaId2
    }

	/// <summary>
	/// fldRoleCodeTypeId is 31, and fldLong1 to fldLong9 end the list at 34 to 42, giving Count 43.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum ConversationThreadFieldIndex
	{
		fldId,
		fldConversationId,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		fldText,
		fldSortOrder,
		fldMarkInMillisecs,
		fldMarkMillisecs,
		fldMarkOutMillisecs,
		fldAngle,
		fldMatchId,
		fldCallNumber,
		fldTrxId,
		fldPeriod,
		fldTeamBatting,
		fldInning,
		fldRating,
		fldAttachedFileId,
		fldLeadInMillisecs,
		fldMarkRawMillisecs,
		fldLeadOutMillisecs,
		fldSourceThreadId,
		fldTriggerAreaId,
		fldFilename,
		fldRatingCodeTypeId,
		fldTriggerCodeTypeId,
		fldRatingCodeTypeId2,
		fldRating2,
		fldTrxType,
		fldRoleCodeTypeId,
		fldTriggerAreaId2,
		fldTriggerCodeTypeId2,
		fldLong1,
		fldLong2,
		fldLong3,
		fldLong4,
		fldLong5,
		fldLong6,
		fldLong7,
		fldLong8,
		fldLong9,
		Count
	}

	/// <summary>
	/// Positions do not line up with ConversationThreadFieldIndex, so fields must be matched by
	/// name, not by position. Two ids lead here, so fldText is 7 here and 6 there.
	/// fldDateLastUpdatedUtc and fldLastUpdatedById are inserted after fldInning at 19 and 20.
	/// There is no fldRoleCodeTypeId, and Count is 45 against 43.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum ConversationThreadHistoryFieldIndex
	{
		fldConversationThreadHistoryId,
		fldConversationThreadId,
		fldConversationId,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		fldText,
		fldSortOrder,
		fldMarkInMillisecs,
		fldMarkMillisecs,
		fldMarkOutMillisecs,
		fldAngle,
		fldMatchId,
		fldCallNumber,
		fldTrxId,
		fldPeriod,
		fldTeamBatting,
		fldInning,
		fldDateLastUpdatedUtc,
		fldLastUpdatedById,
		fldRating,
		fldAttachedFileId,
		fldLeadInMillisecs,
		fldMarkRawMillisecs,
		fldLeadOutMillisecs,
		fldSourceThreadId,
		fldTriggerAreaId,
		fldFilename,
		fldRatingCodeTypeId,
		fldTriggerCodeTypeId,
		fldRatingCodeTypeId2,
		fldRating2,
		fldTrxType,
		fldTriggerAreaId2,
		fldTriggerCodeTypeId2,
		fldLong1,
		fldLong2,
		fldLong3,
		fldLong4,
		fldLong5,
		fldLong6,
		fldLong7,
		fldLong8,
		fldLong9,
		Count
	}

	/// <summary>
	/// Three positions, from fldThreadId 0 to fldPersonId 2.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum ConversationThreadRoleFieldIndex
	{
		fldThreadId,
		fldRoleTypeId,
		fldPersonId,
		Count
	}

	/// <summary>
	/// Numbering starts at 1, so GameTimeAscending is 1 and
	/// TriggerAreaAscendingThenGameTimeAscending is 5. A zero value names no sort order.
	/// </summary>
	public enum ConversationThreadSortOrder
	{
		GameTimeAscending = 1,
		RatingAscendingThenGameTimeAscending,
		DateCreatedAscending,
		DateCreatedDescending,
		TriggerAreaAscendingThenGameTimeAscending
	}

	/// <summary>
	/// Date is 1, Time 2 and DateAndTime 3; zero is not a member.
	/// </summary>
	public enum DateTimeEntryStyle
	{
		Date = 1,
		Time,
		DateAndTime
	}

	[Obfuscation(Exclude = true)]
	public enum DeleteQueueFieldIndex
	{
		fldDeleteQueueId,
		fldTable,
		fldPKFieldList,
		fldRoleMembershipId,
		fldDateCreatedUTC,

		Count
	}

	/// <summary>
	/// Unknown keeps the shared 28, below the explicit modes at 100 and 200.
	/// </summary>
	public enum DepthChartDataMode
	{
		Unknown = 28,
		Single = 100,
		Multi = 200,
	}

	/// <summary>
	/// Fourteen positions, from fldDepthChart 0 to fldShowMode 13; fldSecurityModel sits at 7.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public enum DepthChartFieldIndex
	{
		fldDepthChart,
		fldName,
		fldIsActive,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUTC,
		fldDateModifiedUTC,
		fldSecurityModel,
		fldAccessModel,
		fldRankingColumnVisibility,
		fldRankingColumnSkillArea,
		fldRankingColumnRankArea,
		fldRatingToolOption,
		fldShowMode,
		Count
	}

	/// <summary>
	/// The model values step by hundreds, from 100 to 300, while Unknown stays at the shared 28.
	/// </summary>
	public enum DepthChartSecurityModel
	{
		Unknown = 28,
		Groups = 100,
		SpecificIndividuals = 200,
		CreatorOnly = 300,
	}

	/// <summary>
	/// Athletes is 1, Coaches 2 and Umpires 3, so a zero value is none of them.
	/// </summary>
	public enum DepthChartShowMode
	{
		Athletes = 1,
		Coaches,
		Umpires
	}

	/// <summary>
	/// With no explicit values, None is 0, which is also the default of an uninitialized field, and
	/// Autocomplete is 5.
	/// </summary>
	public enum DisplayMode
	{
		None,
		Download,
		Inline,
		Popup,
		Searchable,
		Autocomplete
	}

	/// <summary>
	/// Only some members have explicit values; each of the rest is one more than the member before
	/// it. So Tournament is 101, Consultant is 104, 105 is skipped by Region = 106, Person restarts
	/// the run at 110, SCType is 121 and VibeAccidentType 122, just before StoredFile. Inserting a
	/// member in a run renumbers everything after it up to the next explicit value.
	/// </summary>
	public enum EntityType
	{
		Unknown = 28,
			CodeType = 100,
		Tournament,
			InjuryCode,
			ConsultationGroup,
			Consultant,
			Region = 106,
			Surgery,
			GameAnalysisMatch,
			TournamentType,
		Person = 110,
		Camp,
		Group,
		GameAnalysisClub,
		MedicalEvent,
		GameAnalysisSeason,
		GameAnalysisSeries,
		GameAnalysisPlayer,
		Conversation,  
		PersonSession,
		VideoLibrary,
        SCType,
        VibeAccidentType,
        /// <summary>
        /// The explicit 123 is the value StoredFile would get anyway after VibeAccidentType 122,
        /// but it pins StoredFile there. One member inserted between Person and VibeAccidentType
        /// would push VibeAccidentType to 123, giving it the same value as StoredFile.
        /// </summary>
        StoredFile = 123,
        /// <summary>
        /// SCExercise continues from StoredFile at 124 and Benchmark is 125, so the run after it
        /// starts at Injury 126 and ends at Roles 133.
        /// </summary>
        SCExercise,
        Benchmark,
        /// <summary>
        /// Injury to VibeImpactLocation are field kinds that load no lookup data (see
        /// EntityDictionaryDB). Injury is not InjuryCode, and Match is not GameAnalysisMatch.
        /// </summary>
        Injury,
        InjuryDate,
        MedicalEventByType,
        Match,
        MatchStatus,
        SupportingDocument,
        VibeImpactLocation,
        /// <summary>
        /// Roles, at 133, comes after VibeImpactLocation, so it is outside the range described in
        /// the comment above. A member appended after Roles would take 134.
        /// </summary>
        Roles,
	}


	#endregion
}
