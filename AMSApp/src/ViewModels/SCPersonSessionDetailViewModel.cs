/*
 * A view model for a single person session's detail screen that is itself an observable collection
 * of exercise list items, so the view binds to it both as a list and as an object raising property
 * changes. Assigning Item hands the session to DateTimeModel and then raises notifications for
 * every property that depends on it. UpdateAllExercisesForPersonSession copies the collection's
 * current contents into a cache keyed by the session id. The static GetCalendarItems builds
 * grouped calendar list items for a set of sessions and uses GetCanDelete to flag which of them
 * the current role member may delete.
 */
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using AMSApp.Renderers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.AMSData.DataAccess;
using FenlaNor.AMS.App;
using FenlaNor.AMS.App.generic;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using static FenlaNor.AMS.SC.CommonSC;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.Central.Sync;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// Per-session snapshot of exercise items, keyed by PersonSessionId and filled by
        /// UpdateAllExercisesForPersonSession.
        /// </summary>
        Dictionary<int, RangeObservableCollection<SCEntitySessionExerciseListItem>> _personSessionIdToExercises;
        Dictionary<int, List<SessionColumnSortKey>> _keysDictionary;

        private int _navBackgroundColor;
        /// <summary>
        /// Setters here raise a change notification on every assignment, including when the new
        /// value equals the old one.
        /// </summary>
        public int NavBackgroundColor
        {
            get { return _navBackgroundColor; }
            set
            {
                _navBackgroundColor = value;
                OnPropertyChanged("NavBackgroundColor");
            }
        }

        private int _navTextColor;
        public int NavTextColor
        {
            get { return _navTextColor; }
            set
            {
                _navTextColor = value;
                OnPropertyChanged("NavTextColor");
            }
        }

        private StatusBarStyle _statusBarStyle;
        public StatusBarStyle StatusBarStyle
        {
            get { return _statusBarStyle; }
            set
            {
                _statusBarStyle = value;
                OnPropertyChanged("StatusBarStyle");
            }
        }

        public string OptionsText
        {
            get
            {
                return this.AMSStrings.Options;
            }
        }

        public string DistanceText
        {
            get
            {
                return this.AMSStrings.Distance;
            }
        }

        public string PredictedRPEText
        {
            get
            {
                // The "(est)" suffix is a fixed literal rather than a localized string, so with an
                // RPE label of "RPE" the result is "RPE (est)" in every language.
                return this.AMSStrings.RPE + " " + "(est)";
            }
        }

        public string AddRemoveText
        {
            get
            {
                // Built from separate localized words in a fixed order, e.g. Add "Add", Remove
                // "Remove", Calendar "Calendar", Items "Items" gives "Add/Remove Calendar Items".
                return this.AMSStrings.Add + "/" + this.AMSStrings.Remove + " " + this.AMSStrings.Calendar + " " + this.AMSStrings.Items;
            }
        }

        public string CompletedExercisesTitle
        {
            get
            {
                return this.AMSStrings.All + " " + this.AMSStrings.Exercises + " " + this.AMSStrings.Completed;
            }
        }

        public string AddExerciseText
        {
            get
            {
                return this.AMSStrings.Add + " " + this.AMSStrings.Exercise;
            }
        }

        public string TypeText
        {
            get
            {
                return this.AMSStrings.Type;
            }
        }


        public string LocationEntityText
        {
            get
            {
                // Unlike the neighbouring labels this one comes from the site parameters store,
                // not from AMSStrings.
                return this.Store.CalendarLocationText;
            }
        }

        public string SurfaceText
        {
            get
            {
                return this.AMSStrings.Surface;
            }
        }

        /// <summary>
        /// Forwards an exercise's added event to this view model's own subscribers with the
        /// original sender and arguments; with no subscribers it does nothing.
        /// </summary>
        void Exercise_OnExerciseAdded(object sender, EventArgs e)
        {
            if (OnExerciseAdded != null)
            {
                this.OnExerciseAdded(sender, e);
            }
        }

        /// <summary>
        /// Item must be set before this is called, since its PersonSessionId is the cache key.
        /// </summary>
        void UpdateAllExercisesForPersonSession()
        {
            if (_personSessionIdToExercises.ContainsKey(Item.PersonSessionId) == false)
            {
                this._personSessionIdToExercises.Add(Item.PersonSessionId, new RangeObservableCollection<SCEntitySessionExerciseListItem>());
            }

            // The cached collection is cleared and refilled in place rather than replaced, so
            // anything holding that instance sees the new contents; AddRange(this) copies the
            // items this view model currently holds.
            this._personSessionIdToExercises[Item.PersonSessionId].Clear();
            this._personSessionIdToExercises[Item.PersonSessionId].AddRange(this);
        }

        /// <summary>
        /// With no argument, CallerMemberName supplies the calling member's name; the call goes
        /// through ObservableCollection's protected OnPropertyChanged, which raises
        /// PropertyChanged.
        /// </summary>
        void OnPropertyChanged([CallerMemberNameAttribute] string propertyName = null)
        {
            base.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public delegate void OnExerciseAddedEventHandler(object sender, EventArgs e);
        public event OnExerciseAddedEventHandler OnExerciseAdded;

        private SCPersonSession _item;

        public SCPersonSession Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
                // DateTimeModel gets the new session before any notification fires, so bindings
                // that read through it see the new value.
                this.DateTimeModel.Item = value;
                // Every property derived from Item is announced here; a new property that reads
                // Item must be added to this list or its binding will not refresh.
                OnPropertyChanged("Item");
                OnPropertyChanged("ItemName");
                OnPropertyChanged("Description");
                OnPropertyChanged("HasDescription");
                OnPropertyChanged("HasDateUpdated");
                OnPropertyChanged("HasDateCreated");
                OnPropertyChanged("TypeImageUrl");
                OnPropertyChanged("ItemTitleText");
                OnPropertyChanged("DateTimeText");
                OnPropertyChanged("Location");
                OnPropertyChanged("Items");
                OnPropertyChanged("PredictedRPE");
                OnPropertyChanged("SelectedRPECodeItem");
                OnPropertyChanged("SelectedActualRPECodeItem");
                OnPropertyChanged("SelectedActualRPE2CodeItem");
                OnPropertyChanged("ActualRPE");
                OnPropertyChanged("ActualRPE2");
                OnPropertyChanged("ActualDuration");
                OnPropertyChanged("PlannedBalls");
                OnPropertyChanged("IsNotComplete");
                OnPropertyChanged("DateCreated");
                OnPropertyChanged("DateUpdated");
                OnPropertyChanged("PredictedRPEText");
                OnPropertyChanged("Distance");
                OnPropertyChanged("DistanceText");
                OnPropertyChanged("HasIsComplete");
                OnPropertyChanged("CanEnterActuals");
                OnPropertyChanged("IsComplete");
                OnPropertyChanged("CompletedExercisesTitle");
                OnPropertyChanged("Title");
            }
        }

        public List<SCPersonSession> SessionPerPerson { get; set; }

        public bool HasMultipleItems
        {
            get
            {
                // False when SessionPerPerson is null or holds zero or one session.
                return this.SessionPerPerson != null && this.SessionPerPerson.Count > 1;
            }
        }

        public RangeObservableCollection<SCPersonSessionListItem> Calendars
        {
            get
            {
                return this._calendars;
            }
            set
            {
                this._calendars = value;
                OnPropertyChanged("Calendars");
            }
        }

        SCPersonSessionListItem _selected;
        public SCPersonSessionListItem Selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this._selected = value;
                OnPropertyChanged("Selected");
            }
        }
        ICalendarItemHelper _helper;
        ICommand _optionsCommand;
        /// <summary>
        /// Exercise numbering starts at 1.
        /// </summary>
        int _entitySessionExerciseNextNumber = 1;

        private ICommand _addExercisesCommand;
        ICommand _addRemoveCommand;
        ICommand _calendarChangedCommand;
        bool _isBusy = false;
        bool _isSaving;

        AMSApp.Helpers.Calendar.CalendarSelection _calendarSelection;

        string _imageUrl;
        string _typeImageUrl;

        private List<IListItem> _rpeCodeItems;

        bool _canEnterActuals;
        string _title;

        /// <summary>
        /// Builds a composite key from the list item's session, casting the stored integer entity
        /// type to the enum.
        /// </summary>
        private static EntitySessionKey GetKey(SCPersonSessionListItem x)
        {
            return new EntitySessionKey(x.PersonSession.PersonSessionId, (SCPersonSessionEntityType)x.PersonSession.EntityType, x.PersonSession.PersonId);
        }

        SCTypeListItem _selectedCalendarItemType;
        bool _canAddAndRemove;
        bool _canEdit;
        bool _canEditSessionDate;
        bool _canDelete;
        bool _canSaveAll;
        private ICommand _saveCommand;

        #region Global Session Properties

        CodeListItem _locationItem;
        CodeListItem _surfaceItem;

        #endregion
        #region Recurrence

        bool _repeatEvery;

        bool _canEditRecurrenceDays;

        GenericListItem _selectedSCSessionRecurrenceType;

        GenericListItem _selectedEndType;

        bool _canEditRecurrenceEndAfter;

        DateTime _recurrenceEndByDate;

        ICommand _pickDaysCommand;

        #endregion

        #region Properties from ServicesComponents

        ICommand _editDescriptionCommand;

        Person _person;
        Person _creator;
        Person _updator;

        DbAccessLayerContainer _dalContainer;

        #endregion

        ICommand _deleteCommand;

        bool _isLoadingAttachments;

        ICommand _saveAllCommand;

        public INavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Copies only the display text and image from b onto a; other members of a stay as they
        /// were.
        /// </summary>
        private void UpdateItem(SCPersonSessionListItem a, SCPersonSessionListItem b)
        {
            a.Text = b.Text;
            a.ImageUrl = b.ImageUrl;
        }

        /// <summary>
        /// Loads display properties for all sessions, computes which may be deleted, wraps each
        /// session as a calendar item carrying its session date and delete flag, then lets
        /// CalendarViewModel group them into checkable items. The results are cast back to
        /// SCPersonSessionListItem with group keys kept; an item of any other type would throw
        /// InvalidCastException.
        /// </summary>
        public static List<IGrouping<string, SCPersonSessionListItem>> GetCalendarItems(FenlaNor.AMS.AMSData.IDataAccess dal, UserContextRoleMember userContextRoleMember, List<SCPersonSession> personSessions, SiteParametersContext store, IAMSStrings AMSStrings, int siteId)
        {
            CalendarItemPropertiesManager manager = new CalendarItemPropertiesManager(dal, store);
            // All sessions are loaded into the manager in one call before the per-session property
            // lookups in the projection below.
            manager.LoadSessions(personSessions);
            HashSet<int>  canDelete = SCPersonSessionDetailViewModel.GetCanDelete(dal, userContextRoleMember, store, personSessions);
            GroupedCalendarItem groupedCalendarItem = new GroupedCalendarItem(personSessions.Select(x => new SCPersonSessionCalendarItem(x, manager.GetPropertiesForSCPersonSession(x), AMSStrings, x.DateSession, canDelete.Contains(x.PersonSessionId))).ToList<ICalendarItem>());
            List<IGrouping<string, IListItem>> list = CalendarViewModel.GetCalendarCheckableItems(siteId, AMSStrings, groupedCalendarItem, dal);
            List<IGrouping<string, SCPersonSessionListItem>> list2 = new List<IGrouping<string, SCPersonSessionListItem>>();
            foreach (IGrouping<string, IListItem> item in list)
            {
                list2.Add(new Grouping<string, SCPersonSessionListItem>(item.Key, item.Select((IListItem y) => (SCPersonSessionListItem)y).ToList()));
            }

            return list2;
        }

        /// <summary>
        /// Returns the PersonSessionIds the role member may delete. Only entity types 1 and 3 are
        /// considered, so sessions of any other type are never included.
        /// </summary>
        public static HashSet<int> GetCanDelete(FenlaNor.AMS.AMSData.IDataAccess dal, FenlaNor.AMS.Metadata.UserContextRoleMember userContextRoleMember, FenlaNor.AMS.Metadata.SiteParametersContext store, IList<SCPersonSession> personSessions)
        {
            List<int> list = new List<int>();
            List<SCPersonSession> list2 = personSessions.Where((SCPersonSession x) => x.EntityType == 1).ToList();
            // Type 1 sessions qualify when CanEditPersonCalendarItem allows editing for the
            // session's person and creator.
            list.AddRange(list2.Where((SCPersonSession x) => FenlaNor.AMS.AMSData.DataAccess.CalendarItemHelper.CanEditPersonCalendarItem(userContextRoleMember, store, x.PersonId, x.CreatedById)).Select((SCPersonSession x) => x.PersonSessionId).ToList());
            // Reads every SCGroupCalendar2RoleMember row and indexes it by SCGroupCalendarId, then
            // by RoleMembershipId; a repeated RoleMembershipId within one calendar makes the inner
            // ToDictionary throw ArgumentException.
            Dictionary<int, Dictionary<int, SCGroupCalendar2RoleMember>> dictionary = SCGroupCalendar2RoleMemberOrm.FindAll(dal.Orm, null, null, null, -1).GroupBy((SCGroupCalendar2RoleMember x) => x.SCGroupCalendarId).ToDictionary((IGrouping<int, SCGroupCalendar2RoleMember> x) => x.Key, (IGrouping<int, SCGroupCalendar2RoleMember> x) => x.ToDictionary((SCGroupCalendar2RoleMember y) => y.RoleMembershipId));
            foreach (SCPersonSession item in personSessions.Where((SCPersonSession x) => x.EntityType == 3).ToList())
            {
                // For type 3 sessions the PersonId field is used as the group calendar id, and the
                // session qualifies only if the current RoleMembershipId has a row for that
                // calendar.
                if (dictionary.TryGetValue(item.PersonId, out var value) && value.TryGetValue(userContextRoleMember.RoleMembershipId, out var value2))
                {
                    // CanEditAll grants deletion whatever the creator; otherwise CanEditOwn
                    // requires the session's creator to be the current person or FP.UnknownId. For
                    // example, with CanEditOwn only, a session created by person 7 qualifies for
                    // user 7 but not for user 8.
                    if (value2.CanEditAll)
                    {
                        list.Add(item.PersonSessionId);
                    }
                    else if (value2.CanEditOwn && (item.CreatedById == userContextRoleMember.PersonId || item.CreatedById == FP.UnknownId))
                    {
                        list.Add(item.PersonSessionId);
                    }
                }
            }

            // The set gives constant-time Contains checks when GetCalendarItems sets each item's
            // delete flag.
            return new HashSet<int>(list);
        }

        /// <summary>
        /// All-day status is decided by SCHelper from the session's start and end dates together.
        /// </summary>
        public static bool IsAllDay(SCPersonSession item)
        {
            return SCHelper.IsAllDay(item.DateSession, item.DateSessionEnd);
        }

        /// <summary>
        /// Setting the collection also notifies HasAttachments and IsAttachmentsVisible, which
        /// derive from it.
        /// </summary>
        public ObservableCollection<StoredFileListItem> Attachments
        {
            get
            {
                return this._attachments;
            }
            set
            {
                this._attachments = value;
                OnPropertyChanged("Attachments");
                OnPropertyChanged("HasAttachments");
                OnPropertyChanged("IsAttachmentsVisible");
            }
        }

        /// <summary>
        /// A struct, so default equality compares all three fields and two keys for the same
        /// session, entity type and person are equal.
        /// </summary>
        struct EntitySessionKey
        {
            public int PersonId;
            public SCPersonSessionEntityType EntityType;
            public int PersonSessionId;

            /// <summary>
            /// Parameters come in the order session id, entity type, person id, which differs from
            /// the field declaration order.
            /// </summary>
            public EntitySessionKey(int personSessionId, SCPersonSessionEntityType entityType, int personId)
            {
                this.PersonSessionId = personSessionId;
                this.EntityType = entityType;
                this.PersonId = personId;
            }
        }
    }
}
