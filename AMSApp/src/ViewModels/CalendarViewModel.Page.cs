/*
 * Loads, pages through and acts on a calendar built from the current selection of people and group
 * calendars. Load reads every item of the selection from the local store into _allItems, builds
 * one Calendar whose title, colours and type come from the selection, and sets the visibility
 * flags; Reload refreshes only the items. The StartDate to EndDate window filters _allItems in
 * memory, so moving through the weeks needs no store read. Selection changes go through
 * ApplySelection, which stores the selection as a preference and loads again, while _preventReload
 * keeps appearing, disappearing and finished syncs from acting while a selection sheet is up.
 * Tapped items and days open session, schedule item or assessment pages; new sessions are built
 * here but stored by their own page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using AMSApp.Renderers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.App.generic;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using Newtonsoft.Json;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The calendar of the user's selection of people and group calendars: schedule items, S&amp;C
    /// sessions and assessments, listed by day from StartDate to EndDate (CalendarPage). Items
    /// are read from the local store; opening one shows its own page, and new sessions are made
    /// for the calendars of the selection the user may edit.
    /// </summary>
    public partial class CalendarViewModel
    {
        /// <summary>
        /// NoId is FP.UnknownId under a shorter name; here it marks no batch, no image, no type and
        /// no existing item.
        /// </summary>
        private const int NoId = FP.UnknownId;
        private const int CalendarIdIndividual = CalendarComparer.CalendarIdIndividual;

        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        /// <summary>
        /// Every item of the selection over all dates; the visible Items are the part of it inside
        /// the StartDate to EndDate window.
        /// </summary>
        private List<ICalendarItem> _allItems = new List<ICalendarItem>();
        private bool _showCalendar = true;
        private bool _canAddCalendarItems;

        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();
        public IReachability Reachability { get; set; } = Resolver.Resolve<IReachability>();

        /// <summary>
        /// Nothing is read here: the calendar is loaded when the page first appears.
        /// </summary>
        public CalendarViewModel(DbAccessLayerContainer dalContainer, CalendarSelection selection)
        {
            DALContainer = dalContainer;
            _store = dalContainer.UserContext.GetStore();
            // A null selection falls back to the user's own calendar.
            _initialSelection = selection ?? new CalendarSelection(dalContainer.UserContext.User);
            _currentSelection = _initialSelection;
            // The first window starts on this week's Monday and spans _weekCount weeks; EndDate is
            // the first day after it.
            _startDate = StartOfWeek(DateTime.Today, DayOfWeek.Monday);
            _endDate = _startDate.AddDays(7 * _weekCount);
            _calendars = new RangeObservableCollection<AMSApp.Helpers.Calendar.Calendar>();
            // The starting scroll mode; the fetch commands switch it before they change Items.
            _itemsUpdatingScrollMode = FPItemsUpdatingScrollMode.KeepItemsInView;
            // The subscription is removed only in Dispose, so until then the container holds a
            // reference to this model.
            dalContainer.SyncSucceeded += DALContainer_SyncSucceeded;
        }

        #region Properties

        /// <summary>
        /// Falls back to the plain calendar text until a calendar is selected.
        /// </summary>
        public string Title => SelectedCalendar?.Title ?? AMSStrings.Calendar;
        public string DayHeaderHelpText => NewText;

        public RangeObservableCollection<AMSApp.Helpers.Calendar.Calendar> Calendars
        {
            get => _calendars;
            // HasCalendars is raised too, as it is read from the collection.
            set { _calendars = value; OnPropertyChanged(nameof(Calendars)); OnPropertyChanged(nameof(HasCalendars)); }
        }

        /// <summary>
        /// The calendar on show; its items, week summary and colours drive the page.
        /// </summary>
        public AMSApp.Helpers.Calendar.Calendar SelectedCalendar
        {
            get => _selectedCalendar;
            set
            {
                // Every property that reads SelectedCalendar is raised, so the bound title and
                // colours follow the change.
                _selectedCalendar = value;
                OnPropertyChanged(nameof(SelectedCalendar));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(ContentTextColor));
                OnPropertyChanged(nameof(ContentBackgroundColor));
                OnPropertyChanged(nameof(BackgroundColor));
                OnPropertyChanged(nameof(TextColor));
                OnPropertyChanged(nameof(StatusBarStyle));
            }
        }

        public bool HasCalendars => Calendars != null && Calendars.Count > 0;
        /// <summary>
        /// Becomes true once Load has finished, and stays true.
        /// </summary>
        public bool HasCalendarItemsToShow => _itemsLoaded;

        /// <summary>
        /// Black text on white while no calendar is selected.
        /// </summary>
        public int ContentTextColor => SelectedCalendar?.TextColor ?? FPColor.Black;
        public int ContentBackgroundColor => SelectedCalendar?.BackgroundColor ?? FPColor.White;
        /// <summary>
        /// TextColor and BackgroundColor only repeat the content colours; the SelectedCalendar
        /// setter raises them as well.
        /// </summary>
        public int TextColor => ContentTextColor;
        public int BackgroundColor => ContentBackgroundColor;
        public StatusBarStyle StatusBarStyle => SelectedCalendar?.StatusBarStyle ?? StatusBarStyle.DarkText;

        /// <summary>
        /// Hidden while a selection sheet is shown over the calendar.
        /// </summary>
        public bool ShowCalendar
        {
            get => _showCalendar;
            set { _showCalendar = value; OnPropertyChanged(nameof(ShowCalendar)); }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set { _isBusy = value; OnPropertyChanged(nameof(IsBusy)); }
        }

        /// <summary>
        /// The first day shown; fetching earlier moves it back a block of weeks.
        /// </summary>
        public DateTime StartDate
        {
            get => _startDate;
            set { _startDate = value; OnPropertyChanged(nameof(StartDate)); }
        }

        /// <summary>
        /// The day after the last day shown; fetching later moves it on a block of weeks.
        /// </summary>
        public DateTime EndDate
        {
            get => _endDate;
            set { _endDate = value; OnPropertyChanged(nameof(EndDate)); }
        }

        public bool IsFetchingNext
        {
            get => _isFetchingNext;
            set { _isFetchingNext = value; OnPropertyChanged(nameof(IsFetchingNext)); }
        }

        public bool IsFetchingPrevious
        {
            get => _isFetchingPrevious;
            set { _isFetchingPrevious = value; OnPropertyChanged(nameof(IsFetchingPrevious)); }
        }

        public FPItemsUpdatingScrollMode ItemsUpdatingScrollMode
        {
            get => _itemsUpdatingScrollMode;
            set { _itemsUpdatingScrollMode = value; OnPropertyChanged(nameof(ItemsUpdatingScrollMode)); }
        }

        /// <summary>
        /// New items can be made when the user may edit one of the selected calendars.
        /// </summary>
        public bool CanAddCalendarItems
        {
            get => _canAddCalendarItems;
            // CanPaste is announced as well whenever this flag changes.
            private set { _canAddCalendarItems = value; OnPropertyChanged(nameof(CanAddCalendarItems)); OnPropertyChanged(nameof(CanPaste)); }
        }

        /// <summary>
        /// "Me" is offered when the selection is anything other than the user's own calendar.
        /// </summary>
        public bool SelectMeIsVisible
        {
            get => _selectMeIsVisible;
            set { _selectMeIsVisible = value; OnPropertyChanged(nameof(SelectMeIsVisible)); }
        }

        public bool SelectUserCalendarIsVisible
        {
            get => _selectUserCalendarIsVisible;
            set { _selectUserCalendarIsVisible = value; OnPropertyChanged(nameof(SelectUserCalendarIsVisible)); }
        }

        /// <summary>
        /// Load sets it and raises PropertyChanged itself, as the auto-property does not.
        /// </summary>
        public bool SelectGroupCalendarsIsVisible { get; private set; }

        #endregion

        #region Loading

        public async Task OnAppearing()
        {
            // The first appearance loads; later appearances reload unless a selection sheet has
            // set _preventReload.
            if (!_isInitialised)
            {
                _isInitialised = true;
                Load();
            }
            else if (!_preventReload)
            {
                Reload();
            }
            // Nothing is awaited; the method only returns a finished task.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Keeps the selection on show, so the calendar opens on it next time.
        /// </summary>
        public void OnDisappearing()
        {
            // Disappearing under the selection sheet saves nothing; ApplySelection stores the new
            // choice when the sheet is done.
            if (_preventReload || DALContainer == null)
                return;
            using (var dal = DALContainer.OpenDAL())
            {
                // The selection is stored as JSON through SetValue.
                SetValue(new PersonPreferenceHelper(dal, DALContainer.UserContext), PreferenceStringIds.CalendarData, _currentSelection);
            }
            DALContainer.Manager.SaveWithoutWaitingToComplete();
        }

        public void Dispose()
        {
            // Needs to be called when the page goes away, or SyncSucceeded keeps calling Reload on
            // this model.
            if (DALContainer != null)
            {
                DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            }
        }

        private void DALContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
        {
            // Before the first load, or while a sheet is shown, a finished sync changes nothing
            // here.
            if (_isInitialised && !_preventReload)
            {
                // Reload is posted to the main thread, as it replaces collections bound to the
                // page.
                Resolver.Resolve<IFPDevice>().BeginInvokeOnMainThread(Reload);
            }
        }

        /// <summary>
        /// Builds the calendar of the current selection from the local store.
        /// </summary>
        private void Load()
        {
            // A load already running makes this call return at once; _inProgress is cleared in
            // finally, even when reading throws.
            if (_inProgress)
                return;
            _inProgress = true;
            IsBusy = true;
            try
            {
                using (var dal = DALContainer.OpenDAL())
                using (var gaDataAccess = DALContainer.OpenGADataAccess())
                {
                    var userContext = DALContainer.UserContext;
                    var siteId = DALContainer.Preferences.GetStoredSiteId();
                    // All items of the selection for all dates are read once; paging later only
                    // filters this list.
                    _allItems = AMSApp.Helpers.Calendar.Calendar.GroupItems(AMSApp.Helpers.Calendar.Calendar.GetItems(dal, gaDataAccess, _store, _currentSelection, userContext, AMSStrings, siteId));

                    var title = GetSelectionTitle(dal, _currentSelection);
                    var colors = GetSelectionColors(dal, _currentSelection);
                    // No group calendars gives Person, group calendars without people give
                    // GroupCalendar, and both give Hybrid; for example one person and two group
                    // calendars give Hybrid.
                    var calendarType = _currentSelection.GroupCalendarIds.Count == 0 ? CalendarType.Person
                        : _currentSelection.PersonIds.Count == 0 ? CalendarType.GroupCalendar : CalendarType.Hybrid;
                    var calendar = new AMSApp.Helpers.Calendar.Calendar(userContext.User, title, colors.TextColor, colors.BackColor, colors.StatusBarStyle,
                        GetItemsInRange(), calendarType, _currentSelection, true, colors.TodayTextColor, colors.TodayBackColor);
                    // WeeklyItems gets its own copy of the whole list, not only the window, and is
                    // then updated for today.
                    calendar.WeeklyItems = _allItems.ToList();
                    calendar.UpdateWeeklyItems(DateTime.Today);

                    // The collection is replaced rather than cleared, so the Calendars setter also
                    // raises HasCalendars.
                    Calendars = new RangeObservableCollection<AMSApp.Helpers.Calendar.Calendar>(new[] { calendar });
                    SelectedCalendar = calendar;

                    // Adding is offered when at least one selected calendar passes its CanEdit
                    // check.
                    CanAddCalendarItems = GetEditableEntities(dal, _currentSelection).Count > 0;
                    // "Me" is hidden only for a selection of the user alone with no group
                    // calendars; the user plus one group calendar still shows it.
                    SelectMeIsVisible = !(_currentSelection.GroupCalendarIds.Count == 0 && _currentSelection.PersonIds.Count == 1 && _currentSelection.PersonIds[0] == userContext.User);
                    // Picking other people is offered only when more than one person is stored on
                    // the device.
                    SelectUserCalendarIsVisible = PersonOrm.FindAll(dal.Orm).Length > 1;
                    SelectGroupCalendarsIsVisible = GetGroupCalendarItems(dal, siteId).Any();
                    OnPropertyChanged(nameof(SelectGroupCalendarsIsVisible));
                }
                _itemsLoaded = true;
                OnPropertyChanged(nameof(HasCalendarItemsToShow));
            }
            finally
            {
                IsBusy = false;
                _inProgress = false;
            }
        }

        /// <summary>
        /// Reads the items again for the same selection and dates.
        /// </summary>
        private void Reload()
        {
            // With no calendar yet, a reload becomes a full load.
            var calendar = SelectedCalendar;
            if (calendar == null)
            {
                Load();
                return;
            }
            using (var dal = DALContainer.OpenDAL())
            using (var gaDataAccess = DALContainer.OpenGADataAccess())
            {
                _allItems = AMSApp.Helpers.Calendar.Calendar.GroupItems(AMSApp.Helpers.Calendar.Calendar.GetItems(dal, gaDataAccess, _store, _currentSelection, DALContainer.UserContext, AMSStrings, DALContainer.Preferences.GetStoredSiteId()));
            }
            // Items gets a new collection for the unchanged window.
            calendar.Items = new RangeObservableCollection<ICalendarItem>(GetItemsInRange());
            calendar.WeeklyItems = _allItems.ToList();
            calendar.UpdateWeeklyItems(DateTime.Today);
        }

        private List<ICalendarItem> GetItemsInRange()
        {
            // An item is kept when it ends on or after StartDate and starts before EndDate: with a
            // window from one Monday midnight to a later Monday midnight, an item ending exactly
            // at the first midnight is kept and one starting at the last is not.
            return _allItems.Where(x => x.EndDate >= StartDate && x.StartDate < EndDate).OrderBy(x => x.StartDate).ToList();
        }

        private string GetSelectionTitle(IAppDataAccess dal, CalendarSelection selection)
        {
            var names = new List<string>();
            // People are named in selection order, with the user shown as MeText; ids not found in
            // the store are skipped.
            foreach (var personId in selection.PersonIds)
            {
                var person = new Person();
                if (PersonOrm.Find(person, dal.Orm, personId, false))
                    names.Add(personId == DALContainer.UserContext.User ? MeText : PersonHelper.GetName(person));
            }
            // Group calendars are indexed by id once, and unknown ids are skipped the same way;
            // the user plus a group calendar named Squad gives MeText followed by ", Squad".
            var groupCalendars = SCGroupCalendarOrm.FindAll(dal.Orm).ToDictionary(x => x.SCGroupCalendarId);
            foreach (var groupCalendarId in selection.GroupCalendarIds)
            {
                SCGroupCalendar groupCalendar;
                if (groupCalendars.TryGetValue(groupCalendarId, out groupCalendar))
                    names.Add(groupCalendar.Name);
            }
            // A selection that yields no names shows the plain calendar text.
            return names.Count == 0 ? AMSStrings.Calendar : string.Join(", ", names);
        }

        /// <summary>
        /// A single group calendar lends the calendar its own colours; any other selection shows
        /// in the plain colours.
        /// </summary>
        private static NavColors GetSelectionColors(IAppDataAccess dal, CalendarSelection selection)
        {
            var colors = new NavColors
            {
                BackColor = FPColor.White,
                TextColor = FPColor.Black,
                StatusBarStyle = StatusBarStyle.DarkText,
                TodayBackColor = FPColor.Blue,
                TodayTextColor = FPColor.White
            };
            // Only a selection of exactly one group calendar and no people takes that calendar's
            // colours.
            if (selection.PersonIds.Count == 0 && selection.GroupCalendarIds.Count == 1)
            {
                var groupCalendar = SCGroupCalendarOrm.FindAll(dal.Orm).FirstOrDefault(x => x.SCGroupCalendarId == selection.GroupCalendarIds[0]);
                // A calendar whose background and foreground are equal keeps the defaults, since
                // its text would not stand out.
                if (groupCalendar != null && groupCalendar.BackgroundColor != groupCalendar.ForegroundColor)
                {
                    colors.BackColor = groupCalendar.BackgroundColor;
                    colors.TextColor = groupCalendar.ForegroundColor;
                    colors.StatusBarStyle = GetStatusBarStyle(groupCalendar.BackgroundColor);
                    // Today's marker uses the calendar's two colours swapped.
                    colors.TodayBackColor = groupCalendar.ForegroundColor;
                    colors.TodayTextColor = groupCalendar.BackgroundColor;
                }
            }
            return colors;
        }

        /// <summary>
        /// The calendars of the selection the user may add to, as entity id and type.
        /// </summary>
        private List<Tuple<int, SCPersonSessionEntityType>> GetEditableEntities(IAppDataAccess dal, CalendarSelection selection)
        {
            var result = new List<Tuple<int, SCPersonSessionEntityType>>();
            // One helper per entity type; a null helper means no calendar of that type counts as
            // editable.
            var personHelper = PersonScheduleItemViewModel.GetCalendarItemHelper(SCPersonSessionEntityType.Person, DALContainer.UserContext, _store);
            var groupHelper = PersonScheduleItemViewModel.GetCalendarItemHelper(SCPersonSessionEntityType.GroupCalendar, DALContainer.UserContext, _store);
            foreach (var personId in selection.PersonIds)
            {
                // Each id is checked with NoId in place of an item id.
                if (personHelper != null && personHelper.CanEdit(dal, personId, NoId))
                    result.Add(Tuple.Create(personId, SCPersonSessionEntityType.Person));
            }
            foreach (var groupCalendarId in selection.GroupCalendarIds)
            {
                if (groupHelper != null && groupHelper.CanEdit(dal, groupCalendarId, NoId))
                    result.Add(Tuple.Create(groupCalendarId, SCPersonSessionEntityType.GroupCalendar));
            }
            return result;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Reads the calendar again from the local store, keeping the dates on show.
        /// </summary>
        public ICommand ReloadCommand
        {
            get
            {
                _reloadCommand = _reloadCommand ?? _commandFactory.Create(s => Reload());
                return _reloadCommand;
            }
        }

        public ICommand TodayCommand
        {
            get
            {
                _todayCommand = _todayCommand ?? _commandFactory.Create(s =>
                {
                    // The window moves only when today lies outside it; otherwise only GoToToday
                    // runs, on the items already shown.
                    if (DateTime.Today < StartDate || DateTime.Today >= EndDate)
                    {
                        // The new window starts on this week's Monday and has the same length as
                        // in the constructor.
                        StartDate = StartOfWeek(DateTime.Today, DayOfWeek.Monday);
                        EndDate = StartDate.AddDays(7 * _weekCount);
                        Reload();
                    }
                    AMSApp.Helpers.Calendar.Calendar.GoToToday(SelectedCalendar);
                });
                return _todayCommand;
            }
        }

        /// <summary>
        /// Shows the next block of weeks after the last day shown.
        /// </summary>
        public ICommand FetchNextCommand
        {
            get
            {
                _fetchNextCommand = _fetchNextCommand ?? _commandFactory.Create(s =>
                {
                    // A fetch already running, or no calendar yet, ignores the call.
                    if (IsFetchingNext || SelectedCalendar == null)
                        return;
                    IsFetchingNext = true;
                    // Set before Items changes: later weeks are added below, and the current
                    // scroll offset is kept.
                    ItemsUpdatingScrollMode = FPItemsUpdatingScrollMode.KeepScrollOffset;
                    // The window only grows: each call adds 7 × _weekCount days to EndDate and
                    // filters _allItems again without reading the store.
                    EndDate = EndDate.AddDays(7 * _weekCount);
                    SelectedCalendar.Items = new RangeObservableCollection<ICalendarItem>(GetItemsInRange());
                    IsFetchingNext = false;
                });
                return _fetchNextCommand;
            }
        }

        /// <summary>
        /// Shows the block of weeks before the first day shown.
        /// </summary>
        public ICommand FetchPreviousCommand
        {
            get
            {
                _fetchPreviousCommand = _fetchPreviousCommand ?? _commandFactory.Create(s =>
                {
                    if (IsFetchingPrevious || SelectedCalendar == null)
                        return;
                    IsFetchingPrevious = true;
                    // Earlier weeks are added above, so the view keeps the last item in place
                    // rather than the offset.
                    ItemsUpdatingScrollMode = FPItemsUpdatingScrollMode.KeepLastItemInView;
                    // StartDate moves back by the same 7 × _weekCount days while EndDate stays, so
                    // the window keeps growing.
                    StartDate = StartDate.AddDays(-7 * _weekCount);
                    SelectedCalendar.Items = new RangeObservableCollection<ICalendarItem>(GetItemsInRange());
                    IsFetchingPrevious = false;
                });
                return _fetchPreviousCommand;
            }
        }

        /// <summary>
        /// Opens the item tapped (an ICalendarItem).
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                _selectCommand = _selectCommand ?? _commandFactory.Create(async s =>
                {
                    // Anything other than an ICalendarItem is ignored.
                    if (s is ICalendarItem item)
                    {
                        await OpenItemAsync(item);
                    }
                });
                return _selectCommand;
            }
        }

        /// <summary>
        /// The tapped day header (the day's group) offers a new item on that day.
        /// </summary>
        public ICommand SelectDayCommand
        {
            get
            {
                _selectDayCommand = _selectDayCommand ?? _commandFactory.Create(async s =>
                {
                    // A day header passes its grouping, whose key carries the date; a plain
                    // DateTime is accepted too.
                    if (s is IGrouping<DateHeader, ICalendarItem> day)
                    {
                        await NewItemAsync(day.Key.Date);
                    }
                    else if (s is DateTime date)
                    {
                        await NewItemAsync(date);
                    }
                });
                return _selectDayCommand;
            }
        }

        /// <summary>
        /// A new item today, or on the date given.
        /// </summary>
        public ICommand NewCommand
        {
            get
            {
                _newCommand = _newCommand ?? _commandFactory.Create(async s =>
                {
                    // Any parameter that is not a DateTime means today.
                    await NewItemAsync(s is DateTime date ? date : DateTime.Today);
                });
                return _newCommand;
            }
        }

        /// <summary>
        /// Opens one of this week's weekly sessions, asking which when there are several.
        /// </summary>
        public ICommand ChooseItemCommand
        {
            get
            {
                _chooseItemCommand = _chooseItemCommand ?? _commandFactory.Create(async s =>
                {
                    // With no calendar selected the list is empty, and nothing opens.
                    var sessions = SelectedCalendar?.CurrentWeekItems ?? new List<SCPersonSession>();
                    SCPersonSession chosen = null;
                    if (sessions.Count == 1)
                    {
                        chosen = sessions[0];
                    }
                    else if (sessions.Count > 1)
                    {
                        // Entries are numbered, for example "1. Squat (date)" and "2. Squat
                        // (date)", so two sessions with the same name and day stay apart for
                        // IndexOf.
                        var names = sessions.Select((x, i) => $"{i + 1}. {x.Name} ({x.DateSession:d})").ToArray();
                        var choice = await NavigationManager.GetDialog().DisplayActionSheet(AMSStrings.Select, AMSStrings.Cancel, null, names);
                        // An answer that is not one of the entries, such as cancel, gives -1 and
                        // opens nothing.
                        var index = Array.IndexOf(names, choice);
                        if (index >= 0)
                            chosen = sessions[index];
                    }
                    if (chosen != null)
                    {
                        await OpenSessionAsync(chosen);
                    }
                });
                return _chooseItemCommand;
            }
        }

        /// <summary>
        /// Shows the user's own calendar.
        /// </summary>
        public ICommand SelectMeCommand
        {
            get
            {
                _selectMeCommand = _selectMeCommand ?? _commandFactory.Create(s =>
                {
                    // A fresh selection of the user alone; ApplySelection stores it and loads.
                    ApplySelection(new CalendarSelection(DALContainer.UserContext.User));
                });
                return _selectMeCommand;
            }
        }

        /// <summary>
        /// Picks the people and group calendars to show.
        /// </summary>
        public ICommand SelectUserCalendarCommand
        {
            get
            {
                _selectUserCalendarCommand = _selectUserCalendarCommand ?? _commandFactory.Create(async s =>
                {
                    await PickCalendarsAsync(true);
                });
                return _selectUserCalendarCommand;
            }
        }

        /// <summary>
        /// Picks the group calendars to show.
        /// </summary>
        public ICommand SelectGroupCalendarsCommand
        {
            get
            {
                _selectGroupCalendarsCommand = _selectGroupCalendarsCommand ?? _commandFactory.Create(async s =>
                {
                    await PickCalendarsAsync(false);
                });
                return _selectGroupCalendarsCommand;
            }
        }

        private async Task PickCalendarsAsync(bool includePeople)
        {
            // A group of people when includePeople is set, then always a group of group calendars.
            var groups = new RangeObservableCollection<Grouping<string, ICheckableItem>>();
            using (var dal = DALContainer.OpenDAL())
            {
                var siteId = DALContainer.Preferences.GetStoredSiteId();
                if (includePeople)
                {
                    var people = new Grouping<string, ICheckableItem>(IndividualCalendars(AMSStrings));
                    people.AddRange(GetPersonCheckableItems(dal, siteId, DALContainer.UserContext.User, _currentSelection.PersonIds));
                    groups.Add(people);
                }
                var groupCalendars = new Grouping<string, ICheckableItem>(GroupCalendars(AMSStrings));
                foreach (var item in GetGroupCalendarItems(dal, siteId))
                {
                    // Group calendars are ticked from the current selection.
                    item.Checked = _currentSelection.GroupCalendarIds.Contains(item.Value);
                    groupCalendars.Add(item);
                }
                groups.Add(groupCalendars);
            }

            var model = new SelectableItemViewModel(groups, includePeople ? PeopleText : CalendarsText, _store, AMSStrings.Search);
            SelectableItemViewModel.DoneEventHandler handler = null;
            // The handler detaches itself on the first done, so a second done does nothing.
            handler = new SelectableItemViewModel.DoneEventHandler(async (sender, e) =>
            {
                ((SelectableItemViewModel)sender).OnDone -= handler;
                await NavigationManager.GetNavigation().PopModalFormSheetAsync();
                // _preventReload is cleared before ApplySelection, so later appearances and syncs
                // reload again; ApplySelection does the load itself.
                _preventReload = false;
                ShowCalendar = true;
                var checkedItems = e.Item.SelectMany(x => x).Where(x => x.Checked).ToList();
                var selection = new CalendarSelection();
                // Picking only group calendars keeps the people already selected.
                selection.PersonIds.AddRange(includePeople
                    ? checkedItems.OfType<PersonCheckableItem>().Select(x => x.Value)
                    : _currentSelection.PersonIds);
                selection.GroupCalendarIds.AddRange(checkedItems.OfType<SCGroupCalendarCheckableItem>().Select(x => x.Value));
                // An empty choice falls back to the user's own calendar.
                if (selection.PersonIds.Count + selection.GroupCalendarIds.Count == 0)
                {
                    selection.PersonIds.Add(DALContainer.UserContext.User);
                }
                ApplySelection(selection);
            });
            model.OnDone += handler;
            // Set before the sheet is pushed, so the calendar's disappearing saves nothing and its
            // next appearing does not reload.
            _preventReload = true;
            ShowCalendar = false;
            await NavigationManager.GetNavigation().PushModalFormSheetAsync(model, "SelectableItemPage");
        }

        private void ApplySelection(CalendarSelection selection)
        {
            // The new selection becomes current before it is stored and loaded.
            _currentSelection = selection;
            var userContext = DALContainer.UserContext;
            using (var dal = DALContainer.OpenDAL())
            {
                SetValue(new PersonPreferenceHelper(dal, userContext), PreferenceStringIds.CalendarData, selection);
                // Queued for upload as the settings pages' preferences are: a sync's download replaces the device's preferences.
                FenlaNor.AMS.App.SyncParams.WritePendingUpload(dal, PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, PreferenceStringIds.CalendarData).RecordData);
            }
            DALContainer.Manager.SaveWithoutWaitingToComplete();
            // Load builds a new calendar for the selection over the current date window.
            Load();
        }

        #endregion

        #region Opening and making items

        private async Task OpenItemAsync(ICalendarItem item)
        {
            // A second tap while an item is opening is ignored; finally clears the flag whatever
            // happens.
            if (_calendarClickHandlerInProgress)
                return;
            _calendarClickHandlerInProgress = true;
            try
            {
                // Sessions, schedule items, assessments and grouped items each open their own way;
                // any other kind of item does nothing.
                switch (item)
                {
                    case SCPersonSessionCalendarItem sessionItem:
                        await OpenSessionAsync(sessionItem.PersonSession);
                        break;
                    case ScheduleItemCalendarItem scheduleItem:
                        await NavigationManager.GetNavigation().PushAsync(new PersonScheduleItemViewModel(DALContainer, scheduleItem.ScheduleItem));
                        break;
                    case AssessmentCalendarItem assessmentItem:
                        // The assessment opens for its first linked person, or for the user when
                        // it has no person links.
                        var personId = assessmentItem.AssessmentFieldPersons.Select(x => x.PersonId).DefaultIfEmpty(DALContainer.UserContext.User).First();
                        var model = await SelectAssessmentViewModel.GetEditAssessmentViewModel(DALContainer, assessmentItem.Assessment.TestId, personId,
                            Resolver.Resolve<IPlatformApp>(), AMSStrings, IFPFileStorageFactory.Get(), Reachability, false, false);
                        // A null model means no edit page could be made, and an error is shown
                        // instead.
                        if (model == null)
                            await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.UnknownAssessmentLayout, AMSStrings.OK);
                        else
                            await NavigationManager.GetNavigation().PushAsync(model);
                        break;
                    case GroupedCalendarItem groupedItem:
                        _selected = groupedItem;
                        using (var dal = DALContainer.OpenDAL())
                        {
                            // The sessions of one group open together on one page.
                            if (groupedItem.CalendarItemType == CalendarItemType.SCPersonSession)
                            {
                                var sessions = groupedItem.Items.OfType<SCPersonSessionCalendarItem>().Select(x => x.PersonSession).ToList();
                                // The group's first session is the current one on the page, with
                                // all of them alongside.
                                await OpenSessionsAsync(dal, sessions[0], sessions);
                            }
                            else
                            {
                                // For other grouped items the user ticks members, and only the
                                // first one ticked opens.
                                var picked = await GetSelectedCalendarItemsAsync(dal, groupedItem.Items, NavigationManager, AMSStrings.Select, _store, AMSStrings,
                                    new StoredFileImageUrlResolver(DALContainer.Preferences.GetStoredSiteId()));
                                if (picked.Count > 0)
                                {
                                    // The guard is cleared first, or the nested call would return
                                    // at once.
                                    _calendarClickHandlerInProgress = false;
                                    await OpenItemAsync(picked[0]);
                                }
                            }
                        }
                        break;
                }
            }
            finally
            {
                _calendarClickHandlerInProgress = false;
            }
        }

        private async Task OpenSessionAsync(SCPersonSession session)
        {
            using (var dal = DALContainer.OpenDAL())
            {
                // The sessions of the same batch (one session given to several calendars) open
                // together where they share its start, as the calendar shows them together; a
                // pasted copy on another day opens alone.
                var sessions = session.BatchId == NoId
                    ? new List<SCPersonSession> { session }
                    : SCPersonSessionOrm.FindAll(dal.Orm).Where(x => x.BatchId == session.BatchId && x.DateSession == session.DateSession)
                        .Select(x => x.PersonSessionId == session.PersonSessionId ? session : x).ToList();
                // The tapped instance takes its stored copy's place in the list, so the page works
                // on the object the calendar item holds; if FindAll did not return it, it is put
                // first.
                if (!sessions.Any(x => x.PersonSessionId == session.PersonSessionId))
                    sessions.Insert(0, session);
                await OpenSessionsAsync(dal, session, sessions);
            }
        }

        private async Task OpenSessionsAsync(IAppDataAccess dal, SCPersonSession current, List<SCPersonSession> sessions)
        {
            // Exercises and their fields are read for all the sessions at once and handed to the
            // page.
            var ids = sessions.Select(x => x.PersonSessionId).ToList();
            // Exercises are grouped per session and sorted by SortOrder; a session without
            // exercises has no key.
            var exercises = dal.GetSCEntitySessionExercisesByPersonSessionIds(ids)
                .GroupBy(x => x.PersonSessionId)
                .ToDictionary(x => x.Key, x => (IList<SCEntitySessionExercise>)x.OrderBy(y => y.SortOrder).ToList());
            // Fields are grouped per exercise and keyed by ExerciseFieldId; each exercise is
            // expected to hold one field per ExerciseFieldId, as ToDictionary throws on a
            // duplicate key.
            var fields = dal.GetSCEntitySessionExerciseFieldsByPersonSessionIds(ids)
                .GroupBy(x => x.EntitySessionExerciseId)
                .ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));
            // Opened for editing with the current selection and every session passed in.
            var model = new SCPersonSessionDetailViewModel(DALContainer, current, PageAction.Edit, _currentSelection, sessions, exercises, fields);
            // Once deleted, the session's page goes back to the calendar, which reloads on appearing.
            model.DeleteCompleted += async (s, e) => await NavigationManager.GetNavigation().PopAsync();
            await NavigationManager.GetNavigation().PushAsync(model);
        }

        /// <summary>
        /// A new session's page, once saved, goes back to the calendar, which reloads on appearing
        /// and shows the saved sessions; so they are not made again from that page.
        /// </summary>
        private async void NewSessionPage_Saved(object sender, TypedEventArgs<SCPersonSessionDetailViewModel.SavedCurrentAndAllSessions> e)
        {
            await NavigationManager.GetNavigation().PopAsync();
        }

        /// <summary>
        /// Makes a new session on the date for every selected calendar the user may edit and
        /// opens it; nothing is stored until that page saves it.
        /// </summary>
        private async Task NewItemAsync(DateTime date)
        {
            List<SCPersonSession> sessions;
            using (var dal = DALContainer.OpenDAL())
            {
                var entities = GetEditableEntities(dal, _currentSelection);
                // With no editable calendar an error is shown, and no numbers are taken.
                if (entities.Count == 0)
                {
                    await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.InsufficientPermission, AMSStrings.OK);
                    return;
                }

                var now = DateTime.UtcNow;
                // Today a session starts at the next full hour; on other days at nine.
                var start = date.Date.AddHours(date.Date == DateTime.Today ? Math.Min(DateTime.Now.Hour + 1, 23) : 9);
                // The length comes from the user's preference; zero or a negative value falls back
                // to 60 minutes.
                var minutes = new PersonPreferenceHelper(dal, DALContainer.UserContext).GetInt32(PreferenceInt32Ids.PersonSessionDefaultDurationMinutes);
                if (minutes <= 0)
                    minutes = 60;
                // One id per editable calendar, counting up from firstId: three calendars get
                // firstId, firstId + 1 and firstId + 2.
                var firstId = dal.GetNextNumber(AutoNumberType.SCPersonSession, entities.Count);
                // The type with the lowest SortOrder gives the session its type and name; with no
                // types stored, ProgramType is NoId and the name is the session text.
                var type = SCTypeOrm.FindAll(dal.Orm).OrderBy(x => x.SortOrder).FirstOrDefault();
                // PersonId holds the person id or the group calendar id, and EntityType tells
                // which.
                sessions = entities.Select((x, i) => new SCPersonSession
                {
                    PersonSessionId = firstId + i,
                    PersonId = x.Item1,
                    EntityType = (int)x.Item2,
                    DateSession = start,
                    DateSessionEnd = start.AddMinutes(minutes),
                    TimeMinutes = minutes,
                    ProgramType = type?.TypeId ?? NoId,
                    Name = type?.Name ?? AMSStrings.Session,
                    BatchId = NoId,
                    CreatedById = DALContainer.UserContext.User,
                    UpdatedById = DALContainer.UserContext.User,
                    DateCreated = now,
                    DateUpdated = now
                }).ToList();
            }

            // The first session is the current one, and empty exercise and field maps start the
            // page blank.
            var model = new SCPersonSessionDetailViewModel(DALContainer, sessions[0], PageAction.Add, _currentSelection, sessions,
                new Dictionary<int, IList<SCEntitySessionExercise>>(), new Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>>());
            // Saving to the service and saving to the cache both close the new page.
            model.SaveToServiceCompleted += NewSessionPage_Saved;
            model.SaveToCacheCompleted += NewSessionPage_Saved;
            await NavigationManager.GetNavigation().PushAsync(model);
        }

        /// <summary>
        /// Lets the user tick members of a grouped item; the task ends when the sheet reports
        /// done, with the items ticked (none when the sheet offers nothing).
        /// </summary>
        public static async Task<List<ICalendarItem>> GetSelectedCalendarItemsAsync(IAppDataAccess dal, List<ICalendarItem> items, INavigationManager navigationManager,
            string title, SiteParametersContext store, IAMSStrings amsStrings, StoredFileImageUrlResolver imageUrlResolver)
        {
            var result = new List<ICalendarItem>();
            var group = new Grouping<string, ICheckableItem>(title);
            var lookup = new Dictionary<ICheckableItem, ICalendarItem>();
            var people = PersonOrm.FindAll(dal.Orm).ToDictionary(x => x.PersonId);
            var groupCalendars = SCGroupCalendarOrm.FindAll(dal.Orm).ToDictionary(x => x.SCGroupCalendarId);
            foreach (var item in items)
            {
                var text = item.Title;
                var image = item.ImageUrl;
                if (item is SCPersonSessionCalendarItem sessionItem)
                {
                    text = GetEntityName(sessionItem.PersonSession, people, groupCalendars, amsStrings);
                    image = GetEntityImageUrl(sessionItem.PersonSession, people, groupCalendars, imageUrlResolver);
                }
                // The value is the item's position, 0 for the first and 1 for the next; the
                // description shows the start in the general short date and time pattern.
                var checkable = new IntCheckableItem(text, lookup.Count) { Image = image ?? string.Empty, Description = item.StartDate.ToString("g") };
                lookup[checkable] = item;
                group.Add(checkable);
            }
            // With nothing to offer, the empty list returns without showing the sheet.
            if (lookup.Count == 0)
                return result;

            // The done handler completes this task, so the caller resumes only once the sheet is
            // closed and the result is filled.
            var taskCompletionSource = new TaskCompletionSource<List<ICalendarItem>>();
            var model = new SelectableItemViewModel(new RangeObservableCollection<Grouping<string, ICheckableItem>> { group }, title, store, amsStrings.Search);
            SelectableItemViewModel.DoneEventHandler handler = null;
            handler = new SelectableItemViewModel.DoneEventHandler(async (sender, e) =>
            {
                ((SelectableItemViewModel)sender).OnDone -= handler;
                await navigationManager.GetNavigation().PopModalFormSheetAsync();
                // Ticked entries are mapped back through lookup; any entry not in it is skipped.
                foreach (var checkedItem in e.Item.SelectMany(x => x).Where(x => x.Checked))
                {
                    ICalendarItem calendarItem;
                    if (lookup.TryGetValue(checkedItem, out calendarItem))
                        result.Add(calendarItem);
                }
                taskCompletionSource.TrySetResult(result);
            });
            model.OnDone += handler;
            await navigationManager.GetNavigation().PushModalFormSheetAsync(model, "SelectableItemPage");
            // The result comes from the done handler, not from the push.
            return await taskCompletionSource.Task;
        }

        #endregion

        #region Static helpers

        /// <summary>
        /// The people and group calendars a selection sheet offers.
        /// </summary>
        public class Selection
        {
            public List<int> PersonIds { get; } = new List<int>();
            public List<int> GroupCalendarIds { get; } = new List<int>();
        }

        /// <summary>
        /// An empty interval of the scheduler that was tapped.
        /// </summary>
        public class Timeslot
        {
            public DateTime Start { get; set; }
            public DateTime End { get; set; }
            public bool AllDay { get; set; }
        }

        public static DateTime StartOfWeek(DateTime date, DayOfWeek startOfWeek)
        {
            // Adding 7 keeps the remainder from going negative: a Sunday with Monday as the start
            // gives (7 + (0 - 1)) % 7 = 6, six days back to Monday; a Wednesday gives 2.
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            // The time of day is dropped, so the result is midnight.
            return date.Date.AddDays(-diff);
        }

        public static string IndividualCalendars(IAMSStrings amsStrings) => amsStrings.Individual + " " + amsStrings.Calendars;
        public static string GroupCalendars(IAMSStrings amsStrings) => amsStrings.Group + " " + amsStrings.Calendars;

        /// <summary>
        /// A stored preference value held as JSON; the default of T when none is stored or it
        /// cannot be read.
        /// </summary>
        public static T GetValue<T>(PersonPreferenceHelper helper, PreferenceStringIds preference)
        {
            var json = helper.GetString(preference);
            // Empty or whitespace text, including what SetValue writes for null, gives default(T).
            if (string.IsNullOrWhiteSpace(json))
                return default(T);
            try
            {
                // JSON that cannot be read also gives default(T); exceptions other than
                // JsonException reach the caller.
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        public static void SetValue<T>(PersonPreferenceHelper helper, PreferenceStringIds preference, T value)
        {
            // Null is stored as an empty string, which GetValue reads back as the default.
            helper.SetString(preference, value == null ? string.Empty : JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// The ids of a comma-separated preference such as the hidden calendars ("-2,5"); parts
        /// that are not whole numbers are skipped.
        /// </summary>
        public static List<int> ParseCalendarPreference(string value)
        {
            var result = new List<int>();
            if (string.IsNullOrWhiteSpace(value))
                return result;
            // Commas, semicolons, spaces and brackets all separate ids, so "[3; x 7]" gives 3 and
            // 7.
            foreach (var part in value.Split(new[] { ',', ';', ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (int.TryParse(part, out id))
                    result.Add(id);
            }
            return result;
        }

        /// <summary>
        /// Keeps the person filter chosen for the calendar's people, read back by
        /// PersonFilterOptions.GetFiltersForCalendar.
        /// </summary>
        public static void SetFilterPreferences(PersonPreferenceHelper helper, PersonFilterOptions options)
        {
            // Each option goes to its own preference id; ShowMode is stored as its int value.
            helper.SetInt32(PreferenceInt32Ids.CalendarGroup, options.GroupId);
            helper.SetInt32(PreferenceInt32Ids.CalendarRole, options.RoleId);
            helper.SetBoolean(PreferenceBooleanIds.AppCurrentGroupMembersOnly, options.CurrentGroupMembersOnly);
            helper.SetBoolean(PreferenceBooleanIds.AppIncludeUsersInNoGroups, options.IncludeUsersInNoGroups);
            helper.SetInt32(PreferenceInt32Ids.CalendarShowMode, (int)options.ShowMode);
        }

        /// <summary>
        /// The people whose calendars can be shown: the user first, then everyone else on the
        /// device by name; those in selectedPersonIds are ticked.
        /// </summary>
        public static IEnumerable<IntCheckableItem> GetPersonCheckableItems(IDataAccess dal, int siteId, int userId, IList<int> selectedPersonIds)
        {
            var resolver = new StoredFileImageUrlResolver(siteId);
            // The user sorts first with key 0, everyone else with 1 and then by name; a null
            // selectedPersonIds ticks nobody.
            return PersonOrm.FindAll(dal.Orm)
                .OrderBy(x => x.PersonId == userId ? 0 : 1)
                .ThenBy(x => PersonHelper.GetName(x))
                .Select(x => (IntCheckableItem)new PersonCheckableItem
                {
                    Text = PersonHelper.GetName(x),
                    Value = x.PersonId,
                    Image = resolver.GetImagePathFromStoredFileId(x.PortraitSquareFileId),
                    Checked = selectedPersonIds != null && selectedPersonIds.Contains(x.PersonId)
                })
                .ToList();
        }

        /// <summary>
        /// The group calendars on the device, by name.
        /// </summary>
        public static IEnumerable<IntCheckableItem> GetGroupCalendarItems(IDataAccess dal, int siteId)
        {
            var resolver = new StoredFileImageUrlResolver(siteId);
            return SCGroupCalendarOrm.FindAll(dal.Orm)
                .OrderBy(x => x.Name)
                .Select(x => (IntCheckableItem)new SCGroupCalendarCheckableItem
                {
                    // A group calendar whose Image is NoId gets an empty image path; its colours
                    // carry through to the row.
                    Text = x.Name,
                    Value = x.SCGroupCalendarId,
                    Image = x.Image == NoId ? string.Empty : resolver.GetImagePathFromStoredFileId(x.Image),
                    BackgroundColorArgb = x.BackgroundColor,
                    TextColorArgb = x.ForegroundColor
                })
                .ToList();
        }

        /// <summary>
        /// The sessions of a grouped item, under "Individual calendars" and "Group calendars",
        /// each named after the person or group calendar it belongs to.
        /// </summary>
        public static List<IGrouping<string, IListItem>> GetCalendarCheckableItems(int siteId, IAMSStrings amsStrings, GroupedCalendarItem groupedCalendarItem, IDataAccess dal)
        {
            var resolver = new StoredFileImageUrlResolver(siteId);
            var people = PersonOrm.FindAll(dal.Orm).ToDictionary(x => x.PersonId);
            var groupCalendars = SCGroupCalendarOrm.FindAll(dal.Orm).ToDictionary(x => x.SCGroupCalendarId);
            // Only session members of the group are listed; other kinds of item in it are dropped.
            var sessions = groupedCalendarItem.Items.OfType<SCPersonSessionCalendarItem>().Select(x => x.PersonSession).ToList();

            var result = new List<IGrouping<string, IListItem>>();
            // Sessions with EntityType Person go under individual calendars and every other type
            // under group calendars; each list is sorted by Text.
            var individual = sessions.Where(x => x.EntityType == (int)SCPersonSessionEntityType.Person)
                .Select(x => (IListItem)new SCPersonSessionListItem(x, GetEntityName(x, people, groupCalendars, amsStrings), x.Name, GetEntityImageUrl(x, people, groupCalendars, resolver)))
                .OrderBy(x => x.Text)
                .ToList();
            // Empty sections are left out, so the result has zero, one or two groups.
            if (individual.Count > 0)
                result.Add(new Grouping<string, IListItem>(IndividualCalendars(amsStrings), individual));
            var group = sessions.Where(x => x.EntityType != (int)SCPersonSessionEntityType.Person)
                .Select(x => (IListItem)new SCPersonSessionListItem(x, GetEntityName(x, people, groupCalendars, amsStrings), x.Name, GetEntityImageUrl(x, people, groupCalendars, resolver)))
                .OrderBy(x => x.Text)
                .ToList();
            if (group.Count > 0)
                result.Add(new Grouping<string, IListItem>(GroupCalendars(amsStrings), group));
            return result;
        }

        private static string GetEntityName(SCPersonSession session, Dictionary<int, Person> people, Dictionary<int, SCGroupCalendar> groupCalendars, IAMSStrings amsStrings)
        {
            Person person;
            SCGroupCalendar groupCalendar;
            // A person session's PersonId is looked up among people; for any other type the same
            // PersonId is looked up as a group calendar id.
            if (session.EntityType == (int)SCPersonSessionEntityType.Person && people.TryGetValue(session.PersonId, out person))
                return PersonHelper.GetName(person);
            if (session.EntityType != (int)SCPersonSessionEntityType.Person && groupCalendars.TryGetValue(session.PersonId, out groupCalendar))
                return groupCalendar.Name;
            // An id found in neither map gives the unknown text.
            return amsStrings.Unknown;
        }

        private static string GetEntityImageUrl(SCPersonSession session, Dictionary<int, Person> people, Dictionary<int, SCGroupCalendar> groupCalendars, StoredFileImageUrlResolver resolver)
        {
            Person person;
            SCGroupCalendar groupCalendar;
            if (session.EntityType == (int)SCPersonSessionEntityType.Person && people.TryGetValue(session.PersonId, out person))
                return resolver.GetImagePathFromStoredFileId(person.PortraitSquareFileId);
            // A group calendar whose Image is NoId has no picture, like an unknown entity; both
            // give an empty string.
            if (session.EntityType != (int)SCPersonSessionEntityType.Person && groupCalendars.TryGetValue(session.PersonId, out groupCalendar) && groupCalendar.Image != NoId)
                return resolver.GetImagePathFromStoredFileId(groupCalendar.Image);
            return string.Empty;
        }

        /// <summary>
        /// The navigation bar colours of a session's page: the colours of its calendar item type,
        /// with a status bar readable on that background.
        /// </summary>
        public static NavColors GetNavColor(IDataAccess dal, SiteParametersContext store, SCPersonSession session)
        {
            // The manager loads just this one session before its properties are asked for.
            var manager = new CalendarItemPropertiesManager(dal, store);
            manager.LoadSessions(new[] { session });
            var properties = manager.GetPropertiesForSCPersonSession(session);
            // With no properties found, the bar is black on white.
            var backColor = properties?.BackgroundColor ?? FPColor.White;
            var textColor = properties?.ForegroundColor ?? FPColor.Black;
            return new NavColors
            {
                BackColor = backColor,
                TextColor = textColor,
                StatusBarStyle = GetStatusBarStyle(backColor),
                TodayBackColor = textColor,
                TodayTextColor = backColor
            };
        }

        /// <summary>
        /// White status bar text on a dark background, dark text on a light one (by perceived
        /// brightness of the ARGB colour).
        /// </summary>
        private static StatusBarStyle GetStatusBarStyle(int argb)
        {
            // Masking after each shift drops alpha and still gives the right bytes when alpha
            // makes the int negative.
            var r = (argb >> 16) & 0xFF;
            var g = (argb >> 8) & 0xFF;
            var b = argb & 0xFF;
            // For example 0xFF336699 gives r 51, g 102 and b 153, and (15249 + 59874 + 17442) /
            // 1000 = 92, below 128, so white status bar text.
            var brightness = (r * 299 + g * 587 + b * 114) / 1000;
            return brightness < 128 ? StatusBarStyle.WhiteText : StatusBarStyle.DarkText;
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
