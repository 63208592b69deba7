/*
 * Saves the person sessions being edited on this page, either by creating new ones (Add) or
 * updating existing ones (Edit). SaveAllCommand runs on the main thread. It narrows
 * SessionPerPerson to the sessions the user may save and builds lookups of their exercises and
 * exercise fields from _personSessionIdToExercises. It then passes everything to Save. Save first
 * works inside one open DAL: it checks permission, validates, and writes records marked for
 * pending upload into syncParams. After the DAL is disposed, it either awaits a sync through
 * SyncQueue or saves locally without waiting. It then raises SaveToServiceCompleted or
 * SaveToCacheCompleted. IsSaving and IsBusy are set during the work and cleared on each path the
 * code ends on.
 */
using Xamarin.Forms;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using AMSApp.Helpers;
using AMSApp.Views;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.SC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Rectangle = Xamarin.Forms.Rectangle;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// Returns Allowed, Sync, the resulting session and any error strings. The command shows an
        /// alert when Allowed is false or Errors is non-empty. In the Add path the returned session
        /// is the first created one, not the one passed in.
        /// </summary>
        private async Task<SCPersonSessionSaveResult> Save(List<SCPersonSession> all, Dictionary<int, IList<SCEntitySessionExercise>> allEntitySessionExercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> newFieldsDictionary, bool includeExercisesInSaveAll, INavigationManager navigationManager, IAMSStrings amsStrings, SCPersonSession personSession,
            SiteParametersContext store, PageAction pageAction, IReachability reachability)
        {
            // allowed is overwritten by the permission check below; later branches set it to false
            // to skip the post-save phase. sync stays false unless a path asks CanSync or
            // UpdatePersonSession.
            var allowed = true;
            var sync = false;
            // Collects every record that must go to the server in one SyncQueue message after the
            // DAL is closed.
            var syncParams = new SyncParams();
            var errors = new List<string>();

            // All reads and writes happen in this scope; the sync enqueue and completion events
            // come after dataAccess is disposed.
            using (var dataAccess = DALContainer.OpenDAL())
            {
                // One check covers the whole list; if it fails, nothing is written and only
                // InsufficientPermission is reported.
                allowed = GetIsAllowedToSavePersonSessions(all, dataAccess, DALContainer.UserContext, store);

                if (allowed)
                {
                    // Keyed by TypeId; ToDictionary throws if two calendar item types share a
                    // TypeId.
                    var siteWideScTypes =
                        CalendarItemTypes.Select(x => x.Item).ToDictionary(x => x.TypeId);

                    foreach (var old in all)
                    {
                        // Each session takes the page values from the store before either path
                        // runs, so both Add and Edit work on updated objects.
                        SCPersonSessionValueStore.UpdatePersonSession(old, store, siteWideScTypes);
                    }

                    if (pageAction == PageAction.Add)
                    {
                        // IsSaving is set before validation, so every failure branch below must
                        // clear it again.
                        IsSaving = true;

                        var allFields = Items.Select(x => x.Fields);

                        // Validates the selected calendar item type (null when none is selected)
                        // together with the fields of every exercise row on the page.
                        var errorList = CommonSC.ValidatePersonSession(
                            SelectedCalendarItemType?.Item,
                            store,
                            personSession,
                            allFields);

                        errors.AddRange(errorList);

                        if (errors.Count == 0)
                        {
                            IsBusy = true;

                            // Only checked days are kept and each Value is cast straight to
                            // DayOfWeek; for example, checked rows with Value 1 and 3 give {
                            // Monday, Wednesday }.
                            var recurrenceDaysForWeeklyType = RecurrenceDays
                                .Where(day => day.Checked)
                                .Select(day => (DayOfWeek)day.Value)
                                .ToArray();

                            var recurrenceExceptions = new int[] { };

                            // The person id and entity type arrays are built from the same list in
                            // the same order, so index i of both describes one assignee.
                            // Recurrence settings come from the page's selected pattern, end type
                            // and counts.
                            var assignResult = CommonSC.AssignEntitiesToSCSession(
                                dataAccess,
                                store,
                                DALContainer.UserContext.User,
                                personSession.DateSession,
                                personSession.DateSessionEnd,
                                all.Select(x => x.PersonId).ToArray(),
                                all.Select(x => x.EntityType).ToArray(),
                                FP.UnknownId,
                                FP.UnknownId,
                                personSession.Name,
                                personSession.Description,
                                personSession.Distance,
                                personSession.TimeMinutes,
                                personSession.ActualTimeMinutes,
                                personSession.ProgramType,
                                false,
                                personSession.PredictedRPE,
                                personSession.ActualRPE,
                                recurrenceExceptions,
                                personSession.Location,
                                RepeatEvery,
                                (RecurrencePattern)SelectedSCSessionRecurrenceType.Value,
                                RecurrenceNumberOfPeriods,
                                RecurrenceEndAfter,
                                personSession.PlannedBalls,
                                personSession.ConsultationId,
                                personSession.LocationId,
                                recurrenceDaysForWeeklyType,
                                (RecurrenceEndType)SelectedEndType.Value,
                                RecurrenceEndByDate,
                                personSession.SurfaceId,
                                personSession.BatchId,
                                personSession.ActualRPE2,
                                false,
                                false,
                                new List<SCEntitySessionField>(),
                                false);

                            // Batch can be null; it is only written and synced when present.
                            var batch = assignResult.Batch;

                            var savedItems = assignResult.Data;

                            // Each saved item yields one session, so with recurrence or several
                            // people this list can hold many sessions.
                            var sessionPerPerson = savedItems.Select(x => x.PersonSession).ToList();

                            // An empty result means nothing was created; the user is told and
                            // allowed is cleared so the post-save phase is skipped.
                            if (sessionPerPerson.Count > 0)
                            {
                                // One timestamp is shared so every created session has identical
                                // creation and update times.
                                var now = DateTime.UtcNow;

                                foreach (var updatedItem in sessionPerPerson)
                                {
                                    updatedItem.DateCreated = now;
                                    updatedItem.DateUpdated = now;
                                    // Each session is inserted and then marked for pending upload,
                                    // so it is queued for upload even when no sync is possible
                                    // now.
                                    SCPersonSessionOrm.AddNew(updatedItem, dataAccess.Orm);
                                    SyncParams.WritePendingUpload(dataAccess, updatedItem.RecordData);
                                }

                                // The exercises added on the page go into each new session, with
                                // their sets.
                                foreach (var updatedItem in sessionPerPerson)
                                {
                                    // Every page row is copied into every new session; for
                                    // example, 3 sessions and 2 rows give 6 exercise records.
                                    foreach (var row in Items)
                                    {
                                        // Cloning keeps the page row's element unchanged, so the
                                        // next session copies the original again.
                                        var exercise = row.Element.Clone();
                                        // Each copy gets its own number from the auto-number
                                        // sequence; reusing the row's id would give copies in
                                        // different sessions the same key.
                                        exercise.EntitySessionExerciseId = dataAccess.GetNextNumber(AutoNumberType.SCEntitySessionExercise, 1);
                                        exercise.PersonSessionId = updatedItem.PersonSessionId;
                                        SCEntitySessionExerciseOrm.AddNew(exercise, dataAccess.Orm);
                                        // Fields are cloned per copy and tied to the new exercise
                                        // id and to the session through EntitySessionId.
                                        foreach (var field in row.Fields.Values.Select(x => x.Clone()))
                                        {
                                            field.EntitySessionExerciseId = exercise.EntitySessionExerciseId;
                                            field.EntitySessionId = updatedItem.PersonSessionId;
                                            SCEntitySessionExerciseFieldOrm.AddNew(field, dataAccess.Orm);
                                        }
                                        // The exercise is both marked for pending upload and added
                                        // to syncParams, so it goes up either now or later.
                                        SyncParams.WritePendingUpload(dataAccess, exercise.RecordData);
                                        syncParams.EntitySessionExercises.Add(exercise);
                                    }
                                }

                                if (batch != null)
                                {
                                    SCPersonSessionBatchOrm.AddNew(batch, dataAccess.Orm);
                                    SyncParams.WritePendingUpload(dataAccess, batch.RecordData);
                                    // The batch is sent as a one-item list alongside the sessions.
                                    syncParams.PersonSessionBatches = new List<SCPersonSessionBatch> { batch };
                                }

                                // The post-save Add branch reads these sessions back from
                                // syncParams to refresh SessionPerPerson.
                                syncParams.PersonSessions = sessionPerPerson;

                                // Decides whether the post-save phase enqueues a sync or only
                                // saves locally.
                                sync = CanSync(dataAccess, DALContainer.UserContext, reachability);
                            }
                            else
                            {
                                await navigationManager
                                    .GetDialog()
                                    .DisplayAlert(amsStrings.Error, $"{amsStrings.No} {amsStrings.Calendar.ToLower()} {amsStrings.Items.ToLower()} {amsStrings.Found.ToLower()}", amsStrings.OK);

                                // Clearing allowed makes the method return without touching
                                // SessionPerPerson or raising events.
                                IsSaving = false;
                                IsBusy = false;
                                allowed = false;
                            }
                        }
                        else
                        {
                            // Validation errors are already in errors; clearing allowed skips the
                            // post-save phase so the caller shows them.
                            IsSaving = false;
                            IsBusy = false;
                            allowed = false;
                        }
                    }
                    else if (pageAction == PageAction.Edit)
                    {
                                // Loads the stored copies of every selected session, keyed by
                                // PersonSessionId.
                                var personSessionIdsFromDB = dataAccess
                                    .GetSCPersonSessions(all.Select(x => x.PersonSessionId).ToList())
                                    .ToDictionary(x => x.PersonSessionId);
                                // A count mismatch means at least one selected session is no
                                // longer stored; the user is alerted and nothing is updated.
                                if (personSessionIdsFromDB.Count != all.Count)
                                {
                                    await navigationManager
                                        .GetDialog()
                                        .DisplayAlert(amsStrings.Error, $"{amsStrings.CalendarItem} {amsStrings.NotFound}", amsStrings.OK);
                                }
                                else
                                {
                                    IsSaving = true;
                                    // A single timestamp is handed to UpdatePersonSession for
                                    // every update in this save.
                                    var now = DateTime.UtcNow;
                                    var allFields = Items.Select(x => x.Fields);
                                    var errorList = CommonSC.ValidatePersonSession(
                                        SelectedCalendarItemType?.Item,
                                        store,
                                        personSession,
                                        allFields);

                                    errors.AddRange(errorList);

                                    if (errors.Count == 0)
                                    {
                                        IsBusy = true;
                                        // Session-level fields of all selected sessions, grouped
                                        // into one list per PersonSessionId.
                                        var existingHeadCoaches = 
                                            dataAccess.GetSCEntitySessionFields(all.Select(x => x.PersonSessionId).ToList())
                                            .GroupBy(x => x.PersonSessionId)
                                            .ToDictionary(x => x.Key, x => x.ToList());


                                        // Session-level fields of the current session only, passed
                                        // separately from the per-session groups above.
                                        var existingFields = dataAccess.GetSCEntitySessionFields(personSession.PersonSessionId);

                                        // syncParams is passed in, and the later Edit branch
                                        // inspects its lists to decide whether anything changed.
                                        // The return value becomes sync.
                                        sync = UpdatePersonSession(DALContainer.UserContext, all, allEntitySessionExercises, newFieldsDictionary, dataAccess, now, personSession, reachability, syncParams, existingHeadCoaches, existingFields);
                                    }
                                    else
                                    {
                                        IsSaving = false;
                                        IsBusy = false;
                                        allowed = false;
                                    }
                                }
                            }
                        
                }
                else
                {
                    // The localized permission message is carried out in the result; allowed is
                    // already false here.
                    errors.Add(amsStrings.InsufficientPermission);
                }
            }

            // Runs after the DAL is disposed, so syncing and event handlers do not hold it open.
            if (allowed)
            {
                if (pageAction == PageAction.Add)
                {
                    // SessionPerPerson is replaced by the newly created sessions. personSession
                    // becomes the first of them, which exists because allowed stays true only when
                    // at least one was created.
                    SessionPerPerson = syncParams.PersonSessions.ToList();
                    personSession = SessionPerPerson.FirstOrDefault();

                    if (sync)
                    {
                        // Awaits the queued sync of everything collected in syncParams.
                        var syncResult = await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);

                        // On success, Process receives the table name, a factory from records, and
                        // a getter and setter for PersonSessionId for each created session.
                        if (syncResult.Status == SyncResultStatus.Succeeded)
                        {
                            foreach (var updatedPersonSession in SessionPerPerson)
                            {
                                Process(
                                    syncResult,
                                    "tblSCPersonSession",
                                    (x => new SCPersonSession(x)),
                                    (x => x.PersonSessionId),
                                    ((x, y) => x.PersonSessionId = y),
                                    updatedPersonSession);
                            }

                            IsSaving = false;
                            IsBusy = false;

                            // Handlers get the current session and the list passed in as all.
                            if (SaveToServiceCompleted != null)
                            {
                                SaveToServiceCompleted(this, new TypedEventArgs<SavedCurrentAndAllSessions>(new SavedCurrentAndAllSessions
                                {
                                    Current = personSession, All = all
                                }));
                            }
                        }
                        else
                        {
                            // A failed sync only clears the flags; no error is added, so the
                            // command shows no alert.
                            IsSaving = false;
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        // Without sync, local changes are saved without waiting, and the cache
                        // event is raised instead of the service event.
                        DALContainer.Manager.SaveWithoutWaitingToComplete();

                        if (SaveToCacheCompleted != null)
                        {
                            SaveToCacheCompleted(this, new TypedEventArgs<SavedCurrentAndAllSessions>(new SavedCurrentAndAllSessions
                            {
                                Current = personSession,
                                All = all
                            }));
                        }
                        IsSaving = false;
                        IsBusy = false;
                    }
                }
                else if (pageAction == PageAction.Edit)
                {
                    // A sync or local save happens only when the update produced sessions,
                    // exercises or delete-queue items to send.
                    if ((syncParams.PersonSessions).Count > 0 || (syncParams.EntitySessionExercises).Count > 0 || (syncParams.DeleteQueueItems).Count > 0)
                    {
                        if (sync)
                        {
                            var syncResult = await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);

                            if (syncResult.Status == SyncResultStatus.Succeeded)
                            {
                                // In this branch only exercise records are passed to Process, with
                                // their EntitySessionExerciseId getter and setter.
                                foreach (var personSession1 in syncParams.EntitySessionExercises)
                                {
                                    Process(
                                        syncResult, 
                                        "tblSCEntitySessionExercise",
                                        (x => new SCEntitySessionExercise(x)),
                                        (x => x.EntitySessionExerciseId),
                                        ((x, y) => x.EntitySessionExerciseId = y),
                                        personSession1);
                                }

                                if (SaveToServiceCompleted != null)
                                {
                                    SaveToServiceCompleted(this, new TypedEventArgs<SavedCurrentAndAllSessions>(new SavedCurrentAndAllSessions
                                    {
                                        Current = personSession,
                                        All = all
                                    }));
                                }
                                IsSaving = false;
                                IsBusy = false;
                            }
                            else
                            {
                                IsSaving = false;
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            // The same local-only save as the Add path, used when
                            // UpdatePersonSession chose not to sync.
                            DALContainer.Manager.SaveWithoutWaitingToComplete();
                            if (SaveToCacheCompleted != null)
                            {
                                SaveToCacheCompleted(this, new TypedEventArgs<SavedCurrentAndAllSessions>(new SavedCurrentAndAllSessions
                                {
                                    Current = personSession,
                                    All = all
                                }));
                            }
                            IsSaving = false;
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        // Nothing changed, so NoUpdatesToSave is reported. allowed stays true, but
                        // the non-empty error list still makes the command show an alert.
                        IsSaving = false;
                        IsBusy = false;
                        errors.Add(amsStrings.NoUpdatesToSave);
                    }
                }
            }



            // Person is the view model's own property, not a value from this save.
            var result = new SCPersonSessionSaveResult
            {
                Allowed = allowed,
                Sync = sync,
                SCPersonSession = personSession,
                Errors = errors,
                Person = Person
            };
            return result;
        }

        /// <summary>
        /// The command is created once and cached in _saveAllCommand; each execution posts its work
        /// to the main thread through _device.
        /// </summary>
        public ICommand SaveAllCommand
        {
            get
            {
                _saveAllCommand = _saveAllCommand ?? _commandFactory.Create(
                                      delegate (object s)
                                      {
                                          _device.BeginInvokeOnMainThread(
                                              async () =>
                                              {
                                                  List<SCPersonSession> allowedPersonSessions;

                                                  // The DAL is opened only for the permission filter
                                                  // and is closed before Save opens its own.
                                                  using (var dataAccess = DALContainer.OpenDAL())
                                                  {
                                                      allowedPersonSessions = GetPersonSessionsAllowedToSave(SessionPerPerson, dataAccess, DALContainer.UserContext, Store);
                                                  }

                                                  // The ids of the permitted sessions limit which
                                                  // exercises and fields are gathered below.
                                                  var personSessionIdsFromDb = new HashSet<int>(allowedPersonSessions.Select(x => x.PersonSessionId));
                                                  
                                                  var allowedPersonSessionIdToEntitySessionExercises = GetEntitySessionExercises(personSessionIdsFromDb);

                                                  var allowedFields = GetEntitySessionFields(personSessionIdsFromDb);

                                                  // CanSaveSession can stop the save before anything
                                                  // is written.
                                                  if (await CanSaveSession(NavigationManager, AMSStrings))
                                                  {
                                                      // Item is passed as the current session, and
                                                      // PageAction decides between the Add and Edit paths.
                                                      var saveResult = await Save(
                                                          allowedPersonSessions,
                                                          allowedPersonSessionIdToEntitySessionExercises,
                                                          allowedFields,
                                                          false,
                                                          NavigationManager,
                                                          AMSStrings,
                                                          Item, Store, PageAction, _reachability);

                                                      if (!saveResult.Allowed || saveResult.Errors.Count() > 0)
                                                      {
                                                          // Builds one message from the returned session and
                                                          // the error list; the two null arguments are passed
                                                          // as given.
                                                          var personSesionSaveValidationMessage = CommonSC.GetSCPersonSessionValidationErrorString(
                                                              saveResult.SCPersonSession, 
                                                              null,
                                                              null,
                                                              saveResult.Errors);

                                                          await NavigationManager
                                                              .GetDialog()
                                                              .DisplayAlert(AMSStrings.Error,
                                                                  personSesionSaveValidationMessage,
                                                                  AMSStrings.OK);
                                                      }
                                                  }
                                              });
                                      });

                return _saveAllCommand;
            }
        }

        /// <summary>
        /// Keyed by EntitySessionExerciseId across all the chosen sessions; when two rows share an
        /// id, for example several unsaved rows with the same default id, the first row's fields
        /// are kept.
        /// </summary>
        private Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> GetEntitySessionFields(ICollection<int> personSessionIds)
        {
            // Rows come from every permitted session's exercise list before grouping, so a shared
            // id across sessions also collapses to one entry.
            return _personSessionIdToExercises
                .Where(x => personSessionIds.Contains(x.Key))
                .SelectMany(x => x.Value)
                .GroupBy(entitySessionExerciseListItem => entitySessionExerciseListItem.Element.EntitySessionExerciseId)
                .ToDictionary(
                    g => g.Key, 
                    g => g.First().Fields);
        }

        /// <summary>
        /// Maps each permitted session id to a new list of the exercise elements from its rows, in
        /// row order. Ids without an entry in _personSessionIdToExercises do not appear.
        /// </summary>
        private Dictionary<int, IList<SCEntitySessionExercise>> GetEntitySessionExercises(ICollection<int> personSessionIds)
        {
             return _personSessionIdToExercises
                 .Where(x => personSessionIds.Contains(x.Key))
                 .ToDictionary(x => x.Key, x => (IList<SCEntitySessionExercise>)x.Value.Select(y => y.Element).ToList());
        }
    }
}
