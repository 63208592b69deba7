/*
 * Declares one data-access contract that combines ISupportIOrm, INextNumber and IDisposable with
 * reads and writes over SC programs, weeks, sessions and exercises, layouts and assessments,
 * medical records, role memberships, folders, stored files, notifications, health data and
 * conversations. Most lookups take a collection of integer ids and return an array or list of
 * matching entities. A few take a UserContextRoleMember and a SiteParametersContext as context.
 * The aliases above make Group, Tournament, Person and StoredFile refer to the Metadata types.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using Group = FenlaNor.AMS.Metadata.Group;
using Tournament = FenlaNor.AMS.Metadata.Tournament;
using Person = FenlaNor.AMS.Metadata.Person;
using StoredFile = FenlaNor.AMS.Metadata.StoredFile;



namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Implementers must also supply every member of ISupportIOrm and INextNumber. Because
    /// IDisposable is included, whoever creates an instance should release it with Dispose, usually
    /// through a using block, once their calls are done.
    /// </summary>
    public interface IDataAccess : ISupportIOrm, INextNumber, IDisposable
    {
        SCProgram[] GetSCPrograms(int userId, int userRegionId, bool restrictToCloneable, int filterTypeId, int filterLevelId, string searchText, int createdById);
        SCProgram[] FindSCPrograms(int[] programIds);
        SCWeek[] GetSCWeeksForProgram(int programId);
        Person[] GetSCProgramAuthors(int userRegionId);
        SCSession[] FindSCSessions(int[] sessionIds);
        /// <summary>
        /// The single-week and multi-week forms return the same type, so a caller needing sessions
        /// for many weeks can make one call with all the ids instead of looping over the single-id
        /// form.
        /// </summary>
        SCSession[] GetSCSessionsForWeek(int weekId);
        SCSession[] GetSCSessionsForWeeks(int[] weekIds);
        SCSessionElement[] GetSCSessionElements(int sessionId);
        SCPersonProgram[] FindSCPersonPrograms(int[] programIds);
        SCPersonWeek[] GetSCPersonWeeksForPersonProgram(int personProgramId);
        /// <summary>
        /// Like GetPersonSessionsForPersonWeeks, this batch lookup requires a concrete
        /// List&lt;int&gt; rather than IList or ICollection. A caller holding an array must copy it
        /// into a List first.
        /// </summary>
        SCPersonWeek[] GetSCPersonWeeksForPersonPrograms(List<int> personProgramIds);
        SCPersonSession[] FindSCPersonSessions(IList<int> personSessionIds);
        SCPersonSession[] GetPersonSessionsForPersonWeek(int personWeekId);
        SCPersonSession[] GetPersonSessionsForPersonWeeks(List<int> personWeekIds);
        SCPersonSession[] GetPersonSessionsForSessionGroup(int sessionGroupId);
        /// <summary>
        /// Results are grouped three levels deep: an int key, then a DateTime key, then an int key,
        /// ending in a list of person sessions. The method name gives that order as person, date
        /// and session id. The signature does not fix which keys are present, so readers should
        /// probe each level with TryGetValue.
        /// </summary>
        Dictionary<int, Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>>> GetSCPersonSessionsByPersonDateSCSessionId(int personId, DateTime minSessionDate, DateTime maxSessionDate, int[] sessionIds, int personWeekId);
        SCPersonSessionBatch[] FindSCPersonSessionBatches(IList<int> personSessionBatchIds);
        SCGroupCalendar2RoleMember[] FindSCGroupCalendarsWithEditAccess(int roleMembershipId);
        /// <summary>
        /// Lookups that take a FieldIndex array receive it together with the ids. The array's
        /// element type is specific to one entity, here SCGroupCalendarFieldIndex, so indexes for
        /// another entity will not compile in this call.
        /// </summary>
        SCGroupCalendar[] GetGroupCalendarsByGroupCalendarIds(SCGroupCalendarFieldIndex[] fieldIndexes, ICollection<int> groupCalendarIds);
        /// <summary>
        /// Has a single-id and an IList overload. GetSCEntitySessionExercisesByPersonSessionId and
        /// its plural form further down take the same argument shapes and return the same type.
        /// Passing a plain int selects the single-id form.
        /// </summary>
        IList<SCEntitySessionExercise> GetSCEntitySessionExercises(int personSessionId);
        IList<SCEntitySessionExercise> GetSCEntitySessionExercises(IList<int> personSessionIds);
        IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFields(int personSessionId);
        IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFields(IList<int> personSessionIds);
        SCType[] GetSCTypes(int[] regionIds);
        /// <summary>
        /// GetTournamentsByTournamentIds is declared again further down without
        /// orderByFieldIndexes. A call site chooses ordering simply by including or omitting that
        /// last argument.
        /// </summary>
        Tournament[] GetTournamentsByTournamentIds(TournamentFieldIndex[] fieldIndexes, ICollection<int> tournamentIds, IEnumerable<TournamentFieldIndex> orderByFieldIndexes);
        Tournament[] GetTournamentList(string matchString, int tournamentTypeId, DateTime startDate, DateTime endDate);
        PersonScheduleItem[] FindMultiPersonScheduleItemByPersonTournament(int personId, int tournamentId);
        SCPersonOneRM[] GetSCPersonOneRMsByPersonId(int personId);
        /// <summary>
        /// The batch form of the per-person lookup returns a dictionary from an int key to a list
        /// instead of a flat array, so callers can pick out one person's entries. Whether ids
        /// without rows get an empty list or no key is not fixed here, so use TryGetValue.
        /// </summary>
        Dictionary<int, List<SCPersonOneRM>> GetSCPersonOneRMsByPersonIds(IList<int> personIds);
        int GetPersonsCount();
        Person[] GetPersonsByPersonIds(PersonFieldIndex[] fieldIndexes, ICollection<int> personIds);
        /// <summary>
        /// Follows the same shape as GetCommonRoleMembers, GetCommonGroups and
        /// GetCommonMedicalEvents. The caller's UserContextRoleMember and SiteParametersContext
        /// come first, and filters are packed into a parameter object where one exists.
        /// </summary>
        Person[] GetCommonPersons(UserContextRoleMember roleMember, SiteParametersContext store, GetCommonPersonsParams parameters, PersonFieldIndex[] fieldIndexes, IEnumerable<PersonFieldIndex> orderByFieldIndexes);
        /// <summary>
        /// Takes a region id with ancestor and descendant flags, an optional permitted-id set, a
        /// list of layout types and several visibility and status flags. Swapping two of the bools
        /// still compiles, so named arguments at call sites help keep them in the right slots.
        /// </summary>
        Layout[] GetLayouts(int regionId, bool includeAncestors, bool includeDescendants, ICollection<int> permittedLayoutIds, bool includeActiveOnly, bool isSetup, IList<LayoutType> layoutTypes, bool mustBeVisibleOnMedical, bool mustBeVisibleOnOppositionAnalysis, bool mustBeVisibleOnAssessmentsMenu, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes);
        Layout[] GetLayoutsByParentLayoutId(int parentLayoutId);
        Layout[] GetLayoutsByLayoutIds(ICollection<int> layoutIds);
        Layout[] GetLayoutsWithWizards(ICollection<LayoutType> layoutTypes);
        Layout[] GetAssessmentLayoutsWithWizards();
        Layout[] GetLayoutsByLayoutTypes(ICollection<LayoutType> layoutTypes);
        Layout[] GetLayoutsByLayoutType(LayoutType layoutType);
        /// <summary>
        /// The two FindMultiByLayoutId overloads differ only in the activeOnly flag between the ids
        /// and the field indexes.
        /// </summary>
        Layout[] FindMultiByLayoutId(ICollection<int> layoutIds, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes);
        Layout[] FindMultiByLayoutId(ICollection<int> layoutIds, bool activeOnly, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes);
        Layout[] FindMultiLayouts(ICollection<LayoutType> layoutTypes, bool mustBeActive, bool mustBeVisibleOnProfile, bool mustBeVisibleOnMedical, LayoutFieldIndex[] fieldIndexes);

        /// <summary>
        /// Maps an int key to an int value, which the name gives as layout id to assessment count.
        /// Whether layouts with no assessments appear with zero or are left out is not fixed by the
        /// signature.
        /// </summary>
        Dictionary<int, int> GetLayoutIdToAssessmentCountDictionary(ICollection<int> layoutIds);

        // Legal Agreements
        LegalAgreement[] GetLegalAgreementsForClickThrough();
        LegalAgreement[] GetLegalAgreements(ICollection<int> legalAgreementIds);

        PersonLegalAgreement FindByPersonIdAndLegalAgreementId(int personId, int legalAgreementId);
        /// <summary>
        /// Overloaded with and without a personId. The form without it takes only the agreement
        /// ids.
        /// </summary>
        PersonLegalAgreement[] GetPersonLegalAgreements(int personId, ICollection<int> legalAgreementIds);
        PersonLegalAgreement[] GetPersonLegalAgreements(ICollection<int> legalAgreementIds);

        /// <summary>
        /// Filters by person, role, region, a key value and two enums. The overload below instead
        /// takes a plain collection of audit ids.
        /// </summary>
        Audit[] GetAudits(int personId, int roleId, int regionId, int keyValue1, AuditType auditType, AuditAction auditAction);
        Audit[] GetAudits(ICollection<int> auditIds);

        LayoutField[] GetLayoutFieldsByMedicalFieldType(MedicalField medicalField);

        LayoutField[] GetLayoutFieldsByLayoutId(int layoutId);
        LayoutField[] GetLayoutFieldsByLayoutId(ICollection<int> layoutIds);
        LayoutField[] GetLayoutFieldsByLayoutIdsControlTypes(ICollection<int> layoutIds, ICollection<FPControlType> controlTypes);

        /// <summary>
        /// Gets Person Schedule Items using EntityType and Entity Ids
        /// </summary>
        PersonScheduleItem[] GetPersonScheduleItemsByEntityIds(ICollection<int> entityIds, SCPersonSessionEntityType entityType);
        PersonScheduleItem[] GetPersonScheduleItems(ICollection<int> personScheduleItemIds);

        LayoutFieldRolePermission[] GetLayoutFieldRolePermissions(ICollection<int> layoutIds, int roleId);

        /// <summary>
        /// The two-argument overload drops the LayoutRole2RoleAccessType filter. The plural-layout
        /// form takes a collection of layout ids but still requires the access type.
        /// </summary>
        LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(int layoutId, int fromRoleId, LayoutRole2RoleAccessType accessType);
        LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(int layoutId, int fromRoleId);
        LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdsFromRoleId(ICollection<int> layoutIds, int fromRoleId, LayoutRole2RoleAccessType accessType);
        LayoutPermission[] GetLayoutPermissionsByLayoutId(int layoutId);
        LayoutPermission[] GetLayoutPermissionsByLayoutIds(ICollection<int> layoutIds);

        /// <summary>
        /// Four overloads share this name. The shortest drops the three flags. The others take
        /// either one person id or an int array of them, and either one group id or an IList of
        /// group ids. Whether an int or an int[] is passed decides the overload at compile time.
        /// </summary>
        RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon, SiteParametersContext store);
        RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, SiteParametersContext store);
        RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int[] personIds, int roleId, int regionId, int groupId, bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon, SiteParametersContext store);
        RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int[] personIds, int roleId, int regionId, IList<int> groupIds, bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon, SiteParametersContext store);
        RoleMember[] GetRoleMembers(ICollection<int> roleMembershipIds);
        RoleMember[] GetRoleMembersByPersonIds(RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds);
        RoleMember[] FindAllByPerson(RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds, bool currentOnly);
        RoleMember[] GetRoleMembersByPersonIdsRoleMembershipIds(ICollection<int> personIds, ICollection<int> roleMembershipIds);
        RoleMember[] GetRoleMembersByRoleIdsDates(ICollection<int> roleIds, DateTime startDate, DateTime endDate);
        RoleMember[] GetRoleMembersByRoleIds(ICollection<int> roleIds);
        RoleMember[] GetCommonRoleMembers(UserContextRoleMember roleMember, SiteParametersContext store, GetCommonRoleMembersParams parameters);

        /// <summary>
        /// Gets the Consultations with the specified ids.
        /// </summary>
        /// <param name="consultationIds">Ids of the Consultations.</param>
        /// <returns>Consultations.</returns>
        Consultation[] GetConsultations(ICollection<int> consultationIds);

        Consultation[] GetConsultationsByPersonId(SiteParametersContext store, int personId);
        Consultation[] GetAccessibleConsultationsByMedicalEventId(UserContextRoleMember roleMember, int medicalEventId, SiteParametersContext store);
        Consultation[] GetAccessibleConsultationsByPersonId(UserContextRoleMember roleMember, int personId, SiteParametersContext store);
        Consultation[] GetConsultationsByMedicalEventId(SiteParametersContext store, int medicalEventId);

        /// <summary>
        /// The broadest consultation query. Besides the caller context, it takes person ids,
        /// optional specific medical event ids, consultation types, ordering and field indexes, a
        /// drafts flag and group ids. It shares its name with the id-only overload above.
        /// </summary>
        Consultation[] GetConsultations(UserContextRoleMember userContextRoleMember, SiteParametersContext store, IList<int> personIds, int[] specificMedicalEventIds, bool initialOnly, ICollection<ConsultationMedicalType> consultationMedicalTypes, ConsultationFieldIndex[] orderBy, ConsultationFieldIndex[] fieldIndexes, bool showDrafts, int[] groupIds);

        ConsultationField[] GetConsultationFieldsByConsultationIds(ConsultationFieldFieldIndex[] fieldIndexes, ICollection<int> consultationIds);
        MedicalEventField[]GetMedicalEventFieldsByMedicalEventIds(MedicalEventFieldFieldIndex[] fieldIndexes, ICollection<int> medicalEventIds);

        /// <summary>
        /// Gets the Pending Uploads for the specified table and pk field list.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="pkFieldList">The pk field list.</param>
        /// <returns>Pending Uploads.</returns>
        PendingUpload[] GetPendingUploads(string tableName, string pkFieldList);

        /// <summary>
        /// Gets the MedicalEvents for the specified person.
        /// </summary>
        /// <param name="personId">Id of the Person.</param>
        /// <returns>MedicalEvents.</returns>
        MedicalEvent[] GetMedicalEventsByPersonId(int personId);
        MedicalEvent[] GetMedicalEvents(ICollection<int> medicalEventIds);
        MedicalEvent[] GetCommonMedicalEvents(UserContextRoleMember roleMember, SiteParametersContext store, ICollection<int> medicalEventIds);
        InjuryCode[] GetInjuryCodes(InjuryCodeFieldIndex[] fieldIndexes);
        /// <summary>
        /// Takes the same input as GetInjuryCodes but returns the codes keyed by int for repeated
        /// lookups. A Dictionary holds one entry per key, so each key maps to exactly one
        /// InjuryCode.
        /// </summary>
        Dictionary<int, InjuryCode> GetAllInjuryCodesIntoDictionary(InjuryCodeFieldIndex[] fieldIndexes);

        Assessment[] GetAssessmentsByLayoutId(int layoutId);
        Assessment[] GetAssessmentsByLayoutIds(ICollection<int> layoutIds);
        Assessment[] GetAssessmentsByLayoutIdsPersonId(ICollection<int> layoutIds, int personId);
        Assessment[] GetAssessmentsByPersonIds(ICollection<int> personIds);
        Assessment[] GetAssessmentsByLayoutIdPersonIdDate(int layoutId, int personId, DateTime date);
        /// <summary>
        /// These "latest" lookups return a single Assessment reference rather than an array. The
        /// no-match case therefore cannot be an empty collection and must be handled on the
        /// reference itself.
        /// </summary>
        Assessment GetLatestAssessmentByLayoutIdCreatorId(int layoutId, int creatorId);
        Assessment GetLatestAssessmentByLayoutIdPersonId(int layoutId, int personId);
        Assessment GetLatestAssessmentByLayoutIdPersonIdCreatorId(int layoutId, int personId, int creatorId);
        Assessment[] GetAssessments(ICollection<int> assessmentIds);

        PersonFolder[] GetChildren(PersonFolderFieldIndex[] fieldIndexes, int parentFolderId, IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes);
        /// <summary>
        /// Unlike the other folder lookups, this one takes its condition as a string rather than
        /// typed ids or field indexes, and its folder types as a concrete List.
        /// </summary>
        PersonFolder[] GetFolders(string tableCondition, List<FPFolderType> folderTypes);
        PersonFolder[] FindRootByFolderType(PersonFolderFieldIndex[] fieldIndexes, int personOrGroupId, FPFolderType folderType);
        PersonFolder[] GetPersonFolders(ICollection<int> personFolderIds);
        PersonFolder[] GetPersonFolders(ICollection<FPFolderType> folderTypes);
        PersonFolder[] GetPersonFolders(FPFolderType folderType);
        /// <summary>
        /// The public and private root lookups each take a user id, while the global root takes no
        /// argument. Each of the three returns one folder.
        /// </summary>
        PersonFolder GetPersonPublicRootFolder(int userId);
        PersonFolder GetGlobalRootFolder();
        PersonFolder GetPersonPrivateRootFolder(int userId);

        SCExerciseComment[] GetExerciseComments(ICollection<int> exerciseCommentIds);

        AssessmentField[] FindAssessmentFieldsByAssessmentId(int assessmentId);
        AssessmentField[] FindAssessmentFieldsByAssessmentIds(ICollection<int> assessmentIds);
        LayoutValidationRule[] GetLayoutValidationRulesByLayoutId(int layoutId);
        Tournament[] GetTournamentsByTournamentIds(TournamentFieldIndex[] fieldIndexes, ICollection<int> tournamentIds);
        Code[] FindCodesByCodeTypeId(CodeFieldIndex[] fieldIndexes, int codeTypeId);
        Code[] FindCodesByCodeTypeIds(CodeFieldIndex[] fieldIndexes, ICollection<int> codeTypeIds);
        CodeType[] GetCodeTypesByCodeTypeIds(CodeTypeFieldIndex[] fieldIndexes, ICollection<int> codeTypeIds);

        Group[] GetCommonGroups(UserContextRoleMember roleMember, SiteParametersContext store, GroupFieldIndex[] fieldIndexes, GetCommonGroupsParams parameters);
        Group[] GetGroupsByGroupIds(GroupFieldIndex[] fieldIndexes, ICollection<int> groupIds);
        Benchmark[] GetBenchmarksByBenchmarkSetIds(ICollection<int> benchmarkSetIds);
        GroupMember[] GetGroupMembers(ICollection<int> groupIds);
        GroupMember[] GetGroupMembers(ICollection<int> groupIds, DateTime fromDate, DateTime toDate);
        GroupMember[] GetGroupMembersByRoleMembershipIds(ICollection<int> roleMembershipIds);
        SCType[] GetSCTypesByIds(ICollection<int> scTypeIds);
        StoredFile[] GetStoredFiles(ICollection<int> storedFileIds);
        StoredFile[] GetStoredFiles(int folderId);
        StoredFile[] GetStoredFiles(FPFolderType folderTypeId);

        StoredFile[] GetStoredFilesByLayoutIdsFolderTypes(ICollection<int> layoutIds, ICollection<FPFolderType> folderTypes);
        StoredFile[] GetStoredFilesByFolderTypes(ICollection<FPFolderType> folderTypes);
        /// <summary>
        /// includeRegionIdsInOrder is an IList, which keeps the order of its region ids, as its
        /// name asks for.
        /// </summary>
        StoredFile[] GetKnownTacticalStoredFiles(SiteParametersContext store, StoredFileFieldIndex[] fieldIndexes, bool mustBeEncoded, IList<int> includeRegionIdsInOrder);
        StoredFile[] GetStoredFilesByFolderTypesStoredFileIds(ICollection<FPFolderType> folderTypes, ICollection<int> storedFileIds);
        StoredFile[] GetStoredFilesForUpload(int userId);
        /// <summary>
        /// Here the ICollection&lt;int&gt; holds folder ids, while the one-argument GetStoredFiles
        /// overload takes stored file ids of the same type. Only searchText separates the two, so a
        /// call without it is read as stored file ids.
        /// </summary>
        StoredFile[] GetStoredFiles(ICollection<int> folderIds, string searchText);

        /// <summary>
        /// topLimitCount is passed alongside the folder id and file name to cap how many matches
        /// come back.
        /// </summary>
        StoredFile[] FindAllByFolderIdFileName(StoredFileFieldIndex[] fieldIndexes, int folderId, string fileName, int topLimitCount);

        void AddNotifications(IList<Notification> notifications);
        /// <summary>
        /// Returns a count as an int rather than the notifications themselves.
        /// GetNotificationsByRecipientId fetches the full list for the same person id.
        /// </summary>
        int GetUnreadPushNotificationCount(int personId);
        Notification[] GetNotificationsByRecipientId(int personId);
        Notification[] GetNotifications(ICollection<int> notificationIds);

        IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByPersonSessionIds(IList<int> personSessionIds);
        /// <summary>
        /// Get SCEntitySessionExercise for a given session id
        /// </summary>
        IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByPersonSessionId(int personSessionId);

        IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByIds(ICollection<int> entitySessionExerciseIds);

        IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFieldsByPersonSessionId(int personSessionId);
        IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFieldsByPersonSessionIds(IList<int> personSessionIds);

        /// <summary>
        /// Takes the same SCPersonSessionEntityType as GetPersonScheduleItemsByEntityIds, so one
        /// entity-id list and type can be used for both lookups.
        /// </summary>
        IList<SCPersonSession> GetSCPersonSessionsByEntityIds(IList<int> entityIds,
            SCPersonSessionEntityType type);
        IList<SCPersonSession> GetSCPersonSessions(IList<int> personSessionIds);

        /// <summary>
        /// Each key is a pair of ints, so a caller must build a Tuple for every composite primary
        /// key. GetPersonPreferences and GetConversationThreadRolesByConversationThreadRoleIds use
        /// the same pattern with three and two ints.
        /// </summary>
        IList<SCPersonSessionHistory> GetSCPersonSessionHistories(ICollection<Tuple<int, int>> primaryKeys);
        IList<SCPersonSessionHistory> GetSCPersonSessionHistoriesByPersonSessionIds(SCPersonSessionHistoryFieldIndex[] fieldIndexes, ICollection<int> personSessionIds);
        DeleteQueue[] GetDeleteQueues(ICollection<int> deleteQueueIds);

        /// <summary>
        /// DeleteHealthDataPoints and DeleteHealthDataFields take no arguments, so nothing at the
        /// call site narrows what they remove. Their Add counterparts each take an IList of items.
        /// </summary>
        void DeleteHealthDataPoints();

        void AddHealthDataPoints(IList<HealthDataPoint> items);

        // Health Data Point
        HealthDataPoint[] GetHealthDataPoints(ICollection<int> healthDataPointIds);
        IList<HealthDataField> GetHealthDataFields(IList<int> healthDataPointIds);
        void DeleteHealthDataFields();
        void AddHealthDataFields(IList<HealthDataField> items);

        IList<PersonPreference> GetPersonPreferences(int personId);
        IList<PersonPreference> GetPersonPreferences(ICollection<Tuple<int, int, int>> primaryKeys);


        /// <summary>
        /// Although the name is singular, it returns an IList for the role id.
        /// </summary>
        IList<RolePreference> GetRolePreference(int roleId);

        //tactical
        ConversationThread[] FindAllByConversationIds(UserContextRoleMember roleMember, SiteParametersContext store, ConversationThreadFieldIndex[] fieldIndexes, ICollection<int> conversationIds,
            IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes);
        /// <summary>
        /// GetSCExercises is overloaded on argument type. A VideoType returns an IList, while a
        /// collection of exercise ids returns an array, so the result type follows the argument.
        /// </summary>
        IList<SCExercise> GetSCExercises(VideoType videoType);
        IList<SCExercise> GetExercises(UserContextRoleMember roleMember, SiteParametersContext store, GetExercisesParams parameters);
        SCExercise[] GetSCExercises(ICollection<int> scExerciseIds);

        IList<SCExerciseTag> GetSCExerciseTagsByTagIds(IList<int> tagIds);
        IList<SCExerciseType> GetSCExerciseTypesByTypeIds(IList<int> typeIds);
        /// <summary>
        /// Has list and single-exercise overloads returning the same link type. The single-int form
        /// is chosen whenever a plain int is passed.
        /// </summary>
        IList<SCExerciseToExerciseTag> GetSCExerciseToExerciseTags(IList<int> exerciseIds);
        IList<SCExerciseToExerciseTag> GetSCExerciseToExerciseTags(int exerciseId);
        IList<SCExerciseToPerson> GetSCExerciseToPersons(int exerciseId);

        IList<ReportLayoutAssessmentLayout> GetReportLayoutAssessmentLayoutByAssessmentIds(ReportLayoutAssessmentLayoutFieldIndex[] fieldIndexes, ICollection<int> assessmentLayoutIds);

        /// <summary>
        /// Returns bare int ids rather than entities. These can be passed to the layout lookups
        /// that accept id collections.
        /// </summary>
        int[] FindSourceLayoutIdsByReportLayout(int reportLayoutId);
        ReportLayoutField[] FindAllByReportLayout(ReportLayoutFieldFieldIndex[] fieldIndexes, int reportLayoutId, ReportLayoutFieldSourceType sourceType);

        IList<ReportLayout> GetReportLayouts(IList<int> reportLayoutIds);

        /// <summary>
        /// Each of these two names has an IList&lt;int&gt; overload and a single-int overload. The
        /// single-int forms keep the plural name, so the argument type, not the name, tells a call
        /// site which one it gets.
        /// </summary>
        IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByPersonIds(IList<int> personIds);
        IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByAssessmentIds(IList<int> assessmentIds);
        IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByPersonIds(int personId);
        IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByAssessmentIds(int assessmentId);

        /// <summary>
        /// FindAllByConversationIds is also declared above with a ConversationThread return type.
        /// C# cannot overload on return type alone, so the parameter lists decide: the thread form
        /// starts with a UserContextRoleMember, this one with the SiteParametersContext and a set
        /// of entity types.
        /// </summary>
        Conversation[] FindAllByConversationIds(SiteParametersContext store, ConversationFieldIndex[] fieldIndexes, ICollection<int> conversationIds,
            ICollection<ConversationEntityType> conversationEntityTypes);
        ConversationLayout[] GetConversationLayouts(SiteParametersContext store);
        Conversation[] GetConversationsByConversationIds(IList<int> conversationIds);
        Conversation[] GetConversations(ConversationFieldIndex[] fieldIndexes, IList<int> conversationLayoutIds, IList<int> matchIds);
        ConversationThread[] GetConversationThreadsByConversationThreadIds(IList<int> conversationThreadIds);
        ConversationThreadComment[] GetConversationThreadCommentsByConversationThreadCommentIds(IList<int> conversationThreadCommentIds);

        /// <summary>
        /// GetConversations has four overloads. They take field indexes with layout and match id
        /// lists, an entity id with an int type, a ConversationEntityType alone, or an entity id
        /// with a list of int types. An int type selects this form, so the enum form needs an
        /// actual enum value.
        /// </summary>
        IList<Conversation> GetConversations(int entityId, int entityType);
        IList<Conversation> GetConversations(ConversationEntityType entityType);
        IList<Conversation> GetConversations(int entityId, IList<int> entityTypes);
        IList<ConversationThread> GetConversationThreads(int conversationId);
        IList<ConversationThreadComment> GetConversationThreadComments(IList<int> threadIds);
        ConversationThreadRole[] GetConversationThreadRolesByConversationThreadRoleIds(IList<System.Tuple<int, int>> keys);
        ConversationThreadRole[] GetConversationThreadRoles(IList<int> threadIds);
        IList<SCEntitySessionField> GetSCEntitySessionFields(int personSessionId);
        /// <summary>
        /// Like the other SC entity lookups, this has a single person-session id overload and an
        /// IList overload returning the same list type.
        /// </summary>
        IList<SCEntitySessionField> GetSCEntitySessionFields(IList<int> personSessionIds);

    }
}
