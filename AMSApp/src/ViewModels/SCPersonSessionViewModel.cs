/*
 * Wraps one stored exercise row of an S&C person session for binding: it forwards the row item's
 * property changes and exposes its flags, then writes each change to the local store at once and
 * hands the result to SyncQueue. Ticking the row and saving from the sets page both go through
 * SaveExercise, which rewrites the exercise and its fields and returns the SyncParams that are
 * then queued. Deleting, from the row or from the sets page, goes through DeleteExercise, whose
 * delete-queue records tell the server what to remove. NavigationManager has to be set before the
 * commands run, since they use it for dialogs and navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// One exercise of a stored S&amp;C session, as its session row shows it (SCPersonSessionPage):
    /// ticking it records the planned sets as done, swiping deletes it or opens its library
    /// exercise, tapping shows its sets. Changes are stored at once and queued for upload.
    /// </summary>
    public class SCPersonSessionViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        /// <summary>
        /// Resolved once per instance when it is built, and used to create the three lazily built
        /// commands.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        /// <summary>
        /// The row item this model wraps. It holds the element, its fields keyed by exercise field
        /// id, and the flags the row binds to.
        /// </summary>
        private readonly SCEntitySessionExerciseListItem _item;
        private ICommand _deleteExerciseCommand;
        private ICommand _openExerciseLinkCommand;
        private ICommand _selectExerciseCommand;

        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; set; }
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        /// <summary>
        /// Raised once the exercise has been deleted.
        /// </summary>
        public event EventHandler<TypedEventArgs<SCEntitySessionExercise>> OnDeleted;

        public SCPersonSessionViewModel(DbAccessLayerContainer dalContainer, SCEntitySessionExerciseListItem item)
        {
            DALContainer = dalContainer;
            _item = item;
            // The item's change names are forwarded unchanged, so bindings on the same-named
            // pass-through properties below (Text, Checked, CanView and so on) refresh when the
            // item changes.
            _item.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
        }

        #region Row

        public SCEntitySessionExerciseListItem Item => _item;
        public string Text => _item.Text;
        public string Description => _item.Description;
        public string SuperSets => _item.SuperSets;
        public bool HasExerciseLink => _item.HasExerciseLink;
        public bool CanDeleteSession => _item.CanDeleteSession;
        public bool SessionHasSuperSets => _item.SessionHasSuperSets;
        public bool SessionCanEnterActuals => _item.SessionCanEnterActuals;
        public bool CanView => _item.CanView;

        /// <summary>
        /// Ticking copies the planned sets into the actuals (clearing removes them) and stores the
        /// exercise.
        /// </summary>
        public bool Checked
        {
            get { return _item.Checked; }
            set
            {
                // Nothing is stored when the value is unchanged, so a binding that echoes the same
                // value writes nothing. Nothing is stored either when the session does not take
                // actuals, and then the item keeps its old value.
                if (_item.Checked == value || !_item.SessionCanEnterActuals)
                    return;
                _item.Checked = value;
                OnPropertyChanged();
                // SaveExercise runs on the calling thread, so the store is written before the
                // setter returns. Only queuing the upload is left to a background task whose
                // result is not awaited.
                var syncParams = SaveExercise();
                Task.Run(async () => await SyncQueue.EnqueueMessage(syncParams, false, DALContainer));
            }
        }

        #endregion

        #region Text

        public string DeleteText => AMSStrings.Delete;
        public string AboutExerciseText => AMSStrings.OpenExercise;
        public string ShowExerciseDetailsHelpText => AMSStrings.Show + " " + AMSStrings.Details;
        public string ExerciseCompletedHelpText => AMSStrings.Completed;
        public string ExerciseCompletedName => _item.Text;

        #endregion

        #region Commands

        public ICommand DeleteExerciseCommand
        {
            get
            {
                // Built on first read and reused, so every binding gets the same command instance.
                _deleteExerciseCommand = _deleteExerciseCommand ?? _commandFactory.Create(async s =>
                {
                    // Returns without asking when the row may not be deleted.
                    if (!_item.CanDeleteSession)
                        return;
                    if (!await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                        return;

                    // Rows and delete-queue records are written in one DAL scope. The manager save
                    // is then started without waiting, the listeners are told, the current page is
                    // popped, and only then is the sync message queued.
                    var syncParams = new SyncParams();
                    using (var dal = DALContainer.OpenDAL())
                    {
                        syncParams.DeleteQueueItems = DeleteExercise(dal, DALContainer.UserContext, _item.Element, _item.Fields.Values.ToList());
                    }
                    DALContainer.Manager.SaveWithoutWaitingToComplete();
                    OnDeleted?.Invoke(this, new TypedEventArgs<SCEntitySessionExercise>(_item.Element));
                    await NavigationManager.GetNavigation().PopAsync();
                    await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);
                });
                return _deleteExerciseCommand;
            }
        }

        public ICommand OpenExerciseLinkCommand
        {
            get
            {
                _openExerciseLinkCommand = _openExerciseLinkCommand ?? _commandFactory.Create(async s =>
                {
                    // Without a link the command does nothing. With one, it opens the library
                    // exercise by the element's ExerciseId.
                    if (_item.HasExerciseLink)
                    {
                        await ExerciseViewModel.OpenExercise(_item.Element.ExerciseId, DALContainer, NavigationManager, _reachability, AMSStrings, true);
                    }
                });
                return _openExerciseLinkCommand;
            }
        }

        /// <summary>
        /// Shows the exercise's sets; changes made there are stored when it is done.
        /// </summary>
        public ICommand SelectExerciseCommand
        {
            get
            {
                _selectExerciseCommand = _selectExerciseCommand ?? _commandFactory.Create(async s =>
                {
                    if (!_item.CanView)
                        return;
                    SCType type;
                    using (var dal = DALContainer.OpenDAL())
                    {
                        // The session's program type picks the SC type handed to the sets page.
                        // FirstOrDefault gives null when no type with that id is stored.
                        type = dal.GetSCTypesByIds(new[] { _item.PersonSession.ProgramType }).FirstOrDefault();
                    }
                    // The sets page works on clones of the element and of each field, so edits
                    // there leave the row untouched until OnSaveComplete copies them back.
                    var model = new SCEntitySessionExerciseViewModel(DALContainer, _item.PersonSession, _item.Element.Clone(),
                        _item.Fields.ToDictionary(x => x.Key, x => x.Value.Clone()), true, PageAction.View, type);
                    model.OnSaveComplete += async (sender, e) =>
                    {
                        // Values are copied into the existing element instead of swapping objects,
                        // so anything holding _item.Element keeps seeing current data. Fields are
                        // replaced as a whole set, so a field dropped on the page disappears and
                        // SaveExercise then queues its deletion.
                        _item.Element.RecordData.CopyValuesFrom(e.Item.Item1.RecordData);
                        _item.Fields.Clear();
                        foreach (var exerciseField in e.Item.Item2)
                        {
                            _item.Fields.Add(exerciseField.Key, exerciseField.Value);
                        }
                        var syncParams = SaveExercise();
                        // An empty property name tells bindings that every property may have
                        // changed, because any pass-through value can differ after the sets were
                        // edited.
                        OnPropertyChanged(string.Empty);
                        await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);
                    };
                    model.OnDelete += async (sender, e) =>
                    {
                        // Same store removal as the delete command, without a confirmation here.
                        // The listeners are told before the sync message is queued.
                        var syncParams = new SyncParams();
                        using (var dal = DALContainer.OpenDAL())
                        {
                            syncParams.DeleteQueueItems = DeleteExercise(dal, DALContainer.UserContext, _item.Element, _item.Fields.Values.ToList());
                        }
                        OnDeleted?.Invoke(this, new TypedEventArgs<SCEntitySessionExercise>(_item.Element));
                        await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);
                    };
                    // Shows the clone model on the sets view page, opened in view mode.
                    await NavigationManager.GetNavigation().PushAsync(model, "SCEntitySessionExerciseViewPage");
                });
                return _selectExerciseCommand;
            }
        }

        #endregion

        #region Store

        /// <summary>
        /// Writes the exercise and replaces its stored fields with the row's, marking all of them
        /// for upload; returns what the sync message carries.
        /// </summary>
        private SyncParams SaveExercise()
        {
            var syncParams = new SyncParams();
            using (var dal = DALContainer.OpenDAL())
            {
                var element = _item.Element;
                // Stamps the editor and the UTC time before the update, so the uploaded record
                // carries who changed it and when.
                element.UpdatedById = DALContainer.UserContext.User;
                element.DateUpdated = DateTime.UtcNow;
                SCEntitySessionExerciseOrm.Update(element, dal.Orm);

                // Fields are read by person session and filtered to this exercise. Every one of
                // them is then deleted and the row's current fields are added anew, so the store
                // ends up holding exactly the row's set.
                var stored = dal.GetSCEntitySessionExerciseFieldsByPersonSessionId(element.PersonSessionId)
                    .Where(x => x.EntitySessionExerciseId == element.EntitySessionExerciseId)
                    .ToList();
                foreach (var field in stored)
                {
                    SCEntitySessionExerciseFieldOrm.Delete(field, dal.Orm, false);
                }
                var records = new List<DalneTor.Metadata.RecordData> { element.RecordData };
                foreach (var field in _item.Fields.Values)
                {
                    SCEntitySessionExerciseFieldOrm.AddNew(field, dal.Orm);
                    records.Add(field.RecordData);
                }
                // Fields no longer held (a cleared value) are removed on the server as well.
                var removed = stored.Where(x => !_item.Fields.ContainsKey(x.ExerciseFieldId)).ToList();
                // Worked case: stored fields 1, 2 and 3 with the row holding 1 and 3. All three
                // are deleted, 1 and 3 are re-added, and one delete-queue record is made for field
                // 2 only. No exercise record is queued, because the exercise list passed is empty.
                syncParams.DeleteQueueItems = GetDeleteQueueItems(dal, DALContainer.UserContext, new List<SCEntitySessionExercise>(), removed);
                // The exercise and each re-added field are marked as pending upload in one call.
                SyncParams.WritePendingUploads(dal, records.ToArray());
                syncParams.EntitySessionExercises = new List<SCEntitySessionExercise> { element };
            }
            // Started after the DAL scope is closed. The method returns without waiting for the
            // save to finish.
            DALContainer.Manager.SaveWithoutWaitingToComplete();
            return syncParams;
        }

        /// <summary>
        /// Removes an exercise and its fields, queueing their deletion for the server.
        /// </summary>
        public static IList<DeleteQueue> DeleteExercise(IAppDataAccess dal, UserContext userContext, SCEntitySessionExercise element, IList<SCEntitySessionExerciseField> fields)
        {
            // Queue records are built from the element and fields before their rows are deleted,
            // all through the same DAL.
            var deleteQueueItems = GetDeleteQueueItems(dal, userContext, new List<SCEntitySessionExercise> { element }, fields);
            SCEntitySessionExerciseOrm.Delete(element, dal.Orm, false);
            foreach (var field in fields)
            {
                SCEntitySessionExerciseFieldOrm.Delete(field, dal.Orm, false);
            }
            return deleteQueueItems;
        }

        /// <summary>
        /// One delete-queue record per exercise and per field, stored and marked for upload.
        /// </summary>
        private static IList<DeleteQueue> GetDeleteQueueItems(IAppDataAccess dal, UserContext userContext, IList<SCEntitySessionExercise> elements, IList<SCEntitySessionExerciseField> fields)
        {
            var items = new List<DeleteQueue>();
            // One number is needed per exercise and per field. With none of either, nothing is
            // reserved or written and an empty list comes back.
            var count = elements.Count + fields.Count;
            if (count == 0)
                return items;

            // The whole block of count numbers is asked for at once. Ids then run consecutively
            // from the returned value, exercises first, then fields. If 500 comes back for one
            // exercise and two fields, the ids are 500, 501 and 502.
            var nextNumber = dal.GetNextNumber(AutoNumberType.DeleteQueue, count);
            // One timestamp is shared by every record of this call.
            var now = DateTime.UtcNow;
            foreach (var element in elements)
            {
                var item = new DeleteQueue { DateCreatedUTC = now, DeleteQueueId = nextNumber++, RoleMembershipId = userContext.RoleMembership, Table = SCEntitySessionExerciseMetadata.TableName };
                // An exercise record is keyed by its entity session exercise id alone.
                item.SetPKFieldList(new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>(SCEntitySessionExerciseFieldIndex.fldEntitySessionExerciseId.ToString(), element.EntitySessionExerciseId)
                });
                items.Add(item);
            }
            foreach (var field in fields)
            {
                var item = new DeleteQueue { DateCreatedUTC = now, DeleteQueueId = nextNumber++, RoleMembershipId = userContext.RoleMembership, Table = SCEntitySessionExerciseFieldMetadata.TableName };
                // A field record is keyed by both its exercise id and its exercise field id, the
                // pair that identifies one field row.
                item.SetPKFieldList(new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>(SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionExerciseId.ToString(), field.EntitySessionExerciseId),
                    new KeyValuePair<string, int>(SCEntitySessionExerciseFieldFieldIndex.fldExerciseFieldId.ToString(), (int)field.ExerciseFieldId)
                });
                items.Add(item);
            }
            // Each record is stored and marked for upload here. It is also returned, so the caller
            // can put it in the sync message.
            foreach (var item in items)
            {
                DeleteQueueOrm.AddNew(item, dal.Orm);
                SyncParams.WritePendingUpload(dal, item.RecordData);
            }
            return items;
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
