/*
 * Works out, for one person session, which session exercises and exercise fields must be added,
 * updated or deleted, and builds DeleteQueue entries and RecordData for upload alongside those
 * lists. UpdatePersonSessionExercises first handles the exercises chosen for removal, queueing
 * deletes for each one and for every field it owns. It then handles the exercises chosen for sync,
 * stamping each one and comparing its stored fields with its new fields by field type. Which
 * exercises take each path is decided by the GetSCEntitySessionExercisesForDelete and
 * GetSCEntitySessionExercisesForSync helpers, which take the new items first and the stored items
 * after. CanSync combines reachability with the person's sync-on-save preference, and the
 * data-access overload of GetSCEntitySessionExercisesForSync reads a session's stored exercises
 * and fields before delegating.
 */
using System;
using DalneTor;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using System.Linq;
using System.Runtime.CompilerServices;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// View model for the person session detail page.
    /// It is also the list of session exercises that is shown in the page as list items.
    /// </summary>
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// Creates a list of all changed entitySessionExercises that need to be added, deleted or synced according to the current fields
        /// </summary>
        private static void UpdatePersonSessionExercises(UserContext userContext,
            IList<SCEntitySessionExercise> allEntitySessionExercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> newFieldsDictionary, DateTime now,
            IList<SCEntitySessionExerciseField> oldFields, IList<SCEntitySessionExerciseField> fields,
            Dictionary<int, List<SCEntitySessionExercise>> personSessionIdToOldExercises,
            SCPersonSession personSessionToUpdate,
            out List<SCEntitySessionExercise> entitySessionExercisesToAdd,
            out List<SCEntitySessionExercise> entitySessionExercisesToUpdate,
            out List<SCEntitySessionExercise> entitySessionExercisesToDelete,
            out List<RecordData> recordDataForPendingUpload,
            out List<SCEntitySessionExerciseField> entitySessionExerciseFieldsToDelete,
            out List<SCEntitySessionExerciseField> entitySessionExerciseFieldsToAdd,
            out List<SCEntitySessionExerciseField> entitySessionExerciseFieldsToUpdate,
            out List<DeleteQueue> deleteQueueForAdd)
        {
            // Every out list is created up front, so callers always get non-null lists, empty when
            // nothing changed; the later steps only append to them.
            entitySessionExercisesToAdd = new List<SCEntitySessionExercise>();
            entitySessionExercisesToUpdate = new List<SCEntitySessionExercise>();
            entitySessionExercisesToDelete = new List<SCEntitySessionExercise>();
            recordDataForPendingUpload = new List<RecordData>();
            entitySessionExerciseFieldsToDelete = new List<SCEntitySessionExerciseField>();
            entitySessionExerciseFieldsToAdd = new List<SCEntitySessionExerciseField>();
            entitySessionExerciseFieldsToUpdate = new List<SCEntitySessionExerciseField>();
            deleteQueueForAdd = new List<DeleteQueue>();

            // A session with no stored exercises is treated as having an empty old list instead of
            // being skipped, so the helpers below still receive a list.
            if (!personSessionIdToOldExercises.TryGetValue(personSessionToUpdate.PersonSessionId, out var oldExercises))
            {
                oldExercises = new List<SCEntitySessionExercise>();
            }

            var exercisesForDelete = GetSCEntitySessionExercisesForDelete(allEntitySessionExercises,
                oldExercises, oldFields);

            var oldFieldDictionary = fields.GroupBy(x => x.EntitySessionExerciseId).ToDictionary(x => x.Key, x => x.ToList());

            // Create records for delete
            foreach (var sCEntitySessionExercise in exercisesForDelete)
            {
                if (!oldFieldDictionary.TryGetValue(sCEntitySessionExercise.EntitySessionExerciseId, out var oldEntityFields))
                {
                    oldEntityFields = new List<SCEntitySessionExerciseField>();
                }

                entitySessionExercisesToDelete.Add(sCEntitySessionExercise);
                // Each removed exercise gets one DeleteQueue entry for its table, keyed by its
                // single primary key column and stamped with the shared time now and the user's
                // role membership; its RecordData goes into the same upload list as the changed
                // rows.
                var deleteQueueSCEntitySessionExercise = new DeleteQueue()
                { DateCreatedUTC = now, RoleMembershipId = userContext.RoleMembership, Table = "tblSCEntitySessionExercise" };
                List<KeyValuePair<string, int>> deleteQueueSCEntitySessionExercisePkValues =
                        new List<KeyValuePair<string, int>>();
                deleteQueueSCEntitySessionExercisePkValues.Add(new KeyValuePair<string, int>(SCEntitySessionExerciseFieldIndex.fldEntitySessionExerciseId.ToString(), sCEntitySessionExercise.EntitySessionExerciseId));
                deleteQueueSCEntitySessionExercise.SetPKFieldList(deleteQueueSCEntitySessionExercisePkValues);
                deleteQueueForAdd.Add(deleteQueueSCEntitySessionExercise);
                recordDataForPendingUpload.Add(deleteQueueSCEntitySessionExercise.RecordData);

                // Scans the full fields list, so every field row whose exercise id matches the
                // removed exercise is deleted along with it.
                foreach (var oldEntityField in fields)
                {
                    if (oldEntityField.EntitySessionExerciseId == sCEntitySessionExercise.EntitySessionExerciseId)
                    {
                        entitySessionExerciseFieldsToDelete.Add(oldEntityField);
                        var deleteQueueSCEntitySessionExerciseField = new DeleteQueue()
                        { DateCreatedUTC = now, RoleMembershipId = userContext.RoleMembership, Table = "tblSCEntitySessionExerciseField" };
                        List<KeyValuePair<string, int>> deleteQueueSCEntitySessionExerciseFieldPkValues =
                                new List<KeyValuePair<string, int>>();
                        // Field rows have a composite key, the exercise id plus the field type
                        // cast to int, and both go into the queue entry in this order.
                        deleteQueueSCEntitySessionExerciseFieldPkValues.Add(new KeyValuePair<string, int>(SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionExerciseId.ToString(), oldEntityField.EntitySessionExerciseId));
                        deleteQueueSCEntitySessionExerciseFieldPkValues.Add(new KeyValuePair<string, int>(SCEntitySessionExerciseFieldFieldIndex.fldExerciseFieldId.ToString(), (int)oldEntityField.ExerciseFieldId));
                        deleteQueueSCEntitySessionExerciseField.SetPKFieldList(deleteQueueSCEntitySessionExerciseFieldPkValues);
                        deleteQueueForAdd.Add(deleteQueueSCEntitySessionExerciseField);
                        recordDataForPendingUpload.Add(deleteQueueSCEntitySessionExerciseField.RecordData);
                    }
                }
            }

            // Create records for update or insert
            var exercisesToSync = GetSCEntitySessionExercisesForSync(allEntitySessionExercises, newFieldsDictionary,
                oldExercises, oldFields);

            // Keyed by exercise id, then by field type; the inner ToDictionary throws
            // ArgumentException if two stored fields of one exercise share a field type.
            var oldFieldsDictionary = oldFields.GroupBy(z => z.EntitySessionExerciseId)
                .ToDictionary(z => z.Key, z => z.ToDictionary(y => y.ExerciseFieldId));

            foreach (var sCEntitySessionExercise in exercisesToSync)
            {
                // An exercise whose id DbAccessLayer reports as a pending-upload id goes to the
                // add list with both its created and its updated stamps set. Any other exercise
                // keeps its creation data and only gets the updated stamps. The stamps are written
                // on the objects the sync helper returned.
                if (DbAccessLayer.IsIdAPendingUploadId(sCEntitySessionExercise.EntitySessionExerciseId))
                {
                    sCEntitySessionExercise.DateUpdated = now;
                    sCEntitySessionExercise.DateCreated = now;
                    sCEntitySessionExercise.CreatedById = userContext.User;
                    sCEntitySessionExercise.UpdatedById = userContext.User;
                    entitySessionExercisesToAdd.Add(sCEntitySessionExercise);
                }
                else
                {
                    sCEntitySessionExercise.DateUpdated = now;
                    sCEntitySessionExercise.UpdatedById = userContext.User;
                    entitySessionExercisesToUpdate.Add(sCEntitySessionExercise);
                }

                // Added and updated exercises alike contribute their RecordData for upload.
                recordDataForPendingUpload.Add(sCEntitySessionExercise.RecordData);

                // Missing entries in either dictionary become empty dictionaries. An exercise with
                // no stored fields therefore adds all of its new fields, and one with no new
                // fields deletes its stored fields of defined types.
                if (!oldFieldsDictionary.TryGetValue(sCEntitySessionExercise.EntitySessionExerciseId, out var oldEntityFields))
                {
                    oldEntityFields = new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>();
                }

                if (!newFieldsDictionary.TryGetValue(sCEntitySessionExercise.EntitySessionExerciseId, out var newEntityFields))
                {
                    newEntityFields = new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>();
                }

                // Example: stored field types {A, B} and new types {B, C} give A to delete, B to
                // update and C to add.
                foreach (var oldField in oldEntityFields.Values)
                {
                    // Only stored fields whose type is a named SCExerciseFieldType value are
                    // removed; stored values outside the enum are left out of every list.
                    if (Enum.IsDefined(typeof(SCExerciseFieldType), oldField.ExerciseFieldId) &&
                        !newEntityFields.ContainsKey(oldField.ExerciseFieldId))
                    {
                        entitySessionExerciseFieldsToDelete.Add(oldField);
                        // A DeleteQueue entry is written only when the owning exercise id is not a
                        // pending-upload id; otherwise the field goes only into the delete list.
                        if (!DbAccessLayer.IsIdAPendingUploadId(oldField.EntitySessionExerciseId))
                        {
                            List<KeyValuePair<string, int>> primKeys = new List<KeyValuePair<string, int>>();
                            primKeys.Add(new KeyValuePair<string, int>(SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionExerciseId.ToString(), oldField.EntitySessionExerciseId));
                            primKeys.Add(new KeyValuePair<string, int>(SCEntitySessionExerciseFieldFieldIndex.fldExerciseFieldId.ToString(), (int)oldField.ExerciseFieldId));
                            DeleteQueue entityFieldDeleteQueue = new DeleteQueue()
                            {
                                DateCreatedUTC = now,
                                RoleMembershipId = userContext.RoleMembership,
                                Table = "tblSCEntitySessionExerciseField",
                            };
                            entityFieldDeleteQueue.SetPKFieldList(primKeys);
                            deleteQueueForAdd.Add(entityFieldDeleteQueue);
                            recordDataForPendingUpload.Add(entityFieldDeleteQueue.RecordData);
                        }
                    }
                }

                // New fields are classified solely by whether their type already exists among the
                // same exercise's stored fields. Their values are not compared, so an unchanged
                // stored field still lands in the update list.
                foreach (var field in newEntityFields.Values)
                {
                    if (oldEntityFields.ContainsKey(field.ExerciseFieldId))
                    {
                        entitySessionExerciseFieldsToUpdate.Add(field);
                    }
                    else
                    {
                        entitySessionExerciseFieldsToAdd.Add(field);
                    }
                }
            }
        }

        /// <summary>
        /// Check if it is allowed to sync according to the reachability and the user preferences
        /// </summary>
        public static bool CanSync(IDataAccess dal, UserContext userContext, IReachability reachability)
        {
            // Sync is allowed only when SyncHelper answers Allow for the current reachability and
            // preferences and the person has also enabled sync on save; if either check fails, the
            // method returns false.
            IPersonPreferenceHelper personPreferenceHelper = PersonPreferenceHelper.Create(dal, userContext);
            AllowSyncResult allowSyncResult = SyncHelper.GetAllowSync(reachability, personPreferenceHelper);
            var isSyncActiveForPerson = personPreferenceHelper.GetBoolean(
                    PreferenceBooleanIds.AppEnableSyncOnSave);
            return (allowSyncResult == AllowSyncResult.Allow) && isSyncActiveForPerson;
        }

        // Gets all entitySessionExercises that have changed or are new according to new values and/or old values
        public static IList<SCEntitySessionExercise> GetSCEntitySessionExercisesForSync(IDataAccess dataAccess,
            IList<SCEntitySessionExercise> newElements, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> fieldsDictionary, int personSessionId)
        {
            // Reads every stored exercise and field of the person session and passes them as the
            // old state to the overload that compares new items with old ones.
            IList<SCEntitySessionExercise> allEntitySessionExercises = dataAccess.GetSCEntitySessionExercisesByPersonSessionId(personSessionId);
            IList<SCEntitySessionExerciseField> allEntitySessionExerciseFields = dataAccess.GetSCEntitySessionExerciseFieldsByPersonSessionId(personSessionId);
            return GetSCEntitySessionExercisesForSync(newElements, fieldsDictionary,
                allEntitySessionExercises, allEntitySessionExerciseFields);
        }
    }
}
