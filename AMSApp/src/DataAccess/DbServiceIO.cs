/*
 * Wraps an IAssessmentEntryService so the data layer can load and save through it. Every request
 * is stamped with the same user, role membership, credentials and device details, all fixed at
 * construction. The service's completion and progress events are relayed as this class's own
 * events. A load first resets Progress and then sends its table list and filters; its result comes
 * back through the service's completion handler. If the call itself throws, LoadCompleted is
 * raised at once with the exception. Saves follow the same shape with SaveCompleted. Concurrent
 * requests are told apart only by the state object, which is handed back unchanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.DataAccess
{
    /// <summary>
    /// The data layer's link to the server: loads go out as GetDataForUser, saves as
    /// SetDataForUser, both for the signed-in user and device given at construction. Each
    /// outcome comes back through LoadCompleted or SaveCompleted with the caller's state, and
    /// Progress follows the download (0 to 1) so a page can bind a progress bar to it.
    /// </summary>
    public class DbServiceIO : IDbLayerAsync, INotifyPropertyChanged
    {
        /// <summary>
        /// Identity and device values that Fill copies into every request; none of them change for
        /// the life of the object.
        /// </summary>
        private readonly int _userId;
        private readonly int _cacheId;
        private readonly int _roleMembershipId;
        private readonly string _passwordHash;
        private readonly string _passwordHashOld;
        private readonly IAssessmentEntryService _service;
        private readonly string _appVersion;
        private readonly OfflineApplicationType _appType;
        private readonly string _device;
        private readonly string _osVersion;
        private readonly IStorageInfo _storageInfo;
        private readonly PreferencesHelper _preferencesHelper;
        /// <summary>
        /// Backing field for Progress, written only by the progress handler and by LoadAsync.
        /// </summary>
        private double _progress;

        public event LoadCompletedEventHandler LoadCompleted;
        public event SaveCompletedEventHandler SaveCompleted;
        public event PropertyChangedEventHandler PropertyChanged;

        public DbServiceIO(int userId, int cacheId, int roleMembershipId, string passwordHash, string passwordHashOld, IAssessmentEntryService service, string appVersion, OfflineApplicationType appType, string device, string osVersion, IStorageInfo storageInfo, PreferencesHelper preferencesHelper)
        {
            _userId = userId;
            _cacheId = cacheId;
            _roleMembershipId = roleMembershipId;
            _passwordHash = passwordHash;
            _passwordHashOld = passwordHashOld;
            _service = service;
            _appVersion = appVersion;
            _appType = appType;
            _device = device;
            _osVersion = osVersion;
            _storageInfo = storageInfo;
            _preferencesHelper = preferencesHelper;

            // Subscribed once for the object's whole life; the handlers relay whatever the service
            // reports, matched to a request only by its user state.
            _service.GetDataCompleted += Service_GetDataCompleted;
            _service.SetDataCompleted += Service_SetDataCompleted;
            _service.GetDataProgress += Service_GetDataProgress;
        }

        /// <summary>
        /// Share of the current download received so far; stays 0 while the total is unknown.
        /// </summary>
        public double Progress
        {
            get => _progress;
            private set
            {
                // Comparing first means repeated reports of the same fraction raise
                // PropertyChanged only once.
                if (_progress != value)
                {
                    _progress = value;
                    OnPropertyChanged();
                }
            }
        }

        public async void LoadAsync(string condition, string[] tableNames, string[] tableConditions, int[] tableTopN, OrderByField[][] orderBy, object state)
        {
            // Reset before the request so that a bound progress bar does not keep the previous
            // download's fraction while the new total is still unknown.
            Progress = 0;
            var parameters = Fill(new GetDataForUserParams
            {
                Condition = condition,
                TableNames = tableNames,
                TableConditions = tableConditions,
                TableTopN = tableTopN,
                TableOrderBy = orderBy
            });

            // With async void the caller has nothing to await, so a failure in starting or
            // awaiting the call becomes a LoadCompleted with the exception and a null stream, the
            // same channel a normal outcome uses.
            try
            {
                await _service.GetDataForUserAsync(parameters, state);
            }
            catch (Exception e)
            {
                LoadCompleted?.Invoke(e, null, state);
            }
        }

        public async void SaveAsync(string data, object state)
        {
            var parameters = Fill(new SetDataForUserParams { Data = data });

            try
            {
                await _service.SetDataForUserAsync(parameters, state);
            }
            catch (Exception e)
            {
                SaveCompleted?.Invoke(e, null, state);
            }
        }

        /// <summary>
        /// Stamps the shared identity and device fields onto either request type; the constraint
        /// lets one method serve both parameter classes and return the derived type unchanged.
        /// </summary>
        private T Fill<T>(T parameters) where T : DataForUserParams
        {
            parameters.UserId = _userId;
            parameters.CacheId = _cacheId;
            parameters.RoleMembershipId = _roleMembershipId;
            parameters.PasswordHash = _passwordHash;
            parameters.PasswordHashOld = _passwordHashOld;
            parameters.AppVersion = _appVersion;
            parameters.AppType = _appType;
            parameters.Device = _device;
            parameters.OSVersion = _osVersion;
            return parameters;
        }

        /// <summary>
        /// The stream is only readable while this runs, so LoadCompleted handlers read it at once.
        /// </summary>
        private void Service_GetDataCompleted(object sender, AssessmentEntryEventArgs e)
        {
            LoadCompleted?.Invoke(e.Error, e.Stream, e.UserState);
        }

        private void Service_SetDataCompleted(object sender, AssessmentEntryEventArgs e)
        {
            // A save reports the service's Result in the place where a load reports its stream.
            SaveCompleted?.Invoke(e.Error, e.Result, e.UserState);
        }

        private void Service_GetDataProgress(object sender, ProgressEventArgs e)
        {
            // A zero or negative total is skipped, so there is no division by it. For example, 512
            // of 2048 bytes gives 0.25.
            if (e.TotalSize > 0)
            {
                Progress = (double)e.ProcessedSize / e.TotalSize;
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
