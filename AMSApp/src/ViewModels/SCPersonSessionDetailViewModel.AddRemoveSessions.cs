/*
 * Applies the choices made in a checkable picker of people and group calendars to the sessions of
 * the current session group. The Done handler compares the picker's checked state with
 * SessionPerPerson. In one DAL scope it then creates the newly checked sessions, checks whether
 * the unchecked ones may be deleted, deletes them with their history and child records queued for
 * upload, and may push the change through SyncQueue before updating SessionPerPerson. A second DAL
 * scope reselects a shown session if the current Item was removed and rebuilds Calendars. Process
 * is the helper used after syncing to swap a session's local id for the id the sync result
 * reports.
 */
using AMSApp.Helpers;
using DalneTor;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>,
        INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// Handles the picker's Done event, where e.Item holds groups of checkable items, each
        /// either a person or a group calendar. It closes the modal sheet at the end whether or not
        /// anything changed, and also pops this page when no sessions are left.
        /// </summary>
        private async void SelectableItemViewModel_OnDone_AddOrRemoveSessions(object sender,
            TypedEventArgs<IList<Grouping<string, ICheckableItem>>> e)
        {

            var model = ((SelectableItemViewModel) sender);
            // Unsubscribing first means a second Done from the same picker model does not run this
            // handler again.
            model.OnDone -= SelectableItemViewModel_OnDone_AddOrRemoveSessions;
            var personType = e.Item;
            // Holds entity id and entity type pairs to create, so a person and a group calendar
            // with the same numeric id stay distinct.
            var addPersonEntityIdAndTypes = new List<Tuple<int, SCPersonSessionEntityType>>();
            var deletePersonSessions = new List<SCPersonSession>();
            // Only differences are collected: a checked item with no existing session is added, an
            // unchecked item with an existing session is deleted, and items whose state already
            // matches are ignored. Example: person 7 checked with no session adds (7, Person);
            // group calendar 3 unchecked with a session queues that session for deletion; person 9
            // checked with a session does nothing.
            foreach (var person in personType)
            {
                foreach (var p in person)
                {
                    // Items that are neither a PersonCheckableItem nor an
                    // SCGroupCalendarCheckableItem fall through both branches and are ignored.
                    if (p is PersonCheckableItem)
                    {
                        var i = (PersonCheckableItem) p;
                        var entityId = i.Value;
                        // An existing session is matched on both entity type and PersonId; the
                        // group calendar branch uses the same PersonId field for the calendar's
                        // id, so the type check is what keeps the two kinds apart.
                        var entitySession =
                            SessionPerPerson.FirstOrDefault(x =>
                                x.EntityType == (int) SCPersonSessionEntityType.Person && x.PersonId == entityId);
                        if (i.Checked)
                        {
                            if (entitySession == null)
                            {
                                addPersonEntityIdAndTypes.Add(
                                    Tuple.Create(entityId, SCPersonSessionEntityType.Person));
                            }
                        }
                        else
                        {
                            if (entitySession != null)
                            {
                                deletePersonSessions.Add(entitySession);
                            }
                        }
                    }
                    else if (p is SCGroupCalendarCheckableItem)
                    {
                        var i = (SCGroupCalendarCheckableItem) p;
                        var entityId = i.Value;
                        var entitySession =
                            SessionPerPerson.FirstOrDefault(x =>
                                x.EntityType == (int) SCPersonSessionEntityType.GroupCalendar && x.PersonId == entityId);
                        if (i.Checked)
                        {
                            if (entitySession == null)
                            {
                                addPersonEntityIdAndTypes.Add(
                                    Tuple.Create(entityId, SCPersonSessionEntityType.GroupCalendar));
                            }
                        }
                        else
                        {
                            if (entitySession != null)
                            {
                                deletePersonSessions.Add(entitySession);
                            }
                        }
                    }
                }
            }

            // When nothing changed, no DAL is opened, IsBusy is left untouched and the handler
            // goes straight to closing the sheet.
            if (addPersonEntityIdAndTypes.Count > 0 || deletePersonSessions.Count>0)
            {
                using (var dal = DALContainer.OpenDAL())
                {
                    
                    model.IsBusy = true;

                    // The new sessions are created under Item's person session and session group;
                    // both arrays are projected from the same list, so index i of the ids matches
                    // index i of the types.
                    var newPersonSessionIds = CommonSC.AssignEntitiesToSCPersonSession(dal, Store, DALContainer.UserContext.User,
                        addPersonEntityIdAndTypes.Select(x => x.Item1).ToArray(),
                        addPersonEntityIdAndTypes.Select(x => (int) x.Item2).ToArray(),
                        Item.PersonSessionId, Item.SessionGroupId);
                    
                    var afp = newPersonSessionIds.Select(x => new SCPersonSession { PersonSessionId = x }).ToList();

                    // Exercise rows created for the new sessions are read back so each can be
                    // queued as a pending upload.
                    var newEntitySessionExercises = dal.GetSCEntitySessionExercisesByPersonSessionIds(newPersonSessionIds);

                    foreach (var pXSession in afp)
                    {
                        SyncParams.WritePendingUpload(dal, pXSession.RecordData);
                    }
                    
                    foreach (var pXSession in newEntitySessionExercises)
                    {
                        SyncParams.WritePendingUpload(dal, pXSession.RecordData);
                    }

                    // Reading the new sessions here gives the full records that are later added to
                    // SessionPerPerson and have their ids remapped after sync.
                    var newPersonSessions = dal.GetSCPersonSessions(newPersonSessionIds);
                    var needToReloadData = false;
                    string errmsg = "";
                    // The check runs only on the sessions chosen for deletion. When it sets
                    // needToReloadData, the returned error text is shown and the whole deletion
                    // and local-update branch is skipped, while the sessions created above stay in
                    // the DAL.
                    CommonSC.CanEditDeleteSCPersonSessions(dal, DALContainer.UserContext.ToRoleMember(),
                        deletePersonSessions.ToArray(), out needToReloadData, out errmsg);

                    if (needToReloadData)
                    {
                        await this.NavigationManager.GetDialog().DisplayAlert(this.AMSStrings.Error, errmsg,
                            this.AMSStrings.OK);
                    }
                    else
                    {
                        var deletePersonSessionIds = deletePersonSessions.Select(x => x.PersonSessionId).ToArray();
                        
                        CommonSC.DeleteSCPersonSessions(dal, Store,DALContainer.UserContext.User,
                            deletePersonSessionIds, Item.SessionGroupId);

                        // History rows recorded for the deleted sessions are queued for upload.
                        var histories =
                            dal.GetSCPersonSessionHistoriesByPersonSessionIds(null, deletePersonSessionIds);
                        foreach (var history in histories)
                        {
                            SyncParams.WritePendingUpload(dal, history.RecordData);
                        }

                        // The three lookups group child records by a session id so each deleted
                        // session gets its lists with one TryGetValue. A session with no entry
                        // gets an empty list rather than null, so GetDeleteQueueItems always
                        // receives three lists.
                        var personSessionIdAndPXExercise =
                            dal.GetSCEntitySessionExercisesByPersonSessionIds(deletePersonSessions.Select(x => x.PersonSessionId).ToList())
                                .GroupBy(x => x.PersonSessionId)
                                .ToDictionary(x => x.Key, x => x.ToList());
                        
                        var personSessionIdAndPxExerciseField =
                            dal.GetSCEntitySessionExerciseFieldsByPersonSessionIds(deletePersonSessions.Select(x => x.PersonSessionId).ToList())
                                .GroupBy(x => x.EntitySessionId)
                                .ToDictionary(x => x.Key, x => x.ToList());

                        var personSessionIdAndPersonSessionField =
                            dal.GetSCEntitySessionFields(deletePersonSessions.Select(x => x.PersonSessionId).ToList())
                                .GroupBy(x => x.PersonSessionId)
                                .ToDictionary(x => x.Key, x => x.ToList());

                        foreach (var personSession in deletePersonSessions)
                        {
                            List<SCEntitySessionExercise> pXExercises;
                            if (!personSessionIdAndPXExercise.TryGetValue(personSession.PersonSessionId,
                                out pXExercises))
                            {
                                pXExercises = new List<SCEntitySessionExercise>();
                            }

                            List<SCEntitySessionExerciseField> pxExerciseFields;
                            if (!personSessionIdAndPxExerciseField.TryGetValue(personSession.PersonSessionId,
                                out pxExerciseFields))
                            {
                                pxExerciseFields = new List<SCEntitySessionExerciseField>();
                            }

                            List<SCEntitySessionField> personSessionFields;
                            if (!personSessionIdAndPersonSessionField.TryGetValue(personSession.PersonSessionId,
                                out personSessionFields))
                            {
                                personSessionFields = new List<SCEntitySessionField>();
                            }

                            // Each delete queue item is both stored through DeleteQueueOrm and
                            // queued for upload, so the deletion can reach the service on a later
                            // sync even when no sync runs now.
                            var deleteQueueItems = GetDeleteQueueItems(dal, DALContainer.UserContext, personSession,
                                personSessionFields, pXExercises, pxExerciseFields);
                            foreach (var delItem in deleteQueueItems)
                            {
                                DeleteQueueOrm.AddNew(delItem, dal.Orm);
                                SyncParams.WritePendingUpload(dal, delItem.RecordData);
                            }
                        }
                        // When CanSync allows it, only person sessions, entity session exercises,
                        // delete queue items and person session histories are taken from the full
                        // pending set; other pending kinds are left for a later sync.
                        if (CanSync(dal, DALContainer.UserContext, _reachability))
                        {
                            var lastSync = DALContainer.Preferences.GetLastSyncDate(DALContainer.UserContext.RoleMembership);
                            var user = DALContainer.UserContext.User;
                            var p = SyncParams.GetSyncAllSyncParams(dal);
                            var syncParams = new SyncParams()
                            {
                                PersonSessions = p.PersonSessions,
                                EntitySessionExercises = p.EntitySessionExercises,
                                DeleteQueueItems = p.DeleteQueueItems,
                                PersonSessionHistories = p.PersonSessionHistories
                            };
                            // EnqueueMessage is awaited with false as its second argument. Its
                            // SyncResult is then used to replace each new session's local id with
                            // the id reported for tblSCPersonSession rows.
                            if (syncParams.NeedSaveToService())
                            {
                                var done = await SyncQueue.EnqueueMessage(syncParams, false, this.DALContainer);
                                foreach (var s in newPersonSessions)
                                {
                                    Process(done, "tblSCPersonSession", x => new SCPersonSession(x), x => x.PersonSessionId,
                                        (x, y) => { x.PersonSessionId = y; }, s);
                                }
                            }
                        }
                        else
                        {
                            // Without sync, the manager's SaveWithoutWaitingToComplete is called
                            // and the handler continues without awaiting it.
                            this.DALContainer.Manager.SaveWithoutWaitingToComplete();
                        }


                        // SessionPerPerson is updated only after the DAL work: deleted sessions
                        // are removed and new ones are added with ids that Process may already
                        // have remapped.
                        foreach (var d in deletePersonSessions)
                        {
                            SessionPerPerson.Remove(d);
                        }
                        foreach (var n in newPersonSessions)
                        {
                            SessionPerPerson.Add(n);
                        }

                        // Both deleted and new session ids go to UpdatePersonSessionFromDal, and
                        // HasMultipleItems is raised because the session count may have crossed
                        // one.
                        var affectedPidsessionIds =
                            deletePersonSessions.Select(x => x.PersonSessionId).Concat(newPersonSessions.Select(x => x.PersonSessionId))
                                .ToList();
                        UpdatePersonSessionFromDal(affectedPidsessionIds);
                        this.OnPropertyChanged(nameof(HasMultipleItems));
                    }
                }
                // This second DAL scope runs even when the delete check failed, so the view is
                // refreshed in both cases.
                using (var dal = this.DALContainer.OpenDAL())
                {
                    // If the session shown as Item was deleted, the first remaining session is
                    // loaded instead. Its exercise and attachment collections are created on
                    // demand so Reload always has targets to fill.
                    if (!this.SessionPerPerson.Contains(this.Item))
                    {
                        var first = this.SessionPerPerson.FirstOrDefault();
                        if (first != null)
                        {
                            if (!this._personSessionIdToExercises.ContainsKey(first.PersonSessionId))
                            {
                                this._personSessionIdToExercises[first.PersonSessionId] =
                                    new RangeObservableCollection<SCEntitySessionExerciseListItem>();
                            }
                            if (!this._personSessionIdToAttachments.ContainsKey(first.PersonSessionId))
                            {
                                this._personSessionIdToAttachments[first.PersonSessionId] =
                                    new RangeObservableCollection<StoredFileListItem>();
                            }

                            this.Reload(dal, this.DALContainer.UserContext, first,
                                this._personSessionIdToExercises[first.PersonSessionId],
                                this._personSessionIdToAttachments[first.PersonSessionId]);
                        }
                    }
                    // IsBusy is cleared before Calendars are rebuilt.
                    model.IsBusy = false;
                    // With no sessions left, Calendars is matched against an empty list. Otherwise
                    // it is matched against the flattened calendar items for the remaining
                    // sessions, with GetKey pairing old and new entries and UpdateItem applying
                    // the changes.
                    if (SessionPerPerson.Count == 0)
                    {
                        IListExtensions.UpdateItems(new List<SCPersonSessionListItem>(), this.Calendars,
                            x => GetKey(x), (x, y) => this.UpdateItem(x, y));
                    }
                    else
                    {
                        IListExtensions.UpdateItems(
                            new RangeObservableCollection<SCPersonSessionListItem>(
                                GetCalendarItems(dal, this.DALContainer.UserContext.ToRoleMember(), SessionPerPerson,
                                        this.Store,
                                        this.AMSStrings,
                                        this.DALContainer.Preferences.GetStoredSiteId()).SelectMany(x => x).ToList()),
                            this.Calendars,
                            x => GetKey(x), (x, y) => this.UpdateItem(x, y));
                    }
                }
            }

            // The picker sheet is closed on every path; when the last session was removed, the
            // detail page itself is popped as well.
            await this.NavigationManager.GetNavigation().PopModalFormSheetAsync();
            if (SessionPerPerson.Count == 0)
            {
                await this.NavigationManager.GetNavigation().PopAsync();
            }
        }

        /// <summary>
        /// Rewrites item's key when a successful sync maps an old key to a new one. Each succeeded
        /// row of the named table is turned into T from both its old and new data, and if item's
        /// key equals the old key it is set to the new one. Example: an item with key 17 and a row
        /// whose old data gives 17 and new data gives 42 leaves the item with key 42.
        /// </summary>
        public static void Process<T>(SyncResult syncResult, string tableName, Func<RecordData, T> create,
            Func<T, int> getKey, Action<T, int> setKey, T item)
        {
            // Nothing changes for a null result, a status other than Succeeded, a null item, or
            // rows missing either old or new data.
            if (syncResult != null)
            {
                if (syncResult.Status == SyncResultStatus.Succeeded)
                {
                    foreach (var table in syncResult.Results.Tables)
                    {
                        if (table.TableName == tableName)
                        {
                            foreach (var row in table.SucceededRows)
                            {
                                if (row.OldData != null && row.NewData != null && item != null)
                                {
                                    var old = create.Invoke(row.OldData);
                                    var n = create.Invoke(row.NewData);
                                    var oldId = getKey.Invoke(old);
                                    var newId = getKey.Invoke(n);
                                    // Item's key is read again for each row, so once it is
                                    // rewritten, later rows are compared against the new key.
                                    if (getKey.Invoke(item) == oldId)
                                    {
                                        setKey(item, newId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
