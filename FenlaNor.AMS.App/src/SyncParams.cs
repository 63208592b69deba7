/*
 * Collects the local records that are waiting to be uploaded, and keeps the queue of upload
 * markers that says which rows those are. WritePendingUpload and WritePendingUploads store one
 * marker per changed row, holding the table name and the row's integer key fields.
 * RemovePendingUpload clears those markers. GetSyncAllSyncParams later reads every marker, turns
 * each table's markers into id lists through the Get...FromPendingUploads helpers, and loads the
 * matching rows into one SyncParams. The Get overloads build a SyncParams that carries only the
 * lists given to them.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Holds one list per kind of record to send, plus settings for the fetch side. The constructor
    /// sets all 24 lists to empty lists, so GetNeedSaveToServiceCount can sum them without null
    /// checks, unless a caller assigns null afterwards.
    /// </summary>
    public class SyncParams
    {
        public IList<Assessment> Assessments { get; set; }
        public IList<PersonPreference> PersonPreferences { get; set; }
        public IList<Notification> Notifications { get; set; }
        public IList<StoredFile> StoredFiles { get; set; }
        public IList<PersonFolder> PersonFolders { get; set; }
        public IList<SCExerciseComment> ExerciseComments { get; set; }
        public IList<SCPersonSession> PersonSessions { get; set; }
        public IList<SCPersonSessionHistory> PersonSessionHistories { get; set; }
        public IList<Person> Persons { get; set; }
        public IList<PersonScheduleItem> PersonScheduleItems { get; set; }
        public IList<DeleteQueue> DeleteQueueItems { get; set; }
        public IList<HealthDataPoint> HealthDataPoints { get; set; }
        public IList<Consultation> Consultations { get; set; }
        public IList<MedicalEvent> MedicalEvents { get; set; }
        public IList<Conversation> Conversations { get; set; }
        public IList<ConversationThread> ConversationThreads { get; set; }
        public IList<PersonLegalAgreement> PersonLegalAgreements { get; set; }
        public IList<ConversationThreadComment> ConversationThreadComments { get; set; }
        public IList<ConversationThreadRole> ConversationThreadRoles { get; set; }
        public IList<Audit> Audits { get; set; }
        public IList<SCExercise> Exercises { get; set; }
        public IList<SCExerciseTag> ExerciseTags { get; set; }
        public IList<SCEntitySessionExercise> EntitySessionExercises { get; set; }
        public IList<SCPersonSessionBatch> PersonSessionBatches { get; set; }
        /// <summary>
        /// Filled in the constructor from DbAccessLayerContainer.GetFetchTables(), so every
        /// instance, including the ones built by the Get overloads, gets its own call's result.
        /// </summary>
        public DbTable[] FetchTables { get; set; }

        // fetch provisions
        public string[] TableConditions { get; set; }
        /// <summary>
        /// TableConditions, TableTopN, TableOrderBy and SyncPolicy are not set in the constructor,
        /// so they stay null until a caller assigns them.
        /// </summary>
        public int[] TableTopN { get; set; }
        public OrderByField[][] TableOrderBy { get; set; }
        public DynamicPolicy SyncPolicy { get; set; }

        /// <summary>
        /// Object initializers in the Get overloads and in GetSyncAllSyncParams run after this
        /// body, so any list they do not name keeps the empty list made here.
        /// </summary>
        public SyncParams()
        {
            this.Persons = new List<Person>();
            this.PersonSessionHistories = new List<SCPersonSessionHistory>();
            this.PersonLegalAgreements = new List<PersonLegalAgreement>();
            this.Audits = new List<Audit>();
            this.DeleteQueueItems = new List<DeleteQueue>();
            this.Assessments = new List<Assessment>();
            this.PersonPreferences = new List<PersonPreference>();
            this.Notifications = new List<Notification>();
            this.StoredFiles = new List<StoredFile>();
            this.PersonSessions = new List<SCPersonSession>();
            this.PersonScheduleItems = new List<PersonScheduleItem>();
            this.HealthDataPoints = new List<HealthDataPoint>();
            this.Consultations = new List<Consultation>();
            this.MedicalEvents = new List<MedicalEvent>();
            this.Conversations = new List<Conversation>();
            this.ConversationThreads = new List<ConversationThread>();
            this.ConversationThreadComments = new List<ConversationThreadComment>();
            this.Exercises = new List<SCExercise>();
            this.ExerciseTags = new List<SCExerciseTag>();
            this.EntitySessionExercises = new List<SCEntitySessionExercise>();
            this.PersonSessionBatches = new List<SCPersonSessionBatch>();
            this.PersonFolders = new List<PersonFolder>();
            this.ConversationThreadRoles = new List<ConversationThreadRole>();
            this.ExerciseComments = new List<SCExerciseComment>();
            this.FetchTables = DbAccessLayerContainer.GetFetchTables();
        }

        /// <summary>
        /// Gets the count for the records queued to save to the API.
        /// </summary>
        public int GetNeedSaveToServiceCount()
        {
            // Adds up Count over all 24 lists, so a list that is null throws here. For example,
            // one assessment plus two notifications with every other list empty gives 3.
            return Assessments.Count + PersonPreferences.Count + Notifications.Count + StoredFiles.Count + PersonScheduleItems.Count + PersonSessions.Count + DeleteQueueItems.Count + HealthDataPoints.Count + Consultations.Count + MedicalEvents.Count + Conversations.Count + ConversationThreads.Count + ConversationThreadComments.Count + ConversationThreadRoles.Count + PersonLegalAgreements.Count + Audits.Count + Exercises.Count + ExerciseTags.Count + EntitySessionExercises.Count + PersonSessionHistories.Count + Persons.Count + PersonSessionBatches.Count + PersonFolders.Count + ExerciseComments.Count;
        }

        /// <summary>
        /// whether this object contains records that need to save to API
        /// </summary>
        public bool NeedSaveToService()
        {
            // True as soon as any single list has at least one record.
            return (GetNeedSaveToServiceCount() > 0);
        }

        /// <summary>
        /// Stores the given lists themselves, not copies, and leaves every other list empty. A null
        /// argument is stored as is and makes the count methods throw.
        /// </summary>
        public static SyncParams Get(IList<Assessment> assessments, IList<StoredFile> storedFiles, IList<PersonFolder> personFolders)
        {
            SyncParams syncParams = new SyncParams { Assessments = assessments, StoredFiles = storedFiles, PersonFolders = personFolders };
            return syncParams;
        }

        /// <summary>
        /// Same pattern as the other overloads: only Notifications is replaced, and the other 23
        /// lists stay as the constructor's empty lists.
        /// </summary>
        public static SyncParams Get(IList<Notification> notifications)
        {
            var syncParams = new SyncParams { Notifications = notifications };
            return syncParams;
        }

        /// <summary>
        /// Only PersonScheduleItems is replaced, so the result counts as needing a save only when
        /// scheduleItems has entries.
        /// </summary>
        public static SyncParams Get(IList<PersonScheduleItem> scheduleItems)
        {
            var syncParams = new SyncParams { PersonScheduleItems = scheduleItems };
            return syncParams;
        }

        /// <summary>
        /// Only PersonSessions is replaced. The session histories and batches stay empty even when
        /// related rows exist.
        /// </summary>
        public static SyncParams Get(IList<SCPersonSession> personSessions)
        {
            var syncParams = new SyncParams { PersonSessions = personSessions };
            return syncParams;
        }

        /// <summary>
        /// Fills both medical lists at once and leaves every other list empty.
        /// </summary>
        public static SyncParams Get(IList<Consultation> consultations, IList<MedicalEvent> medicalEvents)
        {
            var syncParams = new SyncParams { Consultations = consultations, MedicalEvents = medicalEvents };
            return syncParams;
        }

        /// <summary>
        /// Pairs the name of each of the first PrimaryKey.FieldCount fields with that field's Int32
        /// value, taken by position. For a two-field key whose values are 7 and 3, the result is
        /// [(name0, 7), (name1, 3)]. Every key part must read as an int, and the order matches
        /// field order.
        /// </summary>
        public static List<KeyValuePair<string, int>> CreateKey(RecordData recordData)
        {
            var list = new List<KeyValuePair<string, int>>();
            for (var i = 0; i < recordData.InvariantMetadata.PrimaryKey.FieldCount; i++)
                list.Add(new KeyValuePair<string, int>(recordData.InvariantMetadata.Fields[i].Name, recordData.GetInt32(i)));
            return list;
        }

        public static void WritePendingUpload(IDataAccess dal, RecordData recordData)
        {
            // Reserves a single number from the PendingUpload counter, then defers to the overload
            // that also clears any older marker for the same row.
            var pkACO = dal.GetNextNumber(AutoNumberType.PendingUpload, 1);
            WritePendingUpload(dal, recordData, pkACO);
        }

        public static void WritePendingUploads(IDataAccess dal, RecordData[] recordDatas)
        {
            // An empty array reserves no numbers and touches nothing.
            if (recordDatas.Length > 0)
            {
                // Get the pkACO starting point for this group
                var pkACO = dal.GetNextNumber(AutoNumberType.PendingUpload, recordDatas.Length);

                // Look up the existing PendingUploads, grouped by table and key
                var pendingUploads =
                    PendingUploadOrm.FindAll(dal.Orm)
                        .GroupBy(x => x.Table)
                        .ToDictionary(
                        x => x.Key, x => x
                            .GroupBy(y => y.PKFieldList)
                            .ToDictionary(y => y.Key, y => y.ToList()));

                // And add all passed in RecordDatas
                foreach (var recordData in recordDatas)
                {
                    // A throwaway PendingUpload, used only to turn the record's key into the same
                    // PKFieldList form that stored markers carry, so the dictionary lookup
                    // compares like with like.
                    var pendingUploadPK = new PendingUpload();
                    pendingUploadPK.SetPKFieldList(CreateKey(recordData));

                    // If there are matching existing pendingUploads, remove them
                    // so that only one entry remains for the record.
                    Dictionary<string, List<PendingUpload>> pendingUploadPKs;
                    List<PendingUpload> pendingUploadAscending;
                    // Both lookups must hit before anything is deleted. A table with no markers,
                    // or a key not yet queued, skips straight to adding the new marker.
                    if (pendingUploads.TryGetValue(recordData.InvariantMetadata.Name, out pendingUploadPKs) &&
                        pendingUploadPKs.TryGetValue(pendingUploadPK.PKFieldList, out pendingUploadAscending))
                    {
                        // Every older marker for this table and key is deleted, so after the add
                        // the row has only the new marker.
                        foreach (var existingPendingUpload in pendingUploadAscending)
                            PendingUploadOrm.Delete(existingPendingUpload, dal.Orm, false);
                    }


                    // pkACO is incremented after use, so each record in the batch takes the next
                    // number from the reserved block, in array order.
                    var pendingUpload = new PendingUpload
                    {
                        PendingUploadId = pkACO++,
                        Table = recordData.InvariantMetadata.Name
                    };
                    // Keyed with CreateKey again, which gives the same pairs as the lookup key
                    // above.
                    pendingUpload.SetPKFieldList(CreateKey(recordData));
                    PendingUploadOrm.AddNew(pendingUpload, dal.Orm);
                }
            }
        }

        public static void WritePendingUpload(IDataAccess dal, RecordData recordData, int pendingUploadId)
        {
            // The old markers are removed before the add, so the row ends up with exactly one
            // marker: the one with pendingUploadId.
            RemovePendingUpload(dal, recordData);

            // pendingUploadId comes from the caller. This method does not check it against numbers
            // already used.
            var aObject = new PendingUpload
            {
                PendingUploadId = pendingUploadId,
                Table = recordData.InvariantMetadata.Name
            };
            aObject.SetPKFieldList(CreateKey(recordData));
            PendingUploadOrm.AddNew(aObject, dal.Orm);
        }

        public static void RemovePendingUpload(IDataAccess dal, RecordData recordData)
        {
            // As in WritePendingUploads, an empty PendingUpload only serves to produce the
            // PKFieldList form used to query markers.
            var pkObject = new PendingUpload();
            pkObject.SetPKFieldList(CreateKey(recordData));
            // Matches markers by table name and key together. Rows in other tables with the same
            // key values are left alone.
            var existingPendingUploads = dal.GetPendingUploads(recordData.InvariantMetadata.Name, pkObject.PKFieldList);
            foreach (var x in existingPendingUploads)
                PendingUploadOrm.Delete(x, dal.Orm, false);
        }

        /// <summary>
        /// Returns SyncParams holding all records queued for upload
        /// </summary>
        public static SyncParams GetSyncAllSyncParams(IDataAccess dal)
        {
            // When dal is null, this instance is returned as is: all lists empty, so
            // NeedSaveToService() is false.
            var result = new SyncParams();

            if (dal == null)
                return result;

            // The markers are read once, and each helper below filters the same list by its own
            // table name. A table with no markers yields an empty id list for its dal lookup.
            var pendingUploads = PendingUploadOrm.FindAll(dal.Orm);
            var assessments = dal.GetAssessments(GetAssessmentIdsFromPendingUploads(pendingUploads));
            var personPreferences = dal.GetPersonPreferences(GetPersonPreferenceIdsFromPendingUploads(pendingUploads));
            var notifications = dal.GetNotifications(GetNotificationIdsFromPendingUploads(pendingUploads));
            var storedFiles = dal.GetStoredFiles(GetStoredFileIdsFromPendingUploads(pendingUploads));
            var scheduleItems = dal.GetPersonScheduleItems(GetPersonScheduleItemIdsFromPendingUploads(pendingUploads));
            var personSessions = dal.GetSCPersonSessions(GetPersonSessionIdsFromPendingUploads(pendingUploads));
            var deleteQueues = dal.GetDeleteQueues(GetDeleteQueueIdsFromPendingUploads(pendingUploads));
            var healthDataPoints = dal.GetHealthDataPoints(GetHealthDataPointIdsFromPendingUploads(pendingUploads));
            var consultations = dal.GetConsultations(GetConsultationIdsFromPendingUploads(pendingUploads));
            var medicalEvents = dal.GetMedicalEvents(GetMedicalEventIdsFromPendingUploads(pendingUploads));
            var conversations = dal.GetConversationsByConversationIds(GetConversationIdsFromPendingUploads(pendingUploads));
            var conversationThreads = dal.GetConversationThreadsByConversationThreadIds(GetConversationThreadIdsFromPendingUploads(pendingUploads));
            var conversationThreadComments = dal.GetConversationThreadCommentsByConversationThreadCommentIds(GetConversationThreadCommentIdsFromPendingUploads(pendingUploads));
            // Thread roles, person session histories and person preferences have composite keys,
            // so their helpers pass tuples instead of single ids.
            var conversationThreadRoles = dal.GetConversationThreadRolesByConversationThreadRoleIds(GetConversationThreadRoleKeysFromPendingUploads(pendingUploads));
            var personLegalAgreements = dal.GetPersonLegalAgreements(GetPersonLegalAgreementIdsFromPendingUploads(pendingUploads));
            var audits = dal.GetAudits(GetAuditIdsFromPendingUploads(pendingUploads));
            var exercises = dal.GetSCExercises(GetSCExerciseIdsFromPendingUploads(pendingUploads));
            var entitySessionExercises = dal.GetSCEntitySessionExercisesByIds(GetSCEntitySessionExerciseIdsFromPendingUploads(pendingUploads));
            var scPersonSessionHistories = dal.GetSCPersonSessionHistories(GetPersonSessionHistoryIdsFromPendingUploads(pendingUploads));
            // The first argument is passed as null here. Only the id list from the person markers
            // selects the rows.
            var persons = dal.GetPersonsByPersonIds(null,GetPersonIdsFromPendingUploads(pendingUploads));
            var scPersonSessionBatches = dal.FindSCPersonSessionBatches(GetSCPersonSessionBatchIdsFromPendingUploads(pendingUploads));
            var personFolders = dal.GetPersonFolders(GetPersonFolderIdsFromPendingUploads(pendingUploads));
            var exerciseComments = dal.GetExerciseComments(GetExerciseCommentIdsFromPendingUploads(pendingUploads));

            // A fresh instance replaces the early result, so its constructor runs again, including
            // GetFetchTables. ExerciseTags is not assigned here, so it keeps the empty list from
            // that constructor.
            result = new SyncParams
            {
                Assessments = assessments,
                PersonPreferences = personPreferences,
                Notifications = notifications,
                StoredFiles = storedFiles,
                PersonScheduleItems = scheduleItems,
                PersonSessions = personSessions,
                DeleteQueueItems = deleteQueues,
                HealthDataPoints = healthDataPoints,
                Consultations = consultations,
                MedicalEvents = medicalEvents,
                Conversations = conversations,
                ConversationThreads = conversationThreads,
                ConversationThreadComments = conversationThreadComments,
                ConversationThreadRoles = conversationThreadRoles,
                PersonLegalAgreements = personLegalAgreements,
                Audits = audits,
                Exercises = exercises,
                EntitySessionExercises = entitySessionExercises,
                PersonSessionBatches = scPersonSessionBatches,
                PersonSessionHistories = scPersonSessionHistories,
                Persons = persons,
                PersonFolders = personFolders,
                ExerciseComments = exerciseComments
            };
            // Each list holds whatever the matching dal call returned for the queued ids, so its
            // length can differ from the number of markers.
            return result;
        }

        /// <summary>
        /// Returns (ThreadId, RoleTypeId) in that order, the table's key. First throws if the stored key
        /// lacks either field name.
        /// </summary>
        public static Tuple<int, int> GetConversationThreadRolePK(PendingUpload pendingUpload)
        {
            var pkFieldList = pendingUpload.GetPKFieldList();
            return Tuple.Create(pkFieldList.First(z => z.Key == ConversationThreadRoleFieldIndex.fldThreadId.ToString()).Value,
                pkFieldList.First(z => z.Key == ConversationThreadRoleFieldIndex.fldRoleTypeId.ToString()).Value);
        }

        /// <summary>
        /// Returns (HistoryId, PersonSessionId) in that order, matching the pairs passed to
        /// GetSCPersonSessionHistories.
        /// </summary>
        private static Tuple<int, int> GetPersonSessionHistoryPK(PendingUpload pendingUpload)
        {
            // The field names are compared with the ToString() of the enum members, so the names
            // stored by CreateKey must read exactly like those members for First to find them.
            var pkFieldList = pendingUpload.GetPKFieldList();
            return Tuple.Create(pkFieldList.First(z => z.Key == SCPersonSessionHistoryFieldIndex.fldHistoryId.ToString()).Value,
                pkFieldList.First(z => z.Key == SCPersonSessionHistoryFieldIndex.fldPersonSessionId.ToString()).Value);
        }

        /// <summary>
        /// Returns (PersonId, RoleMembershipId, PreferenceId) in that order. All three parts are read as
        /// integers from the stored key.
        /// </summary>
        private static Tuple<int, int, int> GetPersonPreferencePK(PendingUpload pendingUpload)
        {
            // Any of the three First calls throws if the stored key lacks that field.
            var pkFieldList = pendingUpload.GetPKFieldList();
            return Tuple.Create(pkFieldList.First(z => z.Key == PersonPreferenceFieldIndex.fldPerson.ToString()).Value,
                pkFieldList.First(z => z.Key == PersonPreferenceFieldIndex.fldRoleMembership.ToString()).Value,
                pkFieldList.First(z => z.Key == PersonPreferenceFieldIndex.fldPreference.ToString()).Value);
        }

        /// <summary>
        /// Keeps only markers whose table is tblConversationThreadRole and turns each into a
        /// (ThreadId, RoleTypeId) tuple. Any marker of that table whose key lacks either field
        /// makes the whole call throw.
        /// </summary>
        public static List<Tuple<int, int>> GetConversationThreadRoleKeysFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblConversationThreadRole").Select(x => GetConversationThreadRolePK(x)).ToList();
        }

        /// <summary>
        /// Same filter-and-map pattern, giving (HistoryId, PersonSessionId) pairs for
        /// tblSCPersonSessionHistory. Duplicate markers give duplicate pairs.
        /// </summary>
        public static List<Tuple<int, int>> GetPersonSessionHistoryIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblSCPersonSessionHistory").Select(x => GetPersonSessionHistoryPK(x)).ToList();
        }

        /// <summary>
        /// Matches on the field's Name from the SCEntitySessionExercise metadata rather than on the
        /// enum member's ToString().
        /// </summary>
        public static List<int> GetSCEntitySessionExerciseIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            // Only the EntitySessionExerciseId part of the key is used as the id for these rows.
            return pendingUploads.Where(x => x.Table == "tblSCEntitySessionExercise").Select(x => x.GetPKFieldList().First(z => z.Key == SCEntitySessionExerciseMetadata.Invariant.Fields[(int)SCEntitySessionExerciseFieldIndex.fldEntitySessionExerciseId].Name).Value).ToList();
        }

        /// <summary>
        /// Keeps markers of tblHealthDataPoint and reads the fldHealthDataPointId value from each.
        /// First throws InvalidOperationException if a marker lacks that name.
        /// </summary>
        public static List<int> GetHealthDataPointIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return
                pendingUploads.Where(x => x.Table == "tblHealthDataPoint")
                    .Select(x => x.GetPKFieldList().First(z => z.Key == HealthDataPointFieldIndex.fldHealthDataPointId.ToString()).Value)
                    .ToList();
        }

        /// <summary>
        /// One int per tblPersonFolder marker, read from the fldPersonFolder key part, in marker
        /// order.
        /// </summary>
        public static List<int> GetPersonFolderIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return
                pendingUploads.Where(x => x.Table == "tblPersonFolder")
                    .Select(x => x.GetPKFieldList().First(z => z.Key == PersonFolderFieldIndex.fldPersonFolder.ToString()).Value)
                    .ToList();
        }

        /// <summary>
        /// One int per tblSCExerciseComment marker, from the fldExerciseCommentId key part.
        /// </summary>
        public static List<int> GetExerciseCommentIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return
                pendingUploads.Where(x => x.Table == "tblSCExerciseComment")
                    .Select(x => x.GetPKFieldList().First(z => z.Key == SCExerciseCommentFieldIndex.fldExerciseCommentId.ToString()).Value)
                    .ToList();
        }

        /// <summary>
        /// Delete queue rows are found by tblDeleteQueue and the single fldDeleteQueueId part.
        /// </summary>
        public static List<int> GetDeleteQueueIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblDeleteQueue").Select(x => x.GetPKFieldList().First(z => z.Key == DeleteQueueFieldIndex.fldDeleteQueueId.ToString()).Value).ToList();
        }

        /// <summary>
        /// One int per tblSCExercise marker, from the fldExerciseId key part.
        /// </summary>
        public static List<int> GetSCExerciseIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblSCExercise").Select(x => x.GetPKFieldList().First(z => z.Key == SCExerciseFieldIndex.fldExerciseId.ToString()).Value).ToList();
        }

        /// <summary>
        /// One int per tblAudit marker, taken from the fldAudit key part.
        /// </summary>
        public static List<int> GetAuditIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblAudit").Select(x => x.GetPKFieldList().First(z => z.Key == AuditFieldIndex.fldAudit.ToString()).Value).ToList();
        }

        public static List<int> GetPersonLegalAgreementIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            // Person legal agreements are identified by their fldPersonLegalAgreementId key field.
            return pendingUploads.Where(x => x.Table == "tblPersonLegalAgreement").Select(x => x.GetPKFieldList().First(z => z.Key == PersonLegalAgreementFieldIndex.fldPersonLegalAgreementId.ToString()).Value).ToList();
        }

        /// <summary>
        /// One int per tblConsultation marker, from the fldConsultation key part.
        /// </summary>
        public static List<int> GetConsultationIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblConsultation").Select(x => x.GetPKFieldList().First(z => z.Key == ConsultationFieldIndex.fldConsultation.ToString()).Value).ToList();
        }

        /// <summary>
        /// One int per tblPersonScheduleItem marker, from the fldPersonScheduleItem key part.
        /// </summary>
        public static List<int> GetPersonScheduleItemIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblPersonScheduleItem").Select(x => x.GetPKFieldList().First(z => z.Key == PersonScheduleItemFieldIndex.fldPersonScheduleItem.ToString()).Value).ToList();
        }

        /// <summary>
        /// One int per tblNotification marker, from the fldNotification key part.
        /// </summary>
        public static List<int> GetNotificationIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblNotification").Select(x => x.GetPKFieldList().First(z => z.Key == NotificationFieldIndex.fldNotification.ToString()).Value).ToList();
        }

        /// <summary>
        /// Gives (PersonId, RoleMembershipId, PreferenceId) tuples through GetPersonPreferencePK,
        /// one for each tblPersonPreference marker.
        /// </summary>
        public static List<Tuple<int, int, int>> GetPersonPreferenceIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return
                pendingUploads.Where(x => x.Table == "tblPersonPreference")
                    .Select(x => GetPersonPreferencePK(x))
                    .ToList();
        }

        /// <summary>
        /// Assessment markers are stored under the table name tblTest, and the id is read from the
        /// fldTest key part.
        /// </summary>
        public static List<int> GetAssessmentIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblTest").Select(x => x.GetPKFieldList().First(z => z.Key == AssessmentFieldIndex.fldTest.ToString()).Value).ToList();
        }

        /// <summary>
        /// Comments, threads and conversations below each look up a key part named by their own
        /// fldId enum member.
        /// </summary>
        public static List<int> GetConversationThreadCommentIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return
                pendingUploads.Where(x => x.Table == "tblConversationThreadComment")
                    .Select(
                        x =>
                            x.GetPKFieldList()
                                .First(z => z.Key == ConversationThreadCommentFieldIndex.fldId.ToString())
                                .Value)
                    .ToList();
        }

        /// <summary>
        /// One int per tblConversationThread marker, from its fldId key part.
        /// </summary>
        public static List<int> GetConversationThreadIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return
                pendingUploads.Where(x => x.Table == "tblConversationThread")
                    .Select(
                        x =>
                            x.GetPKFieldList()
                                .First(z => z.Key == ConversationThreadFieldIndex.fldId.ToString())
                                .Value)
                    .ToList();
        }

        /// <summary>
        /// One int per tblConversation marker, from its fldId key part. The result feeds
        /// GetConversationsByConversationIds.
        /// </summary>
        public static List<int> GetConversationIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return
                pendingUploads.Where(x => x.Table == "tblConversation")
                    .Select(x => x.GetPKFieldList().First(z => z.Key == ConversationFieldIndex.fldId.ToString()).Value)
                    .ToList();
        }

        /// <summary>
        /// One int per tblMedicalEvent marker, from the fldMedicalEvent key part.
        /// </summary>
        public static List<int> GetMedicalEventIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return
                pendingUploads.Where(x => x.Table == "tblMedicalEvent")
                    .Select(x => x.GetPKFieldList().First(z => z.Key == MedicalEventFieldIndex.fldMedicalEvent.ToString()).Value)
                    .ToList();
        }

        /// <summary>
        /// One int per tblSCPersonSession marker, from the fldPersonSessionId key part.
        /// </summary>
        public static List<int> GetPersonSessionIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            return pendingUploads.Where(x => x.Table == "tblSCPersonSession").Select(x => x.GetPKFieldList().First(z => z.Key == SCPersonSessionFieldIndex.fldPersonSessionId.ToString()).Value).ToList();
        }

        public static List<int> GetStoredFileIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            // Like the entity session exercise helper, this matches the key part by the metadata
            // field Name, here the fldFile field of StoredFile.
            return pendingUploads.Where(x => x.Table == "tblStoredFile").Select(x => x.GetPKFieldList().First(z => z.Key == StoredFileMetadata.Invariant.Fields[(int)StoredFileFieldIndex.fldFile].Name).Value).ToList();
        }

        public static List<int> GetPersonIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            // One int per tblPerson marker, from the fldPerson key part. It feeds
            // GetPersonsByPersonIds with a null first argument.
            return pendingUploads.Where(x => x.Table == "tblPerson").Select(x => x.GetPKFieldList().First(z => z.Key == PersonFieldIndex.fldPerson.ToString()).Value).ToList();
        }

        public static List<int> GetSCPersonSessionBatchIdsFromPendingUploads(IList<PendingUpload> pendingUploads)
        {
            // One int per tblSCPersonSessionBatch marker, from the fldBatchId key part. It feeds
            // FindSCPersonSessionBatches.
            return
                pendingUploads.Where(x => x.Table == "tblSCPersonSessionBatch")
                    .Select(x => x.GetPKFieldList().First(z => z.Key == SCPersonSessionBatchFieldIndex.fldBatchId.ToString()).Value)
                    .ToList();
        }
    }
}
