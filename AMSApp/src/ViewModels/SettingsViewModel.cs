/*
 * Loads everything the settings screen shows from the data-access container of the role in use,
 * through Refresh. Refresh runs when a container is set, each time the page appears, and after
 * each successful sync, which it is posted back to the main thread for. Each command is built once
 * and cached by name. Switching role opens the picked membership's store with the current
 * credentials. Clearing a cache deletes local rows unless their key matches a row still waiting to
 * upload. The SyncSucceeded handler is removed before it is added, so these paths never attach it
 * twice, and it is detached when the page loses its parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using DependencyService = Xamarin.Forms.DependencyService;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The settings hub: the account (user, role, rows waiting to upload, sign out), the user's
    /// preferences, the device calendar, the local media source, clearing the local caches, and
    /// the version and last sync. Switching role and signing out are raised as events; the page
    /// and the menu carry them out.
    /// </summary>
    public class SettingsViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// The tuple holds the new user context and its container; RoleMemberChangedCommand fills
        /// the first item from the container's own UserContext.
        /// </summary>
        public delegate void RoleSelectedEventHandler(object sender, TypedEventArgs<Tuple<UserContext, DbAccessLayerContainer>> e);

        /// <summary>
        /// The stored key adds the role membership id in invariant culture, so membership 42 gives
        /// "SyncToDeviceCalendar_42" and each membership keeps its own switch.
        /// </summary>
        const string SyncToDeviceCalendarKey = "SyncToDeviceCalendar_";

        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IUserPreferences _userPreferences = Resolver.Resolve<IUserPreferences>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        /// <summary>
        /// The container in use. SetDALContainer replaces it and moves the SyncSucceeded handler
        /// with it.
        /// </summary>
        DbAccessLayerContainer _dalContainer;
        /// <summary>
        /// Site parameters taken from the user context in Refresh. Refresh already runs in the
        /// constructor, so ResourcesText and the other properties that read this field find it set.
        /// </summary>
        SiteParametersContext _store;
        IList<IListItem> _roleMembers = new List<IListItem>();
        IListItem _selectedRoleMember;
        /// <summary>
        /// Rows still needing upload, counted in Refresh; it drives the pending-uploads text and
        /// whether the local cache can be viewed.
        /// </summary>
        int _localCacheItemCount;
        /// <summary>
        /// How many group ids the sync-specific groups CSV preference holds.
        /// </summary>
        int _groupsCount;
        bool _hasAssessmentLayouts;
        /// <summary>
        /// Commands cached by property name. Without this cache, each get of an expression-bodied
        /// command property would build a new command.
        /// </summary>
        Dictionary<string, ICommand> _commands = new Dictionary<string, ICommand>();

        public event RoleSelectedEventHandler RoleSelected;
        public event EventHandler SignOutSelected;

        /// <summary>
        /// The container must not be null: SetDALContainer attaches to its event and Refresh opens
        /// it at once.
        /// </summary>
        public SettingsViewModel(DbAccessLayerContainer dalContainer)
        {
            SetDALContainer(dalContainer);
        }

        #region Properties

        public IAMSStrings AMSStrings { get; } = Resolver.Resolve<IAMSStrings>();

        public IPlatformApp PlatformApp { get; } = Resolver.Resolve<IPlatformApp>();

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set
            {
                _dalContainer = value;
                // Setting the property alone leaves the SyncSucceeded handler where it was;
                // SetDALContainer also moves the handler.
                OnPropertyChanged();
            }
        }

        public string Title => AMSStrings.Settings;
        public string SyncText => AMSStrings.Sync;
        public string SyncHelpText => AMSStrings.SyncHelpText;

        public string AccountSectionTitle => AMSStrings.Account;
        public string UsernameText => AMSStrings.Username;
        public string Username => DALContainer.UserContext.UserName;
        public string RoleText => AMSStrings.Role;

        /// <summary>
        /// The user's role memberships held in the local store; each row carries the user
        /// context of that membership.
        /// </summary>
        public IList<IListItem> RoleMembers
        {
            get { return _roleMembers; }
            set
            {
                _roleMembers = value;
                OnPropertyChanged();
            }
        }

        public IListItem SelectedRoleMember
        {
            get { return _selectedRoleMember; }
            set
            {
                _selectedRoleMember = value;
                OnPropertyChanged();
            }
        }

        public string PendingUploadsText => AMSStrings.PendingUploads;
        /// <summary>
        /// A count of 3 gives "3 " followed by the localized Items word, with the number formatted
        /// in the UI culture.
        /// </summary>
        public string LocalCacheItemCountText => _localCacheItemCount.ToString(CultureInfo.CurrentUICulture) + " " + AMSStrings.Items;
        public bool LocalCacheHasPendingItems => _localCacheItemCount > 0;
        public bool CanViewLocalCache => LocalCacheHasPendingItems;
        public string SignOutText => AMSStrings.SignOut;

        public string PreferencesSectionTitle => AMSStrings.Preferences;
        public string RemindersText => AMSStrings.Reminders;
        public bool SupportsReminders => PlatformApp.SupportsReminders;
        public string GroupsText => AMSStrings.Groups;
        public string GroupsCountText => _groupsCount.ToString(CultureInfo.CurrentUICulture);
        public string DataText => AMSStrings.Data;
        public string MedicalText => AMSStrings.Consultations;
        public bool SupportsMedicalSettings => PlatformApp.SupportsMedical;
        /// <summary>
        /// A resources name set by the site replaces the default localized label.
        /// </summary>
        public string ResourcesText => string.IsNullOrEmpty(_store.ResourcesLiteral) ? AMSStrings.Resources : _store.ResourcesLiteral;
        public bool SupportsResourceSettings => _store.AssetId_Page_Resources;
        /// <summary>
        /// Both the site's video-library flag and platform support must hold.
        /// </summary>
        public bool SupportsVideoLibrarySettings => _store.AssetId_App_CanViewVideoLibrary == true && PlatformApp.SupportsExerciseVideoLibrary;
        public string KeepMeSignedInText => AMSStrings.KeepMeSignedIn;

        public bool KeepMeSignedIn
        {
            // Read from the container's preferences on every get, so the value follows a container
            // switch.
            get { return DALContainer.Preferences.GetKeepMeSignedIn(); }
            set
            {
                DALContainer.Preferences.SetKeepMeSignedIn(value);
                OnPropertyChanged();
            }
        }

        public string HealthDataSectionTitle => "Health Data";
        /// <summary>
        /// Shown only when the platform supports health data and the site turns it on.
        /// </summary>
        public bool AppUseHealthData => PlatformApp.SupportsHealthData && _store.AppUseHealthData;
        public string NotificationsText => AMSStrings.Notification;
        public bool SupportsNotifications => PlatformApp.SupportsNotifications;

        public string CalendarText => AMSStrings.CalendarSettings;
        public string SettingsText => AMSStrings.Settings;
        public bool SupportsCalendarSettings => PlatformApp.SupportsCalendar;
        public string AutoSyncToDeviceOnAMSSyncText => AMSStrings.SyncToDevice;
        public bool SupportsSyncToNativeCalendar => PlatformApp.SupportsSyncCalendarToDevice;
        public string ClearCalendarText => AMSStrings.ClearFromDevice;

        /// <summary>
        /// Kept on this device for the role membership, since it is about this device's calendar.
        /// </summary>
        public bool SyncToDeviceCalendarIsEnabled
        {
            // Stored as text. Only bool.TrueString reads as on, so a key that was never written
            // reads as off.
            get { return _userPreferences.GetString(SyncToDeviceCalendarKey + DALContainer.UserContext.RoleMembership.ToString(CultureInfo.InvariantCulture)) == bool.TrueString; }
            set
            {
                _userPreferences.SetString(SyncToDeviceCalendarKey + DALContainer.UserContext.RoleMembership.ToString(CultureInfo.InvariantCulture), value ? bool.TrueString : bool.FalseString);
                OnPropertyChanged();
            }
        }

        public string ManageVideoTitle => AMSStrings.ManageVideo;
        public bool AppCanManageVideo => PlatformApp.SupportsOfflineVideo;
        public string EnableLocalStorageAsMediaSourceText => AMSStrings.UseLocalVideoWhenAvailable;

        /// <summary>
        /// The user's AppUseLocalStorageAsMediaSource preference, stored and queued for upload when
        /// it changes (the switch's binding sets it again each time the page is shown).
        /// </summary>
        public bool AppUseLocalStorageAsMediaSource
        {
            // Each read opens its own DAL and reads the preference through PersonPreferenceHelper.
            get
            {
                using (var dal = DALContainer.OpenDAL())
                {
                    return new PersonPreferenceHelper(dal, DALContainer.UserContext).GetBoolean(PreferenceBooleanIds.AppUseLocalStorageAsMediaSource);
                }
            }
            set
            {
                // The comparison reads the stored value again, so a binding that sets the current
                // value writes and queues nothing.
                if (value == AppUseLocalStorageAsMediaSource)
                    return;
                // The context is captured once, so the write and the lookup below use the same
                // user, role, membership and region.
                var userContext = DALContainer.UserContext;
                using (var dal = DALContainer.OpenDAL())
                {
                    new PersonPreferenceHelper(dal, userContext).SetBoolean(PreferenceBooleanIds.AppUseLocalStorageAsMediaSource, value);
                    // The preference row is found again by user, role, membership, region and id.
                    // Its record data is queued for upload; if no row is found, nothing is queued.
                    var preference = PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, PreferenceBooleanIds.AppUseLocalStorageAsMediaSource);
                    if (preference != null)
                        SyncParams.WritePendingUpload(dal, preference.RecordData);
                }
                OnPropertyChanged();
                // The combined property depends on this value, so it is raised too.
                OnPropertyChanged(nameof(AppUseLocalStorageAsMediaSourceAndIsOnline));
            }
        }

        /// <summary>
        /// Network state is read on each get and nothing here raises a change when it changes.
        /// AppUseLocalStorageAsMediaSourceCommand raises it again.
        /// </summary>
        public bool AppUseLocalStorageAsMediaSourceAndIsOnline => AppUseLocalStorageAsMediaSource && _reachability.IsNetworkAvailable;
        public string LocalVideoText => AMSStrings.LocalVideo;
        public string RemoteVideoText => AMSStrings.RemoteVideo;

        public string CacheText => AMSStrings.LocalCache;
        public bool SupportsAssessmentSettings => _hasAssessmentLayouts;

        public string AboutSectionTitle => AMSStrings.About;
        public string VersionText => AMSStrings.Version;
        public string Version => PlatformApp.AppVersion;
        public string LastSyncText => AMSStrings.LastSync;

        public string LastSyncDateTime
        {
            get
            {
                // DateTime.MinValue stands for no sync yet and shows NA. Any other date shows in
                // local time with the short "g" pattern of the UI culture.
                var date = DALContainer.Preferences.GetLastSyncDate(DALContainer.UserContext.RoleMembership);
                return date == DateTime.MinValue ? AMSStrings.NA : date.ToLocalTime().ToString("g", CultureInfo.CurrentUICulture);
            }
        }

        public string PrivacyAndTermsOfUseText => AMSStrings.PrivacyAndTermsOfUse;

        #endregion

        #region Commands

        /// <summary>
        /// The first call for a name creates and stores the command. Later calls return the stored
        /// one and drop the execute delegate they pass. The cached lambdas read DALContainer and
        /// the other members when they run, so they still follow a container switch.
        /// </summary>
        ICommand Command(string name, Func<Task> execute)
        {
            if (!_commands.TryGetValue(name, out ICommand command))
                _commands[name] = command = _commandFactory.Create(async (object nothing) => await execute());
            return command;
        }

        public ICommand Sync => Command(nameof(Sync), () => SyncHelper.Sync(DALContainer, _reachability, NavigationManager.GetDialog(), AMSStrings));

        /// <summary>
        /// Opens the picked role membership's own store and hands it with its user context to
        /// RoleSelected; the page switches the app over to it. A membership with no store here
        /// yet is signed in to.
        /// </summary>
        public ICommand RoleMemberChangedCommand => Command(nameof(RoleMemberChangedCommand), async () =>
        {
            // Only RoleMemberListItem rows are handled, and picking the membership already in use
            // does nothing.
            var item = SelectedRoleMember as RoleMemberListItem;
            if (item == null || item.UserContext.RoleMembership == DALContainer.UserContext.RoleMembership)
                return;
            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                // The picker goes back to the membership still in use, so it does not show a role
                // that was not switched to.
                SelectCurrentRoleMember();
                return;
            }
            var preferences = DALContainer.Preferences;
            var current = DALContainer.UserContext;
            // Only the user, the credentials and the picked membership are carried into the new
            // context.
            var partialUserContext = new PartialUserContext
            {
                User = current.User,
                RoleMembership = item.UserContext.RoleMembership,
                UserName = current.UserName,
                PasswordHash = current.PasswordHash,
                PasswordHashOld = current.PasswordHashOld,
                RefreshToken = current.RefreshToken
            };
            var fileStorage = IFPFileStorageFactory.Get();
            // Site id and URL come from the stored preferences, so the switch stays on the current
            // site.
            var manager = CacheHelper.GetDataAccessManager(preferences.GetStoredSiteId(), preferences.GetStoredSiteUrl(), PlatformApp.OfflineApplicationType, PlatformApp.AppVersion, PlatformApp.Device, PlatformApp.OSVersion,
                fileStorage, partialUserContext, new XmlExportTransformFactory(), true, true, preferences, preferences.GetExternalAuthParams());
            if (manager == null)
            {
                // The membership's store was never opened on this device: sign in to it, which
                // downloads its data and shows its menu.
                var switchRole = await SelectRoleMemberViewModel.GetForSwitchRole(DALContainer, null);
                // item.Value is matched against the membership, the same way
                // SelectCurrentRoleMember matches rows.
                var member = switchRole?.SiteToMembers.UserContexts.FirstOrDefault(x => x.RoleMembership == item.Value);
                if (member == null)
                {
                    await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.AnErrorOccurredWhileSigningIn, AMSStrings.OK);
                    SelectCurrentRoleMember();
                    return;
                }
                // The switch-role model needs this navigation manager before SelectCommand runs.
                // RoleSelected is not raised on this path.
                switchRole.NavigationManager = NavigationManager;
                switchRole.SelectCommand.Execute(member);
                return;
            }
            // The new container is built for the partial context and the manager just opened.
            // Handlers receive the container's own user context.
            var dalContainer = AppHelper.GetDALContainer(preferences, DependencyService.Get<IFPNotificationStore>(), fileStorage, partialUserContext, manager);
            RoleSelected?.Invoke(this, new TypedEventArgs<Tuple<UserContext, DbAccessLayerContainer>>(Tuple.Create(dalContainer.UserContext, dalContainer)));
        });

        public ICommand PendingUploadsCommand => Command(nameof(PendingUploadsCommand), () => NavigationManager.GetNavigation().PushAsync(new PendingSyncViewModel(DALContainer)));

        public ICommand SignOutCommand => Command(nameof(SignOutCommand), async () =>
        {
            // Signing out during a sync is refused before any confirmation is asked.
            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                return;
            }
            // SignOutSelected is raised only when the user answers Yes.
            if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SignOut, AMSStrings.AreYouSureYouWantToSignOut, AMSStrings.Yes, AMSStrings.No))
                SignOutSelected?.Invoke(this, EventArgs.Empty);
        });

        public ICommand RemindersSelectedCommand => Command(nameof(RemindersSelectedCommand), () => NavigationManager.GetNavigation().PushAsync(new SelectRemindersViewModel(DALContainer)));

        public ICommand GroupsSelectedCommand => Command(nameof(GroupsSelectedCommand), () => NavigationManager.GetNavigation().PushAsync(new GroupSettingsViewModel(DALContainer)));

        public ICommand DataSelectedCommand => Command(nameof(DataSelectedCommand), () => OpenPreferences(AMSStrings.Data, new List<int>
        {
            (int)PreferenceBooleanIds.AppEnableSyncOnAppStart,
            (int)PreferenceBooleanIds.AppEnableSyncOverMobileData,
            (int)PreferenceBooleanIds.AppEnableSyncOnSave,
            (int)PreferenceBooleanIds.AppEnableCheckForUpdates,
            (int)PreferenceBooleanIds.AppDownloadConsultationData
        }));

        public ICommand MedicalSelectedCommand => Command(nameof(MedicalSelectedCommand), () => OpenPreferences(AMSStrings.Consultations, new List<int>
        {
            (int)PreferenceBooleanIds.MedicalSyncDoctorConsultations,
            (int)PreferenceBooleanIds.MedicalSyncPhysioConsultations,
            (int)PreferenceBooleanIds.MedicalSyncPsychologyConsultations,
            (int)PreferenceBooleanIds.MedicalSyncNutritionConsultations,
            (int)PreferenceBooleanIds.MedicalSyncMassageTherapyConsultations
        }));

        public ICommand CalendarSelectedCommand => Command(nameof(CalendarSelectedCommand), () => OpenPreferences(AMSStrings.CalendarSettings, new List<int>
        {
            (int)PreferenceBooleanIds.ConditioningCalendarShowAssessments,
            (int)PreferenceBooleanIds.ConditioningCalendarShowAssessmentDetail,
            (int)PreferenceBooleanIds.ConditioningCalendarShowSessions,
            (int)PreferenceBooleanIds.ConditioningCalendarShowSessionDetail,
            (int)PreferenceBooleanIds.Conditioning_Calendar_IncludeActuals
        }));

        /// <summary>
        /// Opens the root folder with no person folder and an unknown id, titled with the same
        /// label as the menu row.
        /// </summary>
        public ICommand ResourcesSelectedCommand => Command(nameof(ResourcesSelectedCommand), () =>
            NavigationManager.GetNavigation().PushAsync(new FileExplorerViewModel(DALContainer, FPFolderType.Root, PersonFolder.UnsetPersonFolderId, FP.UnknownId, ResourcesText)));

        public ICommand VideoLibrarySelectedCommand => Command(nameof(VideoLibrarySelectedCommand), () =>
            NavigationManager.GetNavigation().PushAsync(TabbedViewModel.GetVideosModel(DALContainer, AMSStrings, PlatformApp)));

        public ICommand NavigateToHealthData => Command(nameof(NavigateToHealthData), () => NavigationManager.GetNavigation().PushAsync(new ManageHealthDataViewModel(DALContainer)));

        public ICommand ManageNotificationsCommand => Command(nameof(ManageNotificationsCommand), () => NavigationManager.GetNavigation().PushAsync(new NotificationSettingsViewModel(DALContainer)));

        /// <summary>
        /// Only the platform writes the device's calendar; turning the sync off stops it adding
        /// AMS items there.
        /// </summary>
        public ICommand ClearCalendarCommand => Command(nameof(ClearCalendarCommand), async () =>
        {
            if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.ClearFromDevice, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                SyncToDeviceCalendarIsEnabled = false;
        });

        /// <summary>
        /// Writes nothing. Raising both names makes bindings read the stored preference and the
        /// network state again.
        /// </summary>
        public ICommand AppUseLocalStorageAsMediaSourceCommand => Command(nameof(AppUseLocalStorageAsMediaSourceCommand), () =>
        {
            OnPropertyChanged(nameof(AppUseLocalStorageAsMediaSource));
            OnPropertyChanged(nameof(AppUseLocalStorageAsMediaSourceAndIsOnline));
            return Task.CompletedTask;
        });

        public ICommand ManageLocalVideoCommand => Command(nameof(ManageLocalVideoCommand), () => NavigationManager.GetNavigation().PushAsync(new LocalAssetBrowser(DALContainer)));

        /// <summary>
        /// Offline, an alert shows in place of the remote video page.
        /// </summary>
        public ICommand ManageRemoteVideoCommand => Command(nameof(ManageRemoteVideoCommand), async () =>
        {
            if (_reachability.IsNetworkAvailable)
                await NavigationManager.GetNavigation().PushAsync(new RemoteVideoViewModel(DALContainer));
            else
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.NoNetworkConnection, AMSStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, AMSStrings.OK);
        });

        /// <summary>
        /// Consultations and medical events, each less the rows waiting to upload, are joined into
        /// one deletion.
        /// </summary>
        public ICommand ClearMedicalCacheCommand => Command(nameof(ClearMedicalCacheCommand), () => ClearCache(dal =>
        {
            // The pending set is read once and used for both record types.
            var pending = SyncParams.GetSyncAllSyncParams(dal);
            return Except(ConsultationOrm.FindAll(dal.Orm).Select(x => x.RecordData), pending.Consultations.Select(x => x.RecordData))
                .Concat(Except(MedicalEventOrm.FindAll(dal.Orm).Select(x => x.RecordData), pending.MedicalEvents.Select(x => x.RecordData)));
        }));

        /// <summary>
        /// The assessment, calendar and schedule commands follow the same pattern: every local row
        /// of one type except those whose key matches a pending one.
        /// </summary>
        public ICommand ClearAssessmentCacheCommand => Command(nameof(ClearAssessmentCacheCommand), () => ClearCache(dal =>
            Except(AssessmentOrm.FindAll(dal.Orm).Select(x => x.RecordData), SyncParams.GetSyncAllSyncParams(dal).Assessments.Select(x => x.RecordData))));

        public ICommand ClearCalendarItemsCommand => Command(nameof(ClearCalendarItemsCommand), () => ClearCache(dal =>
            Except(SCPersonSessionOrm.FindAll(dal.Orm).Select(x => x.RecordData), SyncParams.GetSyncAllSyncParams(dal).PersonSessions.Select(x => x.RecordData))));

        public ICommand ClearScheduleItemsCommand => Command(nameof(ClearScheduleItemsCommand), () => ClearCache(dal =>
            Except(PersonScheduleItemOrm.FindAll(dal.Orm).Select(x => x.RecordData), SyncParams.GetSyncAllSyncParams(dal).PersonScheduleItems.Select(x => x.RecordData))));

        /// <summary>
        /// Shows the legal agreements of the site for reading.
        /// </summary>
        public ICommand PrivacyAndTermsOfUseCommand => Command(nameof(PrivacyAndTermsOfUseCommand), async () =>
        {
            IList<LegalAgreement> agreements;
            // ToList reads the rows before the DAL is disposed. Nothing here awaits a dialog while
            // the DAL is open.
            using (var dal = DALContainer.OpenDAL())
            {
                agreements = LegalAgreementOrm.FindAll(dal.Orm).ToList();
            }
            if (agreements.Count == 0)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.PrivacyAndTermsOfUse, AMSStrings.NoItemsFound, AMSStrings.OK);
                return;
            }
            await NavigationManager.GetNavigation().PushAsync(new ProcessLegalAgreementViewModel(DALContainer, agreements, false));
        });

        #endregion

        #region Methods

        /// <summary>
        /// The listed preferences on a settings page; OK stores them and closes the page.
        /// </summary>
        async Task OpenPreferences(string title, List<int> preferenceIds)
        {
            var model = PreferenceHelper.GetDataSettingsViewModel(DALContainer, string.Empty, title, preferenceIds);
            // Each item is cast to PreferenceSetting, so any other item type throws. After saving,
            // the page pops through its own navigation manager.
            model.OnOK += async (s, e) =>
            {
                PreferenceHelper.Save(DALContainer, e.Item.Select(x => ((PreferenceSetting)x).Item).ToList());
                await model.NavigationManager.GetNavigation().PopAsync();
            };
            await NavigationManager.GetNavigation().PushAsync(model);
        }

        /// <summary>
        /// Keeps the rows whose key is not among the pending keys. With pending keys {"Id=5"} and
        /// rows 5 and 6, only row 6 is returned. The pending keys are gathered at once, but the
        /// result is lazy and is filtered when enumerated.
        /// </summary>
        static IEnumerable<RecordData> Except(IEnumerable<RecordData> all, IEnumerable<RecordData> pending)
        {
            var keep = new HashSet<string>(pending.Select(Key));
            return all.Where(x => !keep.Contains(Key(x)));
        }

        /// <summary>
        /// Joins the key pairs from SyncParams.CreateKey in the order returned, so pairs (A,1) and
        /// (B,2) give "A=1|B=2". Invariant formatting lets equal values give equal strings.
        /// </summary>
        static string Key(RecordData recordData)
        {
            return string.Join("|", SyncParams.CreateKey(recordData).Select(x => x.Key + "=" + x.Value.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// After confirmation, deletes the given rows from the local store; rows still waiting to
        /// upload are never among them. A later sync brings the server's rows back.
        /// </summary>
        async Task ClearCache(Func<IAppDataAccess, IEnumerable<RecordData>> getRows)
        {
            // Deleting during a sync is refused, so a running sync never meets rows removed under
            // it.
            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                return;
            }
            if (!await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Clear, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                return;
            using (var dal = DALContainer.OpenDAL())
            {
                // The query runs inside the using block while the DAL is open; an empty result
                // skips DeleteAll.
                var rows = getRows(dal).ToList();
                if (rows.Count > 0)
                    dal.Orm.DeleteAll(rows);
            }
            // Refresh re-reads the pending count and the other figures after the deletion.
            Refresh();
        }

        void SelectCurrentRoleMember()
        {
            // Null when the current membership is not among the listed rows.
            SelectedRoleMember = RoleMembers.FirstOrDefault(x => x.Value == DALContainer.UserContext.RoleMembership);
        }

        /// <summary>
        /// Takes the container of the role in use and reads everything shown from it.
        /// </summary>
        public void SetDALContainer(DbAccessLayerContainer dalContainer)
        {
            // Detaches from the old container so its syncs no longer refresh this page.
            if (_dalContainer != null)
                _dalContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            DALContainer = dalContainer;
            // Removing first keeps a second call with the same container from attaching the
            // handler twice.
            dalContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            dalContainer.SyncSucceeded += DALContainer_SyncSucceeded;
            Refresh();
        }

        void Refresh()
        {
            var current = DALContainer.UserContext;
            using (var dal = DALContainer.OpenDAL())
            {
                // The store is read from the current context before any property reads it.
                _store = current.GetStore();
                _localCacheItemCount = SyncParams.GetSyncAllSyncParams(dal).GetNeedSaveToServiceCount();
                // Counts the ids parsed from the CSV preference.
                _groupsCount = new PersonPreferenceHelper(dal, current).GetInt32CSVArray(PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds).Count;
                // Any layout with wizards turns on the assessment settings.
                _hasAssessmentLayouts = dal.GetAssessmentLayoutsWithWizards().Any();
                // Role names by id. ToDictionary throws if two roles share an id.
                var roles = RoleOrm.FindAll(dal.Orm).ToDictionary(x => x.RoleId);
                // Lists only the current person's memberships. Each row gets a full context with
                // the current credentials, and a role missing from the dictionary shows an empty
                // name.
                RoleMembers = RoleMemberOrm.FindAll(dal.Orm)
                    .Where(x => x.PersonId == current.User)
                    .Select(x => (IListItem)new RoleMemberListItem(new UserContext
                    {
                        User = current.User,
                        UserName = current.UserName,
                        Region = x.RegionId,
                        Role = x.RoleId,
                        RoleMembership = x.RoleMembershipId,
                        RoleMembershipStartDate = x.DateStartCentral,
                        RoleMembershipEndDate = x.DateEndCentral,
                        PasswordHash = current.PasswordHash,
                        PasswordHashOld = current.PasswordHashOld,
                        RefreshToken = current.RefreshToken
                    }, roles.TryGetValue(x.RoleId, out Role role) ? role.Name : string.Empty))
                    .ToList();
            }
            SelectCurrentRoleMember();
            // An empty property name tells bindings that every property changed.
            OnPropertyChanged(string.Empty);
        }

        public Task OnAppearing()
        {
            Refresh();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Detached from its parent, the page stops refreshing on sync. When attached again, the
        /// handler is removed before it is added.
        /// </summary>
        public void OnParentSet(bool parentIsNull)
        {
            if (parentIsNull)
                DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            else
            {
                DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
                DALContainer.SyncSucceeded += DALContainer_SyncSucceeded;
            }
        }

        void DALContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
        {
            // Refresh raises property changes for bound controls, so it is posted to the main
            // thread through the device.
            _device.BeginInvokeOnMainThread(Refresh);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is given.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
