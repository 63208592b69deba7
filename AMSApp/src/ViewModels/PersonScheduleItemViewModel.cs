/*
 * Presents one person schedule item and the tournament linked to it for viewing and editing, and
 * writes the edits back to the local database and, where allowed, to the server. The constructor
 * opens a data access layer once to load the calendar helper, display properties, creator and
 * updater, tournament and code texts, and leaves IsBusy false when done. Bound setters write
 * straight into Item or Tournament and raise PropertyChanged. SaveCommand queues Save on the main
 * thread, and Save ends by raising OnSaveComplete. OnGoBack blocks leaving while a save runs and
 * asks for confirmation when Edited finds changed dates.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.App.generic;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Wraps the PersonScheduleItem metadata, and provides the necessary fields and access
    /// to the user interface so schedule items can be updated and saved.
    /// </summary>
    public class PersonScheduleItemViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation
    {
        private DbAccessLayerContainer _dalContainer;
        private Person _creator;
        private Person _updator;
        private Tournament _tournament;
        private ICalendarItemHelper _helper;
        private CalendarItemProperties _properties;
        /// <summary>
        /// The three services are resolved when the instance is created, before the constructor
        /// body runs.
        /// </summary>
        private IFPDevice _device = Resolver.Resolve<IFPDevice>();
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();

        public delegate void SaveCompleteEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raises OnSaveComplete on the main thread after a save that the server accepted. Save
        /// calls it from inside a main-thread callback, so the event is queued once more rather
        /// than raised at once.
        /// </summary>
        private void Model_SaveToServiceCompletedEvent(object sender, EventArgs e)
        {
            _device.BeginInvokeOnMainThread(delegate ()
            {
                if (OnSaveComplete != null)
                {
                    OnSaveComplete(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// Raises OnSaveComplete on the main thread after a save that went only to the local cache,
        /// so listeners see the same event on both paths.
        /// </summary>
        private void Model_SaveToCacheCompleted(object sender, EventArgs e)
        {
            _device.BeginInvokeOnMainThread(delegate ()
            {
                if (OnSaveComplete != null)
                {
                    OnSaveComplete(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// Event if the save was performed and the service response was received.
        /// </summary>
        public event SaveCompleteEventHandler OnSaveComplete;

        /// <summary>
        /// Save and OnGoBack open their alerts through this manager without checking for null, so
        /// it must be set before either runs.
        /// </summary>
        public INavigationManager NavigationManager { get; set; }
        public string DetailsText { get { return AMSStrings.Details; } }
        public string DurationMinsText { get { return $"{AMSStrings.Duration} ({AMSStrings.Mins})"; } }
        public string RPEText { get { return AMSStrings.RPE; } }
        /// <summary>
        /// Returns an empty label when the site has no tournament venue, so the view shows no
        /// caption for a field it doesn't use.
        /// </summary>
        public string VenueText { get { return Store.SiteSupportsTournamentVenue ? AMSStrings.Venue : string.Empty; } }
        /// <summary>
        /// The contact, prize and venue properties write into the Tournament loaded by the
        /// constructor. They rely on Tournament being non-null, which the constructor ensures
        /// unless the property is later set to null.
        /// </summary>
        public string ContactEMail { get { return Tournament.ContactEMail; } set { Tournament.ContactEMail = value; OnPropertyChanged(nameof(ContactEMail)); } }
        public string ContactTelephone { get { return Tournament.ContactTelephone; } set { Tournament.ContactTelephone = value; OnPropertyChanged(nameof(ContactTelephone)); } }
        public string ContactName { get { return Tournament.ContactName; } set { Tournament.ContactName = value; OnPropertyChanged(nameof(ContactName)); } }
        public int PrizeMoney { get { return Tournament.PrizeMoney; } set { Tournament.PrizeMoney = value; OnPropertyChanged(nameof(PrizeMoney)); } }
        public string VenueAddress { get { return Tournament.VenueAddress; } set { Tournament.VenueAddress = value; OnPropertyChanged(nameof(VenueAddress)); } }
        public string ItemNotes { get { return Item.Notes; } set { Item.Notes = value; OnPropertyChanged(nameof(ItemNotes)); } }
        public string ItemLocation { get { return Item.Location; } set { Item.Location = value; OnPropertyChanged(nameof(ItemLocation)); } }
        /// <summary>
        /// These two set the full date and time at once and raise only their own name. DateStart,
        /// DateEnd, TimeStart and TimeEnd below change just one part of the value.
        /// </summary>
        public DateTime ItemDateEnd { get { return Item.DateEnd; } set { Item.DateEnd = value; OnPropertyChanged(nameof(ItemDateEnd)); } }
        public DateTime ItemDateStart { get { return Item.DateStart; } set { Item.DateStart = value; OnPropertyChanged(nameof(ItemDateStart)); } }
        public string VenueName { get { return Tournament.VenueName; } set { Tournament.VenueName = value; OnPropertyChanged(nameof(VenueName)); } }
        public string TournamentText { get { return Store.TournamentLiteralUL; } }
        public bool SiteSupportsTournamentEntryDate { get { return Store.SiteSupportsTournamentEntryDate; } }
        public bool SiteSupportsTournamentPrizeMoney { get { return Store.SiteSupportsTournamentPrizeMoney; } }
        public bool SiteSupportsTournamentUrl { get { return Store.SiteSupportsTournamentUrl; } }
        public bool SiteSupportsTournamentContact { get { return Store.SiteSupportsTournamentContact; } }
        public bool SiteSupportsTournamentSurface { get { return Store.SiteSupportsTournamentSurface; } }
        public bool SiteSupportsTournamentVenue { get { return Store.SiteSupportsTournamentVenue; } }
        public string EntryText { get { return Store.SiteSupportsTournamentEntryDate ? AMSStrings.Entry : string.Empty; } }
        public string NotesText { get { return AMSStrings.Notes; } }
        public string TypeText { get { return AMSStrings.Type; } }
        public string WhenText { get { return AMSStrings.When; } }
        public string LocationText { get { return AMSStrings.Location; } }
        public string WebsiteText { get { return AMSStrings.Website; } }
        public string ContactEmailText { get { return AMSStrings.ContactEmail; } }
        public string ContactTelephoneText { get { return AMSStrings.ContactTelephone; } }
        public string ContactNameText { get { return AMSStrings.ContactName; } }
        public string PrizeMoneyText { get { return AMSStrings.PrizeMoney; } }
        public string GenderText { get { return AMSStrings.Gender; } }
        public string SurfaceText { get { return AMSStrings.Surface; } }
        public string AddressText { get { return AMSStrings.Address; } }
        public string NameText { get { return AMSStrings.Name; } }
        public string StartText { get { return AMSStrings.Start; } }
        public string EndText { get { return AMSStrings.End; } }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set { _dalContainer = value; OnPropertyChanged(nameof(DALContainer)); }
        }

        public PersonScheduleItem Item { get; set; }

        /// <summary>
        /// The getter shows only the date. The setter replaces the date, keeps the time of day, and
        /// moves the end by the same number of days so the item's length stays the same.
        /// </summary>
        public DateTime DateStart
        {
            get { return Item.DateStart.Date; }
            set
            {
                var old = Item.DateStart;
                // Example: start on day 3 at 09:00 and end on day 4 at 10:00. Setting day 5 gives
                // a start of day 5 at 09:00 and a difference of 2 days. DateEnd then becomes day
                // 6, and its setter keeps 10:00.
                Item.DateStart = value.Date.Add(Item.DateStart.TimeOfDay);
                OnPropertyChanged(nameof(DateStart));

                // Adjust End Date
                TimeSpan diff = Item.DateStart.Subtract(old);
                DateEnd = DateEnd.Add(diff);

            }
        }

        public DateTime DateEnd
        {
            get { return Item.DateEnd.Date; }
            set
            {
                // Only the date part changes. The existing time of day on DateEnd is kept.
                Item.DateEnd = value.Date.Add(Item.DateEnd.TimeOfDay);
                OnPropertyChanged(nameof(DateEnd));
                // The header is made from both dates; DateStart's setter comes through here too.
                OnPropertyChanged(nameof(DateTimeText));
            }
        }

        /// <summary>
        /// Opens a data access layer on every read. It is false when no helper was created, which
        /// happens for any entity type other than Person or GroupCalendar. SaveCommand's CanExecute
        /// and NotAllDayAndCanEdit both read it.
        /// </summary>
        public bool CanEditScheduleItem
        {
            get
            {
                using (IAppDataAccess iDAL = _dalContainer.OpenDAL())
                {
                    return _helper != null && _helper.CanEdit(iDAL, Item.PersonId, Item.CreatedById);
                }
            }
        }

        public Tournament Tournament
        {
            get { return _tournament; }
            set { _tournament = value; OnPropertyChanged(nameof(Tournament)); }
        }

        public SiteParametersContext Store { get; set; }

        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call can't cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Set during construction and while a save runs.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// True when we can't edit (we are busy).
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(nameof(IsBusy)); }
        }

        private string _rpe;
        public string RPE { get { return _rpe; } set { _rpe = value; OnPropertyChanged(nameof(RPE)); } }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _type;
        public string Type { get { return _type; } set { _type = value; OnPropertyChanged(nameof(Type)); } }
        public string Location { get { return ScheduleHelper.Location(Item); } }
        public string BackButtonText { get { return AMSStrings.Back; } }

        private bool _allDay;
        /// <summary>
        /// NotAllDayAndCanEdit is derived from AllDay, so a change to AllDay also notifies bindings
        /// of that property.
        /// </summary>
        public bool AllDay { get { return _allDay; } set { _allDay = value; OnPropertyChanged(nameof(AllDay)); OnPropertyChanged(nameof(NotAllDayAndCanEdit)); } }

        public bool NotAllDayAndCanEdit { get { return !AllDay && CanEditScheduleItem; } }
        public string SaveText { get { return AMSStrings.Save; } }

        private ICommand _saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                // The command is created once and cached. Each execution queues Save on the main
                // thread. It can run only where the item may be edited: a command's CanExecute sets
                // its toolbar item's IsEnabled, over the page's binding of it.
                _saveCommand = _saveCommand ??
                    _commandFactory.Create((s) =>
                    {
                        _device.BeginInvokeOnMainThread(async () =>
                        {
                            await Save(Item);
                        });
                    }, s => CanEditScheduleItem);
                return _saveCommand;
            }
        }

        /// <summary>
        /// Guards Save against a second run and makes OnGoBack refuse to leave while a save is in
        /// progress.
        /// </summary>
        private bool _isSaving;
        /// <summary>
        /// Whether or not the Schedule Item is currently saving to the service
        /// </summary>
        public bool IsSaving
        {
            get { return _isSaving; }
            set { _isSaving = value; OnPropertyChanged(nameof(IsSaving)); }
        }

        private string _surface;
        private string _gender;
        public string Surface { get { return _surface; } set { _surface = value; OnPropertyChanged(nameof(Surface)); } }
        public string Gender { get { return _gender; } set { _gender = value; OnPropertyChanged(nameof(Gender)); } }

        /// <summary>
        /// Validate a person schedule item before saving it
        /// </summary>
        /// <param name="item">The scheduleItem to be validated</param>
        /// <returns>The validation result</returns>
        public static string ValidateScheduleItem(PersonScheduleItem item, bool isAllDay)
        {
            string result = string.Empty;

            // Durations
            if (item.TimeMinutes < 0)
                result = "Duration cannot be negative";
            else
            {
                bool valid = true;
                // Only an all-day item whose start and end fall on the same day gets the fixed
                // 1440-minute limit. Every other item is limited by the actual span between its
                // two date-times.
                if (item.DateStart.Date == item.DateEnd.Date & isAllDay)
                    valid = item.TimeMinutes <= 1440;
                else
                    valid = item.TimeMinutes <= item.DateEnd.Subtract(item.DateStart).TotalMinutes;

                if (!valid)
                    result = "Duration cannot be greater than date range";
            }
            return result;
        }

        /// <summary>
        /// Runs on the main thread through SaveCommand, which passes Item. Validation reads Item
        /// and AllDay, and the writes go to scheduleItem.
        /// </summary>
        private async Task Save(PersonScheduleItem scheduleItem)
        {
            // A second press while the first save is still running only shows a wait message.
            if (IsSaving)
            {
                // Can't save again yet
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Saving, AMSStrings.PleaseWaitUntilTheSaveIsCompleted, AMSStrings.OK);
                return;
            }

            // Validation runs before anything is changed, so a failing item keeps its times and
            // modification stamp.
            string validation = ValidateScheduleItem(Item, AllDay);
            if (string.IsNullOrEmpty(validation))
            {
                // Both flags are raised before any database work so that the page locks and back
                // navigation is refused.
                IsSaving = true;
                IsBusy = true;
                DateTime now = DateTime.UtcNow;
                // Example: an all-day item from day 3 at 08:15 to day 4 at 17:00 is stored from
                // day 3 at midnight to day 4 at midnight.
                if (AllDay)
                {
                    // Strip off any time
                    scheduleItem.DateStart = scheduleItem.DateStart.Date;
                    scheduleItem.DateEnd = scheduleItem.DateEnd.Date;
                }

                // Uses the same UTC timestamp taken above, together with the current user from the
                // container's user context.
                scheduleItem.DateModifiedUTC = now;
                scheduleItem.ModifiedById = DALContainer.UserContext.User;

                // Saving to the database
                AllowSyncResult allowSyncResult;
                bool syncAllowed;

                // The update and the pending-upload record are written in one data access scope
                // before deciding whether to sync.
                using (IAppDataAccess iDAL = DALContainer.OpenDAL())
                {
                    PersonScheduleItemOrm.Update(scheduleItem, iDAL.Orm);
                    SyncParams.WritePendingUpload(iDAL, scheduleItem.RecordData);

                    // Check Sync Settings
                    IPersonPreferenceHelper preferenceHelper = PersonPreferenceHelper.Create(iDAL, DALContainer.UserContext);
                    // A server sync is tried only when GetAllowSync returns Allow and the user's
                    // sync-on-save preference is on. Anything else takes the local-cache branch
                    // below.
                    allowSyncResult = SyncHelper.GetAllowSync(_reachability, preferenceHelper);
                    syncAllowed = preferenceHelper.GetBoolean(PreferenceBooleanIds.AppEnableSyncOnSave);
                }

                if (allowSyncResult == AllowSyncResult.Allow && syncAllowed)
                {
                    // Saving to the Server
                    SyncResult result = await SyncQueue.EnqueueMessage(SyncParams.Get(new PersonScheduleItem[] { scheduleItem }), false, DALContainer);
                    switch (result.Status)
                    {
                        // On success, the bound views are refreshed on the main thread and the
                        // flags are cleared before the alert. OnSaveComplete follows once the
                        // alert is closed.
                        case SyncResultStatus.Succeeded:
                            _device.BeginInvokeOnMainThread(async () =>
                            {
                                // Model is complete
                                OnPropertyChanged(nameof(Duration));
                                OnPropertyChanged(nameof(DateUpdated));
                                OnPropertyChanged(nameof(HasDateUpdated));
                                OnPropertyChanged(nameof(DateTimeText));
                                IsSaving = false;
                                IsBusy = false;
                                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Success, AMSStrings.ScheduleItemSaved, AMSStrings.OK);
                                Model_SaveToServiceCompletedEvent(this, new EventArgs());
                            });
                            break;

                        // On failure, the flags are only cleared. No alert is shown and
                        // OnSaveComplete is not raised.
                        case SyncResultStatus.Failed:

                            IsSaving = false;
                            IsBusy = false;
                            break;
                    }
                }
                else
                {
                    // Model is complete
                    DALContainer.Manager.SaveWithoutWaitingToComplete();
                    OnPropertyChanged(nameof(Duration));
                    OnPropertyChanged(nameof(DateUpdated));
                    OnPropertyChanged(nameof(HasDateUpdated));
                    OnPropertyChanged(nameof(DateTimeText));
                    IsSaving = false;
                    IsBusy = false;
                    await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Success, AMSStrings.ScheduleItemSavedToLocalCache, AMSStrings.OK);
                    Model_SaveToCacheCompleted(this, new EventArgs());
                }
            }
            else
            {
                // Validation is incorrect
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, validation, AMSStrings.OK);
            }
        }

        /// <summary>
        /// Built from the full start and end date-times plus TimeMinutes, so changes to any of them
        /// make it stale until DateTimeText is raised.
        /// </summary>
        public string DateTimeText { get { return DateTimeFormatter.FormatDateRange(Item.DateStart, Item.DateEnd, Item.TimeMinutes); } }
        public string ItemName { get { return Item.Name; } }
        /// <summary>
        /// The colors and type image come from the calendar item properties that were read once in
        /// the constructor.
        /// </summary>
        public int BackgroundColor { get { return _properties.BackgroundColor; } }
        public int ForegroundColor { get { return _properties.ForegroundColor; } }
        public bool IsNormalScheduleItem { get { return ScheduleHelper.IsNormalScheduleItem(Item); } }

        private string _name;
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged(nameof(Name)); } }

        /// <summary>
        /// The UTC timestamps are converted to local time and formatted with the people the
        /// constructor loaded.
        /// </summary>
        public string DateUpdated { get { return DateTimeFormatter.GetDateUpdated(AMSStrings, Item.DateModifiedUTC.ToLocalTime(), _updator); } }
        public string DateCreated { get { return DateTimeFormatter.GetDateCreated(AMSStrings, Item.DateCreatedUTC.ToLocalTime(), _creator); } }

        private string _imageUrl;
        public string ImageUrl { get { return _imageUrl; } set { _imageUrl = value; OnPropertyChanged(nameof(ImageUrl)); } }
        public string TypeImageUrl { get { return _properties.ImageUrl; } }

        /// <summary>
        /// Both values come from Tournament.Url through LinkHelper's validity checks.
        /// </summary>
        public string LinkText { get { return LinkHelper.GetUriTextIfValid(Tournament.Url); } }
        public string LinkUrl { get { return LinkHelper.GetUriIfValid(Tournament.Url); } }

        /// <summary>
        /// Empty when there is no tournament or the date equals FP.UnknownDate. Otherwise the date
        /// uses the day, the abbreviated month name in the current culture and a four-digit year,
        /// such as "07 Mar" followed by the year.
        /// </summary>
        public string DateEntryStart
        {
            get
            {
                string result = string.Empty;
                if (Tournament != null && Tournament.DateEntryStart != FP.UnknownDate)
                    result = Tournament.DateEntryStart.ToString("dd MMM yyyy");
                return result;
            }
        }

        public string DateEntryEnd
        {
            get
            {
                string result = string.Empty;
                if (Tournament != null && Tournament.DateEntryEnd != FP.UnknownDate)
                    result = Tournament.DateEntryEnd.ToString("dd MMM yyyy");
                return result;
            }
        }

        /// <summary>
        /// The getter formats the minutes with the current UI culture.
        /// </summary>
        public string Duration
        {
            get { return Item.TimeMinutes.ToString(CultureInfo.CurrentUICulture); }

            set
            {
                int x;
                // A number such as "90" is stored and announced. Text that doesn't parse, such as
                // an empty field, instead recomputes the minutes from the dates through
                // GetDuration and raises no change. Negative numbers parse and are rejected later
                // by ValidateScheduleItem.
                if (int.TryParse(value, out x))
                {
                    Item.TimeMinutes = x;
                    OnPropertyChanged(nameof(Duration));
                }
                else
                {
                    Item.TimeMinutes = GetDuration(Item.DateStart, Item.DateEnd, AllDay);
                }
            }
        }

        /// <summary>
        /// An all-day item on one day gets 1440 minutes. An all-day item over several days gets
        /// whole days between the two dates, so day 3 to day 5 gives 2880 minutes and the end day
        /// is not counted. A timed item gets the exact span, so 09:00 to 10:30 gives 90.
        /// Convert.ToInt32 rounds fractional minutes and throws OverflowException if the span
        /// doesn't fit an int.
        /// </summary>
        public static int GetDuration(DateTime startDate, DateTime endDate, bool isAllDay)
        {
            int minutes = 0;
            if (isAllDay)
                if (startDate.Date == endDate.Date)
                    minutes = 1440;
                else
                    minutes = Convert.ToInt32(endDate.Date.Subtract(startDate.Date).TotalMinutes);
            else
                minutes = Convert.ToInt32(endDate.Subtract(startDate).TotalMinutes);
            return minutes;
        }

        /// <summary>
        /// Reads the stored copy of the item by its id and compares it with Item. Only the start
        /// and end date-times and a switch to all-day count as edits, so changes to notes, location
        /// or duration alone leave it false. It is also false when no stored record is found.
        /// </summary>
        public bool Edited
        {
            get
            {
                bool result = false;
                using (IAppDataAccess iDAL = DALContainer.OpenDAL())
                {
                    PersonScheduleItem before = new PersonScheduleItem();
                    PersonScheduleItem after = Item;
                    if (PersonScheduleItemOrm.Find(before, iDAL.Orm, Item.PersonScheduleItemId, false))
                    {
                        if (before.DateStart != after.DateStart)
                        {
                            result = true;
                        }
                        else if (before.DateEnd != after.DateEnd)
                        {
                            result = true;
                        }
                        else if (AllDay)     // Check if we did not previously have time
                        {
                            if (!IsAllDay(before))
                                result = true;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// The getter returns the time of day of the start.
        /// </summary>
        public TimeSpan TimeStart
        {
            get { return Item.DateStart - Item.DateStart.Date; }
            set
            {
                if (TimeStart != value)
                {
                    // When start and end fall on the same day, the end moves by the same amount so
                    // the length is kept. Example: 09:00 to 10:30 with a new start of 11:00 gives
                    // an end of 12:30. Seconds are dropped. Because only Hours and Minutes are
                    // kept, an end pushed past midnight wraps, so 25:00 becomes 01:00 on the same
                    // date.
                    if (DateStart == DateEnd)
                    {
                        var diff = value - TimeStart;
                        var end = TimeEnd + diff;
                        TimeEnd = new TimeSpan(end.Hours, end.Minutes, 0);
                    }

                    // Only the time of day changes. The date part of the start is kept.
                    Item.DateStart = Item.DateStart.Date.Add(value);
                    OnPropertyChanged(nameof(TimeStart));
                }
            }
        }

        /// <summary>
        /// The setter replaces the end's time of day, keeps its date, and does nothing when the
        /// value is unchanged.
        /// </summary>
        public TimeSpan TimeEnd
        {
            get { return Item.DateEnd - Item.DateEnd.Date; }
            set
            {
                if (TimeEnd != value)
                {
                    Item.DateEnd = Item.DateEnd.Date.Add(value);
                    OnPropertyChanged(nameof(TimeEnd));
                }
            }
        }

        /// <summary>
        /// Start of picker time range - fixed to 5 am
        /// </summary>
        public TimeSpan MinTime
        {
            get { return new TimeSpan(5, 0, 0); }
        }

        /// <summary>
        /// End of picker time range - fixed to 9:45 pm
        /// </summary>
        public TimeSpan MaxTime
        {
            get { return new TimeSpan(21, 45, 0); }
        }

        public static bool IsAllDay(PersonScheduleItem item)
        {
            return SCHelper.IsAllDay(item.DateStart, item.DateEnd);
        }

        /// <summary>
        /// False when the formatter returns null or empty for the update line.
        /// </summary>
        public bool HasDateUpdated { get { return !string.IsNullOrEmpty(DateUpdated); } }

        /// <summary>
        /// The initializer runs before the constructor body, so GetGender in the constructor
        /// already gets a resolved instance.
        /// </summary>
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        /// <summary>
        /// Return the helper object the current user will need depending on the schedule type.
        /// </summary>
        public static ICalendarItemHelper GetCalendarItemHelper(SCPersonSessionEntityType type, UserContext userContext, SiteParametersContext store)
        {
            // The Person helper also receives the site parameters; the GroupCalendar helper gets
            // only the user context.
            switch (type)
            {
                case SCPersonSessionEntityType.Person:
                    return new PersonCalendarItemHelper(userContext, store);

                case SCPersonSessionEntityType.GroupCalendar:
                    return new GroupCalendarItemHelper(userContext);

                // Only Person and GroupCalendar items get a helper, and any other entity type
                // gets null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PersonScheduleItemViewModel(DbAccessLayerContainer dalContainer, PersonScheduleItem item)
        {
            IsBusy = true;

            DALContainer = dalContainer;
            Item = item;
            using (IAppDataAccess iDAL = dalContainer.OpenDAL())
            {
                Store = DALContainer.UserContext.GetStore();
                _helper = GetCalendarItemHelper((SCPersonSessionEntityType)item.EntityType, dalContainer.UserContext, Store);
                // AllDay starts from the item's stored dates, and Save and Edited later compare
                // against it.
                AllDay = IsAllDay(Item);
                ICodeHelper code = CodeHelperFactory.Create(iDAL);
                CalendarItemPropertiesManager cipManager = new CalendarItemPropertiesManager(iDAL, Store);
                // The manager is loaded with just this one item before its properties are
                // requested. BackgroundColor, ForegroundColor and TypeImageUrl read those
                // properties.
                cipManager.LoadScheduleItems(new PersonScheduleItem[] { item });
                _properties = cipManager.GetPropertiesForScheduleItem(item);

                // The result of each Find is ignored, so the new objects are used whether or not a
                // match was found.
                _creator = new Person();
                PersonOrm.Find(_creator, iDAL.Orm, Item.CreatedById, false);
                _updator = new Person();
                PersonOrm.Find(_updator, iDAL.Orm, Item.ModifiedById, false);
                // The tournament is looked up by the item's Value1. Tournament is non-null after
                // construction, which the tournament-backed properties depend on.
                Tournament = new Tournament();
                TournamentOrm.Find(Tournament, iDAL.Orm, Item.Value1, false);

                RPE = code.GetText(FPCodeTypeId.SandCPlannedRPECodes, Item.PredictedRPE);
                Surface = code.GetText(FPCodeTypeId.PlayingSurface, Tournament.SurfaceId);
                Gender = GetGender(code, Tournament, AMSStrings);
                Type = ScheduleHelper.TypeText(iDAL, Item);
                // With no helper, Name and ImageUrl stay null.
                Name = _helper?.GetName(iDAL, Item.PersonId);
                ImageUrl = _helper?.GetImageUrl(iDAL, Item.PersonId, DALContainer.Preferences.GetStoredSiteId());
            }
            IsBusy = false;
        }

        private static string GetGender(ICodeHelper codeHelper, Tournament tournament, IAMSStrings amsStrings)
        {
            // A null or empty gender text is shown as the "both" string.
            var result = codeHelper.GetText(FPCodeTypeId.Gender, FenlaNor.AMS.App.generic.TournamentExtensions.GenderId(tournament));
            if (string.IsNullOrEmpty(result))
                result = amsStrings.Both;
            return result;
        }

        /// <summary>
        /// While a save runs, leaving is cancelled after a wait message. Otherwise, when Edited
        /// reports changed dates, leaving goes ahead only if the user answers Yes, since
        /// DisplayAlert returns true for the accept button and Cancel is set to its negation. With
        /// no edits, navigation proceeds without asking.
        /// </summary>
        public async Task OnGoBack(OnBackEventArgs args)
        {
            if (IsSaving)
            {
                // Can't exit yet...
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Saving, AMSStrings.PleaseWaitUntilTheSaveIsCompleted, AMSStrings.OK);
                args.Cancel = true;
            }
            else if (Edited)
            {
                // Ask the user if they are sure; leaving discards the scheduleItem changes
                bool keeponNavigation = !await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToExitFull, AMSStrings.Yes, AMSStrings.No);
                args.Cancel = keeponNavigation;
            }
        }
    }
}
