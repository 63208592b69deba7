/*
 * Deletes person sessions on the device together with their session fields, session exercises and
 * session exercise fields. It builds a delete-queue entry for each record and marks it pending
 * upload, saves, and then sends the queue to sync when sync is allowed. DeletePersonSession does
 * the local work for one session and returns its queue entries; Delete and DeleteMultiAsync wrap
 * it in a data-access scope and add the save and sync steps, and DeleteCommand asks the user to
 * confirm before calling Delete. The rest decides whether saving is permitted:
 * GetPersonSessionsAllowedToSave filters by entity type and calendar permissions, CanSave combines
 * edit rights with the page action, and CanSaveSession shows an alert for each reason it refuses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// All three child lists are loaded by PersonSessionId before anything is deleted, so the
        /// queue entries and the delete loops below work from the same set of records.
        /// </summary>
        static IList<DeleteQueue> DeletePersonSession(IDataAccess dal, FenlaNor.AMS.App.UserContext userContext,
            SCPersonSession item)
        {
            FenlaNor.AMS.App.SyncParams syncOut = new FenlaNor.AMS.App.SyncParams();

            IList<SCEntitySessionField> sessionFields = dal.GetSCEntitySessionFields(item.PersonSessionId);
            IList<SCEntitySessionExercise> sessionExercises = dal.GetSCEntitySessionExercisesByPersonSessionId(item.PersonSessionId);
            IList<SCEntitySessionExerciseField> sessionExerciseFields = dal.GetSCEntitySessionExerciseFieldsByPersonSessionId(item.PersonSessionId);

            IList<DeleteQueue> deleteQueueItems = GetDeleteQueueItems(dal, userContext, item, sessionFields, sessionExercises, sessionExerciseFields);

            foreach (DeleteQueue deleteQueueItem in deleteQueueItems)
            {
                // Each entry is stored and its RecordData written as pending upload before any row
                // is removed, so the deletion stays recorded even when the sync step in the caller
                // does not run or fails.
                DeleteQueueOrm.AddNew(deleteQueueItem, dal.Orm);

                SyncParams.WritePendingUpload(dal, deleteQueueItem.RecordData);
            }

            // The parent session is removed first, then each child list in turn; the queue entries
            // are returned so the caller can put them in a sync message.
            SCPersonSessionOrm.Delete(item, dal.Orm, false);

            foreach (SCEntitySessionField sessionField in sessionFields)
            {
                SCEntitySessionFieldOrm.Delete(sessionField, dal.Orm, false);
            }

            foreach (SCEntitySessionExercise sessionExercise in sessionExercises)
            {
                SCEntitySessionExerciseOrm.Delete(sessionExercise, dal.Orm, false);
            }

            foreach (SCEntitySessionExerciseField sessionExerciseField in sessionExerciseFields)
            {
                SCEntitySessionExerciseFieldOrm.Delete(sessionExerciseField, dal.Orm, false);
            }

            return deleteQueueItems;
        }

        /// <summary>
        /// All sessions are deleted inside one data-access scope, and their queue entries are
        /// gathered into one list so that a single sync message carries them. With an empty list
        /// nothing is deleted, but the save and the sync check still run.
        /// </summary>
        public static async Task<bool> DeleteMultiAsync(DbAccessLayerContainer dalContainer, IReachability reachability, IList<SCPersonSession> items)
        {
            bool success = false;

            List<DeleteQueue> deleteQueueItems = new List<DeleteQueue>();

            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                foreach (SCPersonSession item in items)
                {
                    deleteQueueItems.AddRange(DeletePersonSession(dal, dalContainer.UserContext, item));
                }

                // The save is issued once, after every deletion has been applied, and before any
                // sync is attempted.
                dalContainer.Manager.SaveWithoutWaitingToComplete();

                //=== SYNC ===

                if (CanSync(dal, dalContainer.UserContext, reachability))
                {
                    SyncParams syncIn = new SyncParams()
                    {
                        DeleteQueueItems = deleteQueueItems
                    };

                    // Returns true only when the sync result is Succeeded. When syncing is not
                    // allowed, it returns true because the deletions stay queued locally and
                    // pending upload.
                    FenlaNor.AMS.App.SyncResult result = await SyncQueue.EnqueueMessage(syncIn, false, dalContainer);
                    // Only Succeeded sets success, so any other status returns false even though
                    // the local deletions have already been applied and saved.
                    if (result.Status == SyncResultStatus.Succeeded)
                        success = true;
                }
                else
                    success = true;
            }

            return success;
        }

        /// <summary>
        /// Same flow as DeleteMultiAsync for a single session: delete locally, save, then sync if
        /// allowed, else report success.
        /// </summary>
        public static async Task<bool> Delete(DbAccessLayerContainer dalContainer, IReachability reachability, SCPersonSession item)
        {
            bool success = false;

            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                IList<DeleteQueue> deleteQueueItems = DeletePersonSession(dal, dalContainer.UserContext, item);

                dalContainer.Manager.SaveWithoutWaitingToComplete();

                //=== SYNC ===

                if (CanSync(dal, dalContainer.UserContext, reachability))
                {
                    SyncParams syncIn = new SyncParams()
                    {
                        DeleteQueueItems = deleteQueueItems
                    };

                    FenlaNor.AMS.App.SyncResult result = await SyncQueue.EnqueueMessage(syncIn, false, dalContainer);
                    if (result.Status == SyncResultStatus.Succeeded)
                        success = true;
                }
                else
                    success = true;
            }

            return success;
        }

        public System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                // The command is built on first access and then cached in _deleteCommand.
                return _deleteCommand ?? (_deleteCommand = _commandFactory.Create(s =>
                {
                    // The work runs on the main thread, where the dialogs are shown and the
                    // IsSaving and IsBusy flags are changed.
                    _device.BeginInvokeOnMainThread(async () =>
                    {
                        if (CanDelete)
                        {
                            // While a sync is running, the delete only shows an alert and goes no
                            // further.
                            if (DALContainer.IsSyncInProgress)
                            {
                                //display sync in progress
                                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                            }
                            else
                            {
                                if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                                {
                                    // IsSaving stays true for the whole delete, so CanSaveSession
                                    // refuses a save until it finishes.
                                    IsSaving = true;
                                    IsBusy = true;
                                    bool deleteResult = await Delete(DALContainer, this._reachability, Item);
                                    IsBusy = false;
                                    IsSaving = false;

                                    // DeleteCompleted is raised only when Delete returns true; on
                                    // false the command ends without a message.
                                    if (deleteResult)
                                    {
                                        if (DeleteCompleted != null)
                                            DeleteCompleted(this, new TypedEventArgs<SCPersonSession>(Item));
                                    }
                                }
                            }
                        }
                    });
                }));
            }
        }

        /// <summary>
        /// Returns, in input order, the sessions the user may save. EntityType 1 is kept if any one
        /// of the three person checks passes; EntityType 3 needs group CanEdit; every other type is
        /// dropped. For example, a list holding one type 1 session that passes CanEnterActuals and
        /// one type 2 session returns only the first.
        /// </summary>
        public static List<SCPersonSession> GetPersonSessionsAllowedToSave(List<SCPersonSession> all, IDataAccess dal, FenlaNor.AMS.App.UserContext userContext, SiteParametersContext store)
        {
            List<SCPersonSession> temp = new List<SCPersonSession>();
            PersonCalendarItemHelper personCalendarItemHelper = new PersonCalendarItemHelper(userContext, store);
            GroupCalendarItemHelper groupCalendarItemHelper = new GroupCalendarItemHelper(userContext);
            foreach (SCPersonSession personSession in all)
            {
                if (personSession.EntityType == 1)
                {
                    if (personCalendarItemHelper.CanEdit(dal, personSession.PersonId, personSession.CreatedById) || personCalendarItemHelper.CanEditSessionDate(dal, personSession.PersonId, personSession.CreatedById) || personCalendarItemHelper.CanEnterActuals(dal))
                    {
                        temp.Add(personSession);
                    }
                }
                // This is a separate if, not an else, but a session has one EntityType, so at most
                // one branch adds it.
                if (personSession.EntityType == 3)
                {
                    if (groupCalendarItemHelper.CanEdit(dal, personSession.PersonId, personSession.CreatedById))
                    {
                        temp.Add(personSession);
                    }
                }
            }

            return temp;
        }

        public bool CanSave
        {
            get
            {
                // Needs CanEditAny, and then either Edit mode or Add mode with exactly one entry
                // in SessionPerPerson. For example, Add with two persons gives false, and Edit
                // gives true whenever CanEditAny holds.
                return CanEditAny && ((this.PageAction == PageAction.Add && this.SessionPerPerson.Count == 1) || this.PageAction == PageAction.Edit);
            }
        }

        /// <summary>
        /// True only when every session in all is also in the filtered list; an empty list
        /// therefore gives true.
        /// </summary>
        private bool GetIsAllowedToSavePersonSessions(List<SCPersonSession> all, IDataAccess dal, FenlaNor.AMS.App.UserContext userContext, SiteParametersContext store)
        {
            List<SCPersonSession> temp = GetPersonSessionsAllowedToSave(all, dal, userContext, store);
            return all.All(x => temp.Contains(x));
        }

        /// <summary>
        /// The checks run in order: permission, then sync in progress, then a save already running.
        /// The first check that fails shows its alert and the method returns false. Unlike CanSave,
        /// the permission step also accepts CanEnterActuals without CanEditAny.
        /// </summary>
        public async Task<bool> CanSaveSession(INavigationManager navigationManager, IAMSStrings amsStrings)
        {
            bool canSaveSession = false;

            if (CanEditAny || CanEnterActuals)
            {
                if (this.DALContainer.IsSyncInProgress)
                {
                    //display sync in progress
                    await navigationManager.GetDialog().DisplayAlert(amsStrings.SyncInProgress, amsStrings.PleaseWaitUntilTheSyncProcessHasCompleted, amsStrings.OK);
                }
                else
                {
                    if (IsSaving)
                    {
                        //already saving
                        await navigationManager.GetDialog().DisplayAlert(amsStrings.Saving, amsStrings.PleaseWaitUntilTheSaveIsCompleted, amsStrings.OK);
                    }
                    else
                    {
                        canSaveSession = true;
                    }
                }
            }
            else
            {
                //no permission
                await navigationManager.GetDialog().DisplayAlert(amsStrings.Error, amsStrings.InsufficientPermission, amsStrings.OK);
            }

            return canSaveSession;
        }
    }
}
