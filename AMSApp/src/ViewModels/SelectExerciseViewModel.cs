/*
 * Shows one library of exercises held on the device, the video library or the exercises depending
 * on the VideoType given at construction, and lets the user search it, filter it and pick from it.
 * Load reads the full list and its lookup tables (person links, tag links, tags) in one DAL
 * session into _allItems, and then calls ApplyFilters. ApplyFilters rebuilds Items from _allItems
 * whenever the search text, the tag set or the person list changes, so a reload keeps the current
 * filters. The commands open the tag filter sheet, the new and edit forms, the comment editor and
 * a delete menu. Saving, deleting or appearing again calls Load; comments and deletes are written
 * locally and queued for upload before a sync starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The exercise library or the video library held on the device: a list that can be searched,
    /// filtered by tags or by linked people, and picked from. Picking raises OnItemSelected; the
    /// owner decides what opens.
    /// </summary>
    public class SelectExerciseViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        /// <summary>
        /// Handed to the sync and comment helpers, which are given it along with the sync
        /// parameters.
        /// </summary>
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        /// <summary>
        /// Chooses the library Load reads, the Title, the edit right checked by CanAdd and the
        /// VideoType of a new exercise.
        /// </summary>
        private readonly VideoType _videoType;
        /// <summary>
        /// Built once from the stored site id and shared by every list item and comment item this
        /// model creates.
        /// </summary>
        private readonly StoredFileImageUrlResolver _imageUrlResolver;
        private ICommand _selectItemCommand;
        private ICommand _filterCommand;
        private ICommand _searchCommand;
        private ICommand _refreshCommand;
        private ICommand _newExerciseCommand;
        private ICommand _commentCommand;
        private ICommand _viewProgressCommand;
        private ICommand _openMenuCommand;
        private UploadStatusModel _uploadStatusModel;
        /// <summary>
        /// The unfiltered list from the last Load; ApplyFilters always starts from it, never from
        /// Items.
        /// </summary>
        private List<SCExerciseItem> _allItems = new List<SCExerciseItem>();
        /// <summary>
        /// Exercise id to linked person ids, taken from every exercise-to-person link in the store,
        /// not only this library's; exercises with no link have no key.
        /// </summary>
        private Dictionary<int, List<int>> _exercisePersonIds = new Dictionary<int, List<int>>();
        /// <summary>
        /// Tag links of this library's exercises only, used both to build the items and by the tag
        /// filter.
        /// </summary>
        private List<SCExerciseToExerciseTag> _exerciseTags = new List<SCExerciseToExerciseTag>();
        /// <summary>
        /// Every tag, in SortOrder; HasTags and the filter sheet read it.
        /// </summary>
        private List<SCExerciseTag> _tags = new List<SCExerciseTag>();
        /// <summary>
        /// Tag ids ticked in the filter sheet; an empty set means no tag filter.
        /// </summary>
        private HashSet<int> _filterTagIds = new HashSet<int>();
        /// <summary>
        /// An empty list means no person filter.
        /// </summary>
        private IList<int> _filterPersonIds = new List<int>();
        private ObservableCollection<SCExerciseItem> _items = new ObservableCollection<SCExerciseItem>();
        private SCExerciseItem _selectedExercise;
        private string _searchText = string.Empty;
        private string _backButtonText;
        private bool _isBusy;
        private bool _isRefreshing;
        /// <summary>
        /// False until the first OnAppearing, so that first appearance does not read the store a
        /// second time right after the constructor has.
        /// </summary>
        private bool _appeared;

        public delegate void OnItemSelectedEventHandler(object sender, TypedEventArgs<SCExercise> e);

        /// <summary>
        /// Raised with the exercise the user picked.
        /// </summary>
        public event OnItemSelectedEventHandler OnItemSelected;

        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; set; }
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        /// <summary>
        /// The list is read from the local store straight away, so callers can use Items and
        /// AllExercises at once.
        /// </summary>
        public SelectExerciseViewModel(DbAccessLayerContainer dalContainer, VideoType videoType)
        {
            DALContainer = dalContainer;
            _videoType = videoType;
            // The site id is read once; exercises loaded later still use this resolver.
            _imageUrlResolver = new StoredFileImageUrlResolver(dalContainer.Preferences.GetStoredSiteId());
            _backButtonText = AMSStrings.Back;
            // Load runs synchronously here, so building the model reads the store before any page
            // binds to it.
            Load();
        }

        #region Text

        public string Title => _videoType == VideoType.VideoLibrary ? AMSStrings.VideoLibrary : AMSStrings.Exercises;
        public string EmptyText => AMSStrings.NoExercisesFound;
        public string FilterText => AMSStrings.Filter;
        public string FilterHelpText => AMSStrings.FilterHelpText;
        public string SearchBarText => AMSStrings.SearchBar;
        public string SearchDotDotDotText => AMSStrings.SearchDotDotDot;
        public string NewText => AMSStrings.New;

        public string BackButtonText
        {
            get { return _backButtonText; }
            set { _backButtonText = value; OnPropertyChanged(); }
        }

        public int NavBarColor => DALContainer.UserContext.GetStore().IOSAssessmentEntryAppNavBarBackgroundColor;

        #endregion

        /// <summary>
        /// The one-line summary of the device's uploads shown under the list; it follows the
        /// file handler's upload events.
        /// </summary>
        public UploadStatusModel UploadStatusModel => _uploadStatusModel ?? (_uploadStatusModel = new UploadStatusModel(DALContainer, DALContainer.GetFileHandler()) { NavigationManager = NavigationManager });

        /// <summary>
        /// Opens the pending uploads.
        /// </summary>
        public ICommand ViewProgressCommand => _viewProgressCommand ?? (_viewProgressCommand = _commandFactory.Create(async s =>
            await NavigationManager.GetNavigation().PushAsync(new FileUploadProgressViewModel(DALContainer))));

        #region Lists

        /// <summary>
        /// Every exercise of this library on the device, whatever the search and filters.
        /// </summary>
        public IList<SCExercise> AllExercises { get; private set; } = new List<SCExercise>();

        /// <summary>
        /// The exercises that pass the search text, the tag filter and the person filter.
        /// </summary>
        public ObservableCollection<SCExerciseItem> Items
        {
            get { return _items; }
            private set
            {
                _items = value;
                OnPropertyChanged();
                // HasItems is derived from Items.Count, and Items is only ever replaced, never
                // changed in place, so it is raised together with Items.
                OnPropertyChanged(nameof(HasItems));
            }
        }

        public bool HasItems => Items.Count > 0;

        /// <summary>
        /// Tag filtering is offered only when some tag exists.
        /// </summary>
        public bool HasTags => _tags.Count > 0;

        public SCExerciseItem SelectedExercise
        {
            get { return _selectedExercise; }
            set { _selectedExercise = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; OnPropertyChanged(); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Null becomes empty so that ApplyFilters can always call Trim.
                _searchText = value ?? string.Empty;
                OnPropertyChanged();
                // Every change re-runs the whole filter chain over _allItems and replaces Items.
                ApplyFilters();
            }
        }

        /// <summary>
        /// Exercises that can be added: the exercise manager's or the video library's edit right.
        /// </summary>
        public bool CanAdd
        {
            get
            {
                // The store is read on each get, so the right follows the current user context.
                var store = DALContainer.UserContext.GetStore();
                return _videoType == VideoType.VideoLibrary ? store.AssetId_SandC_VideoLibrary_AllowEdit : store.AssetId_SandC_ExerciseManager_AllowEdit;
            }
        }

        private void Load()
        {
            using (var dal = DALContainer.OpenDAL())
            {
                // Sorted by title; the filters below only use Where, so Items keeps title order.
                var exercises = dal.GetSCExercises(_videoType).OrderBy(x => x.Title).ToList();
                var exerciseIds = exercises.Select(x => x.ExerciseId).ToList();
                // Keyed by PersonId; ToDictionary throws if an id appears twice.
                var persons = PersonOrm.FindAll(dal.Orm).ToDictionary(x => x.PersonId);
                // Each exercise id maps to the person ids linked to it.
                _exercisePersonIds = SCExerciseToPersonOrm.FindAll(dal.Orm)
                    .GroupBy(x => x.ExerciseId)
                    .ToDictionary(x => x.Key, x => x.Select(y => y.PersonId).ToList());
                _exerciseTags = dal.GetSCExerciseToExerciseTags(exerciseIds).ToList();
                // Ordered by SortOrder so that the filter sheet lists tags in that order within
                // each type.
                _tags = SCExerciseTagOrm.FindAll(dal.Orm).OrderBy(x => x.SortOrder).ToList();
                var tagDictionary = _tags.ToDictionary(x => x.ExerciseTagId);
                // Exercise id to its tag ids; exercises without tags have no key.
                var tagIdsByExercise = _exerciseTags.GroupBy(x => x.ExerciseId).ToDictionary(x => x.Key, x => x.Select(y => y.ExerciseTagId).ToList());
                // Compared with each exercise's Creator, and passed to the item as whether the
                // current user made it.
                var userId = DALContainer.UserContext.User;

                AllExercises = exercises;
                _allItems = exercises.Select(x =>
                {
                    List<int> personIds;
                    // An exercise without links gets an empty list rather than null.
                    if (!_exercisePersonIds.TryGetValue(x.ExerciseId, out personIds))
                        personIds = new List<int>();
                    List<int> tagIds;
                    if (!tagIdsByExercise.TryGetValue(x.ExerciseId, out tagIds))
                        tagIds = new List<int>();
                    return new SCExerciseItem(x, _imageUrlResolver, personIds, persons, tagIds, tagDictionary, userId == x.Creator);
                }).ToList();
            }
            // AllExercises has a plain setter, so its change is raised here, after the DAL session
            // has closed.
            OnPropertyChanged(nameof(AllExercises));
            OnPropertyChanged(nameof(HasTags));
            // The current tag set, person list and search text are applied to the new list.
            ApplyFilters();
        }

        private void ApplyFilters()
        {
            // The steps below chain lazy Where clauses; nothing is evaluated until the
            // ObservableCollection is built from them.
            IEnumerable<SCExerciseItem> result = _allItems;

            if (_filterTagIds.Count > 0)
            {
                var filterTags = _tags.Where(x => _filterTagIds.Contains(x.ExerciseTagId));
                // The ids that CommonSC keeps go into a set, so the next Where costs one lookup
                // per item.
                var kept = new HashSet<int>(CommonSC.FilterExercisesByTagIds(filterTags, result.Select(x => x.Exercise), _exerciseTags).Select(x => x.ExerciseId));
                result = result.Where(x => kept.Contains(x.Exercise.ExerciseId));
            }

            if (_filterPersonIds.Count > 0)
            {
                result = result.Where(x =>
                {
                    List<int> personIds;
                    // An exercise with no person link is dropped whenever a person filter is on.
                    // For example, with filter {7}, an exercise linked to {2, 7} stays and an
                    // unlinked one goes.
                    return _exercisePersonIds.TryGetValue(x.Exercise.ExerciseId, out personIds) && personIds.Any(p => _filterPersonIds.Contains(p));
                });
            }

            // Surrounding spaces are ignored: "  squat " searches for "squat", and text of only
            // spaces means no search.
            var search = _searchText.Trim();
            if (search.Length > 0)
            {
                // An item is kept when either its Title or its Description contains the text.
                result = result.Where(x => Contains(x.Exercise.Title, search) || Contains(x.Exercise.Description, search));
            }

            // A new collection is assigned rather than the old one being cleared, so that the
            // setter raises Items and HasItems.
            Items = new ObservableCollection<SCExerciseItem>(result);
        }

        private static bool Contains(string text, string search)
        {
            // Null or empty text never matches; otherwise the search is a substring match in any
            // case under the current culture, so "Back Squat" matches "squat".
            return !string.IsNullOrEmpty(text) && text.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Keeps only the exercises linked to one of these people; an empty list lifts the person
        /// filter.
        /// </summary>
        public void FilterByPersonIds(IList<int> personIds)
        {
            // The list is kept by reference, so later changes the caller makes to it show at the
            // next ApplyFilters; null lifts the filter.
            _filterPersonIds = personIds ?? new List<int>();
            ApplyFilters();
        }

        #endregion

        #region Commands

        /// <summary>
        /// The parameter is the tapped SCExerciseItem; the selected item is used when none is
        /// given.
        /// </summary>
        public ICommand SelectItemCommand
        {
            get
            {
                _selectItemCommand = _selectItemCommand ?? _commandFactory.Create(s =>
                {
                    // A parameter that is not an SCExerciseItem, such as null, falls back to
                    // SelectedExercise; when both are null nothing is raised.
                    var item = s as SCExerciseItem ?? SelectedExercise;
                    if (item != null)
                    {
                        // Subscribers get the SCExercise inside the item, not the list item
                        // itself.
                        OnItemSelected?.Invoke(this, new TypedEventArgs<SCExercise>(item.Exercise));
                    }
                });
                return _selectItemCommand;
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                // The search text setter already filters, so this only runs the same chain again.
                _searchCommand = _searchCommand ?? _commandFactory.Create(s => ApplyFilters());
                return _searchCommand;
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                _refreshCommand = _refreshCommand ?? _commandFactory.Create(s =>
                {
                    IsRefreshing = true;
                    // Load is synchronous, so the refreshing flag covers the whole read.
                    Load();
                    IsRefreshing = false;
                });
                return _refreshCommand;
            }
        }

        /// <summary>
        /// Offers the tags, grouped by their exercise type, and filters by the ones ticked.
        /// </summary>
        public ICommand FilterCommand
        {
            get
            {
                _filterCommand = _filterCommand ?? _commandFactory.Create(async s =>
                {
                    // One group per exercise type, each holding a checkable item for each of that
                    // type's tags.
                    var groups = new RangeObservableCollection<Grouping<string, ICheckableItem>>();
                    Dictionary<int, SCExerciseType> types;
                    using (var dal = DALContainer.OpenDAL())
                    {
                        // Only the types that some tag uses are read, in a short DAL session that
                        // closes before the sheet opens.
                        types = dal.GetSCExerciseTypesByTypeIds(_tags.Select(x => x.ExerciseTypeId).Distinct().ToList()).ToDictionary(x => x.ExerciseTypeId);
                    }
                    foreach (var typeTags in _tags.GroupBy(x => x.ExerciseTypeId))
                    {
                        SCExerciseType type;
                        // Tags whose type is not found still get a group, with an empty heading.
                        var group = new Grouping<string, ICheckableItem>(types.TryGetValue(typeTags.Key, out type) ? type.Name : string.Empty);
                        // Tags already in the filter start ticked, so reopening the sheet shows
                        // the current choice.
                        group.AddRange(typeTags.Select(x => new IntCheckableItem(x.Text, x.ExerciseTagId) { Checked = _filterTagIds.Contains(x.ExerciseTagId) }));
                        groups.Add(group);
                    }

                    var model = new SelectableItemViewModel(groups, FilterText, DALContainer.UserContext.GetStore(), AMSStrings.Search);
                    // The handler is declared before it is assigned so that the lambda can remove
                    // itself after the first Done.
                    SelectableItemViewModel.DoneEventHandler handler = null;
                    handler = new SelectableItemViewModel.DoneEventHandler(async (sender, e) =>
                    {
                        ((SelectableItemViewModel)sender).OnDone -= handler;
                        // The new set holds every ticked item across all groups; ticking none
                        // lifts the tag filter.
                        _filterTagIds = new HashSet<int>(e.Item.SelectMany(x => x).OfType<IntCheckableItem>().Where(x => x.Checked).Select(x => x.Value));
                        ApplyFilters();
                        // The sheet is closed only after Items has been rebuilt.
                        await NavigationManager.GetNavigation().PopModalFormSheetAsync();
                    });
                    model.OnDone += handler;
                    await NavigationManager.GetNavigation().PushModalFormSheetAsync(model, "SelectableItemPage");
                });
                return _filterCommand;
            }
        }

        /// <summary>
        /// The same command instance as FilterCommand, so both bindings share one lazily created
        /// command.
        /// </summary>
        public ICommand FilterPeopleOrTagsCommand => FilterCommand;

        /// <summary>
        /// Opens the form for a new exercise of this library.
        /// </summary>
        public ICommand NewExerciseCommand
        {
            get
            {
                _newExerciseCommand = _newExerciseCommand ?? _commandFactory.Create(async s =>
                {
                    // The edit right is checked again when the command runs, not only when the
                    // button is shown.
                    if (!CanAdd)
                        return;
                    // The new exercise is dated today and belongs to the user's region and this
                    // library, with the user as its creator.
                    var exercise = new SCExercise
                    {
                        ExerciseId = FP.UnknownId,
                        VideoType = _videoType,
                        ItemDate = DateTime.Today,
                        RegionId = DALContainer.UserContext.Region,
                        Creator = DALContainer.UserContext.User
                    };
                    var model = new ExerciseViewModel(DALContainer, exercise);
                    // Reloading after a save makes the new exercise appear, with the current
                    // filters still applied.
                    model.OnSaved += (sender, e) => Load();
                    await NavigationManager.GetNavigation().PushAsync(model, "EditExercisePage");
                });
                return _newExerciseCommand;
            }
        }

        /// <summary>
        /// Adds a comment to the exercise given as parameter.
        /// </summary>
        public ICommand CommentCommand
        {
            get
            {
                _commentCommand = _commentCommand ?? _commandFactory.Create(async s =>
                {
                    var item = s as SCExerciseItem;
                    // Unlike SelectItemCommand, there is no fallback to the selection; without an
                    // item nothing happens.
                    if (item == null)
                        return;
                    // Holds at most one entry, the current user's person found by user id, and is
                    // empty when no such person is found; it is handed on for the comment item
                    // that is built.
                    var userDictionary = new Dictionary<int, Person>();
                    using (var dal = DALContainer.OpenDAL())
                    {
                        var userPerson = new Person();
                        if (PersonOrm.Find(userPerson, dal.Orm, DALContainer.UserContext.User, false))
                        {
                            userDictionary[userPerson.PersonId] = userPerson;
                        }
                    }
                    await CreateCommentAsync(item, DALContainer, AMSStrings, NavigationManager, _reachability, _imageUrlResolver, userDictionary);
                });
                return _commentCommand;
            }
        }

        /// <summary>
        /// The menu of an exercise the user may change (the parameter): edit it, or delete it on
        /// the device and queue the delete for the server.
        /// </summary>
        public ICommand OpenMenuCommand => _openMenuCommand ?? (_openMenuCommand = _commandFactory.Create(async s =>
        {
            var item = s as SCExerciseItem;
            // The menu opens only for items whose CanDelete is true; taps on other items do
            // nothing.
            if (item == null || !item.CanDelete)
                return;
            // The choice is compared with the localized texts; Cancel, or any other result,
            // matches neither branch.
            string action = await NavigationManager.GetDialog().DisplayActionSheet(AMSStrings.Options, AMSStrings.Cancel, AMSStrings.Delete, AMSStrings.Edit);
            if (action == AMSStrings.Delete)
            {
                if (!await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                    return;
                var syncParams = new SyncParams();
                using (var dal = DALContainer.OpenDAL())
                {
                    // The exercise is removed from the local store before any server delete is
                    // queued.
                    item.Exercise.Delete(dal.Orm, false);
                    // An exercise the server has never had needs no delete there.
                    if (!DbAccessLayer.IsIdAPendingUploadId(item.Exercise.ExerciseId))
                    {
                        WriteExerciseDeleteRecord(dal, DALContainer.UserContext, DateTime.UtcNow, item.Exercise);
                    }
                    // The delete queue entries in the new range are collected into the sync
                    // parameters so the coming sync sends them.
                    syncParams.DeleteQueueItems = dal.GetDeleteQueuesWithinNewDeleteQueueIdRange();
                }
                // The list is reloaded before the sync, so the exercise disappears without waiting
                // for the network.
                Load();
                await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false);
            }
            else if (action == AMSStrings.Edit)
            {
                // The edit form works on the existing exercise object, and a save reloads the
                // list.
                var model = new ExerciseViewModel(DALContainer, item.Exercise);
                model.OnSaved += (sender, e) => Load();
                await NavigationManager.GetNavigation().PushAsync(model, "EditExercisePage");
            }
        }));

        /// <summary>
        /// Queues a server-side delete for one exercise, identified by table name and its
        /// ExerciseId as the primary key field.
        /// </summary>
        private static void WriteExerciseDeleteRecord(IAppDataAccess dal, UserContext userContext, DateTime now, SCExercise item)
        {
            var pk = new List<KeyValuePair<string, int>>();
            // The key holds one pair: the ExerciseId field name and the exercise's id.
            pk.Add(new KeyValuePair<string, int>(SCExerciseFieldIndex.fldExerciseId.ToString(), item.ExerciseId));

            DeleteQueue record = new DeleteQueue();
            record.DateCreatedUTC = now;
            // The id is taken from the DeleteQueue counter, which reserves one number.
            record.DeleteQueueId = dal.GetNextNumber(AutoNumberType.DeleteQueue, 1);
            record.RoleMembershipId = userContext.RoleMembership;
            record.Table = "tblSCExercise";
            record.SetPKFieldList(pk);

            DeleteQueueOrm.AddNew(record, dal.Orm);
            // Besides the DeleteQueue row, the record data is written as a pending upload.
            SyncParams.WritePendingUpload(dal, record.RecordData);
        }

        #endregion

        #region Static

        /// <summary>
        /// A builder for conditions the central server evaluates (its SQL dialect: quoted dates and
        /// 0x binary literals).
        /// </summary>
        public static SqlBuilder GetSqlBuilder()
        {
            return new SqlBuilder('\'', string.Empty, "0x", string.Empty, "0x", false);
        }

        /// <summary>
        /// Asks for the comment text and, when it is not empty, stores the comment on the exercise,
        /// queues it for upload, shows it first in the exercise's comments and syncs.
        /// </summary>
        public static async Task CreateCommentAsync(SCExerciseItem item, DbAccessLayerContainer dalContainer, IAMSStrings amsStrings, INavigationManager navigationManager,
            IReachability reachability, StoredFileImageUrlResolver imageUrlResolver, Dictionary<int, Person> userDictionary)
        {
            // A plain-text editor opened with empty text; everything else happens when the user
            // presses OK.
            var model = new HtmlEditorViewModel(amsStrings.WriteAComment, string.Empty) { IsHtml = false };
            model.OnOKSelected += async (sender, e) =>
            {
                // Null or whitespace-only text stores nothing, but the editor is still closed.
                var text = e.Item?.Trim() ?? string.Empty;
                // Stays null when nothing was stored, which skips the sync below.
                SyncParams syncParams = null;
                if (text.Length > 0)
                {
                    // One timestamp serves as both the created and the modified time.
                    var now = DateTime.UtcNow;
                    var comment = new SCExerciseComment
                    {
                        ExerciseId = item.Exercise.ExerciseId,
                        Text = text,
                        CreatorId = dalContainer.UserContext.User,
                        ModifierId = dalContainer.UserContext.User,
                        DateCreatedUTC = now,
                        DateModifiedUTC = now
                    };
                    using (IAppDataAccess dal = dalContainer.OpenDAL())
                    {
                        // The comment id is taken from its counter in the same session, before the
                        // row is added.
                        comment.ExerciseCommentId = dal.GetNextNumber(AutoNumberType.SCExerciseComment, 1);
                        SCExerciseCommentOrm.AddNew(comment, dal.Orm);
                        SyncParams.WritePendingUpload(dal, comment.RecordData);
                        // The sync-all parameters are gathered in the same session, after the
                        // pending upload has been written.
                        syncParams = SyncParams.GetSyncAllSyncParams(dal);
                    }
                    // Inserted at index 0 so the new comment shows first; skipped when the item
                    // has no comment list.
                    item.CommentItems?.Insert(0, new SCExerciseCommentItem(comment, imageUrlResolver, userDictionary, true));
                }

                // The editor closes before the sync, so the user does not wait on the network.
                await navigationManager.GetNavigation().PopAsync();
                if (syncParams != null)
                {
                    await AssessmentOptionsViewModel.Sync(dalContainer, reachability, syncParams, false);
                }
            };
            await navigationManager.GetNavigation().PushAsync(model);
        }

        #endregion

        /// <summary>
        /// Only appearances after the first reload the store; each appearance refreshes the upload
        /// status.
        /// </summary>
        public async Task OnAppearing()
        {
            // The list was read when the model was made; later appearances pick up exercises
            // added or synced since.
            if (_appeared)
            {
                IsBusy = true;
                Load();
                IsBusy = false;
            }
            _appeared = true;
            await UploadStatusModel.UpdateStatusText();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
