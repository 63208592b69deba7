/*
 * Two contracts sit between the report resolver and the code that owns data and URLs.
 * IReportResolverDataSource lists every data load the resolver can request, grouped by subject
 * area. Most loads take the fields to read, the ids to restrict to, or both. Many also take a
 * parsed breakdown condition and an expression name table, and hand back two out flags reporting
 * how much of that condition the data source used. IUrlResolver turns names, stored file ids and
 * person/group pairs into link, image and download URLs, and opens stored files as streams.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DalneTor;

using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Expressions;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Provides the report resolver with data loaded via classes cached in memory and/or referring to database tables.</summary>
	/// <remarks>This interface performs the role of abstraction, which enables the report resolver to be separated into
	/// a DLL assembly which does not contain business logic or depend on the EF.</remarks>
	public interface IReportResolverDataSource
	{
		#region Data Loading

		#region CodeType
		/// <summary>
		/// Shows the condition pattern shared by most loads below: a field list, a parsed condition
		/// and a name table go in, and anyConditionApplied and conditionFullyApplied come out. The
		/// out flags are the only way the caller learns how much of the condition the data source
		/// used.
		/// </summary>
		Metadata.CodeType[]		LoadCodeTypes(CodeTypeFieldIndex[] fieldIndexes, int[] codeTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		/// <summary>
		/// Takes code type ids, not code ids, so a caller names the parent code types whose codes
		/// it wants, together with the same condition arguments as LoadCodeTypes.
		/// </summary>
		Metadata.Code[]			LoadCodes(CodeFieldIndex[] fieldIndexes, int[] codeTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		/// <summary>
		/// Overloads LoadCodeTypes with no field list or condition, and returns both the code types
		/// and a jagged Code array in one call through out parameters.
		/// </summary>
		void					LoadCodeTypes(int[] codeTypeIds, out Metadata.CodeType[] codeTypes, out Metadata.Code[][] codes);
		#endregion
		#region Benchmark
		/// <summary>
		/// Returns a jagged array, one inner Benchmark array per returned set, for the benchmark
		/// set ids passed in.
		/// </summary>
		Metadata.Benchmark[][]	LoadBenchmarkSets(int[] benchmarkSetIds);
		#endregion
		#region File
		/// <summary>
		/// Stored files are selected by entity ids together with a folder type, and the field list
		/// limits which columns are read.
		/// </summary>
		StoredFile[]	LoadGameAnalysisEntityStoredFiles(StoredFileFieldIndex[] fieldIndexes, FPFolderType folderType, int[] entityIds);
		/// <summary>
		/// This overload selects only by stored file id. A second LoadStoredFiles further down
		/// takes a condition and person ids instead, and C# tells the two apart by their parameter
		/// lists.
		/// </summary>
		StoredFile[]	LoadStoredFiles(int[] storedFileIds);
		#endregion
		#region Other
		/// <summary>
		/// Takes no arguments and has no condition form here. LoadRegions in the Administration
		/// region is the conditional counterpart.
		/// </summary>
		Metadata.Region[]		LoadAllRegions();
		Metadata.Tournament[]	LoadTournaments(TournamentFieldIndex[] fieldIndexes, int[] tournamentIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		Metadata.TournamentType[]	LoadTournamentTypes(TournamentTypeFieldIndex[] fieldIndexes, int[] tournamentTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		/// <summary>
		/// Stat type ids are strings, unlike the int ids used by the other loads in this interface.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.StatType[]		LoadStatTypes(DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex[] fieldIndexes, string[] statTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		/// <summary>
		/// Same lookup as the overload above, without condition arguments or out flags, for callers
		/// that already know the ids they need.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.StatType[]		LoadStatTypes(DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex[] fieldIndexes, string[] statTypeIds);
		DalneTor.GameAnalysis.Metadata.QualifierValue[]	LoadQualifierValues(DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex[] fieldIndexes, int[] qualifierValueIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		DalneTor.GameAnalysis.Metadata.QualifierValue[]	LoadQualifierValues(DalneTor.GameAnalysis.Metadata.QualifierValueFieldIndex[] fieldIndexes, int[] qualifierValueIds);
		SCType[]				LoadSCTypes(SCTypeFieldIndex[] fieldIndexes, int[] scTypeIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		/// <summary>
		/// Takes no arguments. Its InjuryCode array has the same type as the last parameter of the
		/// three injury loads at the end of the interface.
		/// </summary>
		InjuryCode[]			LoadInjuryCodes();
		#endregion
		#region Person
		/// <summary>
		/// Parameterless. The LoadGroups overload in the Group region adds a condition and a
		/// ReportEnvironment.
		/// </summary>
		Group[]					LoadAllGroups();
		/// <summary>
		/// Despite the name, the signature restricts the result by the person ids passed in.
		/// </summary>
		Person[]				LoadAllPersons(int[] personIds);
		/// <summary>
		/// Returns events and their fields as two flat arrays. LoadMedicalEvents below returns the
		/// fields as a jagged array.
		/// </summary>
		void					LoadAllMedicalEvents(int[] medicalEventIds, out MedicalEvent[] medicalEvents, out MedicalEventField[] medicalEventFields);
		#endregion
		#region GameAnalysis
		/// <summary>
		/// Matches can be restricted by match ids, by series ids, and by the condition at once.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.Match[]				LoadMatches(DalneTor.GameAnalysis.Metadata.MatchFieldIndex[] fieldIndexes, int[] matchIds, int[] seriesIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		DalneTor.GameAnalysis.Metadata.Season[]				LoadSeasons(DalneTor.GameAnalysis.Metadata.SeasonFieldIndex[] fieldIndexes, int[] seasonIds);
		DalneTor.GameAnalysis.Metadata.Series[]				LoadSeries(DalneTor.GameAnalysis.Metadata.SeriesFieldIndex[] fieldIndexes, int[] seriesIds);
		/// <summary>
		/// Takes existing Pool instances rather than an id array as the selection input, and
		/// returns Pool instances carrying the requested fields.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.Pool[]				LoadPools(DalneTor.GameAnalysis.Metadata.PoolFieldIndex[] fieldIndexes, DalneTor.GameAnalysis.Metadata.Pool[] poolsToLoadKeyFieldsOnly);
		/// <summary>
		/// Follows the same instance-in, instance-out form as LoadPools, for rounds.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.Round[]				LoadRounds(DalneTor.GameAnalysis.Metadata.RoundFieldIndex[] fieldIndexes, DalneTor.GameAnalysis.Metadata.Round[] roundsToLoadKeyFieldsOnly);
		DalneTor.GameAnalysis.Metadata.Venue[]				LoadVenues(DalneTor.GameAnalysis.Metadata.VenueFieldIndex[] fieldIndexes, int[] venueIds);
		/// <summary>
		/// Selects GA codes by code type id, not by code id.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.GACode[]				LoadGACodes(DalneTor.GameAnalysis.Metadata.GACodeFieldIndex[] fieldIndexes, int[] gaCodeTypeIds);
		DalneTor.GameAnalysis.Metadata.Club[]				LoadClubs(DalneTor.GameAnalysis.Metadata.ClubFieldIndex[] fieldIndexes, int[] clubIds);
		DalneTor.GameAnalysis.Metadata.Player[]				LoadPlayers(DalneTor.GameAnalysis.Metadata.PlayerFieldIndex[] fieldIndexes, int[] playerIds);
		DalneTor.GameAnalysis.Metadata.Official[]			LoadOfficials(DalneTor.GameAnalysis.Metadata.OfficialFieldIndex[] fieldIndexes, int[] officialIds);
		DalneTor.GameAnalysis.Metadata.GAPerson[]			LoadGAPersons(DalneTor.GameAnalysis.Metadata.GAPersonFieldIndex[] fieldIndexes, int[] gaPersonIds);
		/// <summary>
		/// Match players are selected by match id, so one call can return the players of several
		/// matches.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.MatchPlayer[]		LoadMatchPlayers(DalneTor.GameAnalysis.Metadata.MatchPlayerFieldIndex[] fieldIndexes, int[] matchIds);
		/// <summary>
		/// Summary rows are selected by match id and further narrowed by the summary types passed
		/// in.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.StatsSummaryCricket[]LoadStatsSummaryCrickets(DalneTor.GameAnalysis.Metadata.StatsSummaryCricketFieldIndex[] fieldIndexes, int[] matchIds, DalneTor.GameAnalysis.Metadata.StatsSummaryCricketType[] summaryTypes);
		/// <summary>
		/// Uses the same match-id plus summary-type selection as LoadStatsSummaryCrickets, for the
		/// SummarySecs rows.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.SummarySecs[]		LoadSummarySecs(DalneTor.GameAnalysis.Metadata.SummarySecsFieldIndex[] fieldIndexes, int[] matchIds, DalneTor.GameAnalysis.Metadata.SummarySecsType[] summaryTypes);
		/// <summary>
		/// Transactions are selected by match id and may also be filtered by the condition.
		/// LoadTrxCrickets below uses the same shape.
		/// </summary>
		DalneTor.GameAnalysis.Metadata.Trx[]				LoadTrxs(DalneTor.GameAnalysis.Metadata.TrxFieldIndex[] trxFieldIndexes, int[] matchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		DalneTor.GameAnalysis.Metadata.TrxCricket[]			LoadTrxCrickets(DalneTor.GameAnalysis.Metadata.TrxCricketFieldIndex[] trxCricketFieldIndexes, int[] matchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		/// <summary>
		/// This is the only member in the Data Loading region that is not a Load method. It takes
		/// no arguments and returns nothing.
		/// </summary>
		void												CloseGADB();
		#endregion
		#region Group
		/// <summary>
		/// This is the only load that also receives a ReportEnvironment next to the name table.
		/// </summary>
		Group[] LoadGroups(ReportBreakdownConditionParsed condition, ReportEnvironment environment, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		/// <summary>
		/// Membership is returned per group as a jagged array, and limited by membership role ids
		/// and a date range.
		/// </summary>
		ReportMembership[][] LoadGroupMembers(int[] groupIds, int[] groupMembershipRoleIds, DateTime dateFrom, DateTime dateTo);
		#endregion
		#region Person
		/// <summary>
		/// The bool that requests person profile data comes after the out parameters, which C#
		/// permits. Callers must pass it last.
		/// </summary>
		Person[]			LoadPersons(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied, bool loadPersonProfileData);
		#endregion
		#region Layout
		Layout[]								LoadLayouts(ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		LayoutField[][]							LoadLayoutFields(LayoutFieldFieldIndex[] fieldIndexes, int[] layoutIds);
		LayoutPermission[]						LoadLayoutPermissions(LayoutPermissionFieldIndex[] fieldIndexes, int[] layoutIds);
		LayoutFieldRolePermission[][]			LoadLayoutFieldRolePermissions(LayoutFieldRolePermissionFieldIndex[] fieldIndexes, int[] layoutIds);
		#endregion
		#region Assessment
		/// <summary>
		/// Layout ids, access flags, field ids, field access permissions and value types arrive as
		/// separate arrays rather than one object per layout. Unlike most loads here, it reports
		/// only conditionFullyApplied.
		/// </summary>
		void LoadAssessments(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			LayoutType layoutType, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
			int[][] layoutFieldIds, bool[][] layoutFieldAccessAllowed, FPValueType[][] layoutFieldValueTypes,
			ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds,
			out Assessment[] assessments, out AssessmentFieldPerson[][] assessmentPersons,
			out bool conditionFullyApplied
		);
		/// <summary>
		/// Its assessments and assessmentFieldPersons inputs have the same types as the outputs of
		/// LoadAssessments. It returns a layout index array and untyped field values as object[][],
		/// which the caller has to cast.
		/// </summary>
		void LoadAssessmentChildValues(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			LayoutType layoutType, int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
			int[][] layoutFieldIds, bool[][] layoutFieldAccessAllowed, FPValueType[][] layoutFieldValueTypes,
			ReportResolverAssessmentPersonJoinField[] personJoinFields, int[] personIds,
			Assessment[] assessments, AssessmentFieldPerson[][] assessmentFieldPersons,
			out int[] assessmentLayoutIndexes, out object[][] assessmentFieldValues
		);
		#endregion
		#region Medical Event
		/// <summary>
		/// Adds a cacheResultsByConditionApplied switch. Fields come back as a jagged array next to
		/// the flat event array.
		/// </summary>
		void LoadMedicalEvents(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
			int[][] layoutFieldIds, int[] personFieldIndexes, int[] personIds,
			bool cacheResultsByConditionApplied,
			out bool anyConditionApplied, out bool conditionFullyApplied,
			out MedicalEvent[] medicalEvents, out MedicalEventField[][] medicalEventFields
		);
		/// <summary>
		/// Shares LoadMedicalEvents' parameters and adds medical event ids, so consultations can
		/// also be restricted to particular events.
		/// </summary>
		void LoadConsultations(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] layoutIds, ReportLayoutAccessFlags[] layoutAccessFlags,
			int[][] layoutFieldIds, int[] personFieldIndexes, int[] personIds, int[] medicalEventIds,
			bool cacheResultsByConditionApplied,
			out bool anyConditionApplied, out bool conditionFullyApplied,
			out Consultation[] consultations, out ConsultationField[][] consultationFields
		);
		#endregion
		#region Audit
		/// <summary>
		/// Audits, schedule items and the SC person loads below share one shape: the condition,
		/// person field indexes, person ids and both out flags.
		/// </summary>
		Audit[]	LoadAudits(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] personFieldIndexes, int[] personIds,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		#endregion
		#region Schedule
		PersonScheduleItem[]	LoadPersonScheduleItems(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] personFieldIndexes, int[] personIds,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		#endregion
		#region Team Development
		SCPersonProgram[] LoadSCPersonPrograms(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] personFieldIndexes, int[] personIds,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		SCPersonWeek[]		LoadSCPersonWeeks(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] personFieldIndexes, int[] personIds,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		SCPersonSession[]	LoadSCPersonSessions(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] personFieldIndexes, int[] personIds,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		/// <summary>
		/// Exercises are selected by SC person session ids. Exercise fields come back jagged, like
		/// medical event fields.
		/// </summary>
		void LoadSCEntitySessionExercises(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] scPersonSessionIds,
			out bool anyConditionApplied, out bool conditionFullyApplied,
			out SCEntitySessionExercise[] exercises, out SCEntitySessionExerciseField[][] exerciseFields
		);
		/// <summary>
		/// This load and the three that follow take no id restriction, only the condition.
		/// </summary>
		SCProgram[]		LoadSCPrograms(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		SCExercise[]	LoadSCExercises(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		SCWeek[]	LoadSCWeeks(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		SCSession[]	LoadSCSessions(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		/// <summary>
		/// Session elements are restricted by SC session ids as well as by the condition.
		/// </summary>
		SCSessionElement[]	LoadSCSessionElements(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] scSessionIds,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		#endregion
		#region Administration
		Role[]			LoadRoles(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		Region[]		LoadRegions(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		AppActivity[]	LoadAppActivities(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		/// <summary>
		/// Mirrors LoadGroupMembers for roles, with a date range and no membership role filter.
		/// </summary>
		ReportMembership[][] LoadRoleMemberships(int[] roleIds, DateTime dateFrom, DateTime dateTo);
		RoleMember[]		LoadRoleMembers(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] personFieldIndexes, int[] personIds,
			out bool anyConditionApplied, out bool conditionFullyApplied
		);
		#endregion
		#region Person File Repository
		/// <summary>
		/// Returns a person folder dictionary keyed by int through an out parameter next to the
		/// files, and takes a loadPersonFolders switch.
		/// </summary>
		Metadata.StoredFile[] LoadStoredFiles(
			ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable,
			int[] personFieldIndexes, int[] personIds, bool loadPersonFolders,
			out bool anyConditionApplied, out bool conditionFullyApplied, out Dictionary<int, PersonFolder> personFolderDictionary
		);
		#endregion
		#region Conversation
		/// <summary>
		/// The conversation loads form a chain of restrictions: conversations by match ids, threads
		/// by conversation and match ids, and comments and roles by thread ids.
		/// </summary>
		ConversationLayout[]	LoadConversationLayouts(ConversationLayoutFieldIndex[] fieldIndexes, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		Conversation[]			LoadConversations(ConversationFieldIndex[] fieldIndexes, int[] restrictToMatchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		ConversationThread[]	LoadConversationThreads(ConversationThreadFieldIndex[] fieldIndexes, int[] restrictToConversationIds, int[] restrictToMatchIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		ConversationThreadComment[]	LoadConversationThreadComments(ConversationThreadCommentFieldIndex[] fieldIndexes, int[] restrictToConversationThreadIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		ConversationThreadRole[]	LoadConversationThreadRoles(ConversationThreadRoleFieldIndex[] fieldIndexes, int[] restrictToConversationThreadIds, ReportBreakdownConditionParsed condition, IExpressionNameTable environmentNameTable, out bool anyConditionApplied, out bool conditionFullyApplied);
		#endregion
		#region Injury
		/// <summary>
		/// Each injury load takes the injury codes and site parameters from the caller rather than
		/// loading them itself.
		/// </summary>
		InjurySummaryData[]	LoadInjurySummaryDataByPerson(int[] personIds, Metadata.SiteParametersContext siteParams, InjuryCode[] injuryCodes);
		InjuryStatusData[]	LoadInjuryStatusDataByPerson(int[] personIds, Metadata.SiteParametersContext siteParams, InjuryCode[] injuryCodes);
		/// <summary>
		/// Takes medical event ids and a separate array of medical event person ids, both passed as
		/// plain int arrays.
		/// </summary>
		InjuryStatusData[]	LoadInjuryStatusDataByMedicalEvent(int[] medicalEventIds, int[] medicalEventPersonIds, Metadata.SiteParametersContext siteParams, InjuryCode[] injuryCodes);
		#endregion

		#endregion
	}




	/// <summary>Determines the URL to use for a hyperlink, and the image to display when displaying an image in a report.</summary>
	/// <remarks>This interface performs the role of abstraction, which enables the report resolver to be separated into
	/// a DLL assembly which does not contain user interface code, and does not depend on the ASP.NET environment.</remarks>
	public interface IUrlResolver
	{
		/// <summary>Returns a URL representing the specified named hyperlink.</summary>
		string GetNavigateUrl(
			string name,
			ReportLinkParams linkParams
		);

		/// <summary>Returns a URL to display the specified image, resizing it as necessary to fit within the specified dimensions.</summary>
		string GetImageUrl(
			int storedFileId, bool fallbackToEmptyPortrait,
			int maxWidth, int maxHeight, int hintEntityId
		);

		/// <summary>Returns the URL to download the specified file.</summary>
		string GetDownloadUrl(int storedFileId);

		/// <summary>Opens a file stream for reading, used internally by image controls to resolve their image URLs.</summary>
		Stream OpenStoredFileForReading(Metadata.StoredFile storedFile);

		/// <summary>Generates the camp registration code for the specified person and group.</summary>
		string GetCampRegistrationCode(int personId, int groupId);
	}
}
