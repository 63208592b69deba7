/*
 * Backs the health data settings page and the health read done at sync time. The constructor loads
 * the site parameters and this user's list of per-device anchor records once. The page's toggles
 * and commands change that in-memory list and write the whole list back through SaveAnchors, which
 * stores it as the user's preference and queues it for upload. The static CanSyncHealthData and
 * RunSyncHealthData read the list fresh from the database, so they can run without a view model.
 * Both sync commands call RunSyncHealthData and then SyncHelper.Sync for the health point and
 * field tables only.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using static AMSApp.Helpers.HealthKitHelper;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Whether this device shares the user's health data (read through the device's health
    /// store), in the background or not; reading the new data now, reading all of it again, and
    /// forgetting what was read. The per-device settings and read positions are kept in the
    /// user's HealthKitData preference.
    /// </summary>
    public class ManageHealthDataViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        /// <summary>
        /// _store holds the site parameters read once at construction. _anchors holds every
        /// device's anchor record for this user; the getters, setters and commands all share it,
        /// and SaveAnchors writes it back whole.
        /// </summary>
        SiteParametersContext _store;
        List<DeviceAnchorData> _anchors;
        /// <summary>
        /// Each command is created on the first read of its property and reused after that.
        /// </summary>
        ICommand _syncHealthData;
        ICommand _syncHistoricalHealthData;
        ICommand _resetCommand;

        public ManageHealthDataViewModel(DbAccessLayerContainer dalContainer)
        {
            DALContainer = dalContainer;
            HealthKitStore = Resolver.Resolve<IHealthKitHelper>();
            // This DAL is opened only to read the anchors, because SaveAnchors opens its own DAL
            // each time.
            using (var dal = dalContainer.OpenDAL())
            {
                _store = dalContainer.UserContext.GetStore();
                _anchors = GetAnchors(dal, dalContainer.UserContext);
            }
        }

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer { get; set; }

        public IHealthKitHelper HealthKitStore { get; private set; }

        public string Title => HealthDataText;

        /// <summary>
        /// The title text is fixed and is not taken from the localized strings.
        /// </summary>
        static string HealthDataText => "Health Data";

        public string UserSettingsText => _amsStrings.User + " " + _amsStrings.Settings;

        public string AllowAccessHealthDataText => _amsStrings.Enable + " " + HealthDataText;

        public string BackgroundSyncText => _amsStrings.Sync + " (" + _amsStrings.Continuous + ")";

        /// <summary>
        /// This is evaluated on each read, so raising SyncDescription after a sync shows the new
        /// date. The stored date is converted to local time and formatted with the short date and
        /// time pattern "g".
        /// </summary>
        public string SyncDescription => _amsStrings.LastSync + ": " + DALContainer.Preferences.GetLastSyncDate(DALContainer.UserContext.RoleMembership).ToLocalTime().ToString("g");

        public string SyncButtonText => _amsStrings.Sync;

        public string SyncAllHistoricalDataText => _amsStrings.Sync + " " + _amsStrings.All + " (" + _amsStrings.History + ")";

        public string ResetButtonText => _amsStrings.Reset;

        /// <summary>
        /// The app, the site and the device all have to allow health data.
        /// </summary>
        public bool IsHealthKitEnabledForApplication => _platformApp.SupportsHealthData && _store.AppUseHealthData && HealthKitStore != null && HealthKitStore.CanAccessHealthData;

        /// <summary>
        /// Turning sharing on asks the device for access first; it stays off when refused.
        /// </summary>
        public bool IsHealthKitEnabledForUserDevice
        {
            get { return CanSync(_anchors, _platformApp); }
            set
            {
                // Setting the value the toggle already has does nothing, so a view that writes the
                // same value back does not start an access request.
                if (value == IsHealthKitEnabledForUserDevice)
                    return;
                // SetUserDeviceEnabled is async void. The setter returns before the access request
                // finishes, and the change events are raised from SetUserDeviceEnabled once the
                // request completes.
                SetUserDeviceEnabled(value);
            }
        }

        public bool EnableBackgroundHealthSync
        {
            // The toggle reads false when this installation has no record.
            get { return GetDeviceAnchorData(_anchors, _platformApp)?.EnableBackgroundAccess ?? false; }
            set
            {
                // The record is updated first, then device-store observation is switched to match
                // it, and then the whole list is saved before the view is notified.
                SetAllowBackgroundAccess(_anchors, value, _platformApp);
                HealthKitStore.SetObservable(value, _store);
                SaveAnchors(DALContainer, _anchors);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This flag depends on IsHealthKitEnabledForUserDevice, so the places shown that change
        /// that flag raise this one too.
        /// </summary>
        public bool IsHealthKitEnabledForUserDeviceAndSupportsBackgroundSync => IsHealthKitEnabledForUserDevice && HealthKitStore.SupportsObservable;

        public ICommand SyncHealthData => _syncHealthData ?? (_syncHealthData = _commandFactory.Create(async (object nothing) =>
        {
            // New device data is written to the local tables first. Then only the health point and
            // field tables are uploaded, and then the last-sync text is refreshed.
            await RunSyncHealthData(DALContainer, HealthKitStore, _platformApp);
            await SyncHelper.Sync(DALContainer, _reachability, NavigationManager.GetDialog(), _amsStrings, new[] { DbTable.HealthDataPoint, DbTable.HealthDataField });
            OnPropertyChanged(nameof(SyncDescription));
        }));

        /// <summary>
        /// Forgets the read positions of this device, so everything in the device's store is read
        /// again.
        /// </summary>
        public ICommand SyncHistoricalHealthData => _syncHistoricalHealthData ?? (_syncHistoricalHealthData = _commandFactory.Create(async (object nothing) =>
        {
            // With no record for this device, nothing is cleared. RunSyncHealthData also returns
            // without reading in that case, because it needs an enabled record.
            var anchor = GetDeviceAnchorData(_anchors, _platformApp);
            if (anchor != null)
            {
                anchor.QuantityTypeAnchors.Clear();
                anchor.CategoryTypeAnchors.Clear();
                // The list is saved before the read because RunSyncHealthData loads the anchors
                // from the database, not from _anchors.
                SaveAnchors(DALContainer, _anchors);
            }
            await RunSyncHealthData(DALContainer, HealthKitStore, _platformApp);
            await SyncHelper.Sync(DALContainer, _reachability, NavigationManager.GetDialog(), _amsStrings, new[] { DbTable.HealthDataPoint, DbTable.HealthDataField });
        }));

        /// <summary>
        /// After confirmation, deletes the health data read so far and this device's settings.
        /// </summary>
        public ICommand ResetCommand => _resetCommand ?? (_resetCommand = _commandFactory.Create(async (object nothing) =>
        {
            // Declining the confirmation leaves the data and the settings unchanged.
            if (!await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Confirm, _amsStrings.AreYouSureYouWantToDeleteThisItem, _amsStrings.Yes, _amsStrings.No))
                return;
            using (var dal = DALContainer.OpenDAL())
            {
                // Deletes the health points and fields from the local store. The DAL is closed
                // before the preference is saved.
                dal.DeleteHealthDataPoints();
                dal.DeleteHealthDataFields();
            }
            // Only this installation's record is removed. The other devices' records stay in the
            // list and are saved back with it.
            _anchors.RemoveAll(x => x.UUID == _platformApp.InstallationIdentifier);
            HealthKitStore.SetObservable(false, _store);
            SaveAnchors(DALContainer, _anchors);
            // All three flags read the removed record, so each one is raised again.
            OnPropertyChanged(nameof(IsHealthKitEnabledForUserDevice));
            OnPropertyChanged(nameof(EnableBackgroundHealthSync));
            OnPropertyChanged(nameof(IsHealthKitEnabledForUserDeviceAndSupportsBackgroundSync));
        }));

        async void SetUserDeviceEnabled(bool value)
        {
            // Access is requested only when turning sharing on; turning it off skips the request
            // and stores false. Example: value true with access refused gives enabled false, shows
            // the alert, and saves the record as off.
            var enabled = value && await HealthKitStore.RequestAccessToHealthData(DALContainer);
            if (value && !enabled)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.AccessDenied, _amsStrings.OK);
            }
            // The stored flag is the outcome of the request rather than the value the toggle asked
            // for.
            SetCanSync(_anchors, enabled, _platformApp);
            SaveAnchors(DALContainer, _anchors);
            OnPropertyChanged(nameof(IsHealthKitEnabledForUserDevice));
            OnPropertyChanged(nameof(IsHealthKitEnabledForUserDeviceAndSupportsBackgroundSync));
        }

        /// <summary>
        /// Stores the devices' settings in the user's preference and queues it for upload.
        /// </summary>
        static void SaveAnchors(DbAccessLayerContainer dalContainer, List<DeviceAnchorData> anchors)
        {
            // SetValue stores the whole list as the anchor preference. The preference record is
            // then looked up again so its row can be queued for upload, and nothing is queued when
            // no record is found.
            var userContext = dalContainer.UserContext;
            using (var dal = dalContainer.OpenDAL())
            {
                CalendarViewModel.SetValue(new PersonPreferenceHelper(dal, userContext), PreferenceStringIds.AppiOSHealthKitAnchor, anchors);
                var preference = PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, PreferenceStringIds.AppiOSHealthKitAnchor);
                if (preference != null)
                    SyncParams.WritePendingUpload(dal, preference.RecordData);
            }
        }

        /// <summary>
        /// Health data is read at sync time when the app and the site use it and this device has
        /// sharing turned on.
        /// </summary>
        public static bool CanSyncHealthData(DbAccessLayerContainer dalContainer, IPlatformApp platformApp, SiteParametersContext store)
        {
            // Checked first, so no database is opened when the app or the site has health data
            // turned off.
            if (!platformApp.SupportsHealthData || !store.AppUseHealthData)
                return false;
            using (var dal = dalContainer.OpenDAL())
            {
                // The anchors are read from the database rather than from a view model's list, so
                // the result reflects the last save.
                return CanSync(GetAnchors(dal, dalContainer.UserContext), platformApp);
            }
        }

        /// <summary>
        /// Reads what the device's health store holds since the last read, writes it to the local
        /// store queued for upload, and keeps the new read positions.
        /// </summary>
        public static async Task RunSyncHealthData(DbAccessLayerContainer dalContainer, IHealthKitHelper healthKitHelper, IPlatformApp platformApp)
        {
            // With no helper or no device access, nothing is read and nothing is saved.
            if (healthKitHelper == null || !healthKitHelper.CanAccessHealthData)
                return;
            var userContext = dalContainer.UserContext;
            List<DeviceAnchorData> anchors;
            using (var dal = dalContainer.OpenDAL())
            {
                anchors = GetAnchors(dal, userContext);
                var anchor = GetDeviceAnchorData(anchors, platformApp);
                // Returning here also skips the save. The return is inside the using block, so the
                // DAL is still disposed.
                if (anchor == null || !anchor.EnableSync)
                    return;
                var store = userContext.GetStore();
                // This device's record is passed to the helper, and the list holding that record
                // is saved after the read.
                var container = await healthKitHelper.GetHealthDataFromStore(dal, userContext, store, null, anchor);
                // When there are no points, nothing is written or queued, but the anchors are
                // still saved.
                if (container.Points.Count > 0)
                {
                    dal.AddHealthDataPoints(container.Points);
                    dal.AddHealthDataFields(container.Fields);
                    // Only the points' records are queued for upload; the fields are added locally
                    // without being queued here.
                    SyncParams.WritePendingUploads(dal, container.Points.Select(x => x.RecordData).ToArray());
                }
            }
            // Saved after the DAL above is disposed, because SaveAnchors opens its own.
            SaveAnchors(dalContainer, anchors);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name when no name is passed.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
