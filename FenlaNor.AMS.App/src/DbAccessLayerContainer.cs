/*
 * Runs a sync as a chain of callbacks. Refresh claims the in-progress flag under a lock and starts
 * an asynchronous save to the service, and the two completion handlers carry the chain on. Each
 * handler recognises its own sync by the SyncState it gets back as the async state object. Once
 * started, a sync ends through Succeed, Fail or the rows-failed branch, and each of these clears
 * the flag before raising its event. Static helpers beside the chain list the tables to fetch,
 * clear the local id counters, and turn server status texts into user messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Everything of the signed-in user's data: the local store (through Manager), the user's
    /// context and the device preferences, the file handler, and the sync with the server.
    /// A sync first sends the rows that SyncParams lists, applies the server's answer to the
    /// local store, then (when getData) fetches the FetchTables, saves the store and raises
    /// SyncSucceeded; a failure raises SyncFailed, rows the server refused RowsFailedToSync.
    /// One sync runs at a time.
    /// </summary>
    public class DbAccessLayerContainer : IDbAccessLayerContainer
    {
        /// <summary>
        /// Passed as the async state through SaveToServiceAsync and LoadFromServiceAsync, so each
        /// completion handler gets back the parameters of the sync it belongs to.
        /// </summary>
        private sealed class SyncState
        {
            public SyncParams SyncParams;
            public bool GetData;
            /// <summary>
            /// Filled only after a save to the service. A sync with nothing to send therefore
            /// succeeds with null results.
            /// </summary>
            public DbSyncResults Results;
        }

        /// <summary>
        /// Local bookkeeping tables that the server neither holds nor sends.
        /// </summary>
        private static readonly DbTable[] _localOnlyTables = new DbTable[] { DbTable.DeleteQueue, DbTable.PendingUpload, DbTable.AutoNumber, DbTable.AppActivity };

        /// <summary>
        /// Guards _isSyncInProgress, so that Refresh can test and set it as one step.
        /// </summary>
        private readonly object _syncLock = new object();
        private readonly IFPNotificationStore _notificationStore;
        private readonly ISyncErrorHandler _syncErrorHandler;
        private readonly IAppInfo _appInfo;
        private readonly IEventManager _eventManager;
        private readonly IErrorLogger _errorLogger;
        private IFileHandler _fileHandler;
        private bool _isSyncInProgress;

        public DbAccessLayerContainer(DbAccessManager manager, UserContext userContext, PreferencesHelper preferences, IFPNotificationStore notificationStore, IFileHandler fileHandler, IFPFileStorage fileStorage, ISyncErrorHandler syncErrorHandler, IAppInfo appInfo, IEventManager eventManager, IErrorLogger errorLogger, IObjectSerializer jsonSerializer)
        {
            Manager = manager;
            UserContext = userContext;
            Preferences = preferences;
            _notificationStore = notificationStore;
            _fileHandler = fileHandler;
            FileStorage = fileStorage;
            _syncErrorHandler = syncErrorHandler;
            _appInfo = appInfo;
            _eventManager = eventManager;
            _errorLogger = errorLogger;
            JsonSerializer = jsonSerializer;

            // Both handlers ignore completions whose state is not a SyncState, so they react only
            // to calls that Refresh and Fetch started.
            IDbAccess db = manager.GetDbAccess();
            db.SaveToServiceCompleted += Db_SaveToServiceCompleted;
            db.LoadFromServiceCompleted += Db_LoadFromServiceCompleted;
        }

        public event EventHandler<EventArgs> SyncStarted;
        public event EventHandler<TypedEventArgs<DbSyncResults>> SyncSucceeded;
        public event EventHandler<SyncFailedEventArgs> SyncFailed;
        public event EventHandler<TypedEventArgs<DbSyncResults>> RowsFailedToSync;

        public DbAccessManager Manager { get; private set; }
        public PreferencesHelper Preferences { get; set; }
        public UserContext UserContext { get; set; }
        public IFPFileStorage FileStorage { get; private set; }
        public IObjectSerializer JsonSerializer { get; private set; }

        /// <summary>
        /// Where the running (or last) sync was started from.
        /// </summary>
        public SyncContext SyncContext { get; private set; }

        /// <summary>
        /// Both accessors take the same lock as Refresh's test-and-set, so a write from here cannot
        /// slip between its test and its set.
        /// </summary>
        public bool IsSyncInProgress
        {
            get { lock (_syncLock) { return _isSyncInProgress; } }
            set { lock (_syncLock) { _isSyncInProgress = value; } }
        }

        public IAppDataAccess OpenDAL()
        {
            return Manager.GetAMSDAL();
        }

        public IGADataAccess OpenGADataAccess()
        {
            return Manager.GetGADataAccess();
        }

        public IFileHandler GetFileHandler()
        {
            return _fileHandler;
        }

        public void SetFileHandler(IFileHandler fileHandler)
        {
            _fileHandler = fileHandler;
        }

        /// <summary>
        /// Sends every pending upload and fetches the server's data.
        /// </summary>
        public void Refresh()
        {
            Refresh(GetSyncAllSyncParams(), true);
        }

        public void Refresh(SyncParams syncParams, bool getData)
        {
            Refresh(syncParams, getData, SyncContext.None);
        }

        /// <summary>
        /// Starts a sync unless one is running; the outcome arrives through the events.
        /// </summary>
        public void Refresh(SyncParams syncParams, bool getData, SyncContext context)
        {
            // Of two concurrent calls only one passes; the other returns at once and raises no
            // event at all.
            lock (_syncLock)
            {
                if (_isSyncInProgress)
                    return;
                _isSyncInProgress = true;
            }
            // Only the call that won the flag sets this, so it describes the sync that is running.
            SyncContext = context;
            SyncStarted?.Invoke(this, EventArgs.Empty);

            SyncState state = new SyncState { SyncParams = syncParams, GetData = getData };
            // The flag is held from here on, so any exception must reach Fail, which clears it;
            // without that, every later Refresh would return early.
            try
            {
                DbAccessLayerSaveParams saveParams = LayoutHelper.GetDbAccessLayerSaveParams(syncParams);
                // With no tables to send, the save round trip is skipped and the chain goes
                // straight to Fetch, or to success when getData is false.
                if (saveParams.DbTables.Length > 0)
                {
                    // Tables are passed as their int values; the state comes back in
                    // Db_SaveToServiceCompleted.
                    Manager.GetDbAccess().SaveToServiceAsync(saveParams.DbTables.Select(x => (int)x).ToArray(), saveParams.DbValueRanges, state);
                }
                else
                {
                    Fetch(state);
                }
            }
            catch (Exception ex)
            {
                Fail(ex);
            }
        }

        /// <summary>
        /// Syncs every pending upload and fetches the server's data; completes with the outcome.
        /// </summary>
        public Task<SyncResult> Sync()
        {
            return new DALSyncHelper(this).Refresh(GetSyncAllSyncParams(), true, SyncContext.None);
        }

        private SyncParams GetSyncAllSyncParams()
        {
            // The data access is open only while the parameters are built and is disposed before
            // the sync starts.
            using (IAppDataAccess dal = OpenDAL())
            {
                return SyncParams.GetSyncAllSyncParams(dal);
            }
        }

        private void Db_SaveToServiceCompleted(Exception ex, object state, DbSyncResults syncResults)
        {
            // A null or foreign state returns without touching the in-progress flag.
            SyncState syncState = state as SyncState;
            if (syncState == null)
                return;
            if (ex != null)
            {
                Fail(ex);
                return;
            }

            try
            {
                // The server's answer is applied to the store first, then processed per table. Any
                // files that processing returns are re-uploaded only when a file handler is set.
                // The store is written to disk before any event is raised.
                Manager.GetDbAccess().ApplySaveToServiceResults(syncResults);
                IList<StoredFile> filesToReUpload;
                using (IAppDataAccess dal = OpenDAL())
                {
                    filesToReUpload = DbAccessLayer.ProcessDbTableSyncResults(dal, syncResults, Preferences.GetStoredSiteId(), FileStorage, syncState.SyncParams);
                }
                if (filesToReUpload.Count > 0 && _fileHandler != null)
                {
                    _fileHandler.UploadFiles(filesToReUpload, UserContext.GetStore());
                }
                Manager.SaveToDisk();
                // Kept so that the final SyncSucceeded carries the save counts even after a fetch.
                syncState.Results = syncResults;

                // If the server refused even one row, the fetch is skipped and SyncSucceeded is
                // not raised. The flag is cleared before RowsFailedToSync fires, so a handler may
                // start a new sync at once.
                if (syncResults.TotalRowCountFailed > 0)
                {
                    Finish();
                    RowsFailedToSync?.Invoke(this, new TypedEventArgs<DbSyncResults>(syncResults));
                    return;
                }
                Fetch(syncState);
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        private void Fetch(SyncState state)
        {
            // With getData false the sync ends here as a success.
            if (!state.GetData)
            {
                Succeed(state);
                return;
            }

            SyncParams syncParams = state.SyncParams;
            // A null FetchTables falls back to every table except Count_ and the four local-only
            // ones.
            int[] tableIndexes = (syncParams.FetchTables ?? GetFetchTables()).Select(x => (int)x).ToArray();
            Manager.GetDbAccess().LoadFromServiceAsync(null, tableIndexes, syncParams.TableConditions, syncParams.TableTopN, syncParams.TableOrderBy, state, syncParams.SyncPolicy);
        }

        private void Db_LoadFromServiceCompleted(Exception ex, object state)
        {
            SyncState syncState = state as SyncState;
            if (syncState == null)
                return;
            if (ex != null)
            {
                Fail(ex);
                return;
            }

            try
            {
                // The fetched data is saved and the last sync time is recorded in UTC for this
                // role membership. The region cache, layout permissions and site params are then
                // reloaded from the new data before success is raised, so SyncSucceeded handlers
                // see them updated. Reminders are refreshed only when a notification store was
                // given.
                Manager.SaveToDisk();
                Preferences.SetLastSyncDate(UserContext.RoleMembership, DateTime.UtcNow);
                using (IAppDataAccess dal = OpenDAL())
                {
                    RegionManager.LoadCacheFromDb(dal.Orm);
                    LayoutPermissionManager.LoadFromDb(dal.Orm);
                    SiteParamManagerDal.LoadSiteParamsFromDal(dal.Orm, SiteParamsOrm.FindAll(dal.Orm), SiteHelper.SiteParamManager);
                    if (_notificationStore != null)
                    {
                        Reminder.RefreshReminders(dal, UserContext, _notificationStore);
                    }
                }
                // Success comes first: SyncCalendars is async void, so the calendar write neither
                // holds the sync flag nor delays the event.
                Succeed(syncState);
                SyncCalendars();
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        /// <summary>
        /// Writes the user's calendar to the device when this device has calendar sync on.
        /// </summary>
        private async void SyncCalendars()
        {
            // Without both services, or without device support, nothing is written.
            if (_appInfo == null || _eventManager == null || !_appInfo.SupportsSyncCalendarToDevice)
                return;
            try
            {
                using (IAppDataAccess dal = OpenDAL())
                {
                    DeviceCalendarData device = await AMSCalendarSyncHelper.GetDeviceCalendarDataAsync(dal, UserContext, _appInfo, JsonSerializer);
                    // Only when calendar sync has been turned on for this device.
                    if (device.EnableSync)
                    {
                        await AMSCalendarSyncHelper.SyncCalendarsAsync(dal, UserContext, _appInfo, _eventManager, UserContext.GetStore(), _errorLogger, JsonSerializer);
                    }
                }
                // On stores whose helper asks for saves to be awaited, this call blocks until the
                // save is done.
                Manager.SaveWithoutWaitingToComplete();
            }
            catch (Exception ex)
            {
                // Errors are only logged, never raised as SyncFailed, because the sync has already
                // succeeded; with no logger they are dropped.
                _errorLogger?.LogError(ex);
            }
        }

        private void Succeed(SyncState state)
        {
            Finish();
            SyncSucceeded?.Invoke(this, new TypedEventArgs<DbSyncResults>(state.Results));
        }

        private void Fail(Exception ex)
        {
            Finish();
            // With no error handler, every failure is reported as a network error that carries the
            // exception's message.
            SyncFailedEventArgs args = _syncErrorHandler != null
                ? _syncErrorHandler.GetArgs(ex)
                : new SyncFailedEventArgs { Exception = ex, Message = ex.Message, Reason = AppAuthenticationStatusCode.NetworkError };
            SyncFailed?.Invoke(this, args);
        }

        private void Finish()
        {
            IsSyncInProgress = false;
        }

        /// <summary>
        /// Every table of the store but the local bookkeeping ones.
        /// </summary>
        public static DbTable[] GetFetchTables()
        {
            return Enum.GetValues(typeof(DbTable)).Cast<DbTable>()
                .Where(x => x != DbTable.Count_ && !_localOnlyTables.Contains(x))
                .ToArray();
        }

        /// <summary>
        /// Once no row waits for upload, no row holds a local id any more: the local counters are
        /// removed, so new local ids start again from the bottom of the local range.
        /// </summary>
        public static void ResetAutoNumbers(IDataAccess dal)
        {
            // Even one pending row keeps every counter.
            if (PendingUploadOrm.FindAll(dal.Orm).Length > 0)
                return;
            foreach (AutoNumber autoNumber in AutoNumberOrm.FindAll(dal.Orm))
            {
                AutoNumberOrm.Delete(autoNumber, dal.Orm, false);
            }
        }

        /// <summary>
        /// Reads a server status named in an error text such as "AuthenticationStatusCode:
        /// PasswordMismatch". True, with status set, when the text names a failure status.
        /// </summary>
        public static bool ParseAuthenticationStatusCode(string message, ref AuthenticationStatusCode status)
        {
            if (string.IsNullOrEmpty(message))
                return false;
            // \W+ allows any run of separators before the status. For example,
            // "AuthenticationStatusCode: PasswordMismatch" captures PasswordMismatch, and only the
            // first match is used.
            Match match = Regex.Match(message, @"AuthenticationStatusCode\W+(\w+)");
            AuthenticationStatusCode value;
            // Enum.TryParse is case-sensitive here, so "passwordmismatch" fails. Success also
            // counts as no failure: the method returns false and status keeps its value.
            if (match.Success && Enum.TryParse(match.Groups[1].Value, out value) && value != AuthenticationStatusCode.Success)
            {
                status = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The message shown to the user for a failed sign-in or sync.
        /// </summary>
        public static string ReasonToString(AppAuthenticationStatusCode reason)
        {
            // The two membership-not-found codes share one message, as do PasswordMismatch and
            // Creds. Any code not listed gets the generic sign-in text.
            switch (reason)
            {
                case AppAuthenticationStatusCode.RoleMembershipExpired:
                    return "Your membership has expired.";
                case AppAuthenticationStatusCode.TimestampMismatch:
                    return "The time on this device does not match the server's time.";
                case AppAuthenticationStatusCode.RoleMembershipIdMismatch:
                case AppAuthenticationStatusCode.RoleMembershipNotFound:
                    return "Your membership could not be found.";
                case AppAuthenticationStatusCode.PasswordMismatch:
                case AppAuthenticationStatusCode.Creds:
                    return "The user name or password is incorrect.";
                case AppAuthenticationStatusCode.NotActive:
                    return "Your account is not active.";
                case AppAuthenticationStatusCode.PersonNotFound:
                    return "Your account could not be found.";
                case AppAuthenticationStatusCode.PasswordExpired:
                    return "Your password has expired.";
                case AppAuthenticationStatusCode.Unauthorized:
                    return "You are not authorised to use this app.";
                case AppAuthenticationStatusCode.InvalidVersion:
                    return "This version of the app is no longer supported. Please update it.";
                case AppAuthenticationStatusCode.NetworkError:
                    return "The server could not be reached.";
                // An empty string, so a successful sign-in shows no message.
                case AppAuthenticationStatusCode.Success:
                    return string.Empty;
                default:
                    return "Sign-in failed.";
            }
        }
    }
}
