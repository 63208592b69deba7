/*
 * Builds a grouped list of the rows waiting in the upload queue and lets the user view, delete or
 * resend them. GetItems opens one DAL, reads the queue through SyncParams and resolves person
 * names in one lookup. It then turns each kind into list items, and Add keeps only kinds that have
 * rows. Load reruns GetItems and swaps Items on the main thread; it is handed to
 * SyncReloadHandlers, which drives reloads through OnAppearing and OnParentSet. DeleteCommand
 * refuses while a sync runs, then removes a row's queue entry and the row before reloading.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The rows of the local store still waiting to go to the server (those a sync could not
    /// send stay here), grouped by kind. Sync sends them again; a row never sent may be deleted,
    /// which drops it and its place in the upload queue.
    /// </summary>
    public class PendingSyncViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        DbAccessLayerContainer _dalContainer;
        ObservableCollection<Grouping<string, ExtendedIListItem>> _items = new ObservableCollection<Grouping<string, ExtendedIListItem>>();
        ExtendedIListItem _selectedItem;
        /// <summary>
        /// Built after the first GetItems call, so the constructor loads directly while later
        /// refreshes go through the Load callback it is given.
        /// </summary>
        SyncReloadHandlers _syncReload;
        ICommand _itemClickCommand;
        ICommand _viewCommand;
        ICommand _deleteCommand;
        ICommand _sync;

        public PendingSyncViewModel(DbAccessLayerContainer dalContainer)
        {
            // Must be set before GetItems, which opens this container's DAL and reads its user
            // context.
            _dalContainer = dalContainer;
            // The first load runs synchronously on the constructing thread, unlike Load, which
            // hands the assignment to the main thread.
            Items = GetItems();
            _syncReload = new SyncReloadHandlers(dalContainer, Load, true);
        }

        public IAMSStrings AMSStrings { get; } = Resolver.Resolve<IAMSStrings>();

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set
            {
                _dalContainer = value;
                OnPropertyChanged();
            }
        }

        public string Title => AMSStrings.PendingUploads;

        public ObservableCollection<Grouping<string, ExtendedIListItem>> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
                // HasItems is read from the current collection, so it is raised with every
                // replacement; GetItems always builds a new collection rather than changing the
                // old one.
                OnPropertyChanged(nameof(HasItems));
            }
        }

        public bool HasItems => Items.Count > 0;

        public ExtendedIListItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged();
            }
        }

        public string SyncText => AMSStrings.Sync;

        public ICommand ItemClickCommand => _itemClickCommand ?? (_itemClickCommand = _commandFactory.Create(async (object item) =>
        {
            // The tapped item comes as the parameter or, failing that, from SelectedItem; the
            // selection is cleared after every tap, whether or not a dialog was shown.
            var listItem = (item as ExtendedIListItem) ?? SelectedItem;
            if (listItem != null && listItem.CanView)
                await View(listItem);
            SelectedItem = null;
        }));

        public ICommand ViewCommand => _viewCommand ?? (_viewCommand = _commandFactory.Create(async (object item) =>
        {
            if (item is ExtendedIListItem listItem)
                await View(listItem);
        }));

        /// <summary>
        /// After confirmation, drops a row that was never sent from the local store and from the
        /// upload queue.
        /// </summary>
        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = _commandFactory.Create(async (object item) =>
        {
            var listItem = item as ExtendedIListItem;
            // GetRecordData yields null for item types it does not map, so those rows are silently
            // ignored here.
            var recordData = listItem == null ? null : GetRecordData(listItem);
            if (recordData == null || !listItem.CanDelete)
                return;
            // Deleting during a sync is refused with a message rather than waited for.
            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                return;
            }
            if (!await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                return;
            // Both changes use one DAL: the queue entry is removed by the row's RecordData, then
            // the row itself is deleted; Load afterwards rebuilds every group from the queue.
            using (var dal = DALContainer.OpenDAL())
            {
                SyncParams.RemovePendingUpload(dal, recordData);
                dal.Orm.Delete(recordData, false);
            }
            Load();
        }));

        /// <summary>
        /// Sends every waiting row again.
        /// </summary>
        public ICommand Sync => _sync ?? (_sync = _commandFactory.Create(async (object nothing) =>
        {
            // SyncHelper gets the reachability and the dialog so it can report to the user; the
            // list is not reloaded here.
            await SyncHelper.Sync(DALContainer, _reachability, NavigationManager.GetDialog(), AMSStrings);
        }));

        async Task View(ExtendedIListItem item)
        {
            await NavigationManager.GetDialog().DisplayAlert(item.Text, item.Description, AMSStrings.OK);
        }

        static RecordData GetRecordData(ExtendedIListItem item)
        {
            // Maps each deletable item type to its stored record; an item of any type not listed,
            // such as DeleteQueueListItem or the rows built by Row, yields null.
            switch (item)
            {
                case AssessmentItem x: return x.Assessment.RecordData;
                case FenlaNor.AMS.App.NotificationItem x: return x.Notification.RecordData;
                case SCPersonSessionListItem x: return x.PersonSession.RecordData;
                case StoredFileListItem x: return x.StoredFile.RecordData;
                case PersonFolderListItem x: return x.PersonFolder.RecordData;
                default: return null;
            }
        }

        /// <summary>
        /// Reads the upload queue and lists its rows by kind, in the kind's order of DbTable.
        /// </summary>
        ObservableCollection<Grouping<string, ExtendedIListItem>> GetItems()
        {
            var userContext = DALContainer.UserContext;
            var groups = new ObservableCollection<Grouping<string, ExtendedIListItem>>();
            using (var dal = DALContainer.OpenDAL())
            {
                var store = userContext.GetStore();
                var pending = SyncParams.GetSyncAllSyncParams(dal);
                // Every person id the assessment, notification and session rows refer to is
                // gathered and de-duplicated, so all names come from a single
                // GetPersonsByPersonIds call.
                var personIds = pending.Assessments.Select(x => SelectAssessmentViewModel.GetPersonIdForAssessment(dal, x))
                    .Concat(pending.Assessments.Select(x => x.CreatorId))
                    .Concat(pending.Notifications.Select(x => x.RecipientId))
                    .Concat(pending.PersonSessions.Select(x => x.PersonId))
                    .Distinct().ToList();
                var persons = dal.GetPersonsByPersonIds(null, personIds).ToDictionary(x => x.PersonId);
                // Lookup used by the item builders below; an id with no loaded person gives an
                // empty name instead of failing.
                string Name(int id) => persons.TryGetValue(id, out Person p) ? PersonHelper.GetName(p) : string.Empty;

                // Each Add call enumerates its Select inside this using block, so the lambdas can
                // still use dal; groups appear in the order of these calls.
                Add(groups, DbTable.Assessment, pending.Assessments.Select(x =>
                {
                    var personId = SelectAssessmentViewModel.GetPersonIdForAssessment(dal, x);
                    var entities = new List<AssessmentEntity> { new AssessmentEntity { Id = personId, Name = Name(personId) } };
                    // The test date uses the current culture's short date pattern "d"; the
                    // assessment's person is its one entity and the creator's name is passed
                    // alongside.
                    return (ExtendedIListItem)new AssessmentItem(x.TestDate.ToString("d"), x, Name(x.CreatorId), entities);
                }));
                Add(groups, DbTable.Notification, pending.Notifications.Select(x =>
                    (ExtendedIListItem)new FenlaNor.AMS.App.NotificationItem(x, Name(x.RecipientId), string.Empty, x.Subject)));
                Add(groups, DbTable.SCPersonSession, pending.PersonSessions.Select(x =>
                    (ExtendedIListItem)new SCPersonSessionListItem(x, Name(x.PersonId), x.DateSession.ToString("g"), string.Empty)));
                Add(groups, DbTable.StoredFile, pending.StoredFiles.Select(x =>
                {
                    // The file's rights follow the folder it sits in.
                    var folder = new PersonFolder();
                    PersonFolderOrm.Find(folder, dal.Orm, x.Folder, false);
                    return (ExtendedIListItem)new StoredFileListItem(x, null, DALContainer.GetFileHandler(), store, userContext, folder.FolderType, folder.PersonOrGroupId);
                }));
                Add(groups, DbTable.PersonFolder, pending.PersonFolders.Select(x =>
                    (ExtendedIListItem)new PersonFolderListItem(x, null, userContext.ToRoleMember(), store)));
                Add(groups, DbTable.DeleteQueue, pending.DeleteQueueItems.Select(x =>
                    (ExtendedIListItem)new DeleteQueueListItem(x, AMSStrings)));
                // A preference shows the name of the known preference with the same id, or else
                // the bare id; for example, an unknown id 12 shows as "12".
                Add(groups, DbTable.PersonPreference, pending.PersonPreferences.Select(x => Row(ListItemType.Preference,
                    KnownPreference.Preferences.FirstOrDefault(p => p.Key == x.PreferenceId)?.Name ?? x.PreferenceId.ToString(CultureInfo.InvariantCulture))));
                Add(groups, DbTable.PersonScheduleItem, pending.PersonScheduleItems.Select(x => Row(ListItemType.ScheduleItem,
                    x.Name + " " + PersonScheduleItem.FormatDateRange(x.DateStart, x.DateEnd))));
                // The other kinds that the count on Settings includes, one row each under the kind's name.
                var others = new Dictionary<DbTable, int>
                {
                    [DbTable.HealthDataPoint] = pending.HealthDataPoints.Count, [DbTable.Consultation] = pending.Consultations.Count,
                    [DbTable.MedicalEvent] = pending.MedicalEvents.Count, [DbTable.Conversation] = pending.Conversations.Count,
                    [DbTable.ConversationThread] = pending.ConversationThreads.Count, [DbTable.ConversationThreadComment] = pending.ConversationThreadComments.Count,
                    [DbTable.ConversationThreadRole] = pending.ConversationThreadRoles.Count, [DbTable.PersonLegalAgreement] = pending.PersonLegalAgreements.Count,
                    [DbTable.Audit] = pending.Audits.Count, [DbTable.SCExercise] = pending.Exercises.Count, [DbTable.SCExerciseTag] = pending.ExerciseTags.Count,
                    [DbTable.SCEntitySessionExercise] = pending.EntitySessionExercises.Count, [DbTable.SCPersonSessionHistory] = pending.PersonSessionHistories.Count,
                    [DbTable.Person] = pending.Persons.Count, [DbTable.SCPersonSessionBatch] = pending.PersonSessionBatches.Count, [DbTable.SCExerciseComment] = pending.ExerciseComments.Count
                };
                // Only counts are read for these kinds, so each gets numbered rows. A count of 3
                // gives the kind's name followed by 1, 2 and 3; a count of 0 gives an empty range
                // that Add drops. Row(default, …) uses the zero value of ListItemType.
                foreach (var other in others)
                    Add(groups, other.Key, Enumerable.Range(1, other.Value).Select(x => Row(default, TableName(other.Key) + " " + x.ToString(CultureInfo.CurrentUICulture))));
            }
            return groups;
        }

        static ExtendedIListItem Row(ListItemType type, string text)
        {
            // These rows carry only a type and text and are not mapped by GetRecordData, so
            // DeleteCommand skips them.
            return new PendingRowListItem { ItemType = type, Text = text };
        }

        /// <summary>
        /// The kind's name for the user; a kind without one is named as its table.
        /// </summary>
        string TableName(DbTable table)
        {
            // SyncHelper answers with the Unspecified string for a table it has no name for; the
            // enum name, such as "SCExerciseTag", is shown instead.
            var name = SyncHelper.GetTableName(table, AMSStrings);
            return name == AMSStrings.Unspecified ? table.ToString() : name;
        }

        void Add(ObservableCollection<Grouping<string, ExtendedIListItem>> groups, DbTable table, IEnumerable<ExtendedIListItem> items)
        {
            // ToList runs the caller's lazy Select once, while the caller's DAL is still open, and
            // a kind with no rows gets no group header.
            var list = items.ToList();
            if (list.Count > 0)
                groups.Add(new Grouping<string, ExtendedIListItem>(TableName(table), list));
        }

        public void Load()
        {
            // The query runs on the calling thread; only the assignment, which raises Items and
            // HasItems for the bound view, is sent to the main thread.
            var items = GetItems();
            _device.BeginInvokeOnMainThread(() => Items = items);
        }

        public Task OnAppearing()
        {
            // When Load runs on appearing or on parent changes is left to SyncReloadHandlers.
            return _syncReload.OnAppearing();
        }

        public void OnParentSet(bool parentIsNull)
        {
            _syncReload.OnParentSet(parentIsNull);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
