/*
 * Applies the outcome of a database sync to the local store, one table result at a time. When a
 * row's id differs between OldData and NewData, every local row that points at the old id is
 * rewritten to the new one. For child tables, a foreign key flagged by IsForInsert is swapped for
 * the value GetNewId returns from the whole result set. Audit, history, delete-queue and
 * health-data rows are deleted locally. After each table, pending uploads for succeeded rows are
 * removed and auto numbers are reset. Stored files whose id changed are collected and returned.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
    public sealed partial class DbAccessLayer
    {
        /// <summary>
        /// Walks results.Tables in the order given. dal supplies both ORM access and the custom
        /// queries. store and siteId are used only to rename stored files, and syncParams only for
        /// health data. Returns the StoredFile rows that exist locally and had their id changed,
        /// each carrying its new-data id; the list is empty if there are none.
        /// </summary>
        public static IList<StoredFile> ProcessDbTableSyncResults(IDataAccess dal, DbSyncResults results, int siteId, IFPFileStorage store, SyncParams syncParams)
        {
            // Filled only in the StoredFile case, after the row's id handling is finished.
            List<StoredFile> filesToReUpload = new List<StoredFile>();

            foreach (DbTableSyncResults res in results.Tables)
            {
                // TableIndex is cast straight to the DbTable enum. A value matching no case skips
                // the switch but still gets the pending-upload cleanup and auto-number reset
                // below.
                DbTable dbTable = (DbTable)res.TableIndex;
                switch (dbTable)
                {
                    case DbTable.Consultation:
                        {
                            IList<PersonFolder> folders = null;
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                Consultation oldRow = new Consultation(rowResult.OldData);
                                Consultation newRow = new Consultation(rowResult.NewData);
                                // Rows whose id came back unchanged need no remapping. Example:
                                // old id 5 and new id 120 move every consultation folder with
                                // PersonOrGroupId 5 to 120.
                                if (newRow.ConsultationId != oldRow.ConsultationId)
                                {
                                    // The folder list is loaded only on the first changed id and
                                    // reused for later rows. Its objects are edited in place, so a
                                    // folder repointed earlier in the loop is seen with its new id
                                    // by later rows.
                                    if (folders == null)
                                        folders = PersonFolderOrm.FindAll(dal.Orm, null);

                                    foreach (PersonFolder folder in folders)
                                    {
                                        // Only consultation-type folders are matched against the
                                        // consultation id; other folder types are left alone even
                                        // when PersonOrGroupId holds the same number.
                                        if (folder.FolderType == FPFolderType.Consultation && folder.PersonOrGroupId == oldRow.ConsultationId)
                                        {
                                            folder.PersonOrGroupId = newRow.ConsultationId;
                                            PersonFolderOrm.Update(folder, dal.Orm);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case DbTable.MedicalEvent:
                        {
                            IList<Consultation> consultations = null;
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                MedicalEvent oldRow = new MedicalEvent(rowResult.OldData);
                                MedicalEvent newRow = new MedicalEvent(rowResult.NewData);
                                // Example: an event id going from 8 to 300 repoints every
                                // consultation whose MedicalEventId is 8.
                                if (newRow.MedicalEventId != oldRow.MedicalEventId)
                                {
                                    // This uses the same lazy load as the folder list: fetched
                                    // only when some event id changed, then mutated in place
                                    // across rows.
                                    if (consultations == null)
                                        consultations = ConsultationOrm.FindAll(dal.Orm, null);

                                    foreach (Consultation consultation in consultations)
                                    {
                                        // Each matching consultation is saved immediately, one
                                        // update per match.
                                        if (consultation.MedicalEventId == oldRow.MedicalEventId)
                                        {
                                            consultation.MedicalEventId = newRow.MedicalEventId;
                                            ConsultationOrm.Update(consultation, dal.Orm);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case DbTable.PersonFolder:
                        {
                            IList<StoredFile> storedFiles = null;
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                PersonFolder oldRow = new PersonFolder(rowResult.OldData);
                                PersonFolder newRow = new PersonFolder(rowResult.NewData);
                                if (newRow.PersonFolderId != oldRow.PersonFolderId)
                                {
                                    if (storedFiles == null)
                                        storedFiles = StoredFileOrm.FindAll(dal.Orm, null);

                                    foreach (StoredFile storedFile in storedFiles)
                                    {
                                        // Each stored file whose Folder equals the old folder id
                                        // is moved to the new folder id and saved.
                                        if (storedFile.Folder == oldRow.PersonFolderId)
                                        {
                                            storedFile.Folder = newRow.PersonFolderId;
                                            StoredFileOrm.Update(storedFile, dal.Orm);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case DbTable.StoredFile:
                        {
                            // bInitDone makes the lookups below run once per StoredFile table
                            // result, and only if at least one file id changed.
                            bool bInitDone = false;
                            IList<SCExercise> allExercises = null;
                            IList<ConversationThread> allThreads = null;
                            IList<AssessmentField> allAssessmentFields = null;
                            IList<ConsultationField> allConsultationFields = null;

                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                StoredFile orow = new StoredFile(rowResult.OldData);
                                StoredFile nrow = new StoredFile(rowResult.NewData);
                                // The local row is looked up by the id from the new data, not the
                                // old. If no local row has that id, oldRow becomes null and the
                                // rename and re-upload steps are skipped, while references are
                                // still remapped below.
                                StoredFile oldRow = new StoredFile();
                                if (!StoredFileOrm.Find(oldRow, dal.Orm, nrow.StoredFileId))
                                    oldRow = null;
                                if (oldRow != null)
                                {
                                    // The found row is written back as loaded, before its id is
                                    // briefly swapped below.
                                    StoredFileOrm.Update(oldRow, dal.Orm);

                                    // lastName is derived from the new-data id, the id the row was
                                    // found by, and newName from the old-data id. The id is set to
                                    // the old value only to compute that name and is then
                                    // restored, so oldRow ends with the new-data id. The rename
                                    // runs only when the two names differ, passing newName first
                                    // and lastName second.
                                    string lastName = StoredFileHelper.GetStoredFileName(oldRow.StoredFileId);
                                    oldRow.StoredFileId = orow.StoredFileId;
                                    string newName = StoredFileHelper.GetStoredFileName(oldRow.StoredFileId);
                                    oldRow.StoredFileId = nrow.StoredFileId;
                                    if (newName != lastName)
                                        StoredFileHelper.RenameStoredFile(store, newName, lastName, siteId);
                                }

                                // Reference remapping runs only when the id actually changed
                                // between old and new data.
                                if (nrow.StoredFileId != orow.StoredFileId)
                                {
                                    if (!bInitDone)
                                    {
                                        bInitDone = true;
                                        allThreads = ConversationThreadOrm.FindAll(dal.Orm, null);

                                        allExercises = SCExerciseOrm.FindAll(dal.Orm, null);


                                        // Only file-picker layout fields are considered, so the
                                        // field search is narrowed to layouts that have one.
                                        // layoutIds lists each such layout once.
                                        IEnumerable<LayoutField> layoutFields = LayoutFieldOrm.FindAll(dal.Orm, null).Where(x => x.ControlType == FPControlType.FilePicker);
                                        List<int> layoutIds = layoutFields.Select(x => x.LayoutId).Distinct().ToList();

                                        // Assessments are keyed by TestId and consultations by
                                        // ConsultationId. ToDictionary throws on a duplicate key,
                                        // so each id must be unique within its query.
                                        IDictionary<int, Assessment> allAssessments = dal.GetAssessmentsByLayoutIds(layoutIds).ToDictionary(x => x.TestId);


                                        IDictionary<int, Consultation> allConsultations = ConsultationOrm.FindAll(dal.Orm, null).Where(x => layoutIds.Contains(x.LayoutId)).ToDictionary(x => x.ConsultationId);


                                        // This fetches every field of the chosen assessments and
                                        // consultations. Those that are not file-picker fields are
                                        // filtered out next.
                                        AssessmentField[] tmpAssessmentFields = dal.FindAssessmentFieldsByAssessmentIds(allAssessments.Keys);
                                        ConsultationField[] tmpConsultationFields = dal.GetConsultationFieldsByConsultationIds(null, allConsultations.Keys);

                                        allAssessmentFields = new List<AssessmentField>();
                                        allConsultationFields = new List<ConsultationField>();

                                        // Holds (layout id, field id) pairs for file-picker
                                        // fields. Tuple compares by value, so Contains matches a
                                        // newly created pair with the same numbers.
                                        HashSet<Tuple<int, int>> allLayoutFields = new HashSet<Tuple<int, int>>(layoutFields.Select(x => Tuple.Create(x.LayoutId, x.FieldId)));


                                        // An assessment field is kept only when its assessment was
                                        // loaded and the assessment's layout has a file-picker
                                        // field with the field's Id. Example: picker pair (7, 42)
                                        // and an assessment with TestId 3 on layout 7; a field
                                        // with TestId 3 and Id 42 is kept, while one with Id 43 is
                                        // dropped.
                                        foreach (AssessmentField field in tmpAssessmentFields)
                                        {
                                            Assessment assessment;
                                            if (allAssessments.TryGetValue(field.TestId, out assessment) &&
                                                allLayoutFields.Contains(Tuple.Create(assessment.AssessmentLayoutId, field.Id)))
                                            {
                                                allAssessmentFields.Add(field);
                                            }
                                        }

                                        // The same filter applies to consultation fields, matched
                                        // by ConsultationId and by LayoutFieldId against the
                                        // consultation's LayoutId.
                                        foreach (ConsultationField field in tmpConsultationFields)
                                        {
                                            Consultation consultation;
                                            if (allConsultations.TryGetValue(field.ConsultationId, out consultation) &&
                                                allLayoutFields.Contains(Tuple.Create(consultation.LayoutId, field.LayoutFieldId)))
                                            {
                                                allConsultationFields.Add(field);
                                            }
                                        }

                                    }

                                    // Every video and image slot of each exercise is checked, so a
                                    // file used in several slots is replaced in all of them. The
                                    // exercise is saved once, and only when some slot changed.
                                    foreach (SCExercise exercise in allExercises)
                                    {
                                        bool bUpdate = false;
                                        for (int v = 0; v < SCExercise.VideoCount; v++)
                                        {
                                            if (exercise.GetVideoIdByIndex(v) == orow.StoredFileId)
                                            {
                                                exercise.SetVideoIdByIndex(v, nrow.StoredFileId);
                                                bUpdate = true;
                                            }
                                        }
                                        for (int i = 0; i < SCExercise.ImageCount; i++)
                                        {
                                            if (exercise.GetImageIdByIndex(i) == orow.StoredFileId)
                                            {
                                                exercise.SetImageIdByIndex(i, nrow.StoredFileId);
                                                bUpdate = true;
                                            }
                                        }

                                        if(bUpdate)
                                            SCExerciseOrm.Update(exercise, dal.Orm);
                                    }

                                    // Threads whose attachment is the old file id are repointed
                                    // and saved.
                                    foreach (ConversationThread thread in allThreads)
                                    {
                                        if (thread.AttachedFileId == orow.StoredFileId)
                                        {
                                            thread.AttachedFileId = nrow.StoredFileId;
                                            ConversationThreadOrm.Update(thread, dal.Orm);
                                        }
                                    }

                                    // For the filtered file-picker fields, IntegerValue is
                                    // compared with the old file id. Matching values are replaced
                                    // with the new id, and each change is saved.
                                    foreach (AssessmentField field in allAssessmentFields)
                                    {
                                        if (field.IntegerValue == orow.StoredFileId)
                                        {
                                            field.IntegerValue = nrow.StoredFileId;
                                            AssessmentFieldOrm.Update(field, dal.Orm);
                                        }
                                    }

                                    foreach (ConsultationField field in allConsultationFields)
                                    {
                                        if (field.IntegerValue == orow.StoredFileId)
                                        {
                                            field.IntegerValue = nrow.StoredFileId;
                                            ConsultationFieldOrm.Update(field, dal.Orm);
                                        }
                                    }


                                    // Only files found locally under the new-data id are returned.
                                    // A changed id with no local row still has its references
                                    // remapped but is not added.
                                    if(oldRow != null)
                                        filesToReUpload.Add(oldRow);
                                }
                            }
                        }
                        break;
                    case DbTable.SCPersonSession:
                        {
                            // Each succeeded session is looked up locally by its new-data id. If
                            // the row is found and IsForInsert reports its BatchId, that key is
                            // replaced by GetNewId. GetNewId receives all results, the batch table
                            // name, the current value and a lambda that reads a batch id from raw
                            // row data. The row is saved whether or not the key changed.
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                SCPersonSession nrow = new SCPersonSession(rowResult.NewData);
                                SCPersonSession oldRow = new SCPersonSession();
                                if (!SCPersonSessionOrm.Find(oldRow, dal.Orm, nrow.PersonSessionId))
                                    oldRow = null;
                                if (oldRow != null)
                                {
                                    if (IsForInsert(oldRow.BatchId))
                                    {
                                        oldRow.BatchId = GetNewId(results, "tblSCPersonSessionBatch", oldRow.BatchId,
                                            x => new SCPersonSessionBatch(x).BatchId);
                                    }
                                    SCPersonSessionOrm.Update(oldRow, dal.Orm);
                                }
                            }
                        }
                        break;
                    case DbTable.SCEntitySessionExercise:
                        {
                            // This follows the session pattern: PersonSessionId is swapped using
                            // the tblSCPersonSession results.
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                SCEntitySessionExercise nrow = new SCEntitySessionExercise(rowResult.NewData);
                                SCEntitySessionExercise oldRow = new SCEntitySessionExercise();
                                if (!SCEntitySessionExerciseOrm.Find(oldRow, dal.Orm, nrow.EntitySessionExerciseId))
                                    oldRow = null;
                                if (oldRow != null)
                                {
                                    if (IsForInsert(oldRow.PersonSessionId))
                                    {
                                        oldRow.PersonSessionId = GetNewId(results, "tblSCPersonSession", oldRow.PersonSessionId,
                                            x => new SCPersonSession(x).PersonSessionId);
                                    }
                                    SCEntitySessionExerciseOrm.Update(oldRow, dal.Orm);
                                }
                            }
                        }
                        break;
                    case DbTable.SCEntitySessionExerciseField:
                        {
                            // The row is found by the two-part key from the new data.
                            // EntitySessionId is then remapped against person-session ids.
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                SCEntitySessionExerciseField nrow = new SCEntitySessionExerciseField(rowResult.NewData);
                                SCEntitySessionExerciseField oldRow = new SCEntitySessionExerciseField();
                                if (!SCEntitySessionExerciseFieldOrm.Find(oldRow, dal.Orm, nrow.EntitySessionExerciseId, nrow.ExerciseFieldId))
                                    oldRow = null;
                                if (oldRow != null)
                                {
                                    if (IsForInsert(oldRow.EntitySessionId))
                                    {
                                        oldRow.EntitySessionId = GetNewId(results, "tblSCPersonSession", oldRow.EntitySessionId,
                                            x => new SCPersonSession(x).PersonSessionId);
                                    }
                                    SCEntitySessionExerciseFieldOrm.Update(oldRow, dal.Orm);
                                }
                            }
                        }
                        break;
                    case DbTable.ConversationThread:
                        {
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                ConversationThread nrow = new ConversationThread(rowResult.NewData);
                                ConversationThread oldRow = new ConversationThread();
                                if (!ConversationThreadOrm.Find(oldRow, dal.Orm, nrow.Id))
                                    oldRow = null;
                                if (oldRow != null)
                                {
                                    // ConversationId is remapped using the tblConversation results
                                    // before the thread is saved.
                                    if (IsForInsert(oldRow.ConversationId))
                                    {
                                        oldRow.ConversationId = GetNewId(results, "tblConversation", oldRow.ConversationId,
                                            x => new Conversation(x).Id);
                                    }
                                    ConversationThreadOrm.Update(oldRow, dal.Orm);
                                }
                            }
                        }
                        break;
                    case DbTable.ConversationThreadComment:
                        {
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                ConversationThreadComment nrow = new ConversationThreadComment(rowResult.NewData);
                                ConversationThreadComment oldRow = new ConversationThreadComment();
                                if (!ConversationThreadCommentOrm.Find(oldRow, dal.Orm, nrow.Id))
                                    oldRow = null;
                                if (oldRow != null)
                                {
                                    // ParentThreadId is remapped using the tblConversationThread
                                    // results before the comment is saved.
                                    if (IsForInsert(oldRow.ParentThreadId))
                                    {
                                        oldRow.ParentThreadId = GetNewId(results, "tblConversationThread", oldRow.ParentThreadId,
                                            x => new ConversationThread(x).Id);
                                    }
                                    ConversationThreadCommentOrm.Update(oldRow, dal.Orm);
                                }
                            }
                        }
                        break;
                    case DbTable.ConversationThreadRole:
                        {
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                ConversationThreadRole nrow = new ConversationThreadRole(rowResult.NewData);
                                ConversationThreadRole oldRow = new ConversationThreadRole();
                                // The row is looked up by ThreadId and RoleTypeId from the new
                                // data. ThreadId, which is part of that key, is then remapped
                                // using the tblConversationThread results before the row is saved.
                                if (!ConversationThreadRoleOrm.Find(oldRow, dal.Orm, nrow.ThreadId, nrow.RoleTypeId))
                                    oldRow = null;
                                if (oldRow != null)
                                {
                                    if (IsForInsert(oldRow.ThreadId))
                                    {
                                        oldRow.ThreadId = GetNewId(results, "tblConversationThread", oldRow.ThreadId,
                                            x => new ConversationThread(x).Id);
                                    }
                                    ConversationThreadRoleOrm.Update(oldRow, dal.Orm);
                                }
                            }
                        }
                        break;
                    case DbTable.Audit:
                        {
                            // Each succeeded audit row is rebuilt from its new data and deleted
                            // locally.
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                Audit nrow = new Audit(rowResult.NewData);
                                AuditOrm.Delete(nrow, dal.Orm, false);
                            }
                        }
                        break;
                    // The three history tables follow the same rule: each succeeded row is deleted
                    // locally.
                    case DbTable.SCEntitySessionExerciseFieldHistory:
                        {
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                SCEntitySessionExerciseFieldHistory nrow = new SCEntitySessionExerciseFieldHistory(rowResult.NewData);
                                SCEntitySessionExerciseFieldHistoryOrm.Delete(nrow, dal.Orm, false);
                            }
                        }
                        break;
                    case DbTable.SCEntitySessionExerciseHistory:
                        {
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                SCEntitySessionExerciseHistory nrow = new SCEntitySessionExerciseHistory(rowResult.NewData);
                                SCEntitySessionExerciseHistoryOrm.Delete(nrow, dal.Orm, false);
                            }
                        }
                        break;
                    case DbTable.SCPersonSessionHistory:
                        {
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                SCPersonSessionHistory nrow = new SCPersonSessionHistory(rowResult.NewData);
                                SCPersonSessionHistoryOrm.Delete(nrow, dal.Orm, false);
                            }
                        }
                        break;
                    case DbTable.DeleteQueue:
                        {
                            // Delete-queue entries are removed whether their row succeeded or
                            // failed, so neither outcome leaves the entry in the local queue.
                            foreach (DbRowSyncResults rowResult in res.SucceededRows)
                            {
                                DeleteQueue nrow = new DeleteQueue(rowResult.NewData);
                                DeleteQueueOrm.Delete(nrow, dal.Orm, false);
                            }
                            foreach (DbRowSyncResults rowResult in res.FailedRows)
                            {
                                DeleteQueue nrow = new DeleteQueue(rowResult.NewData);
                                DeleteQueueOrm.Delete(nrow, dal.Orm, false);
                            }
                        }
                        break;
                    case DbTable.HealthDataPoint:
                        {
                            // Health data points are not taken from this table's rows. Every point
                            // passed in syncParams is deleted, and then every pending upload for
                            // tblHealthDataPoint is dropped.
                            foreach (HealthDataPoint hdp in syncParams.HealthDataPoints)
                            {
                                HealthDataPointOrm.Delete(hdp, dal.Orm, false);
                            }

                            // ToList materialises the filtered pending uploads before the deletes
                            // run.
                            foreach (PendingUpload pendingUpload in PendingUploadOrm.FindAll(dal.Orm, null).Where(x => x.Table == "tblHealthDataPoint").ToList())
                            {
                                PendingUploadOrm.Delete(pendingUpload, dal.Orm, false);
                            }
                        }
                        break;
                    case DbTable.HealthDataField:
                        {
                            // Fields are fetched by the ids of the points in syncParams, not by
                            // this table's rows. They are then deleted along with their pending
                            // uploads.
                            foreach (HealthDataField hdf in dal.GetHealthDataFields(syncParams.HealthDataPoints.Select(x => x.HealthDataPointId).ToList()))
                            {
                                HealthDataFieldOrm.Delete(hdf, dal.Orm, false);
                            }

                            foreach (PendingUpload pendingUpload in PendingUploadOrm.FindAll(dal.Orm, null).Where(x => x.Table == "tblHealthDataField").ToList())
                            {
                                PendingUploadOrm.Delete(pendingUpload, dal.Orm, false);
                            }
                        }
                        break;
                }

                // This runs for every table result, including those with no case above. Each
                // succeeded row's OldData is passed to RemovePendingUpload.
                foreach (DbRowSyncResults rowResult in res.SucceededRows)
                {
                    SyncParams.RemovePendingUpload(dal, rowResult.OldData);
                }

                // Called once per table result, after that table's changes, rather than once at
                // the end.
                DbAccessLayerContainer.ResetAutoNumbers(dal);
            }

            // Holds the locally found stored files whose id changed, in the order their rows were
            // processed.
            return filesToReUpload;
        }

    }
}
