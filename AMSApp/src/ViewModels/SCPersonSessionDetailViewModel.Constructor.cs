/*
 * Builds the view model behind a person session detail page and loads its data. The constructor
 * stores the sessions, calendar selection and page action, sets IsBusy, then opens one data access
 * layer. Through it, it computes column sort keys per session, loads every exercise, decides edit
 * rights, and builds exercise list items grouped by PersonSessionId. It then loads each session's
 * attachments from its person folder and passes the current session's exercises and attachments to
 * Reload. SessionPerPerson and DALContainer are set before any of this runs because every later
 * step reads them. OnGoBack blocks leaving the page while a save is running and asks for
 * confirmation when a session has been edited.
 */
namespace AMSApp.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using AMSApp.Helpers;
    using AMSApp.Helpers.Calendar;
    using FenlaNor.AMS.AMSData;
    using FenlaNor.AMS.App;
    using FenlaNor.AMS.Core;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.SC;
    using static FenlaNor.AMS.SC.CommonSC;
    using Xamarin.Forms;

    public partial class SCPersonSessionDetailViewModel:ObservableCollection<SCEntitySessionExerciseListItem>,INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        #region Private Fields

        readonly ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        readonly IFPDevice _device = Resolver.Resolve<IFPDevice>();
        readonly IReachability _reachability = Resolver.Resolve<IReachability>();

        readonly Dictionary<ICheckableItem, bool> _cache = new Dictionary<ICheckableItem, bool>();
        RangeObservableCollection<SCPersonSessionListItem> _calendars = new RangeObservableCollection<SCPersonSessionListItem>();
        ObservableCollection<StoredFileListItem> _attachments = new ObservableCollection<StoredFileListItem>();
        /// <summary>
        /// Replaced during loading with every exercise from the ORM, keyed by ExerciseId;
        /// ToDictionary throws if two exercises share an ExerciseId.
        /// </summary>
        Dictionary<int, SCExercise> _exercises = new Dictionary<int, SCExercise>();

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// All setup is done by ConstructorCommon.
        /// </summary>
        public SCPersonSessionDetailViewModel(DbAccessLayerContainer dalContainer, SCPersonSession current, PageAction pageAction, CalendarSelection calendarSelection, List<SCPersonSession> all, Dictionary<int, IList<SCEntitySessionExercise>> personSessionIdToEntitySessionExercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> exerciseIdToFieldDictionary)
        {
            ConstructorCommon(dalContainer, current, pageAction, calendarSelection, all, personSessionIdToEntitySessionExercises, exerciseIdToFieldDictionary);
        }
        #endregion Constructor

        public PersonSessionDateTimeModel DateTimeModel { get; set; } = new PersonSessionDateTimeModel();

        #region Recurrence props

        private bool _canEditRecurrenceEndByDate = true;
        private int _recurrenceNumberOfPeriods = 1;
        /// <summary>
        /// Evaluated once when the object is created, so it holds that day's date at midnight even
        /// if the page stays open past midnight.
        /// </summary>
        public DateTime RecurrenceEndByMinimumDate { get; set; } = DateTime.Now.Date;
        private int _recurrenceEndAfter = 1;

        #endregion

        public FenlaNor.AMS.App.IAMSStrings AMSStrings = Resolver.Resolve<FenlaNor.AMS.App.IAMSStrings>();

        #region Public Properties

        readonly IDevice _thisDevice = Resolver.Resolve<IDevice>();

        public FenlaNor.AMS.Metadata.SiteParametersContext Store { get; set; }

        public PageAction PageAction { get; set; }



        #region Attachment related props
        /// <summary>
        /// Maps PersonSessionId to that session's attachments; UpdateAttachmentsFromDal replaces
        /// the whole dictionary each time it runs.
        /// </summary>
        public Dictionary<int, RangeObservableCollection<StoredFileListItem>> _personSessionIdToAttachments = new Dictionary<int, RangeObservableCollection<StoredFileListItem>>();

        /// <summary>
        /// Unwraps each list item into its underlying Element, keeping the same order; an empty
        /// collection yields an empty list.
        /// </summary>
        public static IList<SCEntitySessionExercise> GetElements(ObservableCollection<SCEntitySessionExerciseListItem> items)
        {
            List<SCEntitySessionExercise> elements = new List<SCEntitySessionExercise>();
            foreach (SCEntitySessionExerciseListItem item in items)
            {
                elements.Add(item.Element);
            }
            return elements;
        }

        /// <summary>
        /// Setting args.Cancel to true keeps the page open.
        /// </summary>
        public async Task OnGoBack(OnBackEventArgs args)
        {
            if (this.IsSaving)
            {
                //try again sometime later
                await this.NavigationManager.GetDialog().DisplayAlert(this.AMSStrings.Saving, this.AMSStrings.PleaseWaitUntilTheSaveIsCompleted, this.AMSStrings.OK);
                // Navigation is refused while a save runs, so the user can only retry later.
                args.Cancel = true;
            }
            else
            {
                // The layer stays open while the confirmation dialog is awaited, and is disposed
                // after the user answers.
                using (IAppDataAccess dal = this.DALContainer.OpenDAL())
                {
                    //don't trigger back if something changed
                    if (IsAnyPersonSessionEdited(dal, false))
                    {
                        bool shouldExit = await this.NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToExitFull, AMSStrings.Yes, AMSStrings.No);
                        // Yes leaves the page and No keeps it open; with no edits, nothing is
                        // cancelled.
                        args.Cancel = !shouldExit;
                    }
                }
            }

        }

        /// <summary>
        /// Produces the ordered applicable columns for each session in SessionPerPerson from its
        /// exercises, the field dictionary and the session's ColumnSortOrder.
        /// </summary>
        private Dictionary<int, List<SessionColumnSortKey>> GetKeysDictionary(Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> exerciseIdToFieldDictionary, Dictionary<int, IList<SCEntitySessionExercise>> exercisesByPersonSessionId)
        {
            Dictionary<int, List<SessionColumnSortKey>> keysDictionary = new Dictionary<int, List<SessionColumnSortKey>>();
            foreach (SCPersonSession session in this.SessionPerPerson)
            {
                IList<SCEntitySessionExercise> exercises;

                // A session with no exercises still gets an entry, computed from an empty list, so
                // every session id in SessionPerPerson is a key in the result.
                if (!exercisesByPersonSessionId.TryGetValue(session.PersonSessionId, out exercises))
                {
                    exercises = new List<SCEntitySessionExercise>();
                }
                // Assigning through the indexer means a repeated PersonSessionId keeps only the
                // last session's keys.
                keysDictionary[session.PersonSessionId] = CommonSC.GetApplicableColumnsInOrder(exercises, exerciseIdToFieldDictionary, session.ColumnSortOrder, null);
            }
            return keysDictionary;
        }

        public bool HasAttachments => this.Attachments.Count > 0;

        /// <summary>
        /// The setter also raises change events for HasAttachments and IsAttachmentsVisible so
        /// bound views re-read them.
        /// </summary>
        public bool IsLoadingAttachments
        {
            get => this._isLoadingAttachments;
            set
            {
                this._isLoadingAttachments = value;
                OnPropertyChanged(nameof(this.IsLoadingAttachments));
                OnPropertyChanged(nameof(this.HasAttachments));
                OnPropertyChanged(nameof(this.IsAttachmentsVisible));
            }
        }

        public bool IsAttachmentsVisible
        {
            // Attachments are shown only once loading has finished and at least one file is
            // present.
            get => (!IsLoadingAttachments && HasAttachments);
        }

        #endregion

        #endregion Public Properties

        #region Private utility methods


        public class SavedCurrentAndAllSessions
        {
            public SCPersonSession Current { get; set; }
            /// <summary>
            /// Defaults to an empty list, so All is not null unless a caller assigns null.
            /// </summary>
            public IEnumerable<SCPersonSession> All { get; set; } = new List<SCPersonSession>();
        }
        #endregion Private utility methods

        #region Load


        private void ConstructorCommon(DbAccessLayerContainer dalContainer, SCPersonSession current, PageAction pageAction, CalendarSelection calendarSelection, List<SCPersonSession> all, Dictionary<int, IList<SCEntitySessionExercise>> personSessionIdToEntitySessionExercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> exerciseIdToFieldDictionary)
        {
            this.SessionPerPerson = all;
            this._calendarSelection = calendarSelection;
            this.PageAction = pageAction;
            // Marks the view model busy before loading starts.
            this.IsBusy = true;

            this.DALContainer = dalContainer;
            
            UpdateInternalExercisesAndAttachments(current, personSessionIdToEntitySessionExercises, exerciseIdToFieldDictionary);
        }

        private void UpdateInternalExercisesAndAttachments(SCPersonSession current, Dictionary<int, IList<SCEntitySessionExercise>> personSessionIdToEntitySessionExercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> exerciseIdToFieldDictionary)
        {
            using (IAppDataAccess dal = this.DALContainer.OpenDAL())
            {
                this.Store = this.DALContainer.UserContext.GetStore();
                // Refers to the same dictionary that was passed in, not a copy.
                Dictionary<int, IList<SCEntitySessionExercise>> exercisesByPersonSessionId = personSessionIdToEntitySessionExercises;

                this._keysDictionary = GetKeysDictionary(exerciseIdToFieldDictionary, personSessionIdToEntitySessionExercises);
                this._exercises = SCExerciseOrm.FindAll(dal.Orm).ToDictionary(x => x.ExerciseId);

                // Edit rights are worked out once from the current session's entity type, person
                // and creator, then applied to the items of every session.
                ICalendarItemHelper calendarItemHelper = PersonScheduleItemViewModel.GetCalendarItemHelper((SCPersonSessionEntityType)current.EntityType, DALContainer.UserContext, Store);
                bool canEdit = calendarItemHelper.CanEdit(dal, current.PersonId, current.CreatedById);

                // Flattens the items of all sessions and then regroups them by session id. A
                // session with no exercises produces no items and so gets no group. For example,
                // if session 5 has two exercises and session 7 has none, the result is {5: two
                // items}.
                this._personSessionIdToExercises = SessionPerPerson
                    .SelectMany(x =>
                    {
                        if (!_keysDictionary.TryGetValue(x.PersonSessionId, out var keys))
                        {
                            keys = new List<SessionColumnSortKey>();
                        }

                        if (!exercisesByPersonSessionId.TryGetValue(x.PersonSessionId, out var exercises))
                        {
                            exercises = new List<SCEntitySessionExercise>();
                        }

                        return GetEntitySessionExerciseListItems(x, exercises, exerciseIdToFieldDictionary, keys, this.Store, this.AMSStrings, this._exercises, canEdit);
                    })
                    .GroupBy(x => x.PersonSession.PersonSessionId)
                    .ToDictionary(x => x.Key, x => new RangeObservableCollection<SCEntitySessionExerciseListItem>(x.ToList()));

                // Makes sure the current session has a collection even when it has no exercises,
                // so the lookup passed to Reload cannot miss.
                if (!this._personSessionIdToExercises.ContainsKey(current.PersonSessionId))
                {
                    this._personSessionIdToExercises[current.PersonSessionId] = new RangeObservableCollection<SCEntitySessionExerciseListItem>();
                }

                // Must run before Reload, which reads the attachment collection that this call
                // guarantees exists for the current session.
                this.UpdateAttachmentsFromDal(current, dal);

                this.Reload(dal, DALContainer.UserContext, current, this._personSessionIdToExercises[current.PersonSessionId], this._personSessionIdToAttachments[current.PersonSessionId]);
            }
        }
        #endregion Load


        /// <summary>
        /// For each session, finds the first SCPersonSession folder whose PersonOrGroupId equals
        /// the session id. It loads that folder's stored files, works out which ones exist in local
        /// storage and converts them to image sources. It then wraps each file as a list item
        /// tagged with the session id.
        /// </summary>
        public void UpdateAttachmentsFromDal(SCPersonSession current, IAppDataAccess dal)
        {
            this._personSessionIdToAttachments = this.SessionPerPerson
                .SelectMany(x =>
                {
                    List<StoredFileListItem> attachments = new List<StoredFileListItem>();
                    //go and get the folder
                    var f = dal.GetPersonFolders(FPFolderType.SCPersonSession).FirstOrDefault(z => (z.PersonOrGroupId == x.PersonSessionId));   //the calendar item folders are assigned to the child, not the calendar

                    // A session without a folder contributes no attachments, and therefore no
                    // group.
                    if (f != null)
                    {
                        //and get files
                        var s = dal.GetStoredFiles(f.PersonFolderId);
                        var s2 = new GenericImageUrlResolver(FileExplorerViewModel.GetFilenameToImageUrlDictionary(s, this.DALContainer.Preferences.GetStoredSiteId()));
                        var currentFilename = StoredFileHelper.GetStoredFileRootPath(this.DALContainer.Preferences.GetStoredSiteId());

                        // Keeps the stored file names that exist under the site's root path in
                        // local file storage, for use in the image conversion.
                        var fileExistenceCache = s.Select(r => StoredFileHelper.GetStoredFileName(r.StoredFileId)).Where(z => DALContainer.FileStorage.FileExists($"{currentFilename}/{z}")).ToList();

                        var convertedImages = FileExplorerViewModel.GetStoredFileIdToImageSourceDictionary(s, s2, fileExistenceCache, DALContainer.Preferences.GetStoredSiteId(), DALContainer.FileStorage, DALContainer.Preferences);
                        // A file with no converted image gets a null image source instead of being
                        // left out.
                        attachments.AddRange(s.Select(y => new StoredFileListItem(y, convertedImages.TryGetValue(y.StoredFileId, out var temp) ? temp : null, null, this.Store, this.DALContainer.UserContext, FPFolderType.SCPersonSession, x.PersonSessionId)));
                    }
                    return attachments;
                })
                .GroupBy(x => x.PersonOrGroupId)
                .ToDictionary(x => x.Key, x => new RangeObservableCollection<StoredFileListItem>(x.ToList()));


            // Guarantees an entry for the current session so Attachments and Reload never see a
            // missing key.
            if (!this._personSessionIdToAttachments.ContainsKey(current.PersonSessionId))
            {
                this._personSessionIdToAttachments[current.PersonSessionId] = new RangeObservableCollection<StoredFileListItem>();
            }
            // Attachments now refers to the same collection stored in the dictionary, so changes
            // to one show in the other.
            this.Attachments = this._personSessionIdToAttachments[current.PersonSessionId];
        }


        #region Save
        public class SCPersonSessionSaveResult
        {
            public SCPersonSession SCPersonSession { get; set; }

            public Person Person { get; set; }
            /// <summary>
            /// Starts as an empty list, so callers can add errors without a null check.
            /// </summary>
            public IList<string> Errors { get; set; } = new List<string>();

            public bool Allowed { get; set; }

            public bool Sync { get; set; }
        }
        #endregion Save

        #region Utility methods

        /// <summary>
        /// Builds one list item per element, in input order, each sharing the same keys, store,
        /// strings, exercise map and edit flag.
        /// </summary>
        public static IEnumerable<SCEntitySessionExerciseListItem> GetEntitySessionExerciseListItems(SCPersonSession personSession, IEnumerable<SCEntitySessionExercise> elements, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> fieldsDictionary, IList<SessionColumnSortKey> keys, SiteParametersContext store, IAMSStrings amsStrings, Dictionary<int, SCExercise> exercises, bool canEdit)
        {
            List<SCEntitySessionExerciseListItem> list = new List<SCEntitySessionExerciseListItem>();
            foreach (var element in elements)
            {
                // Fields are looked up by the element's EntitySessionExerciseId, with a new empty
                // dictionary passed as the fallback value.
                Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields = CommonSC.GetValue(fieldsDictionary, element.EntitySessionExerciseId, new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());
                list.Add(new SCEntitySessionExerciseListItem(personSession, element, fields, keys, store, amsStrings, exercises, canEdit));
            }

            return list;
        }
        #endregion
    }
}
