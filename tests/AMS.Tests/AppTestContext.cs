using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using AMSApp;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Host;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Sync;
using FenlaNor.AMS.Xamarin.Core;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

namespace AMS.Tests
{
    /// <summary>Classes that touch the app's static state (Resolver, Application.Current, Device) run one at a time, on one started app.</summary>
    [CollectionDefinition("App")]
    public sealed class AppCollection : ICollectionFixture<AppTestContext> { }

    /// <summary>
    /// The app started as the host starts it, once per run: Xamarin.Forms' platform on a main thread that is pumped
    /// all the time, MainActivity.OnCreate (AppStart: SetIoc's registrations, App, AppHelper, StartAsync, which shows
    /// sign-in on the fresh data folder). As on the host, the pages shown get Appearing/Disappearing and the dialogs
    /// they raise wait in Dialogs. Then, as a test asks: a signed-in container on a local store, the server stand-in.
    /// </summary>
    public sealed class AppTestContext : IDisposable
    {
        volatile bool _stop;
        WebApplication _server;

        public AppTestContext()
        {
            DataFolder = Directory.CreateTempSubdirectory("ams-app-").FullName;
            var settings = new HostSettings { DataFolder = DataFolder };
            Program.Prepare(settings);
            var ready = new TaskCompletionSource<MainThread>();
            new Thread(() =>
            {
                var main = new MainThread();
                FormsPlatform.Init(main, DataFolder);
                Dialogs = new Dialogs();
                Screen = new Screen(settings, Dialogs);
                ready.SetResult(main);
                while (!_stop)
                {
                    main.RunOne(TimeSpan.FromMilliseconds(20));
                    if (Host?.App != null)
                        Screen.UpdateShownPages(Host.App);
                }
            }) { IsBackground = true, Name = "main" }.Start();
            Main = ready.Task.Result;
            Host = new Host(settings);
            // Host.Run sets its main thread, screen and dialogs; the tests pump their own.
            foreach (var (field, value) in new (string, object)[] { ("_main", Main), ("_screen", Screen), ("_dialogs", Dialogs) })
                typeof(Host).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Host, value);
            Run(() => { AppStart.OnCreate(Host); Host.App.SendStart(); });
            // The start ends on sign-in (a fresh data folder); pages shown before would be replaced by it.
            Current<AMSApp.ViewModels.SignInViewModel>();
        }

        /// <summary>The main menu as the app shows it once signed in (AppHelper.HandleAccessAllowed), with the item tapped.</summary>
        public void OpenMenu(DbAccessLayerContainer c, FenlaNor.AMS.AMSData.MenuItem item) => Run(async () =>
        {
            var menu = AMSApp.ViewModels.EnterPasswordViewModel.GetMainModel(c, Resolver.Resolve<IPlatformApp>(), false, null);
            Application.Current.MainPage = await NavigationHelperMappings.Instance.GetPage(menu);
            menu.MenuItemClickCommand.Execute(new ListControlValue(item.ToString(), (int)item));
        });

        /// <summary>The alerts, action sheets and prompts the app opens, as the host shows them.</summary>
        public Dialogs Dialogs { get; private set; }

        /// <summary>Waits for the next dialog and closes it with the button of that text (the first when none given).</summary>
        public OpenDialog Answer(string button = null)
        {
            OpenDialog d = null;
            WaitFor(() => (d = Dialogs.Current) != null);
            Run(() => { Dialogs.Close(d); d.Choose(button == null ? 0 : d.Buttons.IndexOf(button)); });
            return d;
        }

        public string DataFolder { get; }

        /// <summary>The host's screen: the page in front shown as text, with its numbered targets.</summary>
        public Screen Screen { get; private set; }

        /// <summary>The page in front as the host shows it.</summary>
        public string Show() => Run(() => Task.FromResult(Screen.Render(Host.App)));

        /// <summary>The number that the host's screen, shown now, gives the target shown with that text.</summary>
        public int Number(string text) => int.Parse(Regex.Match(Show(), @"\[(\d+)\][^\[\n]*" + Regex.Escape(text)).Groups[1].Value);

        /// <summary>A command typed at the host, on the screen last shown.</summary>
        public void Command(string line) => Run(() => typeof(Host).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Host, new object[] { line }));

        public MainThread Main { get; }

        public Host Host { get; }

        /// <summary>The page in front (in the modal stack, navigation page, flyout detail).</summary>
        public Page Front => Screen.Chain(Host.App).LastOrDefault();

        /// <summary>Waits until the page in front is bound to a T, and gives that view model.</summary>
        public T Current<T>() where T : class
        {
            T model = null;
            WaitFor(() => (model = Front?.BindingContext as T) != null);
            return model;
        }

        /// <summary>
        /// The page in front laid out at a phone's screen size, each of its views platform-enabled as the platform's renderers
        /// make them (the host gives pages no size): views that build on their size (LayoutRenderer) then render.
        /// </summary>
        public void LayOut() => Run(() =>
        {
            var all = new List<Element> { Front };
            for (int i = 0; i < all.Count; i++)
                all.AddRange(((IElementController)all[i]).LogicalChildren);
            foreach (VisualElement v in all.OfType<VisualElement>())
                v.IsPlatformEnabled = true;
            Front.Layout(new Rectangle(0, 0, 360, 640));
        });

        /// <summary>Runs a view model's command on the main thread, as a tap does (it is not waited for: it may wait for a dialog).</summary>
        public void Tap(System.Windows.Input.ICommand command, object parameter = null) => Main.Post(() => command.Execute(parameter));

        /// <summary>The paths and query strings of the requests that the server stand-in got, as a server's log shows them.</summary>
        public System.Collections.Concurrent.ConcurrentQueue<string> Requests { get; } = new System.Collections.Concurrent.ConcurrentQueue<string>();

        /// <summary>The server stand-in's address, started on first use on a free port; the app's central address points at it.</summary>
        public string ServerUrl
        {
            get
            {
                if (_server == null)
                {
                    _server = CentralServer.Program.Create(new[] { "--urls", "http://127.0.0.1:0", "--Store:File=" + Path.Combine(DataFolder, "central.db") });
                    _server.Use((context, next) => { Requests.Enqueue(context.Request.Path + context.Request.QueryString); return next(context); });
                    _server.StartAsync().Wait();
                    // The client keeps plain http for localhost only. The host's setting too, for a new start (AppStart.OnCreate).
                    MobileAuthServiceClient._fenlaNorWebsiteUrl = Host.Settings.CentralAddress = _server.Urls.First().Replace("127.0.0.1", "localhost");
                }
                return MobileAuthServiceClient._fenlaNorWebsiteUrl;
            }
        }

        /// <summary>
        /// Signed in through the app's own pages against the server stand-in, as a person does: the sign-in page, the
        /// user name, the password; the user's container once the main menu is loaded.
        /// </summary>
        public DbAccessLayerContainer SignInAs(string username, string password)
        {
            EnterUsername(username);
            var model = Current<AMSApp.ViewModels.EnterPasswordViewModel>();
            model.Password = password;
            Tap(model.SignInCommand);
            WaitFor(() => AppHelper.FPCurrent.IsLoaded && model.DALContainer != null && AppHelper.FPCurrent.DALContainer == model.DALContainer);
            return model.DALContainer;
        }

        /// <summary>The sign-in page as the app shows it with nobody signed in, against the server stand-in; the user name typed and Next tapped.</summary>
        public void EnterUsername(string username)
        {
            _ = ServerUrl;
            Run(() => AMSApp.ViewModels.MenuViewModel.ShowSignIn(AppHelper.FPCurrent.Preferences, AppHelper.UIParent));
            var signIn = Current<AMSApp.ViewModels.SignInViewModel>();
            signIn.Username = username;
            Tap(signIn.SignInCommand);
        }

        /// <summary>Runs on the main thread and waits for it (and for the task it starts).</summary>
        public void Run(Action action) => Run(() => { action(); return Task.CompletedTask; });

        public void Run(Func<Task> action) => Run(async () => { await action(); return 0; });

        public T Run<T>(Func<Task<T>> action)
        {
            var done = new TaskCompletionSource<T>();
            Main.Post(async () =>
            {
                try { done.SetResult(await action()); }
                catch (Exception ex) { done.SetException(ex); }
            });
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(60)), "main thread: no answer in 60 s");
            return done.Task.Result;
        }

        /// <summary>Waits until the condition (read on the main thread) holds, e.g. a page the app navigates to.</summary>
        public void WaitFor(Func<bool> condition, int seconds = 30)
        {
            for (var end = DateTime.UtcNow.AddSeconds(seconds); !Run(() => Task.FromResult(condition())); Thread.Sleep(50))
                Assert.True(DateTime.UtcNow < end, "timed out waiting for the app; in front: " + Run(() => Task.FromResult(Front?.GetType().Name + " / " + Front?.BindingContext?.GetType().Name
                    + " / dialog: " + Dialogs.Current?.Title + " " + Dialogs.Current?.Message)));
        }

        /// <summary>
        /// Signed in as SelectRoleMemberViewModel does it, on a new local store (which holds the root region):
        /// the container becomes AppHelper.FPCurrent.DALContainer.
        /// </summary>
        public DbAccessLayerContainer SignIn(LocalStore store)
        {
            DbAccessLayerContainer local = store.Open(false);
            using (var dal = local.OpenDAL())
                RegionOrm.AddNew(new FenlaNor.AMS.Metadata.Region { RegionId = 1, ParentRegionId = 1 }, dal.Orm);
            DbAccessLayerContainer c = CacheHelper.GetDALContainerInternal(AppHelper.FPCurrent.Preferences, 1, "http://127.0.0.1", Resolver.Resolve<IFPNotificationStore>(),
                Resolver.Resolve<IFPFileStorage>(), local.UserContext, null, local.Manager);
            AppHelper.FPCurrent.DALContainer = c;
            return c;
        }

        public void Dispose()
        {
            _stop = true;
            if (_server != null)
            {
                _server.StopAsync().Wait();
                _server.DisposeAsync().AsTask().Wait();
            }
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// A signed-in user's data on a local file, joined as SignInHelper/CacheHelper join them; this class stands in
    /// for device and server (the server saves each uploaded row unchanged).
    /// </summary>
    public sealed class LocalStore : IDisposable, IDbLayerSync, IUserPreferences, IXmlExportTransformFactory, IDbAccessPolicy, IDbLayerAsync
    {
        public const string Hash = "0a1b2c3d4e5f60718293a4b5c6d7e8f9";
        readonly string _file = Path.GetTempFileName();

        public UserContext User { get; } = new UserContext { User = 7, Role = 3, RoleMembership = 70, Region = 1, RoleMembershipEndDate = DateTime.MaxValue };

        public void Dispose() => File.Delete(_file);

        /// <summary>The message the server answers each uploaded row with; empty: the row is saved.</summary>
        public string RowError { get; set; } = "";

        /// <summary>Each row the server was sent: its table and its row.</summary>
        public List<(string Table, RecordData Row)> Uploaded { get; } = new List<(string, RecordData)>();

        public DbAccessLayerContainer Open(bool load) => new DbAccessLayerContainer(new DbAccessManager(new DbAccessHelper(new DbAccess(this, this, DbMetadata.InvariantTables, this, this, Hash, null)),
            null, this, load, null), User, new PreferencesHelper(this, null, null), null, null, null, null, null, null, null, null);

        public Stream OpenStream(bool read) => read ? File.OpenRead(_file) : File.Create(_file);
        public string GetString(string key) => null;
        public void SetString(string key, string value) { }
        public IXmlExportTransform[] CreateTransforms(string hash) => new IXmlExportTransform[] { XmlExportTransformAesDeflate.CreateFromPasswordHash(hash) };
        public IXmlExportTransform[] CreateTransforms(string[] hashes) => CreateTransforms(hashes[0]);
        public IXmlExportTransform[] CreateTransformsDeprecated(string hash, int user) => null;
        public void GetOverwriteCacheWithServicePolicy(ref int[] a, ref int[] b, ref DbValueRange[][][] c, ref int d, ref DbValueRange[][][] e, ref int f, ref DbTableUpdateStrategy[] g) { }
        public void GetOverwriteServiceWithCachePolicy(ref int[] a, ref int[] b, ref DbValueRange[][][] c, ref int d, ref DbValueRange[][][] e, ref int f, ref DbTableUpdateStrategy[] g) { }
        public int[] GetNextNumberKeyFieldIndexes(int t) => null;
        public event LoadCompletedEventHandler LoadCompleted;
        public event SaveCompletedEventHandler SaveCompleted;
        public double Progress => 0;
        public void LoadAsync(string c, string[] n, string[] tc, int[] t, OrderByField[][] o, object s) { }

        public void SaveAsync(string data, object state)
        {
            var answer = new List<IDBTableReader>();
            using (var x = new DBReaderXml(XmlReader.Create(new StringReader(data)), false, DbMetadata.InvariantTables, CreateTransforms(Hash), XmlExportOverflowStrategy.ThrowException, true))
                for (var t = x.GetNextTable(); t != null; t = x.GetNextTable())
                {
                    var w = new RecordDataSyncWrapper(t.InvariantMetadata, t.FieldIndexes);
                    var rows = new List<RecordData>();
                    for (var r = t.GetNextRow(); r != null; r = t.GetNextRow())
                    {
                        rows.Add(w.WriteItem(r, r, RowError));
                        lock (Uploaded) Uploaded.Add((t.InvariantMetadata.Name, r));
                    }
                    answer.Add(new DBTableReaderMemory(w.WrapperInvariantMetadata, null, rows));
                }
            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
            using (var db = new DBWriterXml(writer, false, CreateTransforms(Hash)[0], XmlExportDataFormat.Indexed, XmlExportOverflowStrategy.Skip))
                XmlExport.WriteDatabase(new DBReaderMemory(answer.ToArray()), db);
            SaveCompleted?.Invoke(null, text.ToString(), state);
        }
    }
}
