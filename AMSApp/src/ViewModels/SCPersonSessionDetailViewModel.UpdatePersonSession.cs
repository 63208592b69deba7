/*
 * Compares, copies and saves person sessions together with their exercises, exercise fields and
 * session fields. UpdatePersonSession is the main path. For each session in the given set it
 * copies the edited item's values into that session and stamps the audit fields. It also works out
 * which exercises and fields to add, update or delete, and gathers record data and delete-queue
 * entries. Only after every session has been processed does it write the changes through the ORM,
 * register part of them with the sync parameters, write pending uploads and return the CanSync
 * result.
 */
using AMSApp.Helpers;
using DalneTor;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Playlist;
using DalneTor.Playlist.NonCricket;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.Central.Sync;
using FFImageLoading.Forms;
using Newtonsoft.Json.Linq;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged,
        ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// Returns true when both are null and false when only one is null. Otherwise it returns
        /// false at the first listed property that differs and true when none do. Descriptions are
        /// compared after passing both through GetDescription, so two raw values that
        /// GetDescription maps to the same result count as equal.
        /// </summary>
        public static bool PersonSessionsAreTheSame(SCPersonSession a, SCPersonSession b, bool allDay)
        {
            bool same = true;
            if (a == null && b != null)
            {
                same = false;
            }
            else if (a != null && b == null)
            {
                same = false;
            }
            else if (a == null && b == null)
            {
                same = true;
            }
            else if (a.DateSession != b.DateSession)
            {
                same = false;
            }
            else if (a.DateSessionEnd != b.DateSessionEnd)
            {
                same = false;
            }
            else if (a.TimeMinutes != b.TimeMinutes)
            {
                same = false;
            }
            else if (a.ActualTimeMinutes != b.ActualTimeMinutes)
            {
                same = false;
            }
            else if (allDay != IsAllDay(b))
            {
                same = false;
            }
            else if (a.ProgramType != b.ProgramType)
            {
                same = false;
            }
            else if (a.Name != b.Name)
            {
                same = false;
            }
            else if (a.Location != b.Location)
            {
                same = false;
            }
            else if (a.LocationId != b.LocationId)
            {
                same = false;
            }
            else if (a.SurfaceId != b.SurfaceId)
            {
                same = false;
            }
            else if (GetDescription(a.Description) != GetDescription(b.Description))
            {
                same = false;
            }
            else if (a.PredictedRPE != b.PredictedRPE)
            {
                same = false;
            }
            else if (a.ActualRPE != b.ActualRPE)
            {
                same = false;
            }
            else if (a.ActualRPE2 != b.ActualRPE2)
            {
                same = false;
            }
            else if (a.Distance != b.Distance)
            {
                same = false;
            }
            else if (a.PlannedBalls != b.PlannedBalls)
            {
                same = false;
            }
            else if (a.IsComplete != b.IsComplete)
            {
                same = false;
            }
            else if (a.IsNotComplete != b.IsNotComplete)
            {
                same = false;
            }
            return same;
        }
        /// <summary>
        /// Loads the stored exercises and exercise fields of one person session and returns the
        /// stored exercises whose id does not appear in newElements. Example: stored ids 1, 2 and 3
        /// with new ids 2 and 4 give exercises 1 and 3; new exercises with no stored match are
        /// ignored here.
        /// </summary>
        public static IList<SCEntitySessionExercise> GetSCEntitySessionExercisesForDelete(IDataAccess dataAccess,
            IList<SCEntitySessionExercise> newElements, int personSessionId)
        {
            var oldExercises = dataAccess.GetSCEntitySessionExercisesByPersonSessionId(personSessionId);
            var oldFields = dataAccess.GetSCEntitySessionExerciseFieldsByPersonSessionId(personSessionId);
            return GetSCEntitySessionExercisesForDelete(newElements, oldExercises, oldFields);
        }

        /// <summary>
        /// Each stored exercise is queued for deletion when no element of newElements carries the
        /// same EntitySessionExerciseId, found by a linear scan of newElements per stored exercise.
        /// An empty newElements list returns every stored exercise.
        /// </summary>
        private static IList<SCEntitySessionExercise> GetSCEntitySessionExercisesForDelete(IList<SCEntitySessionExercise> newElements,
            IList<SCEntitySessionExercise> oldExercises, IList<SCEntitySessionExerciseField> oldFields)
        {
            var deleteItems = new List<SCEntitySessionExercise>();

            var oldFieldsDictionary = oldFields.GroupBy(x => x.EntitySessionExerciseId).ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));
            foreach (var oldElement in oldExercises)
            {
                if (newElements.Where(x => x.EntitySessionExerciseId == oldElement.EntitySessionExerciseId).FirstOrDefault() == null)
                {
                    deleteItems.Add(oldElement);
                }
            }
            return deleteItems;
        }
        /// <summary>
        /// Applies the edited item to every session in all and saves the result.
        /// allNewEntitySessionExercises and existingFields are keyed by PersonSessionId, and a
        /// session missing from either is treated as having no new exercises or no stored fields.
        /// newFields is the one set of session fields every session should end up with. Database
        /// writes run only after the whole loop, so an exception while collecting changes comes
        /// before any ORM write in this method.
        /// </summary>
        public static bool UpdatePersonSession(UserContext userContext,
            IList<SCPersonSession> all,
            Dictionary<int, IList<SCEntitySessionExercise>> allNewEntitySessionExercises,
            Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> allNewFieldsDictionary,
            IAppDataAccess dataAccess, DateTime now, SCPersonSession item,
            IReachability reachability, SyncParams syncParams, Dictionary<int, System.Collections.Generic.List<SCEntitySessionField>> existingFields,
            IList<SCEntitySessionField> newFields)
        {
            // Changes are gathered across all sessions first so the writes below can run grouped
            // by table and in a fixed order.
            var updateList = new List<SCPersonSession>();
            var addEntitySessionExercises = new List<SCEntitySessionExercise>();
            var updatedEntitySessionExercises = new List<SCEntitySessionExercise>();
            var deleteEntitySessionExercises = new List<SCEntitySessionExercise>();

            var allRecordData = new List<RecordData>();
            var addEntitySessionExerciseFields = new List<SCEntitySessionExerciseField>();
            var updateEntitySessionExerciseFields = new List<SCEntitySessionExerciseField>();
            var deleteEntitySessionExerciseFields = new List<SCEntitySessionExerciseField>();

            var addEntitySessionFields = new List<SCEntitySessionField>();
            var updateEntitySessionFields = new List<SCEntitySessionField>();
            var deleteEntitySessionFields = new List<SCEntitySessionField>();

            // Delete-queue entries produced by the per-session exercise step; they get their ids
            // only when written at the end.
            var deleteItems = new List<DeleteQueue>();

            var allIds = all.Select(x => x.PersonSessionId).ToList();
            // Existing exercises for the whole set come from one query, grouped into a lookup by
            // PersonSessionId; exercise fields are fetched the same way but kept as a flat list.
            var allExpressionExercises = dataAccess.GetSCEntitySessionExercisesByPersonSessionIds(allIds).GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList());
            var allExpressionExerciseFields = dataAccess.GetSCEntitySessionExerciseFieldsByPersonSessionIds(allIds);

            // Stored exercise fields of the edited item alone, passed to the per-session step
            // alongside the fields of the whole set.
            var existingExpressionExerciseFields = dataAccess.GetSCEntitySessionExerciseFieldsByPersonSessionId(item.PersonSessionId);

            foreach (var source in all)
            {
                IList<SCEntitySessionExercise> newEntitySessionExercises;
                // A session with no entry gets an empty list rather than being skipped.
                if (!allNewEntitySessionExercises.TryGetValue(source.PersonSessionId, out newEntitySessionExercises))
                {
                    newEntitySessionExercises = new List<SCEntitySessionExercise>();
                }

                // Each output list of the per-session step is appended to the matching aggregate
                // list below.
                UpdatePersonSessionExercises(userContext, newEntitySessionExercises, allNewFieldsDictionary, now,
                    allExpressionExerciseFields, existingExpressionExerciseFields, allExpressionExercises, source,
                    out var addExercises, out var updateExercises, out var deleteExercises, out var records,
                    out var deleteFields, out var addFields, out var updateFields, out var deleteQueue);
                addEntitySessionExercises.AddRange(addExercises);
                updatedEntitySessionExercises.AddRange(updateExercises);
                deleteEntitySessionExercises.AddRange(deleteExercises);
                allRecordData.AddRange(records);
                addEntitySessionExerciseFields.AddRange(addFields);
                updateEntitySessionExerciseFields.AddRange(updateFields);
                deleteEntitySessionExerciseFields.AddRange(deleteFields);
                deleteItems.AddRange(deleteQueue);

                var updated = item;
                // CopySCPersonSessionProperties takes (to, from), so this copies the edited item's
                // values onto source and leaves item unchanged. With three sessions in all, each
                // of the three receives the same dates, times, RPE values and completion flags
                // from item.
                CopySCPersonSessionProperties(source, updated);

                // Update the audit fields
                source.DateUpdated = now;
                source.UpdatedById = userContext.User;

                updateList.Add(source);

                // Each updated session's RecordData joins the exercise records for the
                // pending-upload write at the end.
                allRecordData.Add(source.RecordData);

                // With no stored fields for this session, every entry of newFields becomes an
                // addition and nothing is deleted.
                if (!existingFields.TryGetValue(source.PersonSessionId, out var origAttendees))
                {
                    origAttendees = new List<SCEntitySessionField>();
                }

                // Matching is by Id. A new field with the same Id as a stored one copies its three
                // values onto the stored object and queues it for update; otherwise a new field is
                // built for this session. Example: stored ids 5 and 7 with new ids 7 and 9 update
                // 7, add 9 and, in the second pass, delete 5.
                foreach (var att in newFields)
                {
                    var found = false;
                    foreach (var originalAttendee in origAttendees)
                    {
                        if (att.Id == originalAttendee.Id)
                        {
                            found = true;
                            originalAttendee.FloatValue = att.FloatValue;
                            originalAttendee.IntegerValue = att.IntegerValue;
                            originalAttendee.StringValue = att.StringValue;
                            updateEntitySessionFields.Add(originalAttendee);
                            break;
                        }
                    }

                    if (found == false)
                    {
                        // A fresh object is built for each session because newFields is shared by
                        // all sessions; only PersonSessionId differs between the copies.
                        var attendee = new SCEntitySessionField()
                        {
                            PersonSessionId = source.PersonSessionId,
                            Id = att.Id,
                            StringValue = att.StringValue,
                            IntegerValue = att.IntegerValue,
                            FloatValue = att.FloatValue
                        };
                        addEntitySessionFields.Add(attendee);
                    }
                }

                // Second pass: any stored field whose Id is absent from newFields is queued for
                // deletion.
                foreach (var originalAttendee in origAttendees)
                {
                    var found = false;
                    foreach (var att in newFields)
                    {
                        if (att.Id == originalAttendee.Id)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found == false)
                    {
                        // Field has been removed
                        deleteEntitySessionFields.Add(originalAttendee);
                    }
                }
            }

            // Update the person sessions in the database
            foreach (var source in updateList)
            {
                // Updated sessions are saved and also registered with syncParams.
                SCPersonSessionOrm.Update(source, dataAccess.Orm);
                syncParams.PersonSessions.Add(source);
            }

            foreach (var expressions in addEntitySessionExercises)
            {
                // Added and updated exercises go to syncParams; exercise deletions and all
                // session-field and exercise-field writes below are not added to syncParams here.
                SCEntitySessionExerciseOrm.AddNew(expressions, dataAccess.Orm);
                syncParams.EntitySessionExercises.Add(expressions);
            }

            foreach (var expressions in updatedEntitySessionExercises)
            {
                SCEntitySessionExerciseOrm.Update(expressions, dataAccess.Orm);
                syncParams.EntitySessionExercises.Add(expressions);
            }

            foreach (var expressions in deleteEntitySessionExercises)
            {
                SCEntitySessionExerciseOrm.Delete(expressions, dataAccess.Orm, false);
            }

            foreach (var attendee in addEntitySessionFields)
            {
                SCEntitySessionFieldOrm.AddNew(attendee, dataAccess.Orm);
            }

            foreach (var attendee in updateEntitySessionFields)
            {
                SCEntitySessionFieldOrm.Update(attendee, dataAccess.Orm);
            }

            foreach (var attendee in deleteEntitySessionFields)
            {
                SCEntitySessionFieldOrm.Delete(attendee, dataAccess.Orm, false);
            }

            foreach (var field in addEntitySessionExerciseFields)
            {
                SCEntitySessionExerciseFieldOrm.AddNew(field, dataAccess.Orm);
            }

            foreach (var field in updateEntitySessionExerciseFields)
            {
                SCEntitySessionExerciseFieldOrm.Update(field, dataAccess.Orm);
            }

            foreach (var field in deleteEntitySessionExerciseFields)
            {
                SCEntitySessionExerciseFieldOrm.Delete(field, dataAccess.Orm, false);
            }

            if (deleteItems.Count > 0)
            {
                // One block of numbers is requested for all queued deletions, and ids are assigned
                // consecutively from the returned value. For example, three items with next = 100
                // get 100, 101 and 102. The checked increment throws on int overflow instead of
                // wrapping.
                int next = dataAccess.GetNextNumber(AutoNumberType.DeleteQueue,
                    deleteItems.Count);
                foreach (var deleteItem in deleteItems)
                {
                    deleteItem.DeleteQueueId = checked(next++);
                    DeleteQueueOrm.AddNew(deleteItem, dataAccess.Orm);
                    syncParams.DeleteQueueItems.Add(deleteItem);
                }
            }

            // All gathered record data, from the exercise step and each session's RecordData, is
            // written as pending uploads in a single call after the database writes.
            SyncParams.WritePendingUploads(dataAccess, allRecordData.ToArray());
            return CanSync(dataAccess, userContext, reachability);
        }

        /// <summary>
        /// Copies the scheduling, location, description, time, RPE, distance, planned-balls and
        /// completion values from the second argument onto the first, so the target comes first.
        /// Ids, audit fields and RecordData are not assigned, so the target keeps its own identity.
        /// </summary>
        public static void CopySCPersonSessionProperties(SCPersonSession to, SCPersonSession from)
        {
            to.DateSession = from.DateSession;
            to.DateSessionEnd = from.DateSessionEnd;
            to.ProgramType = from.ProgramType;
            to.Name = from.Name;
            to.Location = from.Location;
            to.LocationId = from.LocationId;
            to.SurfaceId = from.SurfaceId;
            to.Description = from.Description;
            to.DateSession = from.DateSession;
            to.DateSessionEnd = from.DateSessionEnd;
            to.TimeMinutes = from.TimeMinutes;
            to.ActualTimeMinutes = from.ActualTimeMinutes;
            to.ActualRPE = from.ActualRPE;
            to.ActualRPE2 = from.ActualRPE2;
            to.PredictedRPE = from.PredictedRPE;
            to.Distance = from.Distance;
            to.PlannedBalls = from.PlannedBalls;
            to.IsComplete = from.IsComplete;
            to.IsNotComplete = from.IsNotComplete;
        }
    }
}
