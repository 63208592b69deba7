/*
 * Builds and drives the app's side menu and turns a chosen menu entry into the page model shown
 * beside it. The constructor loads the site store, sets the unread-notification badge, builds the
 * menu rows and reads the sync and update preferences. It then may sync health data, queue a full
 * sync and check for an app update. Each click goes through MenuItemClickCommand. An expired role
 * membership signs the user out; otherwise GetPage maps the entry to a view model and wires event
 * handlers that chain later navigation, such as layout to person picker to wizard. A successful
 * sync refreshes the rows on the main thread, keeping the current selection.
 */
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using AMSApp.Helpers.Interfaces;
using AMSApp.Platform.Interfaces;
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using SkiaSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// NavigationManager has no default and must be assigned before a menu click or an update alert
    /// runs, because both call it without a null check.
    /// </summary>
    public class MenuViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        #region Fields
        /// <summary>
        /// These services are resolved in field initializers, which run before the constructor
        /// body, so Work can use them as soon as the constructor calls it.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        private IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        private bool _isPresented;
        private ILinkProvider _linkProvider = Resolver.Resolve<ILinkProvider>();
        private ICommand _menuItemClickCommand;
        private IListItem _selectedMenuItem;

        private object _uiParent;
        #endregion Fields

        #region Properties

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even an unchanged one. The click
        /// command sets it to false after each click so the bound menu closes.
        /// </summary>
        public bool IsPresented
        {
            get => _isPresented;

            set
            {
                _isPresented = value;
                OnPropertyChanged();
            }
        }

        public INavigationManager NavigationManager { get; set; }

        public ICommand MenuItemClickCommand
        {
            get
            {
                // The command is created once and then reused. SelectedMenuItem is stored before
                // anything else so a later refresh after sync can reselect the same row. The
                // expiry check comes before navigation so an expired user is signed out instead of
                // being shown the page. IsPresented is cleared in both branches.
                _menuItemClickCommand = _menuItemClickCommand ?? _commandFactory.Create(async s =>
                {
                    SelectedMenuItem = (IListItem)s;

                    // Expiry is checked on every click against the local clock, so a membership
                    // that ends while the app is open takes effect at the next click.
                    if (RoleMembershipIsExpired(DALContainer.UserContext))
                    {
                        await SignOut(DALContainer, _platformApp);
                    }
                    else if (SelectedMenuItem != null)
                    {
                        var navigation = NavigationManager.GetNavigation();
                        // The row's Value is the numeric MenuItem code, the same code
                        // RefreshMenuItems and SetBadge match on.
                        var itemValue = (MenuItem)SelectedMenuItem.Value;
                        // GetPage returns null for a code it has no case for, and that null is
                        // passed on to SetDetail as is.
                        var menuPage = await MenuViewModel.GetPage(DALContainer, itemValue, _platformApp, _amsStrings, Store);

                        await navigation.SetDetail(menuPage);
                    }

                    IsPresented = false;
                });

                return _menuItemClickCommand;
            }
        }

        public ObservableCollection<IListItem> MenuItems { get; set; }

        /// <summary>
        /// Equality already counts as expired. With an end date of 10:00 and a current time of
        /// exactly 10:00, this returns true.
        /// </summary>
        public static bool RoleMembershipIsExpired(UserContext userContext)
        {
            bool expired = false;
            if (DateTime.Now >= userContext.RoleMembershipEndDate)
            {
                expired = true;
            }

            return expired;
        }

        /// <summary>
        /// PropertyChanged is raised only when a different reference is assigned, so reselecting
        /// the same row raises nothing.
        /// </summary>
        public IListItem SelectedMenuItem
        {
            get => _selectedMenuItem;

            set
            {
                if (_selectedMenuItem != value)
                {
                    _selectedMenuItem = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Loaded in Work and reloaded after every successful sync. Badge counts, menu building and
        /// GetPage all read it, so it must be set before any of them run.
        /// </summary>
        public SiteParametersContext Store { get; set; }
        public int BackgroundColor
        {
            get
            {
                // 0xFF3D3D3D is above int.MaxValue, so this constant cast compiles only inside
                // unchecked, which keeps the same 32 bits as a negative int.
                return unchecked((int)0xFF3D3D3D);
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Set in the constructor before Work runs. Work, the sync handler and RefreshMenuItems all
        /// open their data access from this container.
        /// </summary>
        public DbAccessLayerContainer DALContainer { get; set; }

        public MenuViewModel(DbAccessLayerContainer dalContainer, MenuItem menuItem, bool isAppStart, object uiParent)
        {
            _uiParent = uiParent;

            MenuItems = new ObservableCollection<IListItem>();
            DALContainer = dalContainer;
            // Removing before adding keeps this instance subscribed at most once. Handlers of
            // other MenuViewModel instances are different delegates and are not touched.
            DALContainer.SyncSucceeded -= LoadFromServiceCompleted;
            DALContainer.SyncSucceeded += LoadFromServiceCompleted;

            // Work is async void, so the constructor returns at Work's first incomplete await. The
            // menu rows and badge are already filled by then because those steps run synchronously
            // before any await.
            Work(isAppStart, _platformApp, menuItem);
        }

        /// <summary>
        /// Returns zero unless the store enables either the notifications menu entry or
        /// notification badges. Otherwise it returns the unread push notification count for the
        /// current user.
        /// </summary>
        public static int GetBadgeCount(IDataAccess dal, SiteParametersContext store, UserContext userContext)
        {
            int count = 0;

            if (store.AppAllowNotificationsMenuItem || store.EnableNotificationBadges)
            {
                count = dal.GetUnreadPushNotificationCount(userContext.User);
            }

            return count;
        }

        /// <summary>
        /// The order of steps is: register for push, read everything needed from one short-lived
        /// data access scope, optionally sync health data and queue a full sync, then optionally
        /// check for updates.
        /// </summary>
        private async void Work(bool isAppStart, IPlatformApp PlatformApp, MenuItem value)
        {
            IReachability r = Resolver.Resolve<IReachability>();

            PlatformApp.RegisterForRemoteNotifications();
            bool checkForUpdates;
            AllowSyncResult allowSyncResult;
            bool syncIfCellular;
            // Preferences are copied into locals so this data access scope closes before the
            // awaited sync steps, which open their own scope later.
            using (var dal = DALContainer.OpenDAL())
            {
                // Store must be loaded first because GetBadgeCount and RefreshMenuItems both read
                // it.
                Store = DALContainer.UserContext.GetStore();

                var badgeCount = GetBadgeCount(dal, Store, DALContainer.UserContext);
                // The app icon badge and the notifications row show the same count.
                // RefreshMenuItems sets the row's badge again once the rows are built.
                PlatformApp.ApplicationBadgeNumber = badgeCount;
                SetBadge(badgeCount);

                RefreshMenuItems(dal, value);

                IPersonPreferenceHelper prefs = PersonPreferenceHelper.Create(dal, DALContainer.UserContext);
                allowSyncResult = SyncHelper.GetAllowSync(r, prefs);
                syncIfCellular = prefs.GetBoolean(PreferenceBooleanIds.AppEnableSyncOverMobileData);
                
                checkForUpdates = prefs.GetBoolean(PreferenceBooleanIds.AppEnableCheckForUpdates);
            }

            // DoSync combines the reachability-based result, whether this is app start, and the
            // mobile-data preference to decide whether a sync runs now.
            if (EnterPasswordViewModel.DoSync(allowSyncResult, isAppStart, syncIfCellular))
            {
                // Health data is pushed before the full sync is queued, so the queued sync runs
                // after the health data step has finished.
                if (PlatformApp != null && ManageHealthDataViewModel.CanSyncHealthData(DALContainer, PlatformApp, Store))
                {
                    await ManageHealthDataViewModel.RunSyncHealthData(DALContainer, Resolver.Resolve<IHealthKitHelper>(), PlatformApp);
                }

                SyncParams syncParams;
                using (var dal = DALContainer.OpenDAL())
                {
                    syncParams = SyncParams.GetSyncAllSyncParams(dal);
                }
                await SyncQueue.EnqueueMessage(syncParams, true, DALContainer);
            }

            // The update check starts after the sync is queued and is not awaited. Its result
            // arrives through serviceHelper_CheckForAppUpdatesCompletedEvent.
            if (checkForUpdates)
            {
                CheckForUpdates(PlatformApp);
            }
        }

        /// <summary>
        /// A new ServiceHelper is created on each call, so the removal before adding affects only
        /// this helper's event.
        /// </summary>
        private void CheckForUpdates(IPlatformApp platformApp)
        {
            ServiceHelper serviceHelper = ServiceHelper.Create();
            serviceHelper.CheckForAppUpdates(platformApp);

            serviceHelper.CheckForAppUpdatesCompletedEvent -= serviceHelper_CheckForAppUpdatesCompletedEvent;
            serviceHelper.CheckForAppUpdatesCompletedEvent += serviceHelper_CheckForAppUpdatesCompletedEvent;
        }

        /// <summary>
        /// Nothing happens when the result is null or DoUpdate is false. The alert is shown on the
        /// main thread. A link opens only when the user picks Update and the URL is a well-formed
        /// absolute URI. A malformed URL is ignored without a message, while a link the provider
        /// cannot open shows an error.
        /// </summary>
        private void serviceHelper_CheckForAppUpdatesCompletedEvent(object sender, TypedEventArgs<AppInfo> e)
        {
            if (e.Item != null)
            {
                AppInfo appInfo = e.Item;
                if (appInfo.DoUpdate)
                {          
                    _device.BeginInvokeOnMainThread(async () =>
                    {
                        if (await NavigationManager.GetDialog().DisplayAlert(_amsStrings.UpdateAvailable, appInfo.Message, _amsStrings.Update, _amsStrings.NextTime))
                        {
                            if (Uri.IsWellFormedUriString(appInfo.Url, UriKind.Absolute) == true)
                            {
                                Uri uri = new Uri(appInfo.Url);
                                if (await _linkProvider.CanOpenAsync(uri))
                                {
                                    await _linkProvider.OpenUri(uri);
                                }
                                else
                                {
                                    await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, "Unable to open link", _amsStrings.OK);
                                }
                            }
                        }
                    });
                }
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Runs on each SyncSucceeded. The work is posted to the main thread because it replaces
        /// Store and changes MenuItems and SelectedMenuItem, which bindings observe.
        /// </summary>
        private void LoadFromServiceCompleted(object s, EventArgs e)
        {
            _device.BeginInvokeOnMainThread(() =>
            {
                using (var dal = DALContainer.OpenDAL())
                {
                    Store = DALContainer.UserContext.GetStore();

                    // The current selection is kept across the refresh, and Settings is used when
                    // nothing is selected. For example, with Calendar selected, Calendar's code is
                    // passed and Calendar is reselected after the rows are rebuilt.
                    MenuItem value = (MenuItem)(SelectedMenuItem == null ? (int)MenuItem.Settings : SelectedMenuItem.Value);
                    RefreshMenuItems(dal, value);
                }
            });
        }

        /// <summary>
        /// Builds a new row list for the user's user, role, role membership and region, the store
        /// and the region's product params. It merges that list into the existing MenuItems
        /// collection, keyed on Value, with a callback that copies the new Text onto a matched row.
        /// </summary>
        public void RefreshMenuItems(IDataAccess dal, MenuItem value)
        {
            ProductParams productParams = AppProductParams.GetProductParams(dal, DALContainer.UserContext.Region);
            AppMenuHelper.GetMenuItems(dal, DALContainer.UserContext.User, DALContainer.UserContext.Role, DALContainer.UserContext.RoleMembership, DALContainer.UserContext.Region, Store, _amsStrings, _platformApp, productParams).ToList().UpdateItems(MenuItems, x => x.Value, (x, y) => { ((ListControlValue)x).Text = y.Text; });
            // The selection is looked up again by numeric code. If the rebuilt menu no longer has
            // that entry, SelectedMenuItem becomes null.
            SelectedMenuItem = MenuItems.FirstOrDefault(x => x.Value == ((int)value));
            // The badge is recounted after the rows are rebuilt so the notifications row shows the
            // current count.
            SetBadge(GetBadgeCount(dal, Store, DALContainer.UserContext));
        }

        /// <summary>
        /// Writes the count into the Description of the notifications row. For example, 3 becomes
        /// "3", while 0 or any negative value becomes an empty string. If no such row exists,
        /// nothing changes.
        /// </summary>
        public void SetBadge(int badge)
        {
            IListItem activityItem = MenuItems.Where(x => x.Value == (int)MenuItem.Notifications).FirstOrDefault();
            if (activityItem != null)
            {
                ((ListControlValue)activityItem).Description = badge > 0 ? badge.ToString(CultureInfo.CurrentUICulture) : string.Empty;
            }
        }

        /// <summary>
        /// Attached to the settings page in GetPage. The sender is cast to SettingsViewModel to get
        /// its container and platform app for SignOut.
        /// </summary>
        private static async void SettingsPage_SignOutSelected(object sender, EventArgs e)
        {
            SettingsViewModel settingsPage = (SettingsViewModel)sender;
            await SignOut(settingsPage.DALContainer, settingsPage.PlatformApp);
        }

        /// <summary>
        /// Clears the local file queue, the bearer and role membership tokens and the app badge,
        /// then unregisters from push. It then resets the stored site info and refresh token, shows
        /// sign-in, and finally drops the app-wide container.
        /// </summary>
        public static async Task SignOut(DbAccessLayerContainer dalContainer, IPlatformApp platformApp)
        {
            AppFileHandler.ClearQueue();
            await BearerAuthTokenManager.ClearToken();
            RoleMembershipTokenManager.ClearToken();
            platformApp.ApplicationBadgeNumber = 0;
            await platformApp.UnregisterForRemoteNotificationsAsync();
            if (dalContainer != null)
            {
                dalContainer.Preferences.SetStoredSiteInfo(FP.UnknownId, string.Empty, string.Empty, FP.UnknownId);
                dalContainer.Preferences.SetRefreshToken(string.Empty);
            }

            await ShowSignIn(dalContainer.Preferences, AppHelper.UIParent);
            AppHelper.FPCurrent.DALContainer = null;            
        }

        /// <summary>
        /// A new SignInViewModel is made from the saved preferences and set as the main navigation
        /// page. The helper is given a null navigation object and only the shared mappings.
        /// </summary>
        public static async Task ShowSignIn(PreferencesHelper preferences, object uiParent)
        {
            SignInViewModel signInViewModel = new SignInViewModel(preferences, uiParent);

            IFPNavigation navigation = null;
            await new NavigationHelper(navigation, NavigationHelperMappings.Instance).SetMainNavigationPage(signInViewModel);
        }
        #endregion Methods

        /// <summary>
        /// Handles a layout chosen on the new-assessment dashboard, except the person search entry.
        /// It loads the layout, the role's permission and the people the user may view it for. It
        /// then opens a multi-person picker, a wizard for the user alone, or an error alert.
        /// </summary>
        private static async void LayoutPage_AssessmentLayoutItemSelected(object sender, TypedEventArgs<IListItem> e)
        {
            LayoutDashboardViewModel layoutPage = (LayoutDashboardViewModel)sender;
            DbAccessLayerContainer dalContainer = layoutPage.DALContainer;

            bool UserCanAddAsSeveral = false;
            bool UserCanAddAsSelf = false;
            Layout layout;

            if (e.Item.Value != (int)BuiltInLayout.PersonSearch && dalContainer != null)
            {
                using (var dal = dalContainer.OpenDAL())
                {
                    
                    layout = new Layout();
                    // Find fills the new Layout in place and reports success. When it reports
                    // failure, the layout is set to null so later checks can skip the add paths.
                    var found = LayoutOrm.Find(layout, dal.Orm, e.Item.Value, false);
                    if (!found) layout = null;

                    var permission = LayoutPermissionDB.GetPermissionByLayout(dal, e.Item.Value, dalContainer.UserContext.Role);

                    var regionIds = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(dalContainer.UserContext.Region, false, true);
                    LayoutRole2RoleAccess[] role2RoleAccess = dal.FindAllToRoleIdsByLayoutIdFromRoleId(e.Item.Value, dalContainer.UserContext.Role, LayoutRole2RoleAccessType.View);
                    Person[] allPeople = PersonOrm.FindAll(dal.Orm);
                    // Memberships are grouped by person once, so each person's check is a
                    // dictionary lookup instead of a scan of all memberships.
                    Dictionary<int, List<RoleMember>> allRoleMembers = RoleMemberOrm.FindAll(dal.Orm).GroupBy(x => x.PersonId).ToDictionary(x => x.Key, x => x.ToList());
                    var peopleCanView = allPeople.Where(x =>
                    {
                        List<RoleMember> personRoleMemberships;
                        // A person with no role membership gets empty role and region lists and is
                        // still checked.
                        if (!allRoleMembers.TryGetValue(x.PersonId, out personRoleMemberships))
                            personRoleMemberships = new List<RoleMember>();

                        // Each person is checked with their distinct role ids and distinct region
                        // ids, the user's accessible regions, the role-to-role view access and the
                        // layout permission.
                        var peopleCanAccess = LayoutDataAccess.GetCanAccessLayout(dalContainer.UserContext.User, dalContainer.UserContext.Role, regionIds, x.PersonId, personRoleMemberships.Select(z => z.RoleId).Distinct().ToList(), personRoleMemberships.Select(z => z.RegionId).Distinct().ToList(), PageAction.View,
                            e.Item.Value, role2RoleAccess, permission, (int)BuiltInLayout.PersonSearch, (LayoutType)layout.LayoutType);
                        return peopleCanAccess;
                    });
                    UserCanAddAsSelf = permission.CanViewIfAboutMe;
                    // peopleCanView is lazy. Because of the && short-circuit, the access filter
                    // only runs when the layout was found. With two or more viewable people the
                    // multi-person picker is used; with one or none the code falls back to the
                    // self check.
                    UserCanAddAsSeveral = layout != null && peopleCanView.ToList().Count > 1;
                }

                IAMSStrings amsStrings = layoutPage.AMSStrings;
                if (layout != null)
                {

                    if (UserCanAddAsSeveral)
                    {
                        string title = AssessmentHelper.GetNewAssessmentPageTitle(amsStrings, layout);
                        IList<AssessmentDefaultShowMode> allowedShowModes = Layout.GetShowModesForLayout(layout);
                        PersonFilterOptions filterOptions = PersonFilterOptions.GetFiltersByLayout(layout);

                        // The picker allows picking one person or several, limited to the layout's
                        // show modes and filters.
                        SelectPersonParams selectPersonParams = new SelectPersonParams
                        {

                            Title = title,
                            AllowMultiSelect = true,
                            AllowedShowModes = allowedShowModes,
                            AllowSingleSelect = true,
                            SelectText = amsStrings.New,
                            FilterOptions = filterOptions
                        };

                        // TagId carries the layout id to
                        // selectPersonPage_SelectedPersonItemChanged, which reads it back to build
                        // the wizard.
                        SelectPersonViewModel selectPersonPage = new SelectPersonViewModel(dalContainer, selectPersonParams)
                        {
                            TagId = layout.LayoutId
                        };

                        selectPersonPage.SelectedPersonItemChanged += selectPersonPage_SelectedPersonItemChanged;

                        await layoutPage.NavigationManager.GetNavigation().PushAsync(selectPersonPage);
                    }
                    else if (UserCanAddAsSelf)
                    {
                        var navigation = layoutPage.NavigationManager.GetNavigation();
                        // The self path builds the wizard with a list holding only the current
                        // user's id.
                        var page = await SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(dalContainer, layout.LayoutId, (int)AssessmentDefaultShowMode.Unknown, new List<int> {dalContainer.UserContext.User}, false));
                        await navigation.PushAsync(page);
                    }
                    else
                    {
                        await layoutPage.NavigationManager.GetDialog().DisplayAlert(amsStrings.Error, "No add access for assessment layout", amsStrings.OK);
                    }

                }
            }
        }

        /// <summary>
        /// Reads the layout id back from the picker's TagId and opens the wizard for every selected
        /// person id. A TagId equal to the person search layout opens nothing.
        /// </summary>
        private static async void selectPersonPage_SelectedPersonItemChanged(object sender, TypedEventArgs<IList<int>> e)
        {
            SelectPersonViewModel senderPage = (sender as SelectPersonViewModel);
            int layoutId = senderPage.TagId;
            if (layoutId != (int)BuiltInLayout.PersonSearch)
            {
                IList<int> personItemIds = e.Item;

                WizardLayoutViewModel wizardLayoutViewModel = new WizardLayoutViewModel(senderPage.DALContainer, layoutId, (int)AssessmentDefaultShowMode.Unknown, personItemIds.ToList(), false);

                var navigation = senderPage.NavigationManager.GetNavigation();
                var page = await SelectAssessmentViewModel.GetWizardModel(wizardLayoutViewModel);
                await navigation.PushAsync(page);
            }
        }



        /// <summary>
        /// Maps a menu code to a new page model and wires the handlers that follow it. Only Home1
        /// to Home4 await anything, and any code without a case returns null.
        /// </summary>
        public static async Task<object> GetPage(DbAccessLayerContainer dalContainer, MenuItem menuItem, IPlatformApp platformApp, IAMSStrings amsStrings, SiteParametersContext store)
        {
            object page = null;

            switch (menuItem)
            {
                case MenuItem.Assessments:
                    TabbedViewModel assessmentTabbedViewModel = new TabbedViewModel();

                    // The assessments page has two tabs: a dashboard of layouts for a new
                    // assessment, whose selection goes to LayoutPage_AssessmentLayoutItemSelected,
                    // and the existing-assessment selector.
                    var dashboardPage = new LayoutDashboardViewModel(dalContainer, Resolver.Resolve<IFPDevice>(), new AssessmentLayoutItemLoader(dalContainer.UserContext, store), amsStrings.New + " " + amsStrings.Assessment);
                    dashboardPage.ItemSelected += LayoutPage_AssessmentLayoutItemSelected;
                    assessmentTabbedViewModel.Tabs.Add(Tuple.Create<object, string>(dashboardPage, string.Empty));
                    assessmentTabbedViewModel.Tabs.Add(Tuple.Create<object, string>(new SelectAssessmentViewModel(dalContainer), string.Empty));

                    page = assessmentTabbedViewModel;
                    break;
                case MenuItem.Resources:
                    // Opens the resources explorer at the root folder with no person folder,
                    // titled with the store's resources label.
                    page = new FileExplorerViewModel(dalContainer, FPFolderType.Root, PersonFolder.UnsetPersonFolderId, FP.UnknownId, store.ResourcesLiteral);                    
                    break;
                case MenuItem.Settings:                     
                    SettingsViewModel settingsPage = new SettingsViewModel(dalContainer);
                    // Sign-out requested from settings goes through SettingsPage_SignOutSelected
                    // to SignOut.
                    settingsPage.SignOutSelected += SettingsPage_SignOutSelected;
                    page = settingsPage;
                    break;
                case MenuItem.Calendar:
                    CalendarSelection value = new CalendarSelection();
                    using (var dal = dalContainer.OpenDAL())
                    {
                        // The calendar opens with the selection saved in the CalendarData
                        // preference. If none is saved, it opens with a new selection for the
                        // current user.
                        value = CalendarViewModel.GetValue<CalendarSelection> (new PersonPreferenceHelper(dal, dalContainer.UserContext), PreferenceStringIds.CalendarData);
                        if(value == null)
                        {
                            value = new CalendarSelection(dalContainer.UserContext.User);
                        }
                    }
                    
                    page = new CalendarViewModel(dalContainer, value);
                    break;              
                case MenuItem.Medical:
                    // A single-select person picker that starts on the current user. The chosen
                    // person goes to SelectMedicalPersonChanged.
                    SelectPersonParams searchParams = new SelectPersonParams()
                    {

                        Title = "Select Medical Person",
                        AllowedShowModes = new List<AssessmentDefaultShowMode> { AssessmentDefaultShowMode.AllEditablePeople, AssessmentDefaultShowMode.CurrentUser, AssessmentDefaultShowMode.CurrentUserTeam },
                        FilterOptions = new PersonFilterOptions() { ShowMode = AssessmentDefaultShowMode.CurrentUser },
                        AllowSingleSelect = true,
                        AllowedPersonIds = null
                    };

                    SelectPersonViewModel medicalSeacrchPersonPage = new SelectPersonViewModel(dalContainer, searchParams);
                    medicalSeacrchPersonPage.SelectedPersonItemChanged += SelectMedicalPersonChanged;

                    page = medicalSeacrchPersonPage;
                    break;
                case MenuItem.SelectEvents:
                    using (var dal = dalContainer.OpenDAL())
                    {
                        using (var gaDataAccess = dalContainer.OpenGADataAccess())
                        {
                            // Events are offered with an empty series list, so no series is
                            // preselected.
                            page = GetSelectEventsViewModel(dalContainer, dal, gaDataAccess, platformApp, amsStrings, new List<int>());
                        }
                    }
                    break;
                case MenuItem.Videos:
                    page = TabbedViewModel.GetVideosModel(dalContainer, amsStrings, platformApp);
                    break;
                case MenuItem.Home1:
                    // Each home entry reads its own pair of preference ids, one for the page
                    // settings and one for the screen name.
                    page = await HomePageHelper.GetModel(dalContainer, PreferenceStringIds.AppHomePage1Preferences, PreferenceStringIds.AppHomePageScreen1Name, amsStrings);
                    break;
                case MenuItem.Home2:
                    page = await HomePageHelper.GetModel(dalContainer, PreferenceStringIds.AppHomePage2Preferences, PreferenceStringIds.AppHomePageScreen2Name, amsStrings);
                    break;
                case MenuItem.Home3:
                    page = await HomePageHelper.GetModel(dalContainer, PreferenceStringIds.AppHomePage3Preferences, PreferenceStringIds.AppHomePageScreen3Name, amsStrings);
                    break;
                case MenuItem.Home4:
                    page = await HomePageHelper.GetModel(dalContainer, PreferenceStringIds.AppHomePage4Preferences, PreferenceStringIds.AppHomePageScreen4Name, amsStrings);
                    break;
                case MenuItem.Notifications:
                    page = new AllNotificationsListViewModel(dalContainer);
                    break;
                case MenuItem.Users:
                    // A single-select person picker that starts on all editable people. The chosen
                    // person goes to SelectUserPersonChanged, which opens that person's profile.
                    SelectPersonParams viewProfileSearchParams = new SelectPersonParams()
                    {
                        Title = "Select User",
                        AllowedShowModes = new List<AssessmentDefaultShowMode> { AssessmentDefaultShowMode.AllEditablePeople, AssessmentDefaultShowMode.CurrentUser, AssessmentDefaultShowMode.CurrentUserTeam },
                        FilterOptions = new PersonFilterOptions() { ShowMode = AssessmentDefaultShowMode.AllEditablePeople },
                        AllowSingleSelect = true,
                        AllowedPersonIds = null
                    };

                    SelectPersonViewModel viewProfileSeacrchPersonPage = new SelectPersonViewModel(dalContainer, viewProfileSearchParams);
                    viewProfileSeacrchPersonPage.SelectedPersonItemChanged += SelectUserPersonChanged;

                    page = viewProfileSeacrchPersonPage;
                    break;
            }

            return page;
        }

        /// <summary>
        /// Builds a tabbed page with a match list first. The second tab is a deliveries tab when
        /// the product is cricket and a players' events tab otherwise, and both second tabs are
        /// given the match model.
        /// </summary>
        public static object GetSelectEventsViewModel(DbAccessLayerContainer dalContainer, IAppDataAccess dal, IGADataAccess gaDataAccess, IPlatformApp platformApp, IAMSStrings amsStrings, IList<int> seriesIds)
        {
            TabbedViewModel resultsModel = new TabbedViewModel() { TitleMatchesChild = false, Title = amsStrings.SelectEvents }; ;

            ProductParams productParams = AppProductParams.GetProductParams(dal, dalContainer.UserContext.Region);

            // The product params for the user's region, together with the platform, decide cricket
            // mode. That mode also sets the match list's date restriction for video playback.
            bool isCricket = MenuHelper.IsCricket(productParams, platformApp);

            SelectMatchViewModel matchModel = new SelectMatchViewModel(dalContainer, amsStrings.Matches, true, seriesIds, SelectMatchViewModel.GetDateRestrictionForVideoPlayback(isCricket), new List<int>(), false, false, false, null);
            resultsModel.Tabs.Add(Tuple.Create<object, string>(matchModel, string.Empty));

            if (isCricket)
            {
                SelectDeliveriesViewModel playersEventsModel = new SelectDeliveriesViewModel(dalContainer, dalContainer.UserContext, matchModel);
                resultsModel.Tabs.Add(Tuple.Create<object, string>(playersEventsModel, string.Empty));
                // The second tab's OnAppearing is awaited on every page change of the tabbed
                // model, including a change back to the match tab.
                resultsModel.CurrentPageChanged += async (s, e) =>
                {
                    await playersEventsModel.OnAppearing();
                };
            }
            else
            {
                PlayersEventsViewModel playersEventsModel = new PlayersEventsViewModel(dalContainer, dal, gaDataAccess, dalContainer.UserContext, matchModel);
                resultsModel.Tabs.Add(Tuple.Create<object, string>(playersEventsModel, string.Empty));
                resultsModel.CurrentPageChanged += async (s, e) =>
                {
                    await playersEventsModel.OnAppearing();
                };
            }

            return resultsModel;
        }

        /// <summary>
        /// Only the first selected id is used. An empty selection opens nothing.
        /// </summary>
        private static async void SelectUserPersonChanged(object sender, TypedEventArgs<IList<int>> e)
        {
            SelectPersonViewModel senderPage = (sender as SelectPersonViewModel);

            if(e.Item.Count > 0)
            {
                int personId = e.Item[0];

                var profilePage = GetProfileViewModel(senderPage.DALContainer, personId);

                await senderPage.NavigationManager.GetNavigation().PushAsync(profilePage);
            }
        }

        /// <summary>
        /// Builds a profile dashboard for one person. Each chosen layout opens a fresh data access
        /// and game-analysis access, builds that person's layout view and pushes it, or shows a
        /// "not found" alert when the layout id does not load.
        /// </summary>
        public static LayoutDashboardViewModel GetProfileViewModel(DbAccessLayerContainer dalContainer, int personId)
        {
            ProfileLayoutItemLoader profileLayoutItemLoader = new ProfileLayoutItemLoader(dalContainer.UserContext.GetStore(), dalContainer.UserContext, personId);
            var dashboard = new LayoutDashboardViewModel(dalContainer, Resolver.Resolve<IFPDevice>(), profileLayoutItemLoader, "Profile");
            dashboard.ItemSelected += async (s, e2) =>
            {
                using (var dal = dalContainer.OpenDAL())
                {
                    using (var gaDataAccess = dalContainer.OpenGADataAccess())
                    {
                        
                        int selectedLayoutId = e2.Item.Value;

                        LayoutViewModel layout = GetPersonLayoutViewModel(dalContainer, personId, dal, gaDataAccess, selectedLayoutId);
                        if (layout == null)
                        {
                            await dashboard.NavigationManager.GetDialog().DisplayAlert(dashboard.AMSStrings.Error, dashboard.AMSStrings.Layout + " " + dashboard.AMSStrings.NotFound, dashboard.AMSStrings.OK);
                        }
                        else
                        {
                            await dashboard.NavigationManager.GetNavigation().PushAsync(layout);
                        }
                    }
                }
            };

            return dashboard;
        }

        /// <summary>
        /// Returns null when the layout id is not found, otherwise a view-mode layout model filled
        /// with the person's values. The first Sport row is always used, so an empty sport table
        /// throws here.
        /// </summary>
        public static LayoutViewModel GetPersonLayoutViewModel(DbAccessLayerContainer dalContainer, int personId, IAppDataAccess dal, IGADataAccess gaDataAccess, int layoutId)
        {
            LayoutViewModel layoutViewModel = null;

            Person person = new Person();
            PersonOrm.Find(person, dal.Orm, personId, false);

            LayoutField[] layoutFields = dal.GetLayoutFieldsByLayoutId(layoutId);

            Sport sport = SportOrm.FindAll(dal.Orm)[0];
            Layout layout = new Layout();
            if (LayoutOrm.Find(layout, dal.Orm, layoutId, false))
            {

                ProductParams productParams = AppProductParams.GetProductParams(dal, dalContainer.UserContext.Region);
                bool isCricket = MenuHelper.IsCricket(productParams, Resolver.Resolve<IPlatformApp>());
                // The entity dictionary is built from the layout's fields, using the stored site
                // id, the person's id and cricket mode.
                EntityDictionary dictionary = EntityDictionaryDB.LoadEntityDictionaryFromLayoutFields(dal, gaDataAccess, layoutFields, dalContainer.UserContext, dalContainer.Preferences.GetStoredSiteId(), person.PersonId, isCricket);

                // Field permissions for the user's role are keyed by layout field id. ToDictionary
                // throws if the same field id appears twice.
                Dictionary<int, LayoutFieldRolePermission> permission = dal.GetLayoutFieldRolePermissions(new int[] { layout.LayoutId }, dalContainer.UserContext.Role).ToDictionary(x => x.LayoutFieldId);

                // The person's own values, shown for viewing and edited from there.
                LayoutModel layoutModel = LayoutViewModel.CreateLayoutModel(dal, gaDataAccess, dalContainer.UserContext, layoutId, personId, dalContainer.UserContext.User, dalContainer.Preferences.GetStoredSiteId(), new PersonValueResolver(dalContainer, Resolver.Resolve<IReachability>(), person, sport, layoutFields, PageAction.View, dictionary, layout, permission), dalContainer.Preferences);
                layoutViewModel = new LayoutViewModel(dalContainer, layoutModel);
                layoutViewModel.Model.Mode = ConsultationListPageViewModel.GetLayoutRenderMode(true);
            }

            return layoutViewModel;
        }

        /// <summary>
        /// A null or empty selection is ignored. Otherwise the first person is shown with every
        /// medical-information layout flagged as featured on the medical profile.
        /// </summary>
        private static async void SelectMedicalPersonChanged(object sender, TypedEventArgs<IList<int>> e)
        {
            SelectPersonViewModel senderPage = sender as SelectPersonViewModel;
            Resolver.Resolve<IReachability>();

            if (e.Item == null || e.Item.Count == 0)
            {
                return;
            }

            int personId = e.Item[0];
            var medicalGenericLayouts = new List<Layout>();
            
            using (var dal = senderPage.DALContainer.OpenDAL())
            {                
                medicalGenericLayouts = dal.GetLayoutsByLayoutType(LayoutType.MedicalInformation).Where(x => x.IsFeaturedOnMedicalProfile).ToList();
            }

            await senderPage.NavigationManager.GetNavigation().PushAsync(GetMedicalDashboardViewModel(senderPage.DALContainer, personId, medicalGenericLayouts));
        }

        /// <summary>
        /// Builds a tabbed medical dashboard. The consultations list comes first, followed by one
        /// tab per featured layout in the given order. All tabs share one injury status cache, and
        /// the title is the person's name.
        /// </summary>
        private static TabbedViewModel GetMedicalDashboardViewModel(DbAccessLayerContainer dalContainer, int personId, IList<Layout> medicalGenericLayouts)
        {            
            var medicalModel = new TabbedViewModel() { UseSafeArea = false };
            medicalModel.TitleMatchesChild = false;

            using (var dal = dalContainer.OpenDAL())
            {
                InjuryStatusCache injCache = new InjuryStatusCache(personId, InjuryCodeOrm.FindAll(dal.Orm).ToDictionary(x => x.InjuryCodeId));
                ConsultationListPageViewModel consultationListViewModel = new ConsultationListPageViewModel(dalContainer, personId, injCache);
                medicalModel.Tabs.Add(Tuple.Create<object, string>(consultationListViewModel, string.Empty));

                Person person = new Person();
                PersonOrm.Find(person, dal.Orm, personId, true);

                StoredFileImageUrlResolver fileResolver = new StoredFileImageUrlResolver(dalContainer.Preferences.GetStoredSiteId());
              
                // Assessments for all the layouts are fetched in one query. They are grouped by
                // layout id, and their fields are grouped by test id and then keyed by field id.
                var assessments = dal.GetAssessmentsByLayoutIdsPersonId(medicalGenericLayouts.Select(x => x.LayoutId).ToList(), personId);
                var assessmentFields = dal.FindAssessmentFieldsByAssessmentIds(assessments.Select(x => x.TestId).ToList()).GroupBy(x => x.TestId).ToDictionary(x => x.Key, x => x.ToList().ToDictionary(z => z.Id));
                Dictionary<int, List<Assessment>> assessmentsByLayout = assessments.GroupBy(x => x.AssessmentLayoutId).ToDictionary(x => x.Key, x => new List<Assessment>(x));
                List<int> wizardsLayoutIds = dal.GetAssessmentLayoutsWithWizards().Select(x => x.LayoutId).ToList();
                foreach (Layout layout in medicalGenericLayouts)
                {
                    bool layoutHasWizard = wizardsLayoutIds.Any(x => x == layout.LayoutId);
                    // A layout with no assessments for this person still gets a tab, with an empty
                    // list.
                    var assessmentsForGenericLayout = assessmentsByLayout.ContainsKey(layout.LayoutId) ? assessmentsByLayout[layout.LayoutId] : new List<Assessment>();
                    MedicalLayoutPageViewModel layoutMedicalModel = new MedicalLayoutPageViewModel(dalContainer, layout, Resolver.Resolve<IAMSStrings>(), person, fileResolver, assessmentsForGenericLayout, assessmentFields, layoutHasWizard, injCache);
                    medicalModel.Tabs.Add(Tuple.Create<object, string>(layoutMedicalModel, string.Empty));
                }

                medicalModel.Title = PersonHelper.GetName(person);
            }

            return medicalModel;
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so IsPresented and
        /// SelectedMenuItem raise changes for themselves without passing a string.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
