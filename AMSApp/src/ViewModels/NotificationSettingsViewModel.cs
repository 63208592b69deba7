/*
 * Registers or removes this device for push notifications and shows the token that registration
 * returned. The constructor reads the site parameters once, inside an open data session, and
 * combines them with the app's debug flag into the connection info that every command uses.
 * RegisterCommand checks SupportsDeviceToken first and reports an error instead of registering
 * when it is false.
 */
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Registers this device for push notifications with the site's notification hub, or removes
    /// it, through the device's notification manager; shows the registration it got.
    /// </summary>
    public class NotificationSettingsViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        INotificationManager _notificationManager = Resolver.Resolve<INotificationManager>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        /// <summary>
        /// Fixed at construction, so site parameters changed later are not picked up by this
        /// instance.
        /// </summary>
        readonly NotificationConnectionInfo _connectionInfo;
        string _deviceToken;
        ICommand _registerCommand;
        ICommand _unregisterCommand;
        ICommand _viewCommand;

        public NotificationSettingsViewModel(DbAccessLayerContainer dalContainer)
        {
            DALContainer = dalContainer;
            SiteParametersContext store;
            // The data session stays open only while the store is read and is closed before the
            // connection info is built.
            using (dalContainer.OpenDAL())
            {
                store = dalContainer.UserContext.GetStore();
            }
            _connectionInfo = NotificationConnectionInfo.GetNotificationConnectionInfo(_platformApp.Debug, store);
        }

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer { get; set; }

        public string Title => _amsStrings.Notification + " " + _amsStrings.Settings;

        /// <summary>
        /// A device can register only when the app takes notifications and the site names a hub.
        /// </summary>
        public bool SupportsDeviceToken => _platformApp.SupportsNotifications && NotificationConnectionInfo.CanRegisterForRemoteNotifications(_connectionInfo);

        public string DeviceToken
        {
            get { return _deviceToken; }
            private set
            {
                _deviceToken = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Registers the device under the signed-in user's id, so the hub can address the user.
        /// </summary>
        public ICommand RegisterCommand => _registerCommand ?? (_registerCommand = _commandFactory.Create(async (object nothing) =>
        {
            if (!SupportsDeviceToken)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.ServiceUnavailable, _amsStrings.OK);
                return;
            }
            // The user id is written in invariant culture, so user 42 is registered as "42"; a
            // null or empty token is reported as Failed.
            DeviceToken = await _notificationManager.RegisterAsync(_connectionInfo, DALContainer.UserContext.User.ToString(CultureInfo.InvariantCulture), null);
            await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Notification, string.IsNullOrEmpty(DeviceToken) ? _amsStrings.Failed : _amsStrings.Success, _amsStrings.OK);
        }));

        public ICommand UnregisterCommand => _unregisterCommand ?? (_unregisterCommand = _commandFactory.Create(async (object nothing) =>
        {
            // Success is shown once the unregister call returns, and the token is cleared whatever
            // it was.
            await _notificationManager.UnregisterAsync(_connectionInfo);
            DeviceToken = null;
            await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Notification, _amsStrings.Success, _amsStrings.OK);
        }));

        public ICommand ViewCommand => _viewCommand ?? (_viewCommand = _commandFactory.Create(async (object nothing) =>
        {
            // DeviceToken starts empty and only the register and unregister commands set it, so
            // None shows until this page has registered.
            await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Notification, string.IsNullOrEmpty(DeviceToken) ? _amsStrings.None : DeviceToken, _amsStrings.OK);
        }));

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
