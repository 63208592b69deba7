/*
 * Backs a screen that lists assessments stored on the device, grouped by test date, and opens a
 * chosen one for editing. OnAppearing or the previous-assessments command first queues a server
 * sync for the current date window when the network is available. Load then reads the local rows
 * into a full list, and the filters in the shared options object narrow that list into the bound
 * grouped collection. The filter dialog and the search command only rebuild from that list. Static
 * helpers build the sync request and its SQL, resolve role filters, and pick a wizard or tablet
 * layout model for an assessment.
 */
using DevExpress.XamarinForms.Core;
using DalneTor;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.Metadata;
using DalneTor.Playlist;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using DalneTor.Drawing;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.Helpers;
using System.Windows.Input;
using DalneTor.GameAnalysis.MatchView;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Layout = FenlaNor.AMS.Metadata.Layout;
using FenlaNor.AMS.SC;

namespace AMSApp.ViewModels
{
	public partial class SelectAssessmentViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        /// <summary>
        /// Every assessment row Load read for the current date window, before filtering; the search
        /// and filter paths work only from this list.
        /// </summary>
        IList<AssessmentItem> _allAssessmentItems;
        /// <summary>
        /// Collection bound to the view, with one group per test date;
        /// UpdateFilteredAssessmentItems changes it in place, and the property is only set in the
        /// constructor.
        /// </summary>
        RangeObservableCollection<Grouping<string, AssessmentItem>> _filteredAssessmentItems;
        ICommand _sync;
        ICommand _searchCommand;
        AssessmentItem _selectedAssessmentItem;
        DbAccessLayerContainer _dalContainer;
        bool _isBusy;
        /// <summary>
        /// Filter options shared by SearchText, the filter dialog, Load and GetFilteredItems;
        /// SetFilters replaces the whole object.
        /// </summary>
        PersonFilterOptions _options;
        IList<AssessmentDefaultShowMode> _availableShowModes;
        /// <summary>
        /// Site settings read once in the constructor; the colour, threshold and date-window
        /// properties all read it, so it must be set before the view binds.
        /// </summary>
        SiteParametersContext _store;
        PersonInfoCache _cache;
        private IPlatformApp _signInManager = Resolver.Resolve<IPlatformApp>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        public IPlatformApp SignInManager { get { return _signInManager; } set { _signInManager = value; } }
        public IReachability Reachability { get { return _reachability; } set { _reachability = value; } }
        public INavigationManager NavigationManager { get; set; }
        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public string NoAssessmentsFoundText { get { return AMSStrings.NoAssessmentsFound; } }
        public string SearchDotDotDotText { get { return AMSStrings.SearchDotDotDot; } }
        public string SyncText { get { return AMSStrings.Sync; } }
        public string SyncHelpText { get { return AMSStrings.SyncHelpText; } }
        public string FilterText { get { return AMSStrings.Filter; } }
        public string FilterHelpText { get { return AMSStrings.FilterHelpText; } }
        public string SearchBarText { get { return AMSStrings.SearchBar; } }
        public ICommand SelectAssessmentCommand { get; protected set; }
        /// <summary>
        /// Only stores the options and copies their dates out to FromDate and ToDate; nothing here
        /// rebuilds the list, which changes on the next Load or search.
        /// </summary>
        public void SetFilters(PersonFilterOptions options)
        {
            _options = options;
            FromDate = options.FromDate;
            ToDate = options.ToDate;
        }
        public int SiteBackgroundColor { get { return _store.IOSAssessmentEntryAppContentBackgroundColor; } }
        public int SiteTextColor { get { return _store.IOSAssessmentEntryAppContentTextColor; } }
        public ICommand Sync
        {
            get
            {
                // Built on first read and cached, so every binding gets the same command instance.
                _sync = _sync ??
                    _commandFactory.Create(async s =>
                    {
                        await SyncHelper.Sync(_dalContainer, Reachability,
                            NavigationManager.GetDialog(), AMSStrings);
                    });
                return _sync;
            }
        }
        public ICommand SearchCommand
        {
            get
            {
                _searchCommand = _searchCommand ??
                    _commandFactory.Create(s =>
                    {
                        // Refilters the in-memory list with the current search text, without any
                        // server fetch or new read of assessment rows.
                        using (var dal = DALContainer.OpenDAL())
                            UpdateFilteredAssessmentItems(dal);
                    });
                return _searchCommand;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public AssessmentItem SelectedAssessmentItem
        {
            get { return _selectedAssessmentItem; }
            set
            {
                _selectedAssessmentItem = value;
                OnPropertyChanged("SelectedAssessmentItem");
            }
        }
        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set { _dalContainer = value; OnPropertyChanged("DALContainer"); }
        }
        public ICommand ShowFilters { get; set; }
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public string SearchText
        {
            // Reads and writes through the current options object, so after SetFilters it reflects
            // the new options' text.
            get { return _options.SearchText; }
            set
            {
                _options.SearchText = value;
                OnPropertyChanged("SearchText");
            }
        }
        public RangeObservableCollection<Grouping<string, AssessmentItem>>  FilteredAssessmentItems
        {
            get { return _filteredAssessmentItems; }
            set
            {
                _filteredAssessmentItems = value;
                OnPropertyChanged("FilteredAssessmentItems");
            }
        }
        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged("IsBusy"); }
        }
        public string Title { get { return AMSStrings.SelectAssessment; } }

        /// <summary>
        /// Returns a WizardModel when the assessment's layout has wizards. Otherwise it returns a
        /// LayoutViewModel only on a tablet with canUseDefaultLayout set, and null in every other
        /// case, including when the assessment is not found.
        /// </summary>
        static public async Task<object> GetEditAssessmentViewModel(DbAccessLayerContainer dalContainer, int assessmentId, int personId, IPlatformApp platformApp,
            IAMSStrings amsStrings, IFPFileStorage fileStorage, IReachability reachability, bool isCopy, bool canUseDefaultLayout)
        {
            Assessment assessment;
            AssessmentValueStore valueStore = null;
            var hasWizards = false;
            Layout layout = null;
            using (var dal = dalContainer.OpenDAL())
            { 
                assessment = new Assessment();
                if (AssessmentOrm.Find(assessment, dal.Orm, assessmentId, false))
                {
                    // Layout stays non-null once the assessment is found, even if this lookup
                    // fails; then hasWizards stays false and only the tablet branch can produce a
                    // result.
                    layout = new Layout();
                    if (LayoutOrm.Find(layout, dal.Orm, assessment.AssessmentLayoutId, false))
                    {
                        hasWizards = dal.GetAssessmentLayoutsWithWizards().Any(x => layout.LayoutId == x.LayoutId);
                    }
                    // A copy opens with PageAction.Add and an edit with PageAction.Edit;
                    // GetAssessmentValueStore also drops the source assessment for a copy.
                    valueStore = GetAssessmentValueStore(dalContainer, assessmentId, personId, dalContainer.Preferences.GetStoredSiteId(), fileStorage, reachability, isCopy, isCopy ? PageAction.Add : PageAction.Edit);
                }
            }

            object result = null;
            if (layout != null)
            {
                if (hasWizards)
                {
                    // The wizard view model is built with the single person from this lookup.
                    result = await GetWizardModel(new WizardLayoutViewModel(dalContainer, layout.LayoutId, assessmentId, new[] { personId }, isCopy));
                }
                else if (platformApp.AppTargetIdiom == AppTargetIdiom.Tablet && canUseDefaultLayout)
                {
                    using (var dal = dalContainer.OpenDAL())
                    using (var gaDal = dalContainer.OpenGADataAccess())
                    {
                        // Built from a fresh DAL and GA data access, because the ones used for the
                        // lookups above are already disposed.
                        var layoutModel = LayoutViewModel.CreateLayoutModel(dal, gaDal, dalContainer.UserContext, assessment.AssessmentLayoutId, personId, assessment.CreatorId, dalContainer.Preferences.GetStoredSiteId(), valueStore, dalContainer.Preferences);
                        result = new LayoutViewModel(dalContainer, layoutModel);
                    }
                }
            }

            return result;
        }

        static public async Task<WizardModel> GetWizardModel(WizardLayoutViewModel model)
        {
            // An assessment id of FP.UnknownId means a new entry and opens as Add; any known id
            // opens as View, not Edit.
            PageAction pageAction = model.AssessmentId == FP.UnknownId ? PageAction.Add : PageAction.View;

            var result = await LayoutViewModelFactory.Get(model.DALContainer, model.LayoutId, model.TestDate, pageAction, model.PersonIds, model.AssessmentId, Resolver.Resolve<IFPFileStorage>());
            
            // Gives the returned model a link back to the wizard view model it was built from.
            result.WizardLayoutViewModel = model;
            
            return result;
        }

        /// <summary>
        /// Loads the assessment, its layout, stored field values, layout fields, role permissions
        /// for the current role and the entity dictionary, then wraps them in a value store.
        /// </summary>
        static public AssessmentValueStore GetAssessmentValueStore(DbAccessLayerContainer dalContainer, int assessmentId, int personId, 
            int siteId, IFPFileStorage fileStorage, IReachability reachability, bool isCopy, PageAction pageAction)
        {
            using (var dal = dalContainer.OpenDAL())
            using (var gaDal = dalContainer.OpenGADataAccess())
            {
                var assessment = new Assessment();
                AssessmentOrm.Find(assessment, dal.Orm, assessmentId, true);

                var layout = new Layout();
                LayoutOrm.Find(layout, dal.Orm, assessment.AssessmentLayoutId, true);

                var assessmentFields = dal.FindAssessmentFieldsByAssessmentId(assessmentId);
                var layoutFields = dal.GetLayoutFieldsByLayoutId(new[] { assessment.AssessmentLayoutId });
                // ToDictionary throws if two permission rows share a LayoutFieldId, so at most one
                // row per field is expected for the role.
                var layoutFieldRolePermissions = dal.GetLayoutFieldRolePermissions(new[] { layout.LayoutId }, dalContainer.UserContext.Role).ToDictionary(x => x.LayoutFieldId);

                var productParams = AppProductParams.GetProductParams(dal, dalContainer.UserContext.Region);

                var entityDictionary = EntityDictionaryDB.LoadEntityDictionaryFromLayoutFields(dal, gaDal, layoutFields, 
                    dalContainer.UserContext, siteId, personId, MenuHelper.IsCricket(productParams, Resolver.Resolve<IPlatformApp>()));

                var latestValueHelper = new LatestValueHelper();
                
                // A copy passes no source assessment and dates itself today, so the existing field
                // values are carried into a new record dated today rather than the original test
                // date.
                if (isCopy)
                    return new AssessmentValueStore(dalContainer, assessmentFields, layoutFields, null, DateTime.Now.Date,
                        siteId, fileStorage, reachability, personId, layout, entityDictionary, pageAction, layoutFieldRolePermissions, latestValueHelper);

                return new AssessmentValueStore(dalContainer, assessmentFields, layoutFields, assessment, assessment.TestDate,
                    siteId, fileStorage, reachability, personId, layout, entityDictionary, pageAction, layoutFieldRolePermissions, latestValueHelper);
            }
        }

        private async Task SelectAssessmentItem(AssessmentItem assessmentItem)
        {
            var assessment = assessmentItem;

            var personId = FP.UnknownId;

            using (var dal = DALContainer.OpenDAL())
            {
                // Only the first matching person row is used; with none, personId stays
                // FP.UnknownId and is passed on unchanged.
                personId = GetPersonIdForAssessment(dal, assessment.Assessment);
            }

            // Assessments with no layout are ignored silently: no navigation and no alert.
            if (assessment.Assessment.AssessmentLayoutId != FP.UnknownId)
            {
                // canUseDefaultLayout is false here, so from this screen only layouts with wizards
                // produce a page; all others reach the alert below.
                var viewModel = await GetEditAssessmentViewModel(DALContainer, assessment.Assessment.TestId, personId,
                    Resolver.Resolve<IPlatformApp>(), AMSStrings, IFPFileStorageFactory.Get(), Resolver.Resolve<IReachability>(), false, false);

                if (viewModel == null)
                {
                    await NavigationManager
                        .GetDialog()
                        .DisplayAlert("Not supported", "This layout has not been configured for your device", "OK");

                    return;
                }

                await NavigationManager.GetNavigation().PushAsync(viewModel);
            }
        }

        /// <summary>
        /// Finds the AssessmentFieldPerson row keyed by the assessment's TestId and FP.UnknownId,
        /// and returns its PersonId, or FP.UnknownId when no row exists.
        /// </summary>
        public static int GetPersonIdForAssessment(IDataAccess dal, Assessment assessment)
        {
            var personId = FP.UnknownId;
            var afp = new AssessmentFieldPerson();
            if (AssessmentFieldPersonOrm.Find(afp, dal.Orm, assessment.TestId, FP.UnknownId, false))
            {
                personId = afp.PersonId;
            }

            return personId;
        }

        private void UpdateFilteredAssessmentItems(IDataAccess dal)
        {
            // Filters and groups the full list, then merges the result into the bound collection
            // instead of replacing it, so the view keeps its collection instance.
            var filteredAssessmentItems = GetFilteredItems(dal, DALContainer.UserContext,
                _options, _cache, _allAssessmentItems, _availableShowModes, _store);

            // Update and then reset the collection by overriding set.
            filteredAssessmentItems.UpdateItemsTriggerReset(FilteredAssessmentItems,
                k => k.Key,
                (a, b) => {
                    a.BeginTransaction();
                    // Groups are matched by Key and, inside a group, items by Assessment.TestId;
                    // the empty action leaves matched items unchanged.
                    b.UpdateItemsInternal(a, k => k.Assessment.TestId, (x, y) => { }, null);
                }, null
                );
        }
        #region Filter code goes here
        /// <summary>
        /// Resolves group ids and role ids from the options, keeps the items that
        /// PersonFilterOptions.FilterAssessmentItem accepts, and groups them by date text.
        /// </summary>
        static ObservableCollection<Grouping<string, AssessmentItem>> GetFilteredItems(IDataAccess dal, UserContext userContext, PersonFilterOptions options,
            PersonInfoCache cache, IList<AssessmentItem> allAssessmentItems, 
            IList<AssessmentDefaultShowMode> availableShowModes, SiteParametersContext store)
        {
            var groupIds = SelectPersonViewModel.GetFilterGroupIds(options, new PersonPreferenceHelper(dal, userContext), dal, userContext, store);
            var filterRoleIds = SelectAssessmentViewModel.GetFilterRoleIds(dal, userContext.Role, options.ShowMode, availableShowModes, null);

            // Falls back to the user's own role when the show mode yields no role ids. With
            // ShowMode Staff and a user whose role type is StaffOrAdmin, the filter becomes just
            // that role. Under All, GetRoleTypes returns Unknown, so the fallback always applies.
            if (filterRoleIds.Count == 0)
            {
                var roleTypesByShowMode = SelectAssessmentViewModel.GetRoleTypes(options.ShowMode);
                var roleForUser = new Role();
                RoleOrm.Find(roleForUser, dal.Orm, userContext.Role, false);

                if (roleTypesByShowMode.Contains(roleForUser.RoleType) || roleTypesByShowMode.Contains(KnownRoleType.Unknown))
                {
                    filterRoleIds = new HashSet<int>(new[] { userContext.Role });
                }
            }

            // Group keys are dates formatted as "d MMM yyyy", so all items from one calendar day
            // share a group whatever their time of day.
            return new ObservableCollection<Grouping<string, AssessmentItem>>(GetGroupedAssessmentItems(
                allAssessmentItems.Where(x => PersonFilterOptions.FilterAssessmentItem(userContext, options, groupIds, x, filterRoleIds, cache)).ToList(), x => x.Assessment.TestDate.ToString("d MMM yyyy"),
                x => x.Assessment.TestDate
                )
            );
        }
        /// <summary>
        /// Maps a show mode to the role types it covers. All maps to KnownRoleType.Unknown, which
        /// GetFilteredItems treats as matching any role. A mode not listed here gives an empty
        /// list.
        /// </summary>
        public static IList<KnownRoleType> GetRoleTypes(AssessmentDefaultShowMode showMode)
        {
            var result = new List<KnownRoleType>();
            switch (showMode)
            {
                case AssessmentDefaultShowMode.All:
                    result.Add(KnownRoleType.Unknown);
                    break;
                case AssessmentDefaultShowMode.BothAthletesAndOpponents:
                    result.Add(KnownRoleType.Athlete);
                    result.Add(KnownRoleType.Opponent);
                    break;
                case AssessmentDefaultShowMode.Athletes:
                    result.Add(KnownRoleType.Athlete);
                    break;
                case AssessmentDefaultShowMode.Opponents:
                    result.Add(KnownRoleType.Opponent);
                    break;
                case AssessmentDefaultShowMode.Staff:
                    result.Add(KnownRoleType.StaffOrAdmin);
                    break;
                case AssessmentDefaultShowMode.BothAthletesAndStaff:
                    result.Add(KnownRoleType.Athlete);
                    result.Add(KnownRoleType.StaffOrAdmin);
                    break;
            }
            return result;
        }
        /// <summary>
        /// Uses the preferred show mode if it is available, else the first available one, else no
        /// role ids at all. A non-null availableRoleIds then keeps only ids present in it;
        /// GetFilteredItems passes null, which skips that step.
        /// </summary>
        public static HashSet<int> GetFilterRoleIds(IDataAccess dal, int roleId, AssessmentDefaultShowMode showModePreference, IList<AssessmentDefaultShowMode> availableShowModes, IList<int> availableRoleIds)
        {
            IList<int> roleIds = new List<int>();

            var roleCache = RoleManager.GetCache(dal.Orm);
            var aaCache = AssetAccessManager.GetCache(dal.Orm);

            if (availableShowModes.Contains(showModePreference))
            {
                roleIds = roleCache.GetRoleIdsByShowMode(aaCache, roleId, showModePreference);
            }
            else if (availableShowModes.Count > 0)
            {
                roleIds = roleCache.GetRoleIdsByShowMode(aaCache, roleId, availableShowModes.FirstOrDefault());
            }
            if (availableRoleIds != null)
            {
                roleIds = roleIds.Where(x => availableRoleIds.Contains(x)).ToList();
            }
            return new HashSet<int>(roleIds);
        }
        /// <summary>
        /// Sorting before GroupBy matters: LINQ to Objects keeps groups in order of first
        /// appearance and items in source order, so both groups and their items come out newest
        /// first.
        /// </summary>
        public static IEnumerable<Grouping<string, AssessmentItem>> GetGroupedAssessmentItems(IEnumerable<AssessmentItem> items, 
            Func<AssessmentItem, string> groupBy,
            Func<AssessmentItem, DateTime> sortBy)
        {
            var groups = items
                .OrderByDescending((AssessmentItem item) =>
                {
                    return sortBy(item);
                })
                .GroupBy((AssessmentItem item) =>
                {
                    return groupBy(item);
                })
                .Select((IGrouping<string, AssessmentItem> itemGroup) =>
                {
                    return new Grouping<string, AssessmentItem>(itemGroup.Key, itemGroup);
                })
                .ToList();

            return groups;
        }
        public int RemainingItemsThreshold { get { return _store.SelectAssessmentRemainingItemsThreshold; } }
        #endregion
        /// <summary>
        /// Closes the modal, applies the chosen options and detaches this handler, because
        /// ShowFilters subscribes anew on each new dialog view model.
        /// </summary>
        async void Page_PersonFilterOptionsChanged(object sender, PersonFiltersEventArgs e)
        {
            await NavigationManager.GetNavigation().PopModalAsync();
            var viewModel = sender as PersonFilterOptionsViewModel;
            SetFilters(e.Options);
            viewModel.PersonFilterOptionsChanged -= Page_PersonFilterOptionsChanged;
        }
        public SelectAssessmentViewModel(DbAccessLayerContainer dalContainer)
        {
            DALContainer = dalContainer;

            // Must run before anything reads the site-based properties, which all go through
            // _store.
            _store = DALContainer.UserContext.GetStore();

            _availableShowModes = AssessmentHelper.GetShowModes(_store);

            FilteredAssessmentItems = new RangeObservableCollection<Grouping<string, AssessmentItem>>();
            _allAssessmentItems = new List<AssessmentItem>();

            _options = new PersonFilterOptions
            {
                ShowMode = AssessmentDefaultShowMode.All,
                CurrentGroupMembersOnly = false,
                IncludeUsersInNoGroups = true,
            };

            // With a step of 30 days the window runs from midnight 30 days ago up to, but not
            // including, midnight tomorrow, so all of today is covered.
            FromDate = DateTime.Now.Date.AddDays(0 - _store.SelectAssessmentDateStepSizeDays);
            ToDate = DateTime.Now.Date.AddDays(1);

            ShowFilters = _commandFactory.Create(async nothing =>
            {
                // Copies the current dates into the options so the dialog opens with them;
                // SetFilters copies them back when the dialog reports a change.
                _options.FromDate = FromDate;
                _options.ToDate = ToDate;
                var viewModel = new PersonFilterOptionsViewModel(DALContainer, _options, _availableShowModes, true, null);
                viewModel.PersonFilterOptionsChanged += Page_PersonFilterOptionsChanged;
                await NavigationManager.GetNavigation().PushModalAsync(viewModel);
            }, nothing => true);

            SelectAssessmentCommand = _commandFactory.Create(async nothing =>
            {
                if (SelectedAssessmentItem != null)
                {
                    await SelectAssessmentItem(SelectedAssessmentItem);
                    // Cleared after navigation so the same item can be tapped again and raise the
                    // command once more.
                    SelectedAssessmentItem = null;
                }
            }, nothing => true);

        }
        /// <summary>
        /// Rebuilds the person cache and rereads local assessments for FromDate to ToDate before
        /// filtering; it works offline from whatever the last sync stored.
        /// </summary>
        public void Load()
        {
            using (var dal = DALContainer.OpenDAL())
            {
                _cache = PersonListItem.GetPersonHelper(dal, DALContainer.UserContext, _store);
                var siteId = DALContainer.Preferences.GetStoredSiteId();
                var ctx = DALContainer.UserContext;
                _allAssessmentItems = AssessmentHelper.GetAssessmentItems(dal, ctx, _options, siteId, _cache, FromDate, ToDate);

                UpdateFilteredAssessmentItems(dal);
            }
        }
        ICommand _getPreviousAssessmentsCommand;
        public ICommand GetPreviousAssessmentsCommand =>
            _getPreviousAssessmentsCommand ??
            (_getPreviousAssessmentsCommand = _commandFactory.Create(async nothing =>
            {
                // Ignores a second trigger while a fetch runs, such as a list end reached again
                // before the fetch completes.
                if (IsFetchingPreviousAssessments)
                    return;

                IsFetchingPreviousAssessments = true;
                
                if (_reachability.IsNetworkAvailable)
                {
                    // Each call widens the server request: OnAppearing resets _nextCount to 1, so
                    // with SelectAssessmentTopN 50 the next calls ask for 100, then 150. Clear is
                    // false, so rows are merged in.
                    await Task.Run(async () => { await FetchAssessmentsInternal(
                        DALContainer, this.FromDate, this.ToDate, DALContainer.UserContext.GetStore().SelectAssessmentTopN * (++_nextCount), false); });
                }

                // Runs even without network, so the list is at least refreshed from local data.
                Load();

                IsFetchingPreviousAssessments = false;

            }, nothing => true));
        bool _isFetchingPreviousAssessments;
        public bool IsFetchingPreviousAssessments
        {
            get { return _isFetchingPreviousAssessments; }
            set
            {
                _isFetchingPreviousAssessments = value;
                OnPropertyChanged("IsFetchingPreviousAssessments");
            }
        }
        /// <summary>
        /// Multiplier for SelectAssessmentTopN used by the previous-assessments command;
        /// OnAppearing resets it to 1.
        /// </summary>
        int _nextCount = 1;
        /// <summary>
        /// True until the first online fetch, which passes clear=true and replaces the local
        /// assessment and value tables; later fetches merge.
        /// </summary>
        bool _first = true;
        public async Task OnAppearing()
        {
            // The tab and its page both report the appearing, so a second call while one runs
            // returns. The flag is checked and set before the first await.
            if (IsBusy)
                return;

            IsBusy = true;
            // Yields once after IsBusy is raised, before the network check and fetch.
            await Task.Delay(1);
            _nextCount = 1;

            if (_reachability.IsNetworkAvailable)
            {
                // Runs on a worker thread; Load below reads the database only after the queued
                // sync call has been awaited.
                await Task.Run(
                    async () =>
                    {
                        await FetchAssessmentsInternal(DALContainer, FromDate, ToDate,
                            DALContainer.UserContext.GetStore().SelectAssessmentTopN, _first);
                    });

                _first = false;
            }

            Load();

            IsBusy = false;
        }
        public DateTime FromDate { get; set; }
        DateTime _dataFromDate = FP.UnknownDate;
        public DateTime ToDate { get; set; }
        DateTime _dataToDate = FP.UnknownDate;
        public int NavBarColor { get { return _store.IOSAssessmentEntryAppNavBarBackgroundColor; } }
        /// <summary>
        /// Limits the fetch to assessment layouts that have wizards and are visible on the
        /// assessments menu; person, assessment id, creator and order filters are left null, so
        /// they do not restrict it.
        /// </summary>
        private async Task FetchAssessmentsInternal(DbAccessLayerContainer dalContainer, DateTime fromDate, DateTime toDate, int topN, bool clear)
        {
            int[] assessmentLayoutIds = new int[0];

            using(var dal = DALContainer.OpenDAL())
            {
                assessmentLayoutIds = dal.GetLayoutsWithWizards(new[] { LayoutType.Assessment }).Where(x => x.IsVisibleOnAssessmentsMenu)
                    .Select(x => x.LayoutId).ToArray();
            }

            await FetchAssessmentsFromAMS(dalContainer, fromDate, toDate, topN, clear, assessmentLayoutIds, null, null, null, null);
        }
        public static async Task FetchAssessmentsFromAMS(DbAccessLayerContainer dalContainer, DateTime fromDate, DateTime toDate, int topN, bool clear, int[] layoutIds, int[] personIds, int[] assessmentIds, int[] creatorIds, OrderByField[] orderBy)
        {
            // Hands the request to SyncQueue instead of talking to the server directly.
            await SyncQueue.EnqueueMessage(GetAssessmentsSyncParams(dalContainer, fromDate, toDate, topN, clear, layoutIds, personIds, assessmentIds, creatorIds, orderBy), true, dalContainer);
        }
        /// <summary>
        /// Half-open range: fromDate is included, toDate excluded, and a bound equal to
        /// FP.UnknownDate is ignored. With from at midnight on one day and to at midnight the next,
        /// 23:59 that day is in range and midnight the next is not.
        /// </summary>
        public static bool IsInDateRange(DateTime targetDate, DateTime fromDate, DateTime toDate)
        {
            var isInRange = true;
            if (fromDate != FP.UnknownDate)
            {
                isInRange &= targetDate >= fromDate;
            }
            if (toDate != FP.UnknownDate)
            {
                isInRange &= targetDate < toDate;
            }
            return isInRange;
        }
        /// <summary>
        /// Applies the same filters as GetAssessmentSql to assessments already in memory and
        /// returns the TestIds that pass; dictionary maps TestId to its person rows.
        /// </summary>
        static HashSet<int> GetResultAssessmentIds(DateTime fromDate, DateTime toDate, int[] layoutIds, int[] personIds, int[] assessmentIds, int[] creatorIds, IList<Assessment> assessments, Dictionary<int, List<AssessmentFieldPerson>> dictionary)
        {
            List<Assessment> result = new List<Assessment>();

            foreach (var a in assessments)
            {
                if(layoutIds != null && !layoutIds.Contains(a.AssessmentLayoutId))
                {
                    continue;
                }
                if(assessmentIds != null && !assessmentIds.Contains(a.TestId))
                {
                    continue;
                }
                if(creatorIds != null && !creatorIds.Contains(a.CreatorId))
                {
                    continue;
                }
                if(!IsInDateRange(a.TestDate, fromDate, toDate))
                {
                    continue;
                }

                // An assessment with no person rows leaves found false and is dropped, even when
                // personIds is null.
                var afpList = dictionary.TryGetValue(a.TestId, out var afp) ? afp : new List<AssessmentFieldPerson>();
                var found = false;
                foreach (var personId in afpList.Select(x => x.PersonId).ToList())
                {
                    if (personIds == null || personIds.Contains(personId))
                    {
                        found = true;
                        break;
                    }
                }
                if(found == false)
                {
                    continue;
                }

                result.Add(a);
            }

            return new HashSet<int>(result.Select(x => x.TestId).ToList());
        }
        /// <summary>
        /// Builds a condition fragment in which " AND " is inserted only once a condition exists.
        /// If every filter is null or unknown, the result is an empty string.
        /// </summary>
        /// <summary>
        /// Asks the server for the assessments that the filters pick, in the given order and cut to
        /// topN (0 or less for all), and for the field values of those same assessments. With
        /// clear, the fetched rows replace the local ones of both tables; otherwise they are merged
        /// in and the local rows the server does not send are kept.
        /// </summary>
        static SyncParams GetAssessmentsSyncParams(DbAccessLayerContainer dalContainer, DateTime fromDate, DateTime toDate, int topN, bool clear, int[] layoutIds, int[] personIds, int[] assessmentIds, int[] creatorIds, OrderByField[] orderBy)
        {
            SyncParams syncParams;
            DbValueRange[][] localAssessmentKeys;
            DbValueRange[][] localValueKeys;
            using (var dal = dalContainer.OpenDAL())
            {
                // Local key lists hold only the key columns: TestId for assessments, TestId and Id
                // for field values. Only the merge policy below uses them.
                syncParams = SyncParams.GetSyncAllSyncParams(dal);
                localAssessmentKeys = AssessmentOrm.FindAll(dal.Orm, new[] { AssessmentFieldIndex.fldTest })
                    .Select(x => new[] { new DbValueRange(x.TestId) }).ToArray();
                localValueKeys = AssessmentFieldOrm.FindAll(dal.Orm, new[] { AssessmentFieldFieldIndex.fldTest, AssessmentFieldFieldIndex.fldId })
                    .Select(x => new[] { new DbValueRange(x.TestId), new DbValueRange(x.Id) }).ToArray();
            }
            var assessmentSql = GetAssessmentSql(fromDate, toDate, layoutIds, personIds, assessmentIds, creatorIds, AssessmentFieldIndex.fldTest);

            var valueSql = SelectExerciseViewModel.GetSqlBuilder();
            // The values condition is a subquery over the assessment table with the same WHERE,
            // ORDER BY and LIMIT. With topN 50 it selects values for exactly the 50 assessments
            // fetched, so both tables describe the same records.
            valueSql.AppendName(AssessmentFieldFieldIndex.fldTest).Append(" IN (SELECT ").AppendName(AssessmentFieldIndex.fldTest)
                .Append(" FROM ").Append(AssessmentMetadata.TableName);
            // With no filters the assessment condition is empty and the subquery has no WHERE, so
            // it spans every assessment.
            if (!string.IsNullOrEmpty(assessmentSql))
                valueSql.Append(" WHERE ").Append(assessmentSql);
            // Each field becomes "name ASC" or "name DESC", joined by commas in the given order.
            if (orderBy != null && orderBy.Length > 0)
                valueSql.Append(" ORDER BY ").Append(string.Join(", ", orderBy.Select(x => x.FieldName + (x.Ascending ? " ASC" : " DESC"))));
            if (topN > 0)
                valueSql.Append(" LIMIT ").AppendValue(topN);
            valueSql.Append(")");

            syncParams.FetchTables = new[] { DbTable.Assessment, DbTable.AssessmentField };
            syncParams.TableConditions = new[] { assessmentSql, valueSql.ToString() };
            // The value table gets 0, no limit, because the subquery already restricts it to the
            // limited assessments.
            syncParams.TableTopN = new[] { topN, 0 };
            syncParams.TableOrderBy = new[] { orderBy, null };
            // Each array here has one entry per table in FetchTables, in the same order:
            // Assessment first, AssessmentField second.
            syncParams.SyncPolicy = clear
                ? new DynamicPolicy
                {
                    TableUpdateStrategies = new[] { DbTableUpdateStrategy.Replace, DbTableUpdateStrategy.Replace }
                }
                : new DynamicPolicy
                {
                    TableKeysBlackList = new[] { localAssessmentKeys, localValueKeys },
                    TableUpdateStrategies = new[] { DbTableUpdateStrategy.InsertOrUpdate, DbTableUpdateStrategy.InsertOrUpdate },
                    TableIndexesBlackList = new int[] { },
                    TableKeysBlackListNextNumberBase = 20
                };
            return syncParams;
        }

        /// <summary>
        /// The assessment-id column is a parameter so the caller picks which field holds the id;
        /// personIds are tested against the fldAthlete column and layoutIds against
        /// fldTestTemplate.
        /// </summary>
        static string GetAssessmentSql(DateTime fromDate, DateTime toDate, int[] layoutIds, int[] personIds, int[] assessmentIds, int[] creatorIds, Enum assessmentIdFieldName)
        {
            var sb = SelectExerciseViewModel.GetSqlBuilder();
            var and = string.Empty;

            // The date bounds match IsInDateRange: inclusive from, exclusive to, each skipped when
            // it equals FP.UnknownDate.
            if (fromDate != FP.UnknownDate)
            {
                sb.Append(and);
                sb.AppendName(AssessmentFieldIndex.fldTestDate).Append(">=").AppendValue(fromDate);
                and = " AND ";
            }

            if (toDate != FP.UnknownDate)
            {
                sb.Append(and);
                sb.AppendName(AssessmentFieldIndex.fldTestDate).Append("<").AppendValue(toDate);
                and = " AND ";
            }

            // A non-null but empty id array still adds an IN condition; only null skips the
            // filter.
            if (layoutIds != null)
            {
                sb.Append(and);
                sb.AppendNameIn(AssessmentFieldIndex.fldTestTemplate, layoutIds);
                and = " AND ";
            }

            if (personIds != null)
            {
                sb.Append(and);
                sb.AppendNameIn(AssessmentFieldIndex.fldAthlete, personIds);
                and = " AND ";
            }

            if (assessmentIds != null)
            {
                sb.Append(and);
                sb.AppendNameIn(assessmentIdFieldName, assessmentIds);
                and = " AND ";
            }

            if (creatorIds != null)
            {
                sb.Append(and);
                sb.AppendNameIn(AssessmentFieldIndex.fldCreator, creatorIds);
                and = " AND ";
            }

            return sb.ToString();
        }
    }
}
