/*
 * Offers the people the signed-in user may pick, read from the local store. Load works out the
 * role ids open through the allowed show modes (cut down to AllowedRoleIds), reads those persons,
 * drops the disallowed ones, sorts them by last then first name and builds _allPersonItems. Filter
 * then applies the filter options, group ids and role filter, and regroups the result by initial
 * into FilteredPersonItems. _allPersonItems is the shared state: null means not loaded, and the
 * AllowedRoleIds setter, SearchText, OnAppearing and Filter each check it to choose between a full
 * Load and a Filter. In single-select a tap hands a one-element id list to
 * SelectedPersonItemChanged; in multi-select the ticks build up in SelectedPersonItems until
 * SelectCommand hands them on.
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
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The person picker of assessments, medical and profiles: the people the signed-in user may
    /// see, narrowed by the caller's limits (show modes, roles, person ids) and by the user's
    /// filters and search, in groups by the first letter of the last name. A tap on a person (or,
    /// in multi-select, the select button) hands the chosen person ids to SelectedPersonItemChanged.
    /// </summary>
    public class SelectPersonViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        /// <summary>
        /// The caller's object; the AllowedRoleIds setter writes into it.
        /// </summary>
        private SelectPersonParams _params;
        /// <summary>
        /// Taken from the caller's FilterOptions, or new; it also holds the search text, and
        /// ShowFilters replaces it.
        /// </summary>
        private PersonFilterOptions _options;
        /// <summary>
        /// The caller's allowed modes, or the store's default modes when the caller gives none or
        /// an empty list.
        /// </summary>
        private IList<AssessmentDefaultShowMode> _showModes;
        private SiteParametersContext _store;
        /// <summary>
        /// Rebuilt by every Load and read by Filter.
        /// </summary>
        private PersonInfoCache _cache;
        /// <summary>
        /// Null until Load runs; the AllowedRoleIds setter clears it so that the next Load, Filter
        /// or appearance reads the store again.
        /// </summary>
        private IList<PersonListItem> _allPersonItems;
        private bool _isBusy;
        private bool _isMultiSelectEnabled;
        private PersonListItem _selectedPersonItem;
        private ICommand _itemTappedCommand;
        private ICommand _selectCommand;
        private ICommand _toggleMultiSelectCommand;
        private ICommand _showFilters;
        private ICommand _searchCommand;
        private ICommand _cancelCommand;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; private set; }

        public event EventHandler<TypedEventArgs<IList<int>>> SelectedPersonItemChanged;

        /// <summary>
        /// A value the caller keeps with the picker (the layout a new assessment is for).
        /// </summary>
        public int TagId { get; set; }

        /// <summary>
        /// Shown modally over a field (the person picker control): a cancel closes it.
        /// </summary>
        public bool IsModal { get; set; }

        public string BackButtonText { get; set; }

        /// <summary>
        /// Roles the people must hold; null for no limit beyond the show modes.
        /// </summary>
        public IList<int> AllowedRoleIds
        {
            get { return _params.AllowedRoleIds; }
            // Clearing the list forces a reload with the new roles; the setter does not reload by
            // itself.
            set { _params.AllowedRoleIds = value; _allPersonItems = null; }
        }

        public string Title => _params.Title;
        public string SelectText => string.IsNullOrEmpty(_params.SelectText) ? AMSStrings.Select : _params.SelectText;
        public string FilterText => AMSStrings.Filter;
        public string MultiselectText => AMSStrings.Multiselect;
        public string CancelText => AMSStrings.Cancel;
        public string SearchDotDotDotText => AMSStrings.SearchDotDotDot;
        public string NoUsersFoundText => AMSStrings.NoUsersFound;
        public int SiteBackgroundColor => _store.IOSAssessmentEntryAppContentBackgroundColor;
        public int SiteTextColor => _store.IOSAssessmentEntryAppContentTextColor;

        public bool AllowMultiSelect => _params.AllowMultiSelect;

        public bool IsMultiSelectEnabled
        {
            get { return _isMultiSelectEnabled; }
            set { _isMultiSelectEnabled = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public string SearchText
        {
            get { return _options.SearchText; }
            set
            {
                _options.SearchText = value ?? string.Empty;
                OnPropertyChanged();
                // Before the first load the text is only stored; the Filter at the end of Load
                // applies it later.
                if (_allPersonItems != null)
                {
                    Filter();
                }
            }
        }

        /// <summary>
        /// Every person the picker may offer, before filters and search; loaded on first use.
        /// </summary>
        public IList<PersonListItem> AllPersonItems
        {
            get
            {
                // Reading this property before loading runs a synchronous Load.
                if (_allPersonItems == null)
                {
                    Load();
                }
                return _allPersonItems;
            }
        }

        public RangeObservableCollection<Grouping<string, PersonListItem>> FilteredPersonItems { get; private set; }

        /// <summary>
        /// The people ticked in multi-select.
        /// </summary>
        public ObservableCollection<object> SelectedPersonItems { get; private set; }

        public bool HasItems => FilteredPersonItems.Any(x => x.Count > 0);

        /// <summary>
        /// The list's selection in single-select: choosing a person hands it on at once.
        /// </summary>
        public PersonListItem SelectedPersonItem
        {
            get { return _selectedPersonItem; }
            set
            {
                _selectedPersonItem = value;
                OnPropertyChanged();
                // In multi-select the value is only stored; ticking goes through
                // ItemTappedCommand.
                if (value != null && !IsMultiSelectEnabled)
                {
                    // In single-select the command hands the person on and then clears the field,
                    // so the list selection resets.
                    ItemTappedCommand.Execute(value);
                }
            }
        }

        public SelectPersonViewModel(DbAccessLayerContainer dalContainer, SelectPersonParams selectPersonParams)
        {
            DALContainer = dalContainer;
            _params = selectPersonParams;
            _store = dalContainer.UserContext.GetStore();
            _options = selectPersonParams.FilterOptions ?? new PersonFilterOptions();
            _showModes = selectPersonParams.AllowedShowModes != null && selectPersonParams.AllowedShowModes.Count > 0
                ? selectPersonParams.AllowedShowModes
                : AssessmentHelper.GetShowModes(_store);
            // Multi-select starts on only when it is allowed and either the caller asks for it or
            // single-select is not allowed. For example, AllowMultiSelect true with
            // AllowSingleSelect false starts it on even when IsMultiSelectEnabled is false.
            _isMultiSelectEnabled = selectPersonParams.AllowMultiSelect && (selectPersonParams.IsMultiSelectEnabled || !selectPersonParams.AllowSingleSelect);
            FilteredPersonItems = new RangeObservableCollection<Grouping<string, PersonListItem>>();
            SelectedPersonItems = new ObservableCollection<object>();
            BackButtonText = AMSStrings.Back;
        }

        /// <summary>
        /// The filters in use; a caller changing them calls Filter to apply them.
        /// </summary>
        public PersonFilterOptions GetFilters()
        {
            return _options;
        }

        /// <summary>
        /// Later appearances only filter again without reading the store, so people changed
        /// elsewhere show only after a Load.
        /// </summary>
        public Task OnAppearing()
        {
            if (_allPersonItems == null)
            {
                IsBusy = true;
                Load();
                IsBusy = false;
            }
            else
            {
                Filter();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads the people from the local store: those the user's role may see within the allowed
        /// roles and person ids, less the disallowed ones; then applies the filters.
        /// </summary>
        public void Load()
        {
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                UserContext userContext = DALContainer.UserContext;
                int siteId = DALContainer.Preferences.GetStoredSiteId();
                _cache = PersonListItem.GetPersonHelper(dal, userContext, _store);
                // Show mode to role ids for this site, handed to the item builder together with
                // the cache.
                Dictionary<AssessmentDefaultShowMode, HashSet<int>> showModeToRoleIds = AssessmentHelper.GetShowModeToRoleIdsDictionary(dal, userContext, siteId);

                RoleCache roleCache = RoleManager.GetCache(dal.Orm);
                AssetAccessCache assetAccessCache = AssetAccessManager.GetCache(dal.Orm);
                // The union of the role ids each show mode opens to the user's role. For example,
                // modes giving {1, 2} and {2, 5} yield {1, 2, 5}; with AllowedRoleIds {2, 9} this
                // becomes {2}.
                HashSet<int> roleIds = new HashSet<int>(_showModes.SelectMany(x => roleCache.GetRoleIdsByShowMode(assetAccessCache, userContext.Role, x)));
                if (_params.AllowedRoleIds != null)
                {
                    roleIds.IntersectWith(_params.AllowedRoleIds);
                }

                // The search text is left empty here because Filter applies the search to the
                // loaded items.
                Person[] persons = dal.GetCommonPersons(userContext.ToRoleMember(), _store, new GetCommonPersonsParams
                {
                    PersonIds = _params.AllowedPersonIds ?? new List<int> { -1 },
                    RoleIds = roleIds,
                    RegionIds = new HashSet<int>(),
                    SearchText = string.Empty,
                    // -1: no gender filter.
                    Genders = new[] { -1 },
                    IncludeSelf = true
                }, null, null);

                // A null DisallowedPersonIds removes nobody; the sort by last and then first name
                // fixes the order the items are built in.
                IList<Person> allowed = persons
                    .Where(x => _params.DisallowedPersonIds == null || !_params.DisallowedPersonIds.Contains(x.PersonId))
                    .OrderBy(x => x.LastName).ThenBy(x => x.FirstName)
                    .ToList();
                _allPersonItems = PersonListItem.GetPersonItems(allowed, siteId, _options, showModeToRoleIds, _cache);

                // The ticks are rebuilt from the caller's SelectedPersonIds on each Load, so ticks
                // made in the picker are lost on a reload.
                SelectedPersonItems.Clear();
                foreach (PersonListItem item in _allPersonItems.Where(x => _params.SelectedPersonIds != null && _params.SelectedPersonIds.Contains(x.Value)))
                {
                    SelectedPersonItems.Add(item);
                }

                // Filtering reuses the session Load already has open.
                Filter(dal);
            }
        }

        /// <summary>
        /// Applies the filters and the search to the people loaded.
        /// </summary>
        public void Filter()
        {
            // Filtering before any load runs a full Load, which ends in a Filter.
            if (_allPersonItems == null)
            {
                Load();
                return;
            }
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                Filter(dal);
            }
        }

        private void Filter(IDataAccess dal)
        {
            UserContext userContext = DALContainer.UserContext;
            // The group ids come either from the filter's chosen group or from the groups chosen
            // in Settings.
            IList<int> groupIds = GetFilterGroupIds(_options, new PersonPreferenceHelper(dal, userContext), dal, userContext, _store);
            // The role ids for the show mode chosen in the filters, within the allowed modes and
            // roles.
            HashSet<int> filterRoleIds = SelectAssessmentViewModel.GetFilterRoleIds(dal, userContext.Role, _options.ShowMode, _showModes, _params.AllowedRoleIds);
            IList<PersonListItem> filtered = PersonFilterOptions.GetFilteredPersonItems(userContext, _allPersonItems, _options, groupIds, filterRoleIds, _cache);

            IList<Grouping<string, PersonListItem>> groups = filtered
                .GroupBy(x => string.IsNullOrEmpty(x.LastName) ? "#" : x.LastName.Substring(0, 1).ToUpperInvariant())
                .Select(x => new Grouping<string, PersonListItem>(x.Key, x))
                .ToList();

            FilteredPersonItems.BeginTransaction();
            FilteredPersonItems.Clear();
            foreach (Grouping<string, PersonListItem> group in groups)
            {
                FilteredPersonItems.Add(group);
            }
            FilteredPersonItems.CommitTransactionDirty();
            // The collection's own notifications do not raise HasItems, so it is raised here.
            OnPropertyChanged(nameof(HasItems));
        }

        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = _commandFactory.Create(nothing => Filter()));
            }
        }

        /// <summary>
        /// A person tapped: in single-select it is the choice; in multi-select it is ticked or
        /// unticked.
        /// </summary>
        public ICommand ItemTappedCommand
        {
            get
            {
                return _itemTappedCommand ?? (_itemTappedCommand = _commandFactory.Create(parameter =>
                {
                    PersonListItem item = parameter as PersonListItem;
                    // Any parameter that is not a PersonListItem is ignored.
                    if (item == null)
                        return;

                    if (IsMultiSelectEnabled)
                    {
                        if (SelectedPersonItems.Contains(item))
                            SelectedPersonItems.Remove(item);
                        else
                            SelectedPersonItems.Add(item);
                    }
                    else if (_params.AllowSingleSelect)
                    {
                        // In single-select the choice is handed on as a one-element list; with
                        // single-select not allowed and multi-select off, a tap does nothing.
                        SelectedPersonItemChanged?.Invoke(this, new TypedEventArgs<IList<int>>(new List<int> { item.Value }));
                        // The field is cleared directly because the setter would run this command
                        // again; the property is raised so that the list drops its selection.
                        _selectedPersonItem = null;
                        OnPropertyChanged(nameof(SelectedPersonItem));
                    }
                }));
            }
        }

        /// <summary>
        /// Hands on the people ticked in multi-select; none is refused unless the caller allows
        /// choosing nobody.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return _selectCommand ?? (_selectCommand = _commandFactory.Create(async nothing =>
                {
                    // OfType skips anything that is not a person item, and the ids keep the order
                    // the people were ticked in.
                    IList<int> personIds = SelectedPersonItems.OfType<PersonListItem>().Select(x => x.Value).ToList();
                    // An empty choice is refused with an alert unless the caller allows choosing
                    // nobody, in which case an empty list is handed on.
                    if (personIds.Count == 0 && !_params.AllowNoPersonSelection)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.PleaseSelectAtLeastOnePerson, AMSStrings.OK);
                        return;
                    }
                    SelectedPersonItemChanged?.Invoke(this, new TypedEventArgs<IList<int>>(personIds));
                }));
            }
        }

        public ICommand ToggleMultiSelectCommand
        {
            get
            {
                return _toggleMultiSelectCommand ?? (_toggleMultiSelectCommand = _commandFactory.Create(nothing =>
                {
                    // The toggle works only when both modes are allowed; turning multi-select off
                    // drops every tick.
                    if (_params.AllowMultiSelect && _params.AllowSingleSelect)
                    {
                        IsMultiSelectEnabled = !IsMultiSelectEnabled;
                        if (!IsMultiSelectEnabled)
                        {
                            SelectedPersonItems.Clear();
                        }
                    }
                }));
            }
        }

        public ICommand ShowFilters
        {
            get
            {
                return _showFilters ?? (_showFilters = _commandFactory.Create(async nothing =>
                {
                    // The filter page starts from the current options, show modes and allowed
                    // roles.
                    var model = new PersonFilterOptionsViewModel(DALContainer, _options, _showModes, false, _params.AllowedRoleIds);
                    PersonFilterOptionsViewModel.PersonFilterOptionsChangedEventHandler handler = null;
                    // The handler removes itself on the first change, so one filter page applies
                    // its options once.
                    handler = async (s, e) =>
                    {
                        model.PersonFilterOptionsChanged -= handler;
                        await NavigationManager.GetNavigation().PopModalAsync();
                        // The search text is carried over because the options from the page
                        // replace _options entirely.
                        e.Options.SearchText = _options.SearchText;
                        _options = e.Options;
                        // Only a Filter runs; the store is not read again.
                        Filter();
                    };
                    model.PersonFilterOptionsChanged += handler;
                    await NavigationManager.GetNavigation().PushModalAsync(model);
                }));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = _commandFactory.Create(async nothing =>
                {
                    // IsModal decides whether a modal pop or a normal pop closes the picker.
                    if (IsModal)
                        await NavigationManager.GetNavigation().PopModalAsync();
                    else
                        await NavigationManager.GetNavigation().PopAsync();
                }));
            }
        }

        /// <summary>
        /// The groups offered for filtering: the groups the user may see, or, when the user has
        /// chosen visible groups in Settings, those of them.
        /// </summary>
        public static IList<Group> GetVisibleGroups(IDataAccess dal, UserContext userContext, SiteParametersContext store)
        {
            // Groups of every combined type, active or not, that need membership today, with
            // descendants included.
            Group[] groups = dal.GetCommonGroups(userContext.ToRoleMember(), store, null, new GetCommonGroupsParams
            {
                ActiveOnly = false,
                GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
                GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
                CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
                GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
                GroupTypes = new CodeId_GroupType[] { CodeId_GroupType.AllCombined },
                RequireMembershipToday = true,
                IncludeAncestors = false,
                IncludeDescendants = true,
            });
            // The group ids chosen in Settings, read from a comma-separated preference.
            IList<int> visibleGroupIds = new PersonPreferenceHelper(dal, userContext).GetInt32CSVArray(PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds);
            // An empty preference keeps every group; the result is sorted by name.
            return groups.Where(x => visibleGroupIds.Count == 0 || visibleGroupIds.Contains(x.GroupId)).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// The groups people are filtered by: the group chosen in the filters, or with none chosen
        /// the groups chosen in Settings (none there: no group filter, an empty list).
        /// </summary>
        public static IList<int> GetFilterGroupIds(PersonFilterOptions options, PersonPreferenceHelper preferences, IDataAccess dal, UserContext userContext, SiteParametersContext store)
        {
            // The code treats a GroupId of -1 as no group chosen in the filters.
            if (options.GroupId != -1)
            {
                return new List<int> { options.GroupId };
            }
            IList<int> visibleGroupIds = preferences.GetInt32CSVArray(PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds);
            if (visibleGroupIds.Count == 0)
            {
                return new List<int>();
            }
            // GetVisibleGroups reads the same preference again and returns only the Settings
            // groups the user can still see.
            return GetVisibleGroups(dal, userContext, store).Select(x => x.GroupId).ToList();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
