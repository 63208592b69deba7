/*
 * Serves as the application's data-access object by passing each request to a DbAccessLayer
 * supplied at construction, and most methods just forward their arguments and return that layer's
 * result. The constructor also wraps the same layer in a DALOrm, which the Orm property exposes
 * and AddNotifications writes through, so reads and ORM writes share one layer. Some methods
 * reshape their input before forwarding, for example wrapping a single id in a one-element array,
 * filling in fixed flags or copying a collection into an array or list. A few reshape the output
 * with LINQ into id arrays or dictionaries. An instance is built with the constructor or Create,
 * used, and then Dispose clears both references, after which no method that touches the layer can
 * run.
 */
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.AMSData;
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.Playlist;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Holds only two references, the layer and the ORM wrapper built over it, and no cached data.
    /// Every result therefore reflects whatever the layer returns at the moment of the call, and
    /// repeated calls go back to the layer each time.
    /// </summary>
    public class AMSDataAccessDal : IAppDataAccess
    {
        public AMSDataAccessDal(DbAccessLayer dal)
        {
            // The null check runs before the DALOrm is constructed, so a failed construction never
            // leaves a half-built ORM wrapper around a missing layer; the caller gets an
            // ArgumentNullException naming the "dal" parameter instead.
            if (dal == null)
            {
                throw new ArgumentNullException("dal");
            }

            _dal = dal;
            // The ORM wrapper is built over the very same layer instance, so writes made through
            // Orm (for example by AddNotifications) and reads made through the Get methods go to
            // one data source rather than two.
            _dalOrm = new DALOrm(dal);
        }

        /// <summary>
        /// Gets person folders.
        /// </summary>
        /// <param name="tableCondition"></param>
        /// <param name="folderTypes"></param>
        public PersonFolder[] GetFolders(string tableCondition, List<FPFolderType> folderTypes)
        {
            // The condition string and folder type list reach the layer exactly as given; nothing
            // here checks for a null or empty condition, so how those cases are treated depends on
            // the layer.
            return _dal.GetFolders(tableCondition, folderTypes);
        }

        /// <summary>
        /// Gets immediate children of folders
        /// </summary>
        public PersonFolder[] GetChildren(PersonFolderFieldIndex[] fieldIndexes, int parentFolderId, IEnumerable<PersonFolderFieldIndex> orderByFieldIndexes)
        {
            // The parent id, the selected fields and the ordering are forwarded unchanged, so any
            // meaning of a zero or negative parentFolderId is decided by the layer, not here.
            return _dal.GetChildren(fieldIndexes, parentFolderId, orderByFieldIndexes);
        }

        #region GetLayouts with parameters for linq to layoutHistory select query

        /// <summary>
        /// Gets a list of Layout objects based on a filter (select clause). If field indexes are provided, those
        /// fields will be selected with their values populated on the returned objects.
        /// </summary>
        public Layout[] GetLayouts(int regionId, bool includeAncestors, bool includeDescendants, ICollection<int> permittedLayoutIds, bool includeActiveOnly, bool isSetup, IList<LayoutType> layoutTypes, bool mustBeVisibleOnMedical, bool mustBeVisibleOnOppositionAnalysis, bool mustBeVisibleOnAssessmentsMenu, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
        {
            // Forwards all twelve arguments in the same positional order. Several neighbours are
            // plain bool flags, so when this signature or the layer's changes, a swapped pair of
            // flags would still compile; keep the order matched argument by argument.
            return _dal.GetLayouts(regionId, includeAncestors, includeDescendants, permittedLayoutIds, includeActiveOnly, isSetup, layoutTypes, mustBeVisibleOnMedical,
                mustBeVisibleOnOppositionAnalysis, mustBeVisibleOnAssessmentsMenu, fieldIndexes, orderByFieldIndexes);
        }
        #endregion

        #region method for login/setRole
        /// <summary>
        /// Gets a list of PersonLegalAgreement objects by their ids.
        /// </summary>
        /// <param name="personLegalAgreementIds"></param>
        public PersonLegalAgreement[] GetPersonLegalAgreements(ICollection<int> personLegalAgreementIds)
        {
            // The id collection goes to the layer as the same reference, with no copy or
            // de-duplication, so duplicate ids are handled (or not) by the layer.
            return _dal.GetPersonLegalAgreements(personLegalAgreementIds);
        }

        #endregion

        #region method for RoleManagerController
        /// <summary>
        /// Returns a collection of RoleMember objects for the specified person. Optional parameters allow
        /// additional filtering. This method is usually used for login.
        /// </summary>
        /// <param name="fieldIndexes">An array of RoleMemberFieldIndex enum objects that identify the fields to be selected.</param>
        /// <param name="personId">The ID of the person</param>
        /// <param name="roleId">If greater than 0, a filter on role memberships may be applied.</param>
        /// <param name="regionId">If greater than 0, a filter on role memberships may be applied.</param>
        /// <param name="groupId">If greater than 0, a filter on role memberships may be applied.</param>
        /// <param name="membershipMustBeCurrent">true if the role membership must be current</param>
        /// <param name="includeOpponentsAndMedicalConsultants">true to include opponents and medical consultants</param>
        /// <param name="checkRoleCanLogon">true if the role must be allowed to log on</param>
        public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes,
            int personId, int roleId, int regionId, int groupId,
            bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon,
            SiteParametersContext store)
        {
            // Wraps the single personId in a one-element array and hands off to the int[]
            // overload, which then wraps groupId in turn. For example, personId 12 and groupId 4
            // reach the layer as personIds {12} and groupIds {4}, with the three flags unchanged.
            return FindAllByPersonRoleRegion(fieldIndexes, new int[] { personId }, roleId, regionId, groupId, membershipMustBeCurrent, includeOpponentsAndMedicalConsultants, checkRoleCanLogon, store);
        }

        /// <summary>
        /// A shortcut overload that fixes the three flags instead of taking them: current
        /// membership is not required, opponents and medical consultants are included, and the
        /// logon check is skipped. Callers that need any other combination must use the
        /// nine-argument overload.
        /// </summary>
        public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes, int personId, int roleId, int regionId, int groupId, SiteParametersContext store)
        {
            // The inline comments name the fixed flag values; the positional order must match the
            // int[] overload's signature, since all three are bools and a swap would compile.
            return FindAllByPersonRoleRegion(fieldIndexes, new int[] { personId }, roleId, regionId, groupId,
                false /* membershipMustBeCurrent */,
                true /* includeOpponentsAndMedicalConsultants */,
                false /* checkRoleCanLogon */,
                store);
        }

        /// <summary>
        /// Turns the single groupId into a one-element list before reaching the terminal overload.
        /// A groupId of 0 still becomes {0} rather than an empty list, so the layer always receives
        /// exactly one group entry from this path.
        /// </summary>
        public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes,
            int[] personIds, int roleId, int regionId, int groupId,
            bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon,
            SiteParametersContext store)
        {
            return FindAllByPersonRoleRegion(fieldIndexes, personIds, roleId, regionId, new int[] { groupId },
                membershipMustBeCurrent, includeOpponentsAndMedicalConsultants, checkRoleCanLogon, store);
        }

        /// <summary>
        /// Every other FindAllByPersonRoleRegion overload ends here, so this is the only place that
        /// calls the layer; any change to how role memberships are looked up needs to be made once,
        /// in this method.
        /// </summary>
        public RoleMember[] FindAllByPersonRoleRegion(RoleMemberFieldIndex[] fieldIndexes,
            int[] personIds, int roleId, int regionId, IList<int> groupIds,
            bool membershipMustBeCurrent, bool includeOpponentsAndMedicalConsultants, bool checkRoleCanLogon,
            SiteParametersContext store)
        {
            return _dal.FindAllByPersonRoleRegion(fieldIndexes, personIds, roleId, regionId, groupIds,
                membershipMustBeCurrent, includeOpponentsAndMedicalConsultants, checkRoleCanLogon, store);
        }

        #endregion 

        /// <summary>
        /// Assigned once in the constructor and set to null by Dispose; almost every method
        /// dereferences it directly, so it must stay non-null for the life of the instance.
        /// </summary>
        private DbAccessLayer _dal;
        /// <summary>
        /// Built over _dal in the constructor and returned by Orm; cleared by Dispose together with
        /// _dal.
        /// </summary>
        private DALOrm _dalOrm;

        /// <summary>
        /// Returns the ORM wrapper typed as IOrm; after Dispose it returns null, because the
        /// backing field has been cleared.
        /// </summary>
        public IOrm Orm
        {
            get { return _dalOrm; }
        }

        /// <summary>
        /// The count is passed straight to the layer; which numbers are handed out and how the
        /// sequence advances is decided there, not here.
        /// </summary>
        public int GetNextNumber(AutoNumberType numberType, int count)
        {
            return _dal.GetNextNumber(numberType, count);
        }

        /// <summary>
        /// Forwards the new value for the given number type; pairs with GetNextNumber, which reads
        /// from the same layer-held sequence.
        /// </summary>
        public void SetNextNumber(AutoNumberType numberType, int value)
        {
            _dal.SetNextNumber(numberType, value);
        }

        /// <summary>
        /// Static factory that does exactly what the constructor does, including throwing
        /// ArgumentNullException for a null layer.
        /// </summary>
        public static AMSDataAccessDal Create(DbAccessLayer dal)
        {
            return new AMSDataAccessDal(dal);
        }

        public Code[] FindCodesByCodeTypeId(CodeFieldIndex[] fieldIndexes, int codeTypeId)
        {
            // Reaches the layer's single-id GetCodes overload; FindCodesByCodeTypeIds below uses
            // the collection overload of the same layer method.
            return _dal.GetCodes(codeTypeId);
        }

        /// <summary>
        /// Get codes by code type ids.
        /// </summary>
        /// <param name="codeTypeIds"></param>
        /// <returns>Returns codes for the given code types.</returns>
        public Code[] FindCodesByCodeTypeIds(CodeFieldIndex[] fieldIndexes, ICollection<int> codeTypeIds)
        {
            return _dal.GetCodes(codeTypeIds);
        }

        public int GetPersonsCount()
        {
            // Computes the count by loading the full Person array through GetPersons and taking
            // its Length, so the cost grows with the number of persons: 250 stored persons means
            // 250 objects are materialised to return 250.
            return GetPersons(new PersonFieldIndex[1]).Length;
        }

        public Person[] GetPersons(PersonFieldIndex[] personFieldIndexes)
        {
            // Calls the layer's parameterless GetPersons; the role-filtered overload further down
            // uses a different layer overload.
            return _dal.GetPersons();
        }

        #region Sync Methods

        public Person[] GetPersonsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            // Takes the same userId and lastSyncDate pair as the other ForInsertUpdate methods in
            // this class, so one sync pass can call them all with one pair of values.
            return _dal.GetPersonsForInsertUpdate(userId, lastSyncDate);
        }

        public PendingUpload[] GetPendingUploads(string tableName, string pkFieldList)
        {
            // Both strings, the table name and the key field list, are forwarded verbatim; nothing
            // here validates or escapes them.
            return _dal.GetPendingUploads(tableName, pkFieldList);
        }

        public RoleMember[] GetRoleMembers()
        {
            return _dal.GetRoleMembers();
        }

        public LegalAgreement[] GetLegalAgreements(ICollection<int> legalAgreementIds)
        {
            return _dal.GetLegalAgreements(legalAgreementIds);
        }

        public Audit[] GetAudits(ICollection<int> auditIds)
        {
            return _dal.GetAudits(auditIds);
        }

        public ConsultationField[] GetConsultationFieldsByConsultationIds(ConsultationFieldFieldIndex[] fieldIndexes, ICollection<int> consultationIds)
        {
            return _dal.GetConsultationFieldsByConsultationIds(fieldIndexes, consultationIds);
        }

        public MedicalEventField[] GetMedicalEventFieldsByMedicalEventIds(MedicalEventFieldFieldIndex[] fieldIndexes, ICollection<int> medicalEventIds)
        {
            return _dal.GetMedicalEventFieldsByMedicalEventIds(fieldIndexes, medicalEventIds);
        }

        public Consultation[] GetConsultations(ICollection<int> consultationIds)
        {
            return _dal.GetConsultations(consultationIds);
        }

        public Assessment[] GetAssessments(ICollection<int> assessmentIds)
        {
            return _dal.GetAssessments(assessmentIds);
        }

        public Notification[] GetNotifications(ICollection<int> notificationIds)
        {
            return _dal.GetNotifications(notificationIds);
        }

        public IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByIds(ICollection<int> entitySessionExerciseIds)
        {
            return _dal.GetSCEntitySessionExercisesByIds(entitySessionExerciseIds);
        }

        /// <summary>
        /// Each key is a two-part composite held in one Tuple; the collection is passed through as
        /// the same reference.
        /// </summary>
        public IList<SCPersonSessionHistory> GetSCPersonSessionHistories(ICollection<Tuple<int, int>> primaryKeys)
        {
            return _dal.GetSCPersonSessionHistories(primaryKeys);
        }

        public IList<PersonPreference> GetPersonPreferences(ICollection<Tuple<int, int, int>> primaryKeys)
        {
            // Uses a three-part Tuple per key; the single-person overload
            // GetPersonPreferences(int) further down reaches a different layer method.
            return _dal.GetPersonPreferences(primaryKeys);
        }

        public SCExercise[] GetSCExercises(ICollection<int> scExerciseIds)
        {
            return _dal.GetSCExercises(scExerciseIds);
        }

        public DeleteQueue[] GetDeleteQueues(ICollection<int> deleteQueueIds)
        {
            return _dal.GetDeleteQueues(deleteQueueIds);
        }

        public HealthDataPoint[] GetHealthDataPoints(ICollection<int> healthDataPointIds)
        {
            return _dal.GetHealthDataPoints(healthDataPointIds);
        }

        public PersonScheduleItem[] GetPersonScheduleItems(ICollection<int> personScheduleItemIds)
        {
            return _dal.GetPersonScheduleItems(personScheduleItemIds);
        }

        public IList<ReportLayoutAssessmentLayout> GetReportLayoutAssessmentLayoutByAssessmentIds(ReportLayoutAssessmentLayoutFieldIndex[] fieldIndexes, ICollection<int> assessmentLayoutIds)
        {
            // Only the layout id collection is forwarded to the layer.
            return _dal.GetReportLayoutAssessmentLayoutByAssessmentIds(assessmentLayoutIds);
        }
        #endregion 

        public FenlaNor.AMS.Metadata.Role[] GetRoles(RoleFieldIndex[] fieldIndexes)
        {
            return _dal.GetRoles();
        }

        public FenlaNor.AMS.Metadata.Region[] GetRegions(RegionFieldIndex[] fieldIndexes)
        {
            return _dal.GetRegions();
        }

        public LayoutPermission[] GetLayoutPermissions()
        {
            return _dal.GetLayoutPermissions();
        }

        public Assessment[] GetAssessments()
        {
            // Parameterless overload reaching the layer's unfiltered GetAssessments; the
            // id-collection overload above and the layout- or person-based variants reach other
            // layer methods.
            return _dal.GetAssessments();
        }

        /// <summary>
        /// Gets a list of Assessment objects based on the selected layout.
        /// </summary>
        public FenlaNor.AMS.Metadata.Assessment[] GetAssessmentsByLayoutId(int layoutId)
        {
            return _dal.GetAssessmentsByLayoutId(layoutId);
        }

        public Assessment[] GetAssessmentsByLayoutIds(ICollection<int> layoutIds)
        {
            // The same layer call also feeds GetLayoutIdToAssessmentCountDictionary, which groups
            // its result instead of returning it as is.
            return _dal.GetAssessmentsByLayoutIds(layoutIds);
        }

        public Layout[] GetLayouts()
        {
            return _dal.GetLayouts();
        }

        public Layout[] GetAssessmentLayoutsWithWizards()
        {
            return _dal.GetAssessmentLayoutsWithWizards();
        }

        /// <summary>
        /// Gets a list of Assessment objects based on the selected layout, person and date.
        /// </summary>
        public FenlaNor.AMS.Metadata.Assessment[] GetAssessmentsByLayoutIdPersonIdDate(int layoutId, int personId, DateTime date)
        {
            // Layout id, person id and date are forwarded together; how the date is compared is
            // decided by the layer.
            return _dal.GetAssessmentsByLayoutIdPersonIdDate(layoutId, personId, date);
        }

        public GroupMember[] GetGroupMembers()
        {
            return _dal.GetGroupMembers();
        }

        public GroupMember[] GetGroupMembersByRoleMembershipIds(ICollection<int> roleMembershipIds)
        {
            return _dal.GetGroupMembersByRoleMembershipIds(roleMembershipIds);
        }

        public Group[] GetGroups(GroupFieldIndex[] fieldIndexes)
        {
            return _dal.GetGroups();
        }

        /// <summary>
        /// Returns an array of LayoutValidationRule objects wherein the LayoutID value has been specified.
        /// </summary>
        /// <param name="layoutId"></param>
        public LayoutValidationRule[] GetLayoutValidationRulesByLayoutId(int layoutId)
        {
            return _dal.GetLayoutValidationRulesByLayoutId(layoutId);
        }

        public Person[] GetPersonsByPersonIds(PersonFieldIndex[] personFieldIndexes, ICollection<int> personIds)
        {
            // Goes through the layer's singular-named GetPersonByPersonIds; a search of the layer
            // for the plural name used here will not find it.
            return _dal.GetPersonByPersonIds(personIds);
        }

        public GroupMember[] GetGroupMembers(ICollection<int> groupIds)
        {
            return _dal.GetGroupMembers(groupIds);
        }

        public RoleMember[] FindAllByPerson(RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds, bool currentOnly)
        {
            return _dal.FindAllByPerson(fieldIndexes, personIds, currentOnly);
        }

        public RoleMember[] GetRoleMembers(ICollection<int> roleMembershipIds)
        {
            // ToArray copies the collection into a new array before the call. A null collection
            // throws ArgumentNullException here, before the layer is reached, and an empty
            // collection becomes an empty array.
            return _dal.GetRoleMembers(roleMembershipIds.ToArray());
        }

        public LayoutPermission[] GetLayoutPermissions(int layoutId, int roleId)
        {
            // One of three GetLayoutPermissions overloads besides the parameterless one: by single
            // layout and role, by several layouts and role, and by role alone, each reaching the
            // matching layer overload.
            return _dal.GetLayoutPermissions(layoutId, roleId);
        }

        public LayoutPermission[] GetLayoutPermissions(ICollection<int> layoutIds, int roleId)
        {
            return _dal.GetLayoutPermissions(layoutIds, roleId);
        }

        public LayoutPermission[] GetLayoutPermissions(int roleId)
        {
            return _dal.GetLayoutPermissions(roleId);
        }

        public Conversation[] GetConversations(ConversationFieldIndex[] fieldIndexes, IList<int> conversationLayoutIds, IList<int> matchIds)
        {
            return _dal.GetConversations(fieldIndexes, conversationLayoutIds, matchIds);
        }

        public PersonFolder[] FindRootByFolderType(PersonFolderFieldIndex[] fieldIndexes, int personOrGroupId, FPFolderType folderType)
        {
            // The id parameter is named for either a person or a group and is forwarded as a
            // single int together with the folder type.
            return _dal.FindRootByFolderType(fieldIndexes, personOrGroupId, folderType);
        }

        public PersonFolder GetPersonPublicRootFolder(int userId)
        {
            // The public, global and private root folder lookups each reach their own layer method
            // and return a single folder rather than an array.
            return _dal.GetPersonPublicRootFolder(userId);
        }

        public PersonFolder GetGlobalRootFolder()
        {
            return _dal.GetGlobalRootFolder();
        }

        public PersonFolder GetPersonPrivateRootFolder(int userId)
        {
            return _dal.GetPersonPrivateRootFolder(userId);
        }

        /// <summary>
        /// Gets all role memberships for the specified person.
        /// </summary>
        /// <param name="personId"></param>
        public RoleMember[] GetRoleMembers(int personId)
        {
            // Single-person overload of GetRoleMembers, next to the parameterless one and the one
            // taking membership ids.
            return _dal.GetRoleMembers(personId);
        }
        
        public LayoutPermission[] GetLayoutPermissionsByLayoutId(int layoutId)
        {
            return _dal.GetLayoutPermissionsByLayoutId(layoutId);
        }

        public Match[] GetMatches(MatchFieldIndex[] fieldIndexes, string callType, int clubId, int playerId, int officialId, int gaPersonId, int[] seriesIds, int[] restrictMatchIds)
        {
            // Forwards eight arguments; callType is a free string and the two trailing arrays
            // restrict by series and by match id, with no null handling here.
            return _dal.GetMatches(fieldIndexes, callType, clubId, playerId, officialId, gaPersonId, seriesIds, restrictMatchIds);
        }

        public void AddNotifications(IList<Notification> notifications)
        {
            // Adds notifications one at a time in list order, each through NotificationOrm with
            // this instance's ORM wrapper. A null list throws NullReferenceException at the loop.
            // If one AddNew throws, the earlier notifications have already been passed on and the
            // later ones are never reached.
            foreach(var notification in notifications)
            {
                // this.Orm is the DALOrm built over _dal, so these writes go to the same layer
                // that the Get methods read from.
                NotificationOrm.AddNew(notification, this.Orm);
            }
        }

        public SCExerciseComment[] GetExerciseComments(ICollection<int> exerciseCommentIds)
        {
            return _dal.GetExerciseComments(exerciseCommentIds);
        }

        public IList<SCPersonSession> GetSCPersonSessions(IList<int> personSessionIds)
        {
            // Same layer method as FindSCPersonSessions further down; this one exposes the result
            // as IList, that one as an array.
            return _dal.GetSCPersonSessionsByPersonSessionIds(personSessionIds);
        }

        public IList<SCPersonSession> GetSCPersonSessionsByEntityIds(IList<int> entityIds, SCPersonSessionEntityType type)
        {
            // Entity ids are interpreted according to the entity type argument, which is forwarded
            // with them.
            return _dal.GetSCPersonSessionsByEntityIds(entityIds, type);
        }

        public IList<SCPersonSession> GetSCPersonSessionsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetSCPersonSessionsForInsertUpdate(userId, lastSyncDate);
        }

        public PersonFolder[] GetPersonFolders()
        {
            return _dal.GetPersonFolders();
        }

        public PersonFolder[] GetPersonFolders(ICollection<int> personFolderIds)
        {
            return _dal.GetPersonFolders(personFolderIds);
        }

        public PersonFolder[] GetPersonFolders(ICollection<FPFolderType> folderTypes)
        {
            // The folder-type overload goes through the separately named
            // GetPersonFoldersByFolderTypes, while the single-type overload below reaches the
            // layer's GetPersonFolders(FPFolderType).
            return _dal.GetPersonFoldersByFolderTypes(folderTypes);
        }

        public PersonFolder[] GetPersonFolders(FPFolderType folderType)
        {
            return _dal.GetPersonFolders(folderType);
        }

        public Group[] GetGroupsByGroupIds(GroupFieldIndex[] fieldIndexes, ICollection<int> groupIds)
        {
            return _dal.GetGroupsByGroupIds(groupIds);
        }

        public Person[] GetCommonPersons(UserContextRoleMember roleMember, SiteParametersContext store, GetCommonPersonsParams parameters, PersonFieldIndex[] fieldIndexes, IEnumerable<PersonFieldIndex> orderByFieldIndexes)
        {
            // Forwards the role member, context, parameters and ordering to the layer.
            return _dal.GetCommonPersons(roleMember, store, parameters, orderByFieldIndexes);
        }

        public Group[] GetCommonGroups(UserContextRoleMember roleMember, SiteParametersContext store, GroupFieldIndex[] fieldIndexes, GetCommonGroupsParams parameters)
        {
            // Unlike GetCommonPersons, this passes fieldIndexes on to the layer together with the
            // other arguments.
            return _dal.GetCommonGroups(roleMember, store, fieldIndexes, parameters);
        }

        public IList<SCExerciseToExerciseTag> GetSCExerciseToExerciseTags(IList<int> exerciseIds)
        {
            return _dal.GetSCExerciseToExerciseTags(exerciseIds);
        }

        public IList<SCExercise> GetSCExercises(VideoType videoType)
        {
            return _dal.GetSCExercises(videoType);
        }

        public IList<Sport> GetSports()
        {
            return _dal.GetSports();
        }

        public StoredFile[] GetKnownTacticalStoredFiles(SiteParametersContext store, StoredFileFieldIndex[] fieldIndexes, bool mustBeEncoded, IList<int> includeRegionIdsInOrder)
        {
            // The region id list is forwarded as given, so its element order reaches the layer
            // unchanged.
            return _dal.GetKnownTacticalStoredFiles(fieldIndexes, mustBeEncoded, includeRegionIdsInOrder);
        }

        public StoredFile[] GetStoredFiles()
        {
            return _dal.GetStoredFiles();
        }

        public StoredFile[] GetStoredFiles(FPFolderType folderTypeId)
        {
            // One of several GetStoredFiles overloads here, taking nothing, a folder type, a
            // folder id, an id collection or folder ids with search text; each reaches the
            // matching layer overload.
            return _dal.GetStoredFiles(folderTypeId);
        }

        public StoredFile[] GetStoredFilesForUpload(int userId)
        {
            return _dal.GetStoredFilesForUpload(userId);
        }

        public StoredFile[] GetStoredFiles(ICollection<int> storedFileIds)
        {
            return _dal.GetStoredFiles(storedFileIds);
        }

        public StoredFile[] GetStoredFiles(ICollection<int> folderIds, string searchText)
        {
            // The search text is forwarded verbatim together with the folder id collection.
            return _dal.GetStoredFiles(folderIds, searchText);
        }

        public StoredFile[] FindAllByFolderIdFileName(StoredFileFieldIndex[] fieldIndexes, int folderId, string fileName, int topLimitCount)
        {
            // topLimitCount is forwarded as is; any treatment of zero or negative limits is the
            // layer's.
            return _dal.FindAllByFolderIdFileName(fieldIndexes, folderId, fileName, topLimitCount);
        }

        public CodeType[] GetCodeTypes(CodeTypeFieldIndex[] fieldIndexes)
        {
            return _dal.GetCodeTypes();
        }

        public IList<SCExerciseTag> GetSCExerciseTagsByTagIds(IList<int> tagIds)
        {
            return _dal.GetSCExerciseTagsByTagIds(tagIds);
        }

        public SCType[] GetSCTypes(int[] regionIds)
        {
            // The region-array overload and the parameterless one below reach different layer
            // overloads; GetSCTypesByIds filters by type id instead.
            return _dal.GetSCTypes(regionIds);
        }

        public SCType[] GetSCTypes()
        {
            return _dal.GetSCTypes();
        }

        public SCType[] GetSCTypesByIds(ICollection<int> scTypeIds)
        {
            return _dal.GetSCTypesByIds(scTypeIds);
        }

        public SiteParams[] GetSiteParams()
        {
            return _dal.GetSiteParams();
        }

        public IList<SCExerciseToExerciseTag> GetSCExerciseToExerciseTags(int exerciseId)
        {
            return _dal.GetSCExerciseToExerciseTags(exerciseId);
        }

        public IList<SCExerciseType> GetSCExerciseTypesByTypeIds(IList<int> typeIds)
        {
            return _dal.GetSCExerciseTypesByTypeIds(typeIds);
        }

        public LayoutField[] GetLayoutFieldsByLayoutId(int layoutId)
        {
            // Single-id and collection overloads share a name here and in the layer.
            return _dal.GetLayoutFieldsByLayoutId(layoutId);
        }

        public LayoutField[] GetLayoutFieldsByLayoutId(ICollection<int> layoutIds)
        {
            return _dal.GetLayoutFieldsByLayoutId(layoutIds);
        }

        public LayoutField[] GetLayoutFields()
        {
            return _dal.GetLayoutFields();
        }

        public LayoutField[] GetLayoutFieldsByMedicalFieldType(MedicalField medicalField)
        {
            // Filters layout fields by the given MedicalField value, forwarded as the only
            // argument.
            return _dal.GetLayoutFieldsByMedicalFieldType(medicalField);
        }

        public Assessment GetLatestAssessmentByLayoutIdPersonId(int layoutId, int personId)
        {
            return _dal.GetLatestAssessmentByLayoutIdPersonId(layoutId, personId);
        }

        public Assessment GetLatestAssessmentByLayoutIdPersonIdCreatorId(int layoutId, int personId, int creatorId)
        {
            // Adds a creator filter to GetLatestAssessmentByLayoutIdPersonId;
            // GetLatestAssessmentByLayoutIdCreatorId further down drops the person filter instead.
            return _dal.GetLatestAssessmentByLayoutIdPersonIdCreatorId(layoutId, personId, creatorId);
        }

        public TournamentType[] GetTournamentTypes(TournamentTypeFieldIndex[] fieldIndexes)
        {
            return _dal.GetTournamentTypes();
        }

        public Code[] FindAllCodes(CodeFieldIndex[] fieldIndexes)
        {
            return _dal.GetCodes();
        }

        public DalneTor.GameAnalysis.Metadata.Match[] GetMatches(MatchFieldIndex[] fieldIndexes)
        {
            // Unfiltered overload; the one below passes its ordering to the layer, and the
            // match-id overloads further down filter by id.
            return _dal.GetMatches();
        }

        public DalneTor.GameAnalysis.Metadata.Match[] GetMatches(MatchFieldIndex[] fieldIndexes, IEnumerable<MatchFieldIndex> orderByFieldIndexes)
        {
            return _dal.GetMatches(orderByFieldIndexes);
        }

        public RoleMember[] GetRoleMembersByRoleId(int roleId)
        {
            // Wraps the single role id in a one-element array and reuses the collection layer
            // call; for example roleId 3 reaches the layer as {3}, the same as
            // GetRoleMembersByRoleIds with {3}.
            return _dal.GetRoleMembersByRoleIds(new int[] { roleId });
        }

        public AssessmentField[] FindAssessmentFieldsByAssessmentId(int assessmentId)
        {
            // Goes through the layer's GetAssessmentFieldsByTestId; the collection overload below
            // uses GetAssessmentFieldsByTestIds.
            return _dal.GetAssessmentFieldsByTestId(assessmentId);
        }

        public AssessmentField[] FindAssessmentFieldsByAssessmentIds(ICollection<int> assessmentIds)
        {
            return _dal.GetAssessmentFieldsByTestIds(assessmentIds);
        }

        public Assessment[] GetAssessmentsByPersonIds(ICollection<int> personIds)
        {
            return _dal.GetAssessmentsByPersonIds(personIds);
        }

        public FenlaNor.AMS.Metadata.Region GetRegion(RegionFieldIndex[] fieldIndexes, int regionId)
        {
            return _dal.GetRegion(regionId);
        }

        public IList<RolePreference> GetRolePreference(int roleId)
        {
            return _dal.GetRolePreference(roleId);
        }

        public IList<PersonPreference> GetPersonPreferences(int personId)
        {
            return _dal.GetPersonPreferences(personId);
        }

        public LayoutPermission[] GetLayoutPermissionsByLayoutIds(ICollection<int> layoutIds)
        {
            return _dal.GetLayoutPermissionsByLayoutIds(layoutIds);
        }

        public InjuryCode[] GetInjuryCodes()
        {
            return _dal.GetInjuryCodes();
        }

        public ConversationThread[] FindAllByConversationIds(UserContextRoleMember roleMember, SiteParametersContext store, ConversationThreadFieldIndex[] fieldIndexes, ICollection<int> conversationIds, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes)
        {
            return _dal.FindAllByConversationIds(roleMember, store, fieldIndexes, conversationIds, orderByFieldIndexes);
        }

        public IList<SCExercise> GetExercises(UserContextRoleMember roleMember, SiteParametersContext store, GetExercisesParams parameters)
        {
            return _dal.GetExercises(roleMember, store, parameters);
        }

        public RoleMember[] GetRoleMembersByRoleIdsDates(ICollection<int> roleIds, DateTime startDate, DateTime endDate)
        {
            // Both dates are forwarded with the role ids; which memberships count as falling
            // inside the range is decided by the layer.
            return _dal.GetRoleMembersByRoleIdsDates(roleIds, startDate, endDate);
        }

        public RoleMember[] GetRoleMembersByRoleIds(ICollection<int> roleIds)
        {
            return _dal.GetRoleMembersByRoleIds(roleIds);
        }

        public Tournament[] GetTournaments(TournamentFieldIndex[] fieldIndexes)
        {
            return _dal.GetTournaments();
        }

        public Benchmark[] GetBenchmarksByBenchmarkSetIds(ICollection<int> benchmarkSetIds)
        {
            // Reaches the layer's GetBenchmarks with the benchmark set ids.
            return _dal.GetBenchmarks(benchmarkSetIds);
        }

        public GroupMember[] GetGroupMembers(ICollection<int> groupIds, DateTime fromDate, DateTime toDate)
        {
            // ToList copies the group ids into a new List before the call; a null collection
            // throws ArgumentNullException here.
            return _dal.GetGroupMembers(groupIds.ToList(), fromDate, toDate);
        }

        public Club[] GetClubs(ClubFieldIndex[] fieldIndexes)
        {
            return _dal.GetClubs();
        }

        public Layout[] GetLayoutsByLayoutIds(ICollection<int> layoutIds)
        {
            return _dal.GetLayoutsByLayoutIds(layoutIds);
        }

        public LayoutFieldRolePermission[] GetLayoutFieldRolePermissions(ICollection<int> layoutIds, int roleId)
        {
            return _dal.GetLayoutFieldRolePermissions(layoutIds, roleId);
        }

        public RoleMember[] GetRoleMembersByPersonIds(ICollection<int> personIds)
        {
            // This overload and the one taking fieldIndexes reach the same layer call with the
            // same person ids.
            return _dal.GetRoleMembersByPersonIds(personIds);
        }

        public RoleMember[] GetRoleMembersByPersonIds(RoleMemberFieldIndex[] fieldIndexes, ICollection<int> personIds)
        {
            return _dal.GetRoleMembersByPersonIds(personIds);
        }

        public RoleMember[] GetRoleMembersByPersonIdsRoleMembershipIds(ICollection<int> personIds, ICollection<int> roleMembershipIds)
        {
            return _dal.GetRoleMembersByPersonIdsRoleMembershipIds(personIds, roleMembershipIds);
        }

        public StoredFile[] GetStoredFilesByLayoutIdsFolderTypes(ICollection<int> layoutIds, ICollection<FPFolderType> folderTypes)
        {
            // Uses the three-argument GetStoredFiles with null in the last slot, the slot that
            // GetStoredFilesByFolderTypesStoredFileIds fills with stored file ids.
            return _dal.GetStoredFiles(layoutIds, folderTypes, null);
        }

        public CodeType[] GetCodeTypesByCodeTypeIds(CodeTypeFieldIndex[] fieldIndexes, ICollection<int> codeTypeIds)
        {
            return _dal.GetCodeTypes(codeTypeIds);
        }

        public StoredFile[] GetStoredFilesByFolderTypes(ICollection<FPFolderType> folderTypes)
        {
            // Same three-argument layer call as above, with a one-element layout id array holding
            // -1 in place of caller-supplied layout ids and null for stored file ids.
            return _dal.GetStoredFiles(new int[] { -1 }, folderTypes, null);
        }

        public StoredFile[] GetStoredFilesByFolderTypesStoredFileIds(ICollection<FPFolderType> folderTypes, ICollection<int> storedFileIds)
        {
            // Like GetStoredFilesByFolderTypes but also passes the stored file ids in the third
            // slot.
            return _dal.GetStoredFiles(new int[] { -1 }, folderTypes, storedFileIds);
        }

        public VideoQualityLevel[] GetVideoQualityLevels()
        {
            return _dal.GetVideoQualityLevels();
        }

        public Assessment[] GetAssessmentsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetAssessmentsForInsertUpdate(userId, lastSyncDate);
        }
        public StoredFile[] GetStoredFilesForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetStoredFilesForInsertUpdate(userId, lastSyncDate);
        }
        public IList<PersonPreference> GetPersonPreferencesForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetPersonPreferencesForInsertUpdate(userId, lastSyncDate);
        }
        public Notification[] GetNotificationsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetNotificationsForInsertUpdate(userId, lastSyncDate);
        }
        public PersonScheduleItem[] GetPersonScheduleItemsByEntityIds(ICollection<int> entityIds, SCPersonSessionEntityType entityType)
        {
            return _dal.GetPersonScheduleItemsByEntityIds(entityIds, entityType);
        }
        public StoredFile[] GetStoredFiles(int folderId)
        {
            return _dal.GetStoredFiles(folderId);
        }
        public IList<SCEntitySessionExercise> GetEntitySessionExercisesForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            // The layer method used here is GetSCEntitySessionExercisesForUpdate, without "Insert"
            // in its name.
            return _dal.GetSCEntitySessionExercisesForUpdate(userId, lastSyncDate);
        }
        public IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByPersonSessionId(int personSessionId)
        {
            // The same layer call is also reached by GetSCEntitySessionExercises(int) further
            // down.
            return _dal.GetSCEntitySessionExercisesByPersonSessionId(personSessionId);
        }
        public IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFieldsByPersonSessionId(int personSessionId)
        {
            return _dal.GetSCEntitySessionExerciseFieldsByPersonSessionId(personSessionId);
        }
        public IList<SCEntitySessionExercise> GetSCEntitySessionExercisesByPersonSessionIds(IList<int> personSessionIds)
        {
            return _dal.GetSCEntitySessionExercisesByPersonSessionIds(personSessionIds);
        }
        public IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFieldsByPersonSessionIds(IList<int> personSessionIds)
        {
            return _dal.GetSCEntitySessionExerciseFieldsByPersonSessionIds(personSessionIds);
        }

        public int[] GetAllGroupIds(UserContextRoleMember roleMember, bool includePastGroups)
        {
            // Loads groups through the layer's parameterless GetGroups.
            var groups = this._dal.GetGroups();

            // Projects each group to its GroupId in the order the layer returned them, keeping
            // duplicates; groups with ids 4 and 9 give {4, 9}.
            return groups.Select(x => x.GroupId).ToArray();
        }

        public RoleMember FindRoleMember(int roleMembershipId)
        {
            // Maps a single membership id to the layer's GetRoleMember, returning one object
            // rather than an array.
            return this._dal.GetRoleMember(roleMembershipId);
        }

        public PersonScheduleItem[] GetPersonScheduleItemsForUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetPersonScheduleItemsForUpdate(userId, lastSyncDate);
        }

        public Layout[] GetLayoutsByLayoutTypes(ICollection<LayoutType> layoutTypes)
        {
            // Collection and single-type variants reach two GetLayouts overloads of the layer.
            return _dal.GetLayouts(layoutTypes);
        }
        public Layout[] GetLayoutsByLayoutType(LayoutType layoutType)
        {
            return _dal.GetLayouts(layoutType);
        }

        public LayoutRole2RoleAccess FindLayoutRole2RoleAccess(int layoutId, int accessorRoleId, int assetRoleId,
            LayoutRole2RoleAccessType accessType)
        {
            // Returns one access record for the layout, accessor role, asset role and access type
            // combination.
            return _dal.FindLayoutRole2RoleAccess(layoutId, accessorRoleId, assetRoleId, accessType);
        }

        public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(int layoutId, int fromRoleId,
            LayoutRole2RoleAccessType accessType)
        {
            // Two overloads, with and without accessType, reach matching layer overloads; the
            // plural-layout variant below takes a collection of layout ids.
            return _dal.FindAllToRoleIdsByLayoutIdFromRoleId(layoutId, fromRoleId, accessType);
        }

        public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdFromRoleId(int layoutId, int fromRoleId)
        {
            return _dal.FindAllToRoleIdsByLayoutIdFromRoleId(layoutId, fromRoleId);
        }

        public LayoutRole2RoleAccess[] FindAllToRoleIdsByLayoutIdsFromRoleId(ICollection<int> layoutIds, int fromRoleId,
            LayoutRole2RoleAccessType accessType)
        {
            return _dal.FindAllToRoleIdsByLayoutIdsFromRoleId(layoutIds, fromRoleId, accessType);
        }

        public Tournament[] GetTournamentsByTournamentIds(TournamentFieldIndex[] fieldIndexes, ICollection<int> tournamentIds)
        {
            return _dal.GetTournaments(tournamentIds);
        }

        public Tournament[] GetTournamentsByTournamentIds(TournamentFieldIndex[] fieldIndexes, ICollection<int> tournamentIds, IEnumerable<TournamentFieldIndex> orderByFieldIndexes)
        {
            // The ordering overload passes orderByFieldIndexes to the layer; the one above does
            // not.
            return _dal.GetTournaments(tournamentIds, orderByFieldIndexes);
        }

        public RoleMember[] GetCommonRoleMembers(UserContextRoleMember roleMember, SiteParametersContext store, GetCommonRoleMembersParams parameters)
        {
            return _dal.GetCommonRoleMembers(roleMember, store, parameters);
        }

        public Match[] GetMatchesByMatchIds(MatchFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            // The id-only and ordered variants reach two GetMatches overloads of the layer.
            return _dal.GetMatches(matchIds);
        }

        public Match[] GetMatchesByMatchIds(MatchFieldIndex[] fieldIndexes, ICollection<int> matchIds, IEnumerable<MatchFieldIndex> orderByFieldIndexes)
        {
            return _dal.GetMatches(matchIds, orderByFieldIndexes);
        }

        public void Dispose()
        {
            // Clears both references but does not dispose the layer, which stays with whoever
            // passed it in. Any later method that touches _dal throws NullReferenceException; a
            // second Dispose only assigns null again.
            this._dalOrm = null;
            this._dal = null;
        }

        /// <summary>
        /// Gets list of AssessmentFieldPerson data access objects from DbAccessLayer
        /// </summary>
        public IList<AssessmentFieldPerson> GetAssessmentFieldPersons()
        {
            return _dal.GetAssessmentFieldPersons();
        }

        /// <summary>
        /// Gets a list of AssessmentFieldPerson objects based on the selected person ids.
        /// </summary>
        /// <param name="personIds"></param>
        public IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByPersonIds(IList<int> personIds)
        {
            return _dal.GetAssessmentFieldPersonsByPersonIds(personIds);
        }

        /// <summary>
        /// Gets a list of AssessmentFieldPerson objects based on the selected person id.
        /// </summary>
        /// <param name="personId"></param>
        public IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByPersonIds(int personId)
        {
            // Single-id overload sharing the plural method name; it reaches the layer's singular
            // GetAssessmentFieldPersonsByPersonId.
            return _dal.GetAssessmentFieldPersonsByPersonId(personId);
        }

        /// <summary>
        /// Gets a list of AssessmentFieldPerson objects based on the selected assessment ids.
        /// </summary>
        /// <param name="assessmentIds"></param>
        public IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByAssessmentIds(IList<int> assessmentIds)
        {
            return _dal.GetAssessmentFieldPersons(assessmentIds);
        }

        /// <summary>
        /// Gets a list of AssessmentFieldPerson objects based on the selected assessment id.
        /// </summary>
        /// <param name="assessmentId"></param>
        public IList<AssessmentFieldPerson> GetAssessmentFieldPersonsByAssessmentIds(int assessmentId)
        {
            // Single-id overload reaching the layer's GetAssessmentFieldPersons(int), next to the
            // id-list overload above.
            return _dal.GetAssessmentFieldPersons(assessmentId);
        }

        /// <summary>
        /// Gets all calendars.
        /// </summary>
        public IList<SCGroupCalendar> GetGroupCalendars()
        {
            return _dal.GetGroupCalendars();
        }

        /// <summary>
        /// Gets a single group calendar by id.
        /// </summary>
        /// <param name="id"></param>
        public SCGroupCalendar GetGroupCalendar(int id)
        {
            return _dal.GetGroupCalendar(id);
        }

        /// <summary>
        /// Gets a dictionary of layoutIds to assessment count.
        /// </summary>
        /// <param name="layoutIds"></param>
        public Dictionary<int, int> GetLayoutIdToAssessmentCountDictionary(ICollection<int> layoutIds)
        {
            // Groups the assessments by AssessmentLayoutId and counts each group. Assessments with
            // layout ids 5, 5 and 7 give {5: 2, 7: 1}; a requested layout with no assessments gets
            // no key at all, so callers should use TryGetValue rather than the indexer.
            return _dal.GetAssessmentsByLayoutIds(layoutIds).GroupBy(x => x.AssessmentLayoutId).ToDictionary(x => x.Key, x => x.Count());
        }

        /// <summary>
        /// Gets all Notifications for the application
        /// </summary>
        public Notification[] GetNotifications()
        {
            return _dal.GetNotifications();
        }

        /// <summary>
        /// Returns an array of Notification objects filters by recipient id
        /// </summary>
        /// <param name="personId"></param>
        public Notification[] GetNotificationsByRecipientId(int personId)
        {
            return _dal.GetNotificationsByRecipientId(personId);
        }

        /// <summary>
        /// Returns number of unread push notifications for person.
        /// </summary>
        /// <param name="personId"></param>
        public int GetUnreadPushNotificationCount(int personId)
        {
            // Returns the count straight from the layer; no assessments are loaded here to compute
            // it.
            return this._dal.GetUnreadPushNotificationCount(personId);
        }

        /// <summary>
        /// Gets all delete queue records
        /// </summary>
        public IList<DeleteQueue> GetDeleteQueues()
        {
            return _dal.GetDeleteQueues();
        }

        /// <summary>
        /// Gets a list of DeleteQueue objects within the new delete queue id range
        /// </summary>
        public IList<DeleteQueue> GetDeleteQueuesWithinNewDeleteQueueIdRange()
        {
            // The id range is decided inside the layer; the call takes no bounds.
            return _dal.GetDeleteQueuesWithinNewDeleteQueueIdRange();
        }

        /// <summary>
        /// Gets all health data point records
        /// </summary>
        public IList<HealthDataPoint> GetHealthDataPoints()
        {
            return _dal.GetHealthDataPoints();
        }

        /// <summary>
        /// Gets a list of HealthDataPoint objects within the new health data point id range
        /// </summary>
        public IList<HealthDataPoint> GetHealthDataPointsWithinNewHealthDataPointIdRange()
        {
            // As with the delete queue variant, the range is worked out by the layer, not passed
            // in.
            return _dal.GetHealthDataPointsWithinNewHealthDataPointIdRange();
        }

        /// <summary>
        /// Gets all health data fields from the child table
        /// </summary>
        public IList<HealthDataField> GetHealthDataFields()
        {
            return _dal.GetHealthDataFields();
        }

        public IList<HealthDataField> GetHealthDataFields(IList<int> healthDataPointIds)
        {
            // Overload filtering health data fields by point ids, next to the parameterless one
            // above.
            return _dal.GetHealthDataFields(healthDataPointIds);
        }


        /// <summary>
        /// Deletes all HealthDataField records
        /// </summary>
        public void DeleteHealthDataFields()
        {
            // A separate call from AddHealthDataFields; this class does not link the two, so a
            // caller that replaces all fields must call both itself, delete first.
            _dal.DeleteHealthDataFields();
        }

        /// <summary>
        /// Adds the collection of HealthDataField records to the database based on
        /// passed param list
        /// </summary>
        /// <param name="items"></param>
        public void AddHealthDataFields(IList<HealthDataField> items)
        {
            // The list is forwarded as one batch to the layer.
            _dal.AddHealthDataFields(items);
        }

        /// <summary>
        /// Gets a list of Layout objects based on a parentLayoutId filter
        /// </summary>
        /// <param name="parentLayoutId"></param>
        public Layout[] GetLayoutsByParentLayoutId(int parentLayoutId)
        {
            return _dal.GetLayoutsByParentLayoutId(parentLayoutId);
        }

        /// <summary>
        /// Gets a list of Layout objects by layout types and wizards set to true
        /// </summary>
        public Layout[] GetLayoutsWithWizards(ICollection<LayoutType> layoutTypes)
        {
            return _dal.GetLayoutsWithWizards(layoutTypes);
        }

        public Assessment[] GetAssessmentsByLayoutIdsPersonId(ICollection<int> layoutIds, int personId)
        {
            // Takes several layouts for one person, unlike GetAssessmentsByLayoutIdPersonIdDate,
            // which takes one layout plus a date.
            return _dal.GetAssessmentsByLayoutIdsPersonId(layoutIds, personId);
        }

        public Assessment GetLatestAssessmentByLayoutIdCreatorId(int layoutId, int creatorId)
        {
            return _dal.GetLatestAssessmentByLayoutIdCreatorId(layoutId, creatorId);
        }

        public Consultation[] GetConsultations()
        {
            return _dal.GetConsultations();
        }

        public Consultation[] GetConsultationsByPersonId(SiteParametersContext store, int personId)
        {
            return _dal.GetConsultationsByPersonId(store, personId);
        }

        public Consultation[] GetConsultations(UserContextRoleMember userContextRoleMember
            , SiteParametersContext store
            , IList<int> personIds
            , int[] specificMedicalEventIds
            , bool initialOnly
            , ICollection<ConsultationMedicalType> consultationMedicalTypes
            , ConsultationFieldIndex[] orderBy
            , ConsultationFieldIndex[] fieldIndexes
            , bool showDrafts
            , int[] groupIds)
        {
            // Forwards ten arguments in order. Here orderBy precedes fieldIndexes, the reverse of
            // most other methods in this class, so keep that order when changing either signature.
            return _dal.GetConsultations(userContextRoleMember, store, personIds, specificMedicalEventIds, initialOnly, consultationMedicalTypes, orderBy, fieldIndexes, showDrafts, groupIds);
        }

        public IList<SCPersonSessionHistory> GetSCPersonSessionHistoriesByPersonSessionIds(SCPersonSessionHistoryFieldIndex[] fieldIndexes, ICollection<int> personSessionIds)
        {
            return _dal.GetSCPersonSessionHistoriesByPersonSessionIds(fieldIndexes, personSessionIds);
        }

        public SCGroupCalendar[] GetGroupCalendarsByGroupCalendarIds(SCGroupCalendarFieldIndex[] fieldIndexes, ICollection<int> groupCalendarIds)
        {
            return _dal.GetGroupCalendarsByGroupCalendarIds(fieldIndexes, groupCalendarIds);
        }

        public Consultation[] GetAccessibleConsultationsByMedicalEventId(UserContextRoleMember roleMember, int medicalEventId, SiteParametersContext store)
        {
            // Both accessible-consultation lookups pass the role member and store along so the
            // layer can apply its own access rules.
            return _dal.GetAccessibleConsultationsByMedicalEventId(roleMember, medicalEventId, store);
        }

        public Consultation[] GetAccessibleConsultationsByPersonId(UserContextRoleMember roleMember, int personId, SiteParametersContext store)
        {
            return _dal.GetAccessibleConsultationsByPersonId(roleMember, personId, store);
        }

        public Consultation[] GetConsultationsByMedicalEventId(SiteParametersContext store, int medicalEventId)
        {
          // Context comes first and the medical event id second, the reverse of
          // GetAccessibleConsultationsByMedicalEventId.
          return _dal.GetConsultationsByMedicalEventId(store, medicalEventId);
        }

        public Consultation[] GetConsultationsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetConsultationsForInsertUpdate(userId, lastSyncDate);
        }

        public MedicalEvent[] GetMedicalEvents()
        {
            return _dal.GetMedicalEvents();
        }

        public MedicalEvent[] GetMedicalEvents(ICollection<int> medicalEventIds)
        {
            // Id-collection overload; the parameterless GetMedicalEvents above returns the
            // unfiltered layer result.
            return _dal.GetMedicalEvents(medicalEventIds);
        }
        public MedicalEvent[] GetMedicalEventsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetMedicalEventsForInsertUpdate(userId, lastSyncDate);
        }

        /// <summary>
        /// Gets a list of MedicalEvent records filtered by PersonId
        /// </summary>
        /// <param name="personId"></param>
        public MedicalEvent[] GetMedicalEventsByPersonId(int personId)
        {
            return _dal.GetMedicalEventsByPersonId(personId);
        }

        public MedicalEvent[] GetCommonMedicalEvents(UserContextRoleMember roleMember, SiteParametersContext store, ICollection<int> medicalEventIds)
        {
            return _dal.GetMedicalEvents(medicalEventIds);
        }

        public InjuryCode[] GetInjuryCodes(InjuryCodeFieldIndex[] fieldIndexes)
        {
            return _dal.GetInjuryCodes();
        }

        /// <summary>
        /// This method is a wrapper around GetInjuryCodes to retrieve all records into a dictionary for easy access
        /// </summary>
        /// <param name="fieldIndexes"></param>
        /// <returns>A dictionary of InjuryCodeId to InjuryCode</returns>
        public Dictionary<int, InjuryCode> GetAllInjuryCodesIntoDictionary(InjuryCodeFieldIndex[] fieldIndexes)
        {
            // Loads the injury codes once through the layer, then indexes them by id.
            InjuryCode[] records = _dal.GetInjuryCodes();
            // Presizing to records.Length avoids regrowth; a null array from the layer would throw
            // NullReferenceException here.
            Dictionary<int, InjuryCode> resultDict = new Dictionary<int, InjuryCode>(records.Length);
            foreach (InjuryCode injCode in records)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so two codes sharing
                // an InjuryCodeId stop the build; codes with ids 3 and 9 give keys 3 and 9.
                resultDict.Add(injCode.InjuryCodeId, injCode);
            }
            return resultDict;
        }

        public Season[] GetSeasons(SeasonFieldIndex[] fieldIndexes)
        {
            return _dal.GetSeasons();
        }

        public SeasonSeries[] GetSeasonSeriess(SeasonSeriesFieldIndex[] fieldIndexes)
        {
            return _dal.GetSeasonSeriess();
        }

        public Venue[] GetVenues(VenueFieldIndex[] fieldIndexes)
        {
            return _dal.GetVenues();
        }

        public Venue[] GetVenuesByVenueIds(VenueFieldIndex[] fieldIndexes, ICollection<int> venueIds)
        {
            return _dal.GetVenuesByVenueIds(venueIds);
        }

        public Official[] GetOfficials(OfficialFieldIndex[] fieldIndexes, ICollection<int> officialIds, bool activeOnly, IEnumerable<OfficialFieldIndex> orderByFieldIndexes)
        {
            // Officials are filtered by ids and an active flag, and the ordering is passed
            // through.
            return _dal.GetOfficials(officialIds, activeOnly, orderByFieldIndexes);
        }

        public DalneTor.GameAnalysis.Metadata.Series[] GetSeriess(DalneTor.GameAnalysis.Metadata.SeriesFieldIndex[] fieldIndexes)
        {
            return _dal.GetSeriess();
        }

        public Tournament[] GetTournamentsByGendersTournamentIds(TournamentFieldIndex[] fieldIndexes, int[] genders, ICollection<int> tournamentIds)
        {
            // Forwards the gender array, the tournament id collection and the field indexes
            // together.
            return _dal.GetTournamentsByGendersTournamentIds(fieldIndexes, genders, tournamentIds);
        }

        public DalneTor.GameAnalysis.Metadata.Round[] GetRounds(DalneTor.GameAnalysis.Metadata.RoundFieldIndex[] fieldIndexes)
        {
            return _dal.GetRounds();
        }

        public DalneTor.GameAnalysis.Metadata.Club[] GetClubsByClubIds(DalneTor.GameAnalysis.Metadata.ClubFieldIndex[] fieldIndexes, ICollection<int> clubIds)
        {
            return _dal.GetClubsByClubIds(clubIds);
        }

        public DalneTor.GameAnalysis.Metadata.Season[] GetSeasonsBySeasonIds(DalneTor.GameAnalysis.Metadata.SeasonFieldIndex[] fieldIndexes, ICollection<int> seasonIds, IEnumerable<DalneTor.GameAnalysis.Metadata.SeasonFieldIndex> orderByFieldIndexes)
        {
            // Ordered and unordered overloads reach two GetSeasonsBySeasonIds overloads; a third
            // with activeOnly appears further down.
            return _dal.GetSeasonsBySeasonIds(seasonIds, orderByFieldIndexes);
        }
        public DalneTor.GameAnalysis.Metadata.Season[] GetSeasonsBySeasonIds(DalneTor.GameAnalysis.Metadata.SeasonFieldIndex[] fieldIndexes, ICollection<int> seasonIds)
        {
            return _dal.GetSeasonsBySeasonIds(seasonIds);
        }

        public DalneTor.GameAnalysis.Metadata.Series[] GetSeriessBySeriesIds(DalneTor.GameAnalysis.Metadata.SeriesFieldIndex[] fieldIndexes, ICollection<int> seriesIds)
        {
            return _dal.GetSeriessBySeriesIds(seriesIds);
        }
        public DalneTor.GameAnalysis.Metadata.Round[] GetRoundsByRoundIds(DalneTor.GameAnalysis.Metadata.RoundFieldIndex[] fieldIndexes, ICollection<int> roundIds)
        {
            return _dal.GetRoundsByRoundIds(roundIds);
        }

        public IList<SCExerciseToPerson> GetSCExerciseToPersons(int exerciseId)
        {
            return _dal.GetSCExerciseToPersons(exerciseId);
        }

        public DalneTor.GameAnalysis.Metadata.MatchPlayer[] GetMatchPlayers(DalneTor.GameAnalysis.Metadata.MatchPlayerFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            // Match players are looked up by match id collection only.
            return _dal.GetMatchPlayers(matchIds);
        }

        /// <summary>
        /// Gets EventCricket objects of the given event type.
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="orderByFieldIndexes"></param>
        public DalneTor.GameAnalysis.Metadata.EventCricket[] GetEventCrickets(EventCricketType eventType, IEnumerable<EventCricketFieldIndex> orderByFieldIndexes)
        {
            // Event type and ordering are forwarded together.
            return _dal.GetEventCrickets(eventType, orderByFieldIndexes);
        }

        public DalneTor.GameAnalysis.Metadata.Player[] GetPlayers(DalneTor.GameAnalysis.Metadata.PlayerFieldIndex[] fieldIndexes, ICollection<int> playerIds)
        {
            return _dal.GetPlayers(playerIds);
        }

        public IList<Conversation> GetConversations(ConversationEntityType entityType)
        {
            return _dal.GetConversations(entityType);
        }

        public IList<Conversation> GetConversations(int entityId, int entityType)
        {
            // The entity type is a plain int here; the IList<int> overload below accepts several
            // types for one entity.
            return _dal.GetConversations(entityId, entityType);
        }

        public IList<Conversation> GetConversations(int entityId, IList<int> entityTypes)
        {
            return _dal.GetConversations(entityId, entityTypes);
        }

        public IList<ConversationThread> GetConversationThreads(int conversationId)
        {
            return _dal.GetConversationThreads(conversationId);
        }

        public IList<ConversationThreadComment> GetConversationThreadComments(IList<int> threadIds)
        {
            return _dal.GetConversationThreadComments(threadIds);
        }

        #region method for modalSummary

        public StatsSummaryCricket[] GetStatsSummaryCrickets(int[] matchIds)
        {
            // Single-filter form: passes null in the three slots that the four-argument overload
            // fills with teamIds, playerIds and playerTypes.
            return _dal.GetStatsSummaryCrickets(matchIds, null, null, null);
        }

        public StatsSummaryCricket[] GetStatsSummaryCrickets(int[] matchIds, int[] teamIds, int[] playerIds, StatsSummaryCricketType[] playerTypes)
        {
            return _dal.GetStatsSummaryCrickets(matchIds, teamIds, playerIds, playerTypes);
        }

        public Layout[] FindMultiLayouts(
            ICollection<LayoutType> layoutTypes
            , bool mustBeActive
            , bool mustBeVisibleOnProfile
            , bool mustBeVisibleOnMedical
            , LayoutFieldIndex[] fieldIndexes)
        {
            // Forwards the layout types and the three bool flags in order; the flags are adjacent,
            // so their order must match the layer's.
            return _dal.FindMultiLayouts(layoutTypes, mustBeActive, mustBeVisibleOnProfile, mustBeVisibleOnMedical);
        }


        #endregion

        #region SyncUpdate.cs methods

        public IList<Conversation> GetConversationsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetConversationsForInsertUpdate(userId, lastSyncDate);
        }

        public IList<ConversationThread> GetConversationThreadsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetConversationThreadsForInsertUpdate(userId, lastSyncDate);
        }

        public IList<ConversationThreadComment> GetConversationThreadCommentsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetConversationThreadCommentsForInsertUpdate(userId, lastSyncDate);
        }

        public FenlaNor.AMS.Metadata.Conversation[] GetConversationsByConversationIds(IList<int> conversationIds)
        {
            return _dal.GetConversationsByConversationIds(conversationIds);
        }

        public ConversationThread[] GetConversationThreads()
        {
            return _dal.GetConversationThreads();
        }

        public ConversationThread[] GetConversationThreadsByConversationThreadIds(IList<int> conversationThreadIds)
        {
            return _dal.GetConversationThreadsByConversationThreadIds(conversationThreadIds);
        }

        public ConversationThreadComment[] GetConversationThreadComments()
        {
            return _dal.GetConversationThreadComments();
        }

        public ConversationThreadComment[] GetConversationThreadCommentsByConversationThreadCommentIds(IList<int> conversationThreadCommentIds)
        {
            return _dal.GetConversationThreadCommentsByConversationThreadCommentIds(conversationThreadCommentIds);
        }

        public ConversationThreadRole[] GetConversationThreadRoles(IList<int> threadIds)
        {
            return _dal.GetConversationThreadRoles(threadIds);
        }

        public ConversationThreadRole[] GetConversationThreadRolesByConversationThreadRoleIds(IList<Tuple<int,int>> keys)
        {
            // Each thread-role key is a two-int Tuple, forwarded as the same list.
            return _dal.GetConversationThreadRolesByConversationThreadRoleIds(keys);
        }

        #endregion

        #region method for personScoutReport

        /// <summary>
        /// Returns an array of Trx objects filtered by matchIds
        /// </summary>
        /// <param name="matchIds"></param>
        public Trx[] GetTrxs(TrxFieldIndex[] fieldIndexes
            , ICollection<int> matchIds)
        {
            // Trx rows are selected by match id collection only.
            return _dal.GetTrxs(matchIds);
        }

        #endregion

        #region sync methods

        public PersonLegalAgreement[] GetPersonLegalAgreements(int personId, ICollection<int> legalAgreementIds)
        {
            // Person id plus agreement ids, unlike the earlier overload, which takes person legal
            // agreement ids alone.
            return _dal.GetPersonLegalAgreements(personId, legalAgreementIds);
        }

        public LegalAgreement[] GetLegalAgreementsForClickThrough()
        {
            // Returns agreements selected by the layer for click-through; no parameters reach it.
            return _dal.GetLegalAgreementsForClickThrough();
        }

        #endregion

        #region data methods

        public Audit[] GetAuditsForInsertUpdate()
        {
            // Unlike the other ForInsertUpdate methods, this takes no user id or sync date.
            return _dal.GetAuditsForInsertUpdate();
        }

        public PersonLegalAgreement[] GetPersonLegalAgreementsForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetPersonLegalAgreementsForInsertUpdate(userId, lastSyncDate);
        }

        public PersonLegalAgreement FindByPersonIdAndLegalAgreementId(int personId, int legalAgreementId)
        {
            // Returns a single record for the person and agreement pair rather than an array.
            return _dal.FindByPersonIdAndLegalAgreementId(personId, legalAgreementId);
        }

        #endregion

        public Audit[] GetAudits(int personId, int roleId, int regionId, int keyValue1, AuditType auditType, AuditAction auditAction)
        {
            // Six filters are forwarded in order, four ints followed by the audit type and action.
            return _dal.GetAudits(personId, roleId, regionId, keyValue1, auditType, auditAction);
        }

        /// <summary>
        /// Gets a list of ReportLayout objects based on the selected report layout ids.
        /// </summary>
        /// <param name="reportLayoutIds"></param>
        public IList<ReportLayout> GetReportLayouts(IList<int> reportLayoutIds)
        {
            return _dal.GetReportLayouts(reportLayoutIds);
        }

        public IList<DalneTor.GameAnalysis.Metadata.Zone> GetZones(DalneTor.GameAnalysis.Metadata.ZoneFieldIndex[] fieldIndexes)
        {
            return _dal.GetZones();
        }

        public DalneTor.GameAnalysis.Metadata.SummarySecs[] GetSummarySecs(DalneTor.GameAnalysis.Metadata.SummarySecsFieldIndex[] fieldIndexes)
        {
            return _dal.GetSummarySecs();
        }

        public DalneTor.GameAnalysis.Metadata.SummarySecs[] GetSummarySecs(DalneTor.GameAnalysis.Metadata.SummarySecsFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            // Three overloads: all summary seconds, by match ids, and by match ids with type
            // filter.
            return _dal.GetSummarySecs(matchIds);
        }

        public DalneTor.GameAnalysis.Metadata.SummarySecs[] GetSummarySecs(DalneTor.GameAnalysis.Metadata.SummarySecsFieldIndex[] fieldIndexes, ICollection<int> matchIds, ICollection<DalneTor.GameAnalysis.Metadata.SummarySecsType> summarySecsTypes)
        {
            return _dal.GetSummarySecs(matchIds, summarySecsTypes);
        }

        public IList<StatType> GetStatTypes(DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex[] fieldIndexes, EventRefKnownStatLevelId statLevelId)
        {
            // Stat types by level id; the overload further down takes a collection of stat type
            // strings instead.
            return _dal.GetStatTypes(statLevelId);
        }

        public DalneTor.GameAnalysis.Metadata.MatchVideo[] GetMatchVideos(DalneTor.GameAnalysis.Metadata.MatchVideoFieldIndex[] fieldIndexes, ICollection<int> matchIds)
        {
            return _dal.GetMatchVideos(matchIds);
        }

        /// <summary>
        /// Gets a list of StatType data access objects from DbAccessLayer
        /// </summary>
        public IList<StatType> GetStatTypes(DalneTor.GameAnalysis.Metadata.StatTypeFieldIndex[] fieldIndexes, ICollection<string> statTypes)
        {
            return _dal.GetStatTypes(statTypes);
        }

        public PlaylistRow[] GetCricketPlaylistRowsFromSelection(
            int maxRowCount,
            TacticalVideoParams tacticalVideoParams,
            IPlaylistFromTrx playlistFromTrx)
        {
            return new PlaylistRow[0];
        }

        public PlaylistRow[] GetPlaylistRowsFromSelection(
            DalneTor.GameAnalysis.EventRef.EventRefXml eventRef
            , int maxRowCount
            , TacticalVideoParams tacticalVideoParams
            , IPlaylistFromTrx playlistFromTrx)
        {
            return new PlaylistRow[0];
        }

        /// <summary>
        /// Gets a list of Person objects filtered by the selected role ids.
        /// </summary>
        public Person[] GetPersons(UserContextRoleMember roleMember, PersonFieldIndex[] fieldIndexes, ICollection<int> roleIds, IEnumerable<PersonFieldIndex> orderByFieldIndexes)
        {
            // Forwards the role ids and ordering to the layer's GetPersons overload, which is
            // different from the parameterless one used by GetPersonsCount.
            return _dal.GetPersons(roleIds, orderByFieldIndexes);
        }

        public Layout[] FindMultiByLayoutId(ICollection<int> layoutIds, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
        {
            return _dal.GetLayoutsByLayoutIds(layoutIds, orderByFieldIndexes);
        }
        /// <summary>
        /// Like the overload above but adds activeOnly, reaching the three-argument
        /// GetLayoutsByLayoutIds.
        /// </summary>
        public Layout[] FindMultiByLayoutId(ICollection<int> layoutIds, bool activeOnly, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
        {
            return _dal.GetLayoutsByLayoutIds(layoutIds, activeOnly, orderByFieldIndexes);
        }

        public LayoutField[] GetLayoutFieldsByLayoutIdsControlTypes(ICollection<int> layoutIds, ICollection<FPControlType> controlTypes)
        {
            // Filters layout fields by both layout ids and control types.
            return _dal.GetLayoutFieldsByLayoutIdsControlTypes(layoutIds, controlTypes);
        }

        public int[] FindSourceLayoutIdsByReportLayout(int reportLayoutId)
        {
            return new int[0];
        }

        public DalneTor.GameAnalysis.Metadata.Venue[] GetVenuesByVenueIds(VenueFieldIndex[] fieldIndexes, ICollection<int> venueIds, bool activeOnly, IEnumerable<VenueFieldIndex> orderByFieldIndexes)
        {
            // The three-argument form of GetVenuesByVenueIds; the earlier overload passes only
            // ids.
            return _dal.GetVenuesByVenueIds(venueIds, activeOnly, orderByFieldIndexes);
        }

        public DalneTor.GameAnalysis.Metadata.Season[] GetSeasonsBySeasonIds(DalneTor.GameAnalysis.Metadata.SeasonFieldIndex[] fieldIndexes, ICollection<int> seasonIds, bool activeOnly, IEnumerable<DalneTor.GameAnalysis.Metadata.SeasonFieldIndex> orderByFieldIndexes)
        {
            return _dal.GetSeasonsBySeasonIds(seasonIds, activeOnly, orderByFieldIndexes);
        }

        public GACode[] GetGACodes(GACodeFieldIndex[] fieldIndexes, int codeTypeId, ICollection<int> codeIds, bool activeOnly, IEnumerable<GACodeFieldIndex> orderByFieldIndexes)
        {
            return new GACode[0];
        }

        public DalneTor.GameAnalysis.Metadata.Series[] GetSeriessBySeriesIds(DalneTor.GameAnalysis.Metadata.SeriesFieldIndex[] fieldIndexes, ICollection<int> seriesIds, bool activeOnly, IEnumerable<DalneTor.GameAnalysis.Metadata.SeriesFieldIndex> orderByFieldIndexes)
        {
            // Adds activeOnly and ordering to the id-only series lookup above.
            return _dal.GetSeriessBySeriesIds(seriesIds, activeOnly, orderByFieldIndexes);
        }
        public ReportLayoutField[] FindAllByReportLayout(ReportLayoutFieldFieldIndex[] fieldIndexes, int reportLayoutId, ReportLayoutFieldSourceType sourceType)
        {
            return new ReportLayoutField[0];
        }
        public GACode[] GetGACodes(GACodeFieldIndex[] fieldIndexes, int codeTypeId, bool activeOnly, IEnumerable<GACodeFieldIndex> orderByFieldIndexes)
        {
            return new GACode[0];
        }

        public ConversationLayout[] GetConversationLayouts()
        {
            return _dal.GetConversationLayouts();
        }

        public IList<SCExercise> GetExercisesForInsertUpdate(int userId, DateTime dateTime)
        {
            return _dal.GetExercisesForInsertUpdate(userId, dateTime);
        }

        public SCWeek[] GetSCWeeksForProgram(int programId)
        {
            // The layer name here is GetSCWeeksBySCProgramId.
            return _dal.GetSCWeeksBySCProgramId(programId);
        }

        public Person[] GetSCProgramAuthors(int userRegionId)
        {
            // Authors are selected by the user's region id.
            return _dal.GetSCProgramAuthors(userRegionId);
        }

        public SCSession[] FindSCSessions(int[] sessionIds)
        {
            return _dal.FindSCSessions(sessionIds);
        }

        public SCSession[] GetSCSessionsForWeek(int weekId)
        {
            return _dal.GetSCSessionsBySCWeekId(weekId);
        }

        public SCSession[] GetSCSessionsForWeeks(int[] weekIds)
        {
            // Array overload of the per-week session lookup above.
            return _dal.GetSCSessionsBySCWeekIds(weekIds);
        }

        public SCSessionElement[] GetSCSessionElements(int sessionId)
        {
            return _dal.GetSCSessionElementsBySCSessionId(sessionId);
        }

        public void AddSCPersonPrograms(IList<SCPersonProgram> personPrograms)
        {
            _dal.AddSCPersonPrograms(personPrograms);
        }

        public int DeleteSCPersonPrograms(IList<SCPersonProgram> personPrograms)
        {
            // Returns the int result from the layer as is; the other Delete methods for person
            // weeks and sessions do the same.
            return _dal.DeleteSCPersonPrograms(personPrograms);
        }

        public void AddSCPersonWeeks(IList<SCPersonWeek> personWeeks)
        {
            _dal.AddSCPersonWeeks(personWeeks);
        }

        public int DeleteSCPersonWeeks(IList<SCPersonWeek> personWeeks)
        {
            return _dal.DeleteSCPersonWeeks(personWeeks);
        }

        public SCPersonWeek[] GetSCPersonWeeksForPersonProgram(int personProgramId)
        {
            return _dal.GetSCPersonWeeksByPersonProgramId(personProgramId);
        }

        public SCPersonWeek[] GetSCPersonWeeksForPersonPrograms(List<int> personProgramIds)
        {
            // Reaches the list overload of GetSCPersonWeeksByPersonProgramId, which shares its
            // name with the single-id call above.
            return _dal.GetSCPersonWeeksByPersonProgramId(personProgramIds);
        }

        public SCPersonSession[] FindSCPersonSessions(IList<int> personSessionIds)
        {
            // Same layer call as GetSCPersonSessions(IList<int>), but typed as an array.
            return _dal.GetSCPersonSessionsByPersonSessionIds(personSessionIds);
        }

        public void AddSCPersonSessions(IList<SCPersonSession> personSessions)
        {
            _dal.AddSCPersonSessions(personSessions);
        }

        public int DeleteSCPersonSessions(IList<SCPersonSession> personSessions)
        {
            return _dal.DeleteSCPersonSessions(personSessions);
        }

        public SCPersonSession[] GetPersonSessionsForPersonWeek(int personWeekId)
        {
            return _dal.GetSCPersonSessionsByPersonWeekId(personWeekId);
        }

        public SCPersonSession[] GetPersonSessionsForPersonWeeks(List<int> personWeekIds)
        {
            // List overload of the layer's GetSCPersonSessionsByPersonWeekId.
            return _dal.GetSCPersonSessionsByPersonWeekId(personWeekIds);
        }

        public SCPersonSession[] GetPersonSessionsForSessionGroup(int sessionGroupId)
        {
            return _dal.GetSCPersonSessionsBySessionGroupId(sessionGroupId);
        }

        public SCPersonSessionBatch[] FindSCPersonSessionBatches(IList<int> personSessionIds)
        {
            // The layer name here is GetPersonSessionBatchesByPersonSessionBatchIds.
            return _dal.GetPersonSessionBatchesByPersonSessionBatchIds(personSessionIds);
        }

        public SCGroupCalendar2RoleMember[] FindSCGroupCalendarsWithEditAccess(int roleMembershipId)
        {
            // Passes null and three fixed bool values with the membership id, so callers cannot
            // vary those flags through this method.
            return _dal.FindAllByRoleMembershipId(null, roleMembershipId, false, true, true);
        }

        public void AddSCEntitySessionExercises(IList<SCEntitySessionExercise> exercises)
        {
            _dal.AddSCEntitySessionExercises(exercises);
        }

        public ConversationLayout[] GetConversationLayouts(SiteParametersContext store)
        {
            // Context-taking overload next to the parameterless GetConversationLayouts.
            return _dal.GetConversationLayouts(store);
        }

        public Conversation[] FindAllByConversationIds(SiteParametersContext store, ConversationFieldIndex[] fieldIndexes, ICollection<int> conversationIds, ICollection<ConversationEntityType> conversationEntityTypes)
        {
            return _dal.FindAllByConversationIds(store, fieldIndexes, conversationIds, conversationEntityTypes);
        }

        public int[] GetMatchIdsWithAccess(ICollection<int> seriesIds, ICollection<int> matchIds, DateTime fromMatchDate)
        {
            // Forwards the series ids, match ids and earliest match date.
            return _dal.GetMatchIdsWithAccess(seriesIds, matchIds, fromMatchDate);
        }

        public IList<SCEntitySessionExercise> GetSCEntitySessionExercises(int personSessionId)
        {
            // Same layer call as GetSCEntitySessionExercisesByPersonSessionId above.
            return _dal.GetSCEntitySessionExercisesByPersonSessionId(personSessionId);
        }

        public IList<SCEntitySessionExercise> GetSCEntitySessionExercises(IList<int> personSessionIds)
        {
            return _dal.GetSCEntitySessionExercisesByPersonSessionIds(personSessionIds);
        }

        public void DeleteSCEntitySessionExercises(IList<SCEntitySessionExercise> exercises)
        {
            _dal.DeleteSCEntitySessionExercises(exercises);
        }

        public void AddSCEntitySessionExerciseFields(IList<SCEntitySessionExerciseField> fields)
        {
            _dal.AddSCEntitySessionExerciseFields(fields);
        }

        public IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFields(int personSessionId)
        {
            // Duplicates GetSCEntitySessionExerciseFieldsByPersonSessionId above through the same
            // layer call.
            return _dal.GetSCEntitySessionExerciseFieldsByPersonSessionId(personSessionId);
        }

        public IList<SCEntitySessionExerciseField> GetSCEntitySessionExerciseFields(IList<int> personSessionIds)
        {
            return _dal.GetSCEntitySessionExerciseFieldsByPersonSessionIds(personSessionIds);
        }

        public void DeleteSCEntitySessionExerciseFields(IList<SCEntitySessionExerciseField> fields)
        {
            _dal.DeleteSCEntitySessionExerciseFields(fields);
        }

        public PersonScheduleItem[] FindMultiPersonScheduleItemByPersonTournament(int personId, int tournamentId)
        {
            // Reaches GetPersonScheduleItemsByPersonIdTournamentId with the person and tournament
            // ids.
            return _dal.GetPersonScheduleItemsByPersonIdTournamentId(personId, tournamentId);
        }

        public SCProgram[] GetSCPrograms(int userId, int userRegionId, bool restrictToCloneable, int filterTypeId, int filterLevelId, string searchText, int createdById)
        {
            // Forwards seven filters and adds null as an eighth layer argument that this method's
            // signature does not expose.
            return _dal.GetSCPrograms(userId, userRegionId, restrictToCloneable, filterTypeId, filterLevelId, searchText, createdById, null);
        }

        public Tournament[] GetTournamentList(string matchString, int tournamentTypeId, DateTime startDate, DateTime endDate)
        {
            return _dal.GetTournamentList(matchString, tournamentTypeId, startDate, endDate);
        }

        public Dictionary<int, Dictionary<DateTime, Dictionary<int, List<SCPersonSession>>>> GetSCPersonSessionsByPersonDateSCSessionId(int personId, DateTime minSessionDate, DateTime maxSessionDate, int[] sessionIds, int personWeekId)
        {
            // Returns the layer's nested dictionary as is, keyed by int, then DateTime, then int,
            // with lists of sessions at the leaves.
            return _dal.GetSCPersonSessionsByPersonDateSCSessionId(personId, minSessionDate, maxSessionDate, sessionIds, personWeekId);
        }

        public IList<SCPersonSessionHistory> GetSCPersonSessionHistoriesForInsertUpdate(int userId, DateTime lastSyncDate)
        {
            return _dal.GetSCPersonSessionHistoriesForInsertUpdate(userId, lastSyncDate);
        }

        public SCPersonOneRM[] GetSCPersonOneRMsByPersonId(int personId)
        {
            return _dal.GetSCPersonOneRMsByPersonId(personId);
        }

        public Dictionary<int, List<SCPersonOneRM>> GetSCPersonOneRMsByPersonIds(IList<int> personIds)
        {
            // Returns a dictionary keyed by int with a list per key, straight from the layer.
            return _dal.GetSCPersonOneRMsByPersonIds(personIds);
        }

        public SCProgram[] FindSCPrograms(int[] programIds)
        {
            return _dal.FindSCPrograms(programIds);
        }

        public SCPersonProgram[] FindSCPersonPrograms(int[] personSessionIds)
        {
            return _dal.FindSCPersonPrograms(personSessionIds);
        }

        /// <summary>
        /// Deletes all HealthDataPoint records
        /// </summary>
        public void DeleteHealthDataPoints()
        {
            // Separate from AddHealthDataPoints; this class does not pair them, so a replace needs
            // both calls in order.
            _dal.DeleteHealthDataPoints();
        }

        /// <summary>
        /// Adds HealthDataPoint records to database with data from param list passed in
        /// </summary>
        /// <param name="items"></param>
        public void AddHealthDataPoints(IList<HealthDataPoint> items)
        {
            _dal.AddHealthDataPoints(items);
        }

        /// <summary>
        /// Gets a IList of SCEntitySessionField objects for the given person session id.
        /// </summary>
        public IList<SCEntitySessionField> GetSCEntitySessionFields(int personSessionId)
        {
            // Wraps the single id in a one-element array and passes null first, matching the list
            // overload below; id 42 reaches the layer as {42}.
            return _dal.GetSCEntitySessionFields(null, new int[1] { personSessionId});
        }

        /// <summary>
        /// Gets a IList of SCEntitySessionField objects for the given person session ids.
        /// </summary>
        public IList<SCEntitySessionField> GetSCEntitySessionFields(IList<int> personSessionIds)
        {
            return _dal.GetSCEntitySessionFields(null, personSessionIds);
        }

        /// <summary>
        /// Gets a list of DalneTor.GameAnalysis.Metadata.PitchItem objects based on the selected pitch ids.
        /// </summary>
        public DalneTor.GameAnalysis.Metadata.PitchItem[] GetPitchItemsByPitchIds(DalneTor.GameAnalysis.Metadata.PitchItemFieldIndex[] fieldIndexes, ICollection<int> pitchIds)
        {
            // Goes through the layer's singular-named GetPitchItemsByPitchId with the pitch id
            // collection.
            return _dal.GetPitchItemsByPitchId(pitchIds);
        }
    }
}
