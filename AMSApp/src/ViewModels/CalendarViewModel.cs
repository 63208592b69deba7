/*
 * Handles copying, pasting and deleting calendar items from long presses. CopyCommand holds a
 * session item in Copy once its helper allows editing. TimeSlotLongPressCommand and
 * AppointmentLongPressCommand show action sheets that route to NewCommand, PasteCommand,
 * CopyCommand or DeleteCommand. PasteCommand asks GetSelectionAsync which people and group
 * calendars receive the copy, then writes every copy through DoCopy inside one DAL, adds the new
 * items to SelectedCalendar, reloads, saves and queues a sync message. Copy, _preventReload and
 * ItemsUpdatingScrollMode are the state these commands share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;

namespace AMSApp.ViewModels
{
    public partial class CalendarViewModel: INotifyPropertyChanged,
         ISupportNavigationManager, ISupportDisappearing, ISupportAppearing, IDisposable
    {
        #region "Private Variables"
        /// <summary>
        /// Backing field for DALContainer; every command here opens its DAL through it and reads
        /// the user context and preferences from it.
        /// </summary>
        private DbAccessLayerContainer _dalContainer;
        private ICommand _copyCommand;
        /// <summary>
        /// The session item held by CopyCommand; it stays null until a copy succeeds, and CanPaste
        /// depends on it.
        /// </summary>
        private SCPersonSessionCalendarItem _copy;
        private ICommand _pasteCommand;
        private ICommand _deleteCommand;
        private ICommand _selectUserCalendarCommand;
        private ICommand _reloadCommand;
        private ICommand _toggleViewCommand;
        private const int _weekCount = 6;
        private ICommand _timeSlotLongPressCommand;
        private ICommand _newCommand;
        private ICommand _appointmentLongPressCommand;
        private ICommand _timeSlotTappedCommand;
        private ICommand<TimeSpan> _scrollTimeIntoViewCommand;
        private ICommand _todayCommand;
        private ICommand _newCalendarItemCommand;
        private ICommand _newAssessmentCommand;
        private ICommand _selectMeCommand;
        private ICommand _selectGroupCalendarsCommand;
        private bool _selectUserCalendarIsVisible;
        private bool _selectMeIsVisible;
        /// <summary>
        /// Backing field for ItemsUpdatingScrollMode; every paste and delete path sets it to
        /// KeepScrollOffset just before running ReloadCommand.
        /// </summary>
        private FPItemsUpdatingScrollMode _itemsUpdatingScrollMode;
        private RangeObservableCollection<AMSApp.Helpers.Calendar.Calendar> _calendars;
        private AMSApp.Helpers.Calendar.Calendar _selectedCalendar;
        private DateTime _startDate;
        private DateTime _endDate;
        private CalendarSelection _initialSelection;
        private bool _inProgress;
        private ICommand _chooseItemCommand;
        /// <summary>
        /// Site parameters passed to the selection pages opened by GetSelectionAsync and
        /// DeleteCommand.
        /// </summary>
        private SiteParametersContext _store;
        private bool _calendarClickHandlerInProgress;
        private ICommand _selectCommand;
        private ICommand _fetchNextCommand;
        private ICommand _fetchPreviousCommand;
        private bool _isFetchingNext;
        private bool _isFetchingPrevious;
        private GroupedCalendarItem _selected;
        private ICommand _selectDayCommand;
        private bool _isBusy;
        private CalendarSelection _currentSelection;
        private bool _isInitialised;
        private bool _itemsLoaded;
        /// <summary>
        /// PasteCommand sets this to true only while it awaits the person and group selection, and
        /// sets it back to false as soon as the selection returns.
        /// </summary>
        private bool _preventReload;
        #endregion

        #region "Public Properties"

        /// <summary>
        /// Supplies the dialogs, action sheets and modal form sheets that the commands below await.
        /// </summary>
        public INavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Each label text is read from AMSStrings again on every get.
        /// </summary>
        public string TodayText => AMSStrings.Today;
        public string CalendarsText => AMSStrings.Calendars;
        public string PeopleText => AMSStrings.People;
        public string MeText => AMSStrings.Me;
        public string SelectMeText => AMSStrings.SelectMe;
        public string NewText => AMSStrings.New;
        public string SyncText => AMSStrings.Sync;
        public string SyncHelpText => AMSStrings.SyncHelpText;

        /// <summary>
        /// The setter raises PropertyChanged so that bindings on the container are refreshed.
        /// </summary>
        public DbAccessLayerContainer DALContainer
        {
            get => _dalContainer; set
            {
                _dalContainer = value;
                OnPropertyChanged(nameof(DALContainer));
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                // The command is created on the first get and reused after that. Its parameter is
                // cast directly, so it must be an SCPersonSessionCalendarItem. If the helper's
                // CanEdit check fails, nothing happens and any earlier copy stays held.
                _copyCommand = _copyCommand ?? _commandFactory.Create((s) =>
                {
                    var item = (SCPersonSessionCalendarItem)s;
                    using (var dal = DALContainer.OpenDAL())
                    {
                        var calendarItemHelper = PersonScheduleItemViewModel.GetCalendarItemHelper((SCPersonSessionEntityType)item.PersonSession.EntityType, DALContainer.UserContext, DALContainer.UserContext.GetStore());
                        if (calendarItemHelper.CanEdit(dal, item.PersonSession.PersonId, FP.UnknownId))
                        {
                            Copy = item;
                        }
                    }
                });
                return _copyCommand;
            }
        }

        /// <summary>
        /// The setter also raises CanPaste, because CanPaste is derived from this value and paste
        /// menus read it.
        /// </summary>
        public SCPersonSessionCalendarItem Copy
        {
            get => _copy; set
            {
                _copy = value;
                OnPropertyChanged(nameof(Copy));
                OnPropertyChanged(nameof(CanPaste));
            }
        }

        public ICommand PasteCommand
        {
            get
            {
                // The parameter is the target DateTime, date and time together.
                // TimeSlotLongPressCommand builds it from the pressed day plus the copy's own time
                // of day.
                _pasteCommand = _pasteCommand ?? _commandFactory.Create(async (s) =>
                {
                    var toDate = (DateTime)s;
                    var syncParams = new FenlaNor.AMS.App.SyncParams();
                    var personSessions = new List<SCPersonSession>();
                    this._preventReload = true;
                    // The default selection is the selected calendar's people and group calendars.
                    // When there is exactly one of them, GetSelectionAsync returns it without
                    // showing a sheet.
                    var selection = await GetSelectionAsync(AMSStrings.Paste, SelectedCalendar.Selection.PersonIds, SelectedCalendar.Selection.GroupCalendarIds);
                    this._preventReload = false;
                    // If nothing is chosen, nothing is written, reloaded or queued.
                    if (selection.PersonIds.Count + selection.GroupCalendarIds.Count > 0)
                    {
                        // All reads and writes for the batch and every copy go through this one
                        // DAL.
                        using (var dal = DALContainer.OpenDAL())
                        {
                            // The held session is read again first: a sync since it was held
                            // may have given its batch the server's id.
                            SCPersonSessionOrm.Find(Copy.PersonSession, dal.Orm, Copy.PersonSession.PersonSessionId);
                            // A batch id of 28 marks a session not yet in a batch; a new batch is
                            // made and queued for upload with it first, as a new session's batch
                            // is, so the original and every pasted copy share one batch, which the
                            // server gives its own id.
                            if (Copy.PersonSession.BatchId == FP.UnknownId)
                            {
                                // The new batch is numbered with the next SCPersonSessionBatch
                                // number and stamped with the current user and UTC times for both
                                // created and updated.
                                var batch = new SCPersonSessionBatch { BatchId = dal.GetNextNumber(AutoNumberType.SCPersonSessionBatch, 1), CreatedById = DALContainer.UserContext.User, UpdatedById = DALContainer.UserContext.User, DateCreated = DateTime.UtcNow, DateUpdated = DateTime.UtcNow };
                                SCPersonSessionBatchOrm.AddNew(batch, dal.Orm);
                                FenlaNor.AMS.App.SyncParams.WritePendingUpload(dal, batch.RecordData);
                                syncParams.PersonSessionBatches.Add(batch);
                                Copy.PersonSession.BatchId = batch.BatchId;
                                SCPersonSessionOrm.Update(Copy.PersonSession, dal.Orm);
                                personSessions.Add(Copy.PersonSession);
                                FenlaNor.AMS.App.SyncParams.WritePendingUpload(dal, Copy.PersonSession.RecordData);
                            }
                            // One NextNumberCache and one lookup of every SCType, keyed by TypeId,
                            // are built once here and shared by each DoCopy call below.
                            var cache = new AMSApp.Helpers.NextNumberCache(dal);
                            var types = SCTypeOrm.FindAll(dal.Orm).ToDictionary(x => x.TypeId);
                            // Each chosen person gets one copy, as a Person session, at toDate.
                            // The loop below does the same for group calendars.
                            foreach (var item in selection.PersonIds)
                            {
                                var result = DoCopy(item, SCPersonSessionEntityType.Person, toDate, dal, cache, types, this.Copy, DALContainer.UserContext.ToRoleMember());
                                personSessions.Add(result.PersonSession);
                                foreach (var exercise in result.Exercises)
                                {
                                    syncParams.EntitySessionExercises.Add(exercise);
                                }
                            }
                            foreach (var item in selection.GroupCalendarIds)
                            {
                                var result = DoCopy(item, SCPersonSessionEntityType.GroupCalendar, toDate, dal, cache, types, this.Copy, DALContainer.UserContext.ToRoleMember());
                                personSessions.Add(result.PersonSession);
                                foreach (var exercise in result.Exercises)
                                {
                                    syncParams.EntitySessionExercises.Add(exercise);
                                }
                            }
                            // personSessions also holds the original when it was batched above.
                            // That case therefore always has at least two entries and takes the
                            // grouped branch. A single plain item is added only when the original
                            // already had a batch and exactly one target was chosen.
                            if (personSessions.Count == 1)
                            {
                                foreach (var item in personSessions)
                                {
                                    var calendarItem = new SCPersonSessionCalendarItem(item, this.Copy.Properties, AMSStrings, toDate, true);
                                    SelectedCalendar.Items.Add(calendarItem);
                                }
                            }
                            else
                            {
                                var calendarItems = personSessions.Select(x => new SCPersonSessionCalendarItem(x, this.Copy.Properties, AMSStrings, toDate, true)).ToList<ICalendarItem>();
                                var groupedCalendarItem = new GroupedCalendarItem(calendarItems.ToList());
                                SelectedCalendar.Items.Add(groupedCalendarItem);
                            }
                        }
                        // The sync message carries every session touched here: the new batch and
                        // the newly batched original, if any, and all copies, with the copies'
                        // exercises.
                        syncParams.PersonSessions = personSessions.ToArray();
                        // The scroll mode is set before the reload, as in each delete path.
                        ItemsUpdatingScrollMode = FPItemsUpdatingScrollMode.KeepScrollOffset;
                        ReloadCommand.Execute(null);
                        // The save is started without waiting for it to finish, and the sync
                        // message is queued after that.
                        DALContainer.Manager.SaveWithoutWaitingToComplete();
                        await FenlaNor.AMS.App.SyncQueue.EnqueueMessage(syncParams, false, DALContainer);
                    }
                });
                return _pasteCommand;
            }
        }

        /// <summary>
        /// Reads the source session's fields, exercises and exercise fields, then has
        /// CommonSC.CopyPersonSessions build new records for the target entity at toDate. The new
        /// records keep the source's SessionGroupId and BatchId, so PasteCommand must assign the
        /// batch before calling this. The method then adds every new record to the ORM and writes
        /// only the new session and its exercises to pending upload.
        /// </summary>
        private static CommonSC.CopyPersonSessionsResult DoCopy(int entityId, SCPersonSessionEntityType entityType, DateTime toDate, IAppDataAccess dal, NextNumberCache nextNumberCache,
            Dictionary<int, SCType> types, SCPersonSessionCalendarItem copy, UserContextRoleMember userContext)
        {
            // Every row is fetched for one PersonSessionId, so the first two dictionaries hold at
            // most one key. The exercise fields are keyed by EntitySessionExerciseId, one list per
            // exercise.
            var sCEntitySessionFields = dal.GetSCEntitySessionFields(copy.PersonSession.PersonSessionId).GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList());
            var exercises = dal.GetSCEntitySessionExercisesByPersonSessionId(copy.PersonSession.PersonSessionId).GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => x.ToList());
            var exerciseFields = dal.GetSCEntitySessionExerciseFieldsByPersonSessionId(copy.PersonSession.PersonSessionId).GroupBy(x => x.EntitySessionExerciseId).ToDictionary(x => x.Key, x => x.ToList());
            var result = CommonSC.CopyPersonSessions(userContext, toDate, entityId, entityType, nextNumberCache, DateTime.UtcNow, sCEntitySessionFields, types, exerciseFields, exercises, copy.PersonSession.SessionGroupId, copy.PersonSession.BatchId, copy.PersonSession);

            // The new session record is added first, followed by its fields, exercise fields and
            // exercises.
            SCPersonSessionOrm.AddNew(result.PersonSession, dal.Orm);

            foreach (var item in result.EntitySessionFields)
            {
                SCEntitySessionFieldOrm.AddNew(item, dal.Orm);
            }
            foreach (var item in result.ExerciseFields)
            {
                SCEntitySessionExerciseFieldOrm.AddNew(item, dal.Orm);
            }
            foreach (var item in result.Exercises)
            {
                SCEntitySessionExerciseOrm.AddNew(item, dal.Orm);
                FenlaNor.AMS.App.SyncParams.WritePendingUpload(dal, item.RecordData);
            }

            FenlaNor.AMS.App.SyncParams.WritePendingUpload(dal, result.PersonSession.RecordData);
            return result;
        }

        /// <summary>
        /// Resolves to the people and group calendars chosen as targets. With more than one
        /// candidate, a modal selection sheet is shown and the task completes only when its OnDone
        /// fires. With exactly one candidate, that id is returned directly. With none, an empty
        /// Selection is returned.
        /// </summary>
        private async Task<Selection> GetSelectionAsync(string title, List<int> personIds, List<int> groupCalendarIds)
        {
            SelectableItemViewModel.DoneEventHandler handler;
            var taskCompletionSource = new TaskCompletionSource<Selection>();
            var model = new Selection();
            var count = personIds.Count + groupCalendarIds.Count;
            if (count > 1)
            {
                using (var dal = DALContainer.OpenDAL())
                {
                    // The list of checkable items is built while the DAL is open. The DAL is
                    // disposed once the push returns, which may be before the user finishes
                    // choosing.
                    var selectablePage = new SelectableItemViewModel(SCPersonSessionDetailViewModel.GetAddRemoveItems(dal, this.DALContainer.UserContext, AMSStrings, personIds, groupCalendarIds, new List<SCPersonSession>(), this._store, this.DALContainer.Preferences.GetStoredSiteId()), title, this._store, AMSStrings.Search);
                    // The handler is declared and set to null before it is assigned, so the lambda
                    // can refer to itself to unsubscribe.
                    handler = null;
                    handler = new SelectableItemViewModel.DoneEventHandler(async (sender, e) =>
                    {
                        ((SelectableItemViewModel)sender).OnDone -= handler;
                        await NavigationManager.GetNavigation().PopModalFormSheetAsync();
                        // The grouped items are flattened and only checked entries are kept.
                        // Entries that are neither person nor group-calendar items are ignored.
                        var selected = e.Item.SelectMany(z => z).Where(y => y.Checked).ToList();
                        foreach (var item in selected)
                        {
                            if (item is PersonCheckableItem)
                            {
                                var c = (PersonCheckableItem)item;
                                model.PersonIds.Add(c.Value);
                            }
                            else if (item is SCGroupCalendarCheckableItem)
                            {
                                var c = (SCGroupCalendarCheckableItem)item;
                                model.GroupCalendarIds.Add(c.Value);
                            }
                        }
                        taskCompletionSource.TrySetResult(model);
                    });
                    selectablePage.OnDone += handler;
                    // The calendar is hidden before the modal sheet is pushed.
                    ShowCalendar = false;
                    await this.NavigationManager.GetNavigation().PushModalFormSheetAsync(selectablePage, "SelectableItemPage");
                }
            }
            else if (count == 1)
            {
                // People are checked first, but with a count of one only one list is non-empty.
                // For example, PersonIds [5] with no group calendars gives Person and id 5.
                var type = personIds.Count > 0 ? SCPersonSessionEntityType.Person : SCPersonSessionEntityType.GroupCalendar;
                var id = personIds.Count > 0 ? personIds[0] : groupCalendarIds[0];
                switch (type)
                {
                    case SCPersonSessionEntityType.Person:
                        model.PersonIds.Add(id);
                        break;
                    case SCPersonSessionEntityType.GroupCalendar:
                        model.GroupCalendarIds.Add(id);
                        break;
                }
                taskCompletionSource.TrySetResult(model);
            }
            else
            {
                taskCompletionSource.TrySetResult(model);
            }
            // In the sheet case, this await lasts until the user presses done in the sheet.
            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// A held item offers Copy (a session) and Delete (an assessment, or sessions that the session page's CanDelete
        /// allows to delete, each of a group).
        /// </summary>
        public ICommand AppointmentLongPressCommand
        {
            get
            {
                // Grouped items are handled by their members. Copy applies to the first member
                // only, while Delete needs permission on every member.
                _appointmentLongPressCommand = _appointmentLongPressCommand ?? _commandFactory.Create(async (s) =>
                {
                    var item = s as ICalendarItem;
                    // For a group, the first member stands in for the whole group. It must be an
                    // SCPersonSessionCalendarItem for Copy to be offered.
                    var session = ((item as GroupedCalendarItem)?.Items[0] ?? item) as SCPersonSessionCalendarItem;
                    var actions = new List<string>();
                    if (session != null)
                        actions.Add(AMSStrings.Copy);
                    // For sessions, every session member must pass CanDelete; members that are not
                    // sessions are skipped by OfType. For other items, Delete is offered only for
                    // assessments.
                    if (session != null ? ((item as GroupedCalendarItem)?.Items ?? new List<ICalendarItem> { item }).OfType<SCPersonSessionCalendarItem>().All(CanDelete) : item is AssessmentCalendarItem)
                        actions.Add(AMSStrings.Delete);
                    // With no action to offer, no sheet is shown.
                    if (actions.Count == 0)
                        return;
                    // The sheet is titled with the item's title. The Cancel text matches neither
                    // action, so choosing Cancel does nothing.
                    var action = await NavigationManager.GetDialog().DisplayActionSheet(item.Title, AMSStrings.Cancel, null, actions.ToArray());
                    if (action == AMSStrings.Copy)
                        CopyCommand.Execute(session);
                    else if (action == AMSStrings.Delete)
                        DeleteCommand.Execute(item);
                });
                return _appointmentLongPressCommand;
            }
        }

        /// <summary>
        /// Opens its own DAL for each item and asks the entity type's helper with the session's
        /// PersonId and CreatedById. A group of n sessions therefore opens n DALs.
        /// </summary>
        private bool CanDelete(SCPersonSessionCalendarItem item)
        {
            using (var dal = DALContainer.OpenDAL())
            {
                return PersonScheduleItemViewModel.GetCalendarItemHelper((SCPersonSessionEntityType)item.PersonSession.EntityType, DALContainer.UserContext, DALContainer.UserContext.GetStore())
                    .CanDelete(dal, item.PersonSession.PersonId, item.PersonSession.CreatedById);
            }
        }

        /// <summary>
        /// A held day (its header) or time slot offers New and, with a copy held, Paste at the copy's time of day.
        /// </summary>
        public ICommand TimeSlotLongPressCommand
        {
            get
            {
                // Only day headers, time slots and plain dates are accepted. Any other parameter,
                // or a user who cannot add calendar items, makes the press do nothing.
                _timeSlotLongPressCommand = _timeSlotLongPressCommand ?? _commandFactory.Create(async (s) =>
                {
                    // A day header gives its Date, a time slot gives its Start, and a boxed
                    // DateTime is used as it is.
                    var day = s is IGrouping<DateHeader, ICalendarItem> group ? group.Key.Date : s is Timeslot timeslot ? timeslot.Start : s as DateTime?;
                    if (day == null || !CanAddCalendarItems)
                        return;
                    // Paste is offered only while a copy is held.
                    var actions = CanPaste ? new[] { NewText, AMSStrings.Paste } : new[] { NewText };
                    // The sheet title is the day in the current culture's long date format "D".
                    var action = await NavigationManager.GetDialog().DisplayActionSheet(day.Value.ToString("D"), AMSStrings.Cancel, null, actions);
                    // Paste keeps the copy's time of day but moves it to the pressed day. For
                    // example, pressing a 09:00 slot with a copy at 14:30 pastes at 14:30 on that
                    // day.
                    if (action == NewText)
                        NewCommand.Execute(day.Value);
                    else if (action == AMSStrings.Paste)
                        PasteCommand.Execute(day.Value.Date.Add(Copy.PersonSession.DateSession.TimeOfDay));
                });
                return _timeSlotLongPressCommand;
            }
        }

        /// <summary>
        /// Requires a held copy as well as permission to add calendar items.
        /// </summary>
        public bool CanPaste => this.Copy != null && CanAddCalendarItems;

        public ICommand DeleteCommand
        {
            get
            {
                // Handles three shapes of parameter, and any other shape is ignored. A single
                // session or an assessment is confirmed, deleted, removed from
                // SelectedCalendar.Items and then reloaded. A grouped session item first lets the
                // user choose which members to delete.
                _deleteCommand = _deleteCommand ?? _commandFactory.Create(async (s) =>
                {
                    var personSessionCalendarItem = s as SCPersonSessionCalendarItem;
                    if (personSessionCalendarItem != null)
                    {
                        if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                        {
                            // The deletion is awaited before the item is removed from the list and
                            // the view is reloaded.
                            await SCPersonSessionDetailViewModel.Delete(DALContainer, Reachability, personSessionCalendarItem.PersonSession);
                            SelectedCalendar.Items.Remove(personSessionCalendarItem);
                            ItemsUpdatingScrollMode = FPItemsUpdatingScrollMode.KeepScrollOffset;
                            ReloadCommand.Execute(null);
                        }
                    }
                    else
                    {
                        var groupedCalendarItem = s as GroupedCalendarItem;
                        if (groupedCalendarItem != null)
                        {
                            // Only groups of person sessions are handled here; other grouped items
                            // do nothing.
                            if (groupedCalendarItem.CalendarItemType == CalendarItemType.SCPersonSession)
                            {
                                // The DAL stays open through the member selection and the deletion
                                // that follows.
                                using (var dal = DALContainer.OpenDAL())
                                {
                                    var selected = await GetSelectedCalendarItemsAsync(dal, groupedCalendarItem.Items, NavigationManager, AMSStrings.Delete, _store, AMSStrings, new StoredFileImageUrlResolver(DALContainer.Preferences.GetStoredSiteId()));
                                    // If no member is chosen, there is no confirmation and nothing
                                    // is deleted.
                                    if (selected.Count > 0)
                                    {
                                        // The confirmation text includes the number of chosen
                                        // members. For example, choosing 3 gives "these (3)
                                        // item(s)".
                                        if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, $"Are you sure you want to delete these ({selected.Count.ToString()}) item(s)?", AMSStrings.Yes, AMSStrings.No))
                                        {
                                            // Each chosen member is cast back to its session, so
                                            // every entry in selected must be an
                                            // SCPersonSessionCalendarItem.
                                            await SCPersonSessionDetailViewModel.DeleteMultiAsync(DALContainer, Reachability, selected.Select(x => ((SCPersonSessionCalendarItem)x).PersonSession).ToList());
                                            // Removes the chosen members found in the item list
                                            // before the reload.
                                            SelectedCalendar.Items.RemoveAll(x => selected.Contains(x));
                                            ItemsUpdatingScrollMode = FPItemsUpdatingScrollMode.KeepScrollOffset;
                                            ReloadCommand.Execute(null);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            var assessmentCalendarItem = s as AssessmentCalendarItem;
                            if (assessmentCalendarItem != null)
                            {
                                if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                                {
                                    // Assessments are deleted by their TestId.
                                    await AssessmentOptionsViewModel.DeleteAsync(DALContainer, Reachability, assessmentCalendarItem.Assessment.TestId);
                                    SelectedCalendar.Items.Remove(assessmentCalendarItem);
                                    ItemsUpdatingScrollMode = FPItemsUpdatingScrollMode.KeepScrollOffset;
                                    ReloadCommand.Execute(null);
                                }
                            }
                        }
                    }
                });
                return _deleteCommand;
            }
        }
        #endregion

    }
}
