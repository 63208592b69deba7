// Stands in for the Android head's device services (AMSApp.Droid/src and the Android libraries that
// MainActivity.SetIoc registers: AndroidDevice, AndroidPlatformApp, the media picker, push notifications,
// Google Fit, the keyboard and storage services, the e-mail, phone and file viewers, ...). Each answers as a
// phone without that feature would; what a console can do (dialogs, the network state, the app's stored
// preferences, its packaged files, reminders, picking media from a folder, uploads) it does for real. Built only
// with -p:HostWithApp=true.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Platform.Interfaces;
using AMSApp.ViewModels;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using Newtonsoft.Json;
using Xamarin.Forms;
using static AMSApp.Helpers.HealthKitHelper;

namespace AMSApp.Host
{
    /// <summary>AndroidDevice.CurrentDevice: the screen.</summary>
    public sealed class HostDevice : IDevice
    {
        public IDisplay Display { get; } = new HostDisplay();
    }

    /// <summary>The screen's shape, from Xamarin.Forms' device information.</summary>
    public sealed class HostDisplay : IDisplay
    {
        public HostDisplay()
        {
            Device.Info.PropertyChanged += (s, e) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Portrait)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Portrait => Device.Info.ScaledScreenSize.Height >= Device.Info.ScaledScreenSize.Width;

        public double ScaledWidth => Device.Info.ScaledScreenSize.Width;
    }

    /// <summary>AndroidPlatformApp: what the app asks of the device about itself. Device-only features are off.</summary>
    public sealed class HostPlatformApp : IPlatformApp
    {
        private readonly string _dataFolder;

        public HostPlatformApp(string dataFolder)
        {
            _dataFolder = dataFolder;
            string idFile = Path.Combine(dataFolder, "installation-id");
            if (!File.Exists(idFile))
                File.WriteAllText(idFile, Guid.NewGuid().ToString());
            InstallationIdentifier = File.ReadAllText(idFile).Trim();
        }

        public string Device => "AMSApp.Host (" + Environment.MachineName + ")";
        public string InstallationIdentifier { get; }
        public string OSVersion => Environment.OSVersion.Version.ToString();
        public OfflineApplicationType OfflineApplicationType { get; set; } = OfflineApplicationType.AMSAppAndroid;
        public string AppVersion => typeof(App).Assembly.GetName().Version.ToString();
#if DEBUG
        public bool Debug => true;
#else
        public bool Debug => false;
#endif
        // Features that need the phone's hardware or services are not offered here. Offline video is the host's video
        // store; notifications are local ones (reminders, the Notifications menu): only push registration is missing. Health
        // data is offered, as the Android head reads it from Google Fit; HostHealthData answers as a phone with no account.
        public bool SupportsOfflineVideo => true;
        public bool SupportsReminders => true;
        public bool SupportsHealthData => true;
        public bool SupportsOutputToFile => false;
        public bool SupportsFileUpload => true;
        public bool SupportsOverlayTextInOutputToFile => false;
        public bool SupportsNotifications => true;
        public bool SupportsCalendar => true;
        public bool SupportsSyncCalendarToDevice => false;
        public bool SupportsExerciseVideoLibrary => true;
        public bool SupportsMedical => true;
        public bool SupportsUsers => true;
        public AppTargetIdiom AppTargetIdiom => AppTargetIdiom.Phone;
        public bool SupportsSelectEvents => true;

        public int ApplicationBadgeNumber { get; set; }
        public bool VideoPlaybackStealsFocus => false;
        public event EventHandler ReceivedNotification;

        /// <summary>A playlist or stored file that the app was opened with (Android: the starting intent); none here.</summary>
        public PlaylistParams PlaylistParams { get; set; }
        public StoredFileParams StoredFileParams { get; set; }

        public PlaylistParams GetPlaylistParams() => PlaylistParams;
        public StoredFileParams GetStoredFileParams() => StoredFileParams;

        /// <summary>No push service here: there is nothing to register with.</summary>
        public void RegisterForRemoteNotifications() => Console.WriteLine("(push notifications are not available on this host)");

        public Task UnregisterForRemoteNotificationsAsync() => Task.CompletedTask;

        /// <summary>A console has no screen lock to hold off.</summary>
        public void SetIdleTimerDisabled(bool disabled) => IdleTimerDisabled = disabled;

        public bool IdleTimerDisabled { get; private set; }

        public void LogError(Exception ex)
        {
            Console.WriteLine("!! app error: " + ex.Message);
            File.AppendAllText(Path.Combine(_dataFolder, "errors.log"), DateTime.Now.ToString("s") + " " + ex + Environment.NewLine);
        }

        public void RaiseReceivedNotification() => ReceivedNotification?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>XFormsAppDroid: the app object that points at the activity; here at the host.</summary>
    public sealed class HostXFormsApp : IXFormsApp<Host>
    {
        public Host AppContext { get; set; }

        public void Init(Host context) => AppContext = context;
    }

    /// <summary>The phone's storage information (AndroidStorageInfo), which has no members the app reads.</summary>
    public sealed class HostStorageInfo : IStorageInfo
    {
    }

    /// <summary>
    /// The gallery picker: the photos and videos (by their extension) in the data folder's "media" folder, offered in
    /// an action sheet; one is picked. This device has no camera.
    /// </summary>
    public sealed class HostMediaPicker : IMediaPicker
    {
        private static readonly string[] Photos = { ".jpg", ".jpeg", ".png", ".gif" };
        private static readonly string[] Videos = { ".mp4", ".mov", ".m4v", ".3gp", ".webm", ".mkv" };
        private readonly string _folder;

        public HostMediaPicker(string dataFolder)
        {
            _folder = Path.Combine(dataFolder, "media");
            Directory.CreateDirectory(_folder);
        }

        public bool IsCameraAvailable => false;
        public bool IsPhotosSupported => true;
        public bool IsVideosSupported => true;
        public EventHandler<MediaPickerArgs> OnMediaSelected { get; set; }
        public EventHandler<MediaPickerErrorArgs> OnError { get; set; }

        public Task<bool> Initialize() => Task.FromResult(IsCameraAvailable);
        public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options) => Pick(Photos);
        public async Task<IList<MediaFile>> SelectPhotosAsync(CameraMediaStorageOptions options) => Many(await Pick(Photos));
        public Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options) => Task.FromResult<MediaFile>(null);
        public Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options) => Pick(Videos);
        public async Task<IList<MediaFile>> SelectVideosAsync(VideoMediaStorageOptions options) => Many(await Pick(Videos));
        public Task<MediaFile> TakeVideoAsync(VideoMediaStorageOptions options) => Task.FromResult<MediaFile>(null);

        private static IList<MediaFile> Many(MediaFile file) => file == null ? new List<MediaFile>() : new List<MediaFile> { file };

        private async Task<MediaFile> Pick(string[] extensions)
        {
            List<string> files = Directory.EnumerateFiles(_folder).Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f).ToList();
            string chosen = await HostUserDialogs.Front.DisplayActionSheet(_folder, "Cancel", null, files.Select(Path.GetFileName).ToArray());
            string path = files.FirstOrDefault(f => Path.GetFileName(f) == chosen);
            return path == null ? null : new MediaFile(path, () => File.OpenRead(path));
        }
    }

    /// <summary>The file chooser: no documents provider here, so nothing is chosen.</summary>
    public sealed class HostFilePicker : IFilePicker
    {
        public Task<MediaFile> GetFile() => Task.FromResult<MediaFile>(null);
        public Task<IList<MediaFile>> GetFiles() => Task.FromResult<IList<MediaFile>>(new List<MediaFile>());
        public Task<IList<MediaFile>> GetImages() => Task.FromResult<IList<MediaFile>>(new List<MediaFile>());
        public Task<IList<MediaFile>> GetVideos() => Task.FromResult<IList<MediaFile>>(new List<MediaFile>());
    }

    /// <summary>The user-dialog library: its action sheets and prompts, shown as the page's own dialogs.</summary>
    public sealed class HostUserDialogs : IUserDialogs
    {
        public static Page Front => Screen.Chain(Application.Current).LastOrDefault();

        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            var cancel = new CancellationTokenSource();
            ActionSheetAsync(config.Title, config.Cancel, config.Destructive, cancel.Token, config.Options.ToArray())
                .ContinueWith(t =>
                {
                    if (!cancel.IsCancellationRequested && t.Result != null && t.Result != config.Cancel)
                        config.OnSelected?.Invoke(t.Result);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            return cancel;
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons) =>
            Front.DisplayActionSheet(title, cancel, destructive, buttons);

        public void Prompt(PromptConfig config)
        {
            PromptAsync(config).ContinueWith(t => config.OnAction?.Invoke(t.Result), TaskScheduler.FromCurrentSynchronizationContext());
        }

        public Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default) =>
            PromptAsync(new PromptConfig { Message = message, Title = title, OkText = okText, CancelText = cancelText, Placeholder = placeholder, InputType = inputType });

        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            string text = await Front.DisplayPromptAsync(config.Title, config.Message, config.OkText ?? "OK", config.CancelText ?? "Cancel", config.Placeholder);
            return new PromptResult(text != null, text ?? string.Empty);
        }
    }

    /// <summary>The network state: this machine's network interfaces (a connected machine counts as on Wi-Fi, not metered).</summary>
    public sealed class HostReachability : IReachability
    {
        public HostReachability()
        {
            NetworkChange.NetworkAvailabilityChanged += (s, e) => NetworkStatusChanged?.Invoke(this, InternetConnectionStatus);
        }

        public event EventHandler<NetworkStatus> NetworkStatusChanged;

        public bool IsNetworkAvailable => NetworkInterface.GetIsNetworkAvailable();

        public NetworkStatus InternetConnectionStatus => IsNetworkAvailable ? NetworkStatus.ReachableViaWiFiNetwork : NetworkStatus.NotReachable;
    }

    /// <summary>Whether code runs on the UI thread: the host's main thread.</summary>
    public sealed class HostMainThreadService : IMainThread
    {
        private readonly MainThread _main;

        public HostMainThreadService(MainThread main)
        {
            _main = main;
        }

        public bool IsMainThread => _main.IsCurrent;
    }

    /// <summary>MenuSwipeHelper: whether a swipe may open the side menu, i.e. the menu page's gesture.</summary>
    public sealed class HostMenuSwipeHelper : IMenuSwipeHelper
    {
        public void SetAllowMenuSwipeToOpen(bool allow)
        {
            if (Application.Current?.MainPage is FlyoutPage flyout)
                flyout.IsGestureEnabled = allow;
        }
    }

    /// <summary>AndroidKeyboardService: no hardware keyboard is ever attached here.</summary>
    public sealed class HostKeyboardService : IKeyboardService
    {
        public event EventHandler DidConnect { add { } remove { } }
        public event EventHandler DidDisconnect { add { } remove { } }
        public bool IsConnected => false;
    }

    /// <summary>The app's stored preferences (Android's shared preferences), in a file in the data folder.</summary>
    public sealed class HostUserPreferences : IUserPreferences
    {
        private readonly string _file;
        private readonly Dictionary<string, string> _values;

        public HostUserPreferences(string dataFolder)
        {
            _file = Path.Combine(dataFolder, "preferences.json");
            _values = File.Exists(_file)
                ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_file))
                : new Dictionary<string, string>();
        }

        public string GetString(string key) => _values.TryGetValue(key, out string value) ? value : null;

        public void SetString(string key, string value)
        {
            if (value == null)
                _values.Remove(key);
            else
                _values[key] = value;
            File.WriteAllText(_file, System.Text.Json.JsonSerializer.Serialize(_values));
        }
    }

    /// <summary>The screen reader and font scale: no screen reader runs here and the font size is the default one.</summary>
    public sealed class HostAccessibilityHelper : IAccessibilityHelper
    {
        public bool IsScreenReaderActive() => false;

        public bool IsFontSizeLarge() => false;

        /// <summary>Only a screen reader is told of a new page; none runs here.</summary>
        public void PageChanged(Element focusElement) => LastFocus = focusElement;

        /// <summary>Only a screen reader is told of a changed layout; none runs here.</summary>
        public void LayoutChanged() => LastFocus = null;

        public Element LastFocus { get; private set; }
    }

    /// <summary>
    /// DroidFPNotificationStore: reminders as JSON, and the one pending local notification, which here is shown
    /// on the console when it falls due (like Android's single shared alarm, a new one replaces the old).
    /// </summary>
    public sealed class HostNotificationStore : IFPNotificationStore
    {
        private readonly MainThread _main;
        private Timer _alarm;

        public HostNotificationStore(MainThread main)
        {
            _main = main;
            SiteId = FP.UnknownId;
            RoleMembershipId = FP.UnknownId;
        }

        public int SiteId { get; set; }
        public int RoleMembershipId { get; set; }

        public void ScheduleLocalNotification(Reminder reminder, string message)
        {
            _alarm?.Dispose();
            TimeSpan due = TimeZoneInfo.ConvertTimeToUtc(reminder.DateTime) - DateTime.UtcNow;
            _alarm = new Timer(_ => _main.Post(() => Console.WriteLine("(notification) " + message)), null, due < TimeSpan.Zero ? TimeSpan.Zero : due, Timeout.InfiniteTimeSpan);
        }

        public void CancelAllLocalNotification()
        {
            _alarm?.Dispose();
            _alarm = null;
        }

        public string Serialize(IList<Reminder> notifications) => JsonConvert.SerializeObject(notifications);

        public IList<Reminder> Deserialize(string notifications) => JsonConvert.DeserializeObject<List<Reminder>>(notifications) ?? new List<Reminder>();
    }

    /// <summary>The phone dialler: this device cannot call.</summary>
    public sealed class HostPhoneService : IPhoneService
    {
        public bool CanCall => false;

        public void DialNumber(string number) => Console.WriteLine("(this host cannot call " + number + ")");
    }

    /// <summary>The e-mail composer: no mail app here.</summary>
    public sealed class HostEmailService : IEmailService
    {
        public bool CanSend => false;

        public void ShowDraft(string subject, string body, bool html, string to, IEnumerable<string> attachments = null) =>
            Console.WriteLine("(no mail app on this host: mail to " + to + " \"" + subject + "\" not sent)");
    }

    /// <summary>The file viewer: the file is written to the data folder's "opened" folder, where a person can open it.</summary>
    public sealed class HostFileViewer : IFileViewer
    {
        private readonly string _folder;

        public HostFileViewer(string dataFolder)
        {
            _folder = Path.Combine(dataFolder, "opened");
        }

        public void Open(string filename, string extension, byte[] bytes)
        {
            Directory.CreateDirectory(_folder);
            string name = Path.GetFileName(filename);
            if (!string.IsNullOrEmpty(extension) && !name.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                name += extension.StartsWith(".") ? extension : "." + extension;
            string path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, bytes);
            Console.WriteLine("-> file opened: " + path);
        }
    }

    /// <summary>
    /// The background uploader: posts the file as the request body to the address given, with the tokens as the app's
    /// own service calls send them, and tells of its start, progress, completion or error. Its tasks are this run's uploads.
    /// </summary>
    public sealed class HostFileUpload : IFileUpload
    {
        private readonly MainThread _main;
        private readonly List<UploadDownloadTask> _tasks = new List<UploadDownloadTask>();

        public HostFileUpload(MainThread main)
        {
            _main = main;
        }

        public event EventHandler<TypedEventArgs<string>> UploadFileCompleted;
        public event EventHandler<TypedEventArgs<string>> UploadFileStarted;
        public event EventHandler<TypedEventArgs<UploadError>> UploadFileError;
        public event EventHandler<ProgressEventArgs> UploadFileProgress;

        public Task<IList<UploadDownloadTask>> GetTasks()
        {
            lock (_tasks)
                return Task.FromResult<IList<UploadDownloadTask>>(_tasks.ToList());
        }

        public Task<bool> Post(string url, string filename, Func<Stream> data, string roleMembershipToken, string accessToken)
        {
            var task = new UploadDownloadTask { Name = filename, Type = UploadDownloadTaskType.AMS, State = UploadDownloadTaskState.Running };
            lock (_tasks)
            {
                _tasks.RemoveAll(x => x.Name == filename);
                _tasks.Add(task);
            }
            _ = Task.Run(() => Send(url, task, data, roleMembershipToken, accessToken));
            return Task.FromResult(true);
        }

        /// <summary>An upload once started runs to its end.</summary>
        public Task<bool> Cancel(UploadDownloadTask value) => Task.FromResult(false);

        private async Task Send(string url, UploadDownloadTask task, Func<Stream> data, string roleMembershipToken, string accessToken)
        {
            string name = task.Name;
            _main.Post(() => UploadFileStarted?.Invoke(this, new TypedEventArgs<string>(name)));
            try
            {
                using (HttpClient client = ServiceHelper.GetClient())
                using (Stream stream = data())
                {
                    ServiceHelper.SetBearerAuthToken(client, accessToken);
                    // The role-membership token goes as the app's own clients send it, with the site's address.
                    ServiceHelper.SetRoleMembershipToken(url.Substring(0, Math.Max(0, url.IndexOf("/api/", StringComparison.Ordinal))), client, roleMembershipToken);
                    long total = stream.Length;
                    var body = new ProgressContent(stream, sent => _main.Post(() => UploadFileProgress?.Invoke(this, new ProgressEventArgs(sent, total, name, ProgressState.Sending))));
                    using (HttpResponseMessage response = await client.PostAsync(url, body))
                        response.EnsureSuccessStatusCode();
                }
                task.State = UploadDownloadTaskState.Completed;
                _main.Post(() => UploadFileCompleted?.Invoke(this, new TypedEventArgs<string>(name)));
            }
            catch (Exception ex)
            {
                lock (_tasks)
                    _tasks.Remove(task);
                _main.Post(() => UploadFileError?.Invoke(this, new TypedEventArgs<UploadError>(new UploadError(name, ex))));
            }
        }

        /// <summary>A request body sent in parts, telling after each how much has gone.</summary>
        private sealed class ProgressContent : HttpContent
        {
            private readonly Stream _source;
            private readonly Action<long> _sent;

            public ProgressContent(Stream source, Action<long> sent)
            {
                _source = source;
                _sent = sent;
            }

            protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
            {
                var buffer = new byte[65536];
                long done = 0;
                int read;
                while ((read = await _source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    await stream.WriteAsync(buffer, 0, read);
                    done += read;
                    _sent(done);
                }
            }

            protected override bool TryComputeLength(out long length)
            {
                length = _source.Length;
                return true;
            }
        }
    }

    /// <summary>The video exporter: no video encoder here (SupportsOutputToFile is off), so no exporter is made.</summary>
    public sealed class HostVideoExporterFactory : IVideoExporterFactory
    {
        public Task<IVideoExporter> Create(IList<VideoExportRow> rowDefs, string filename, IProgress progress, VideoExportSessionPreset quality, ExportTextSettings settings) =>
            Task.FromResult<IVideoExporter>(null);
    }

    /// <summary>AndroidNotificationManager: the push hub; no push service here, so there is no registration.</summary>
    public sealed class HostNotificationManager : INotificationManager
    {
        public Task<string> RegisterAsync(NotificationConnectionInfo connectionInfo, string tag, string template) => Task.FromResult<string>(null);

        public Task<string> UnregisterAsync(NotificationConnectionInfo connectionInfo) => Task.FromResult<string>(null);
    }

    /// <summary>The app package's assets (Android's AssetManager): the files in the host's Assets folder.</summary>
    public sealed class HostFileStorage : IFileStorage
    {
        private static string Full(string filename) => Path.Combine(AppContext.BaseDirectory, "Assets", filename);

        public Task<string> ReadAsString(string filename) => File.ReadAllTextAsync(Full(filename));

        public string ReadAsStringSync(string filename) => File.ReadAllText(Full(filename));
    }

    /// <summary>Text measuring: a console has no fonts, so text is taken at half its size wide per letter and 1.2 sizes high per line.</summary>
    public sealed class HostMeasureFonts : IMeasureFonts
    {
        public Size GetSize(Font font, string text, bool underline, int maxWidth)
        {
            double size = font.FontSize > 0 ? font.FontSize : 14;
            double width = (text ?? string.Empty).Length * size * 0.5;
            int lines = maxWidth > 0 ? Math.Max(1, (int)Math.Ceiling(width / maxWidth)) : 1;
            return new Size(maxWidth > 0 ? Math.Min(width, maxWidth) : width, lines * size * 1.2);
        }
    }

    /// <summary>Google Fit (MainActivity as IHealthKitHelper): no health data here; the answers are those of a phone without a signed-in account.</summary>
    public sealed class HostHealthData : IHealthKitHelper, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

        public bool IsBusy => false;

        public bool CanAccessHealthData => false;

        public bool SupportsObservable => false;

        public Task<bool> RequestAccessToHealthData(IList<QuantityType> quantityTypes, IList<CategoryType> categoryTypes) => Task.FromResult(CanAccessHealthData);

        public Task<bool> RequestAccessToHealthData(DbAccessLayerContainer dalContainer) => Task.FromResult(CanAccessHealthData);

        public Task<int> GetTotal(SiteParametersContext siteParametersContext, DateTime? fromDate, DeviceAnchorData anchor) => Task.FromResult(0);

        public Task<HealthDataContainer> GetHealthDataFromStore(IDataAccess dal, UserContext userContext, SiteParametersContext siteParametersContext, DateTime? fromDate, DeviceAnchorData anchor) =>
            Task.FromResult(new HealthDataContainer());

        public void SetObservable(bool enabled, SiteParametersContext store) => Observing = enabled && SupportsObservable;

        public bool Observing { get; private set; }
    }
}
