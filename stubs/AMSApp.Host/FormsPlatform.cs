// Stands in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android: Forms.Init, its
// IPlatformServices, the UI thread's Looper and its system resources): the services that Xamarin.Forms asks
// of a platform, on one main thread whose queue the host pumps.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AMSApp.Host
{
    /// <summary>The UI thread and its message queue (Android's Looper): work posted from any thread runs here, in order.</summary>
    public sealed class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        public MainThread()
        {
            Thread = Thread.CurrentThread;
        }

        public Thread Thread { get; }

        public bool IsCurrent => Thread.CurrentThread == Thread;

        /// <summary>When the last piece of work ended: the host prints once the queue has been quiet a while.</summary>
        public DateTime LastWork { get; private set; } = DateTime.UtcNow;

        public void Post(Action action) => _queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(() =>
                {
                    try { d(state); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
                if (error != null)
                    throw new TargetInvocationException(error);
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs one piece of work if one comes within the timeout; false if none came.</summary>
        public bool RunOne(TimeSpan timeout)
        {
            if (!_queue.TryTake(out Action action, timeout))
                return false;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // An exception on the UI thread would end the app on a phone; here it is shown and the host goes on.
                Console.WriteLine("!! unhandled exception on the main thread: " + ex);
            }
            LastWork = DateTime.UtcNow;
            return true;
        }
    }

    /// <summary>Xamarin.Forms' platform services (Device.PlatformServices) as Android's platform gives them.</summary>
    public sealed class HostPlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly MainThread _main;
        private readonly string _dataFolder;

        public HostPlatformServices(MainThread main, string dataFolder)
        {
            _main = main;
            _dataFolder = dataFolder;
        }

        /// <summary>Set when the app asks to quit (Application.Quit): the host's loop ends.</summary>
        public event EventHandler QuitRequested;

        public bool IsInvokeRequired => !_main.IsCurrent;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _main.Post(action);

        public Ticker CreateTicker() => new HostTicker(_main);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>Android's sizes in scaled pixels for each named size.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return null;
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HostIsolatedStorageFile(Path.Combine(_dataFolder, "forms-isolated"));

        /// <summary>A phone would open the browser; here the address is shown.</summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("-> the app opens " + uri + " (a phone would open it in the browser)");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _main.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => QuitRequested?.Invoke(this, EventArgs.Empty);

        /// <summary>A console has no native views: a view's size is taken from its text, one line high.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? string.Empty;
            double width = Math.Min(Math.Max(text.Length * 8, 40), double.IsPositiveInfinity(widthConstraint) ? double.MaxValue : widthConstraint);
            return new SizeRequest(new Size(width, 40));
        }
    }

    /// <summary>Drives Xamarin.Forms' animations: about sixty signals a second, each on the main thread.</summary>
    public sealed class HostTicker : Ticker
    {
        private readonly MainThread _main;
        private Timer _timer;

        public HostTicker(MainThread main)
        {
            _main = main;
        }

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => _main.Post(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>A phone's screen (Device.Info): portrait, 411 x 731 scaled units at 2.625 pixels each.</summary>
    public sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);

        public override double ScalingFactor => 2.625;
    }

    /// <summary>The platform's system resources: the device styles (Device.Styles) that pages use by key.</summary>
    public sealed class HostSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(NamedSize.Title);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(NamedSize.Subtitle);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(NamedSize.Body);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(NamedSize.Caption);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(NamedSize.Medium);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(NamedSize.Small);
            return resources;
        }

        private static Style LabelStyle(NamedSize size)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) });
            return style;
        }
    }

    /// <summary>Xamarin.Forms' own isolated store (image cache and the like), in a folder under the host's data folder.</summary>
    public sealed class HostIsolatedStorageFile : IIsolatedStorageFile
    {
        private readonly string _root;

        public HostIsolatedStorageFile(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        private string Full(string path) => Path.Combine(_root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    /// <summary>What Forms.Init does on Android, for this host: platform services, idiom, screen, system resources.</summary>
    public static class FormsPlatform
    {
        public static HostPlatformServices Init(MainThread main, string dataFolder)
        {
            SynchronizationContext.SetSynchronizationContext(main);
            var services = new HostPlatformServices(main, dataFolder);
            Device.PlatformServices = services;
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Device.Info = new HostDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, HostSystemResourcesProvider>();
            return services;
        }
    }
}
