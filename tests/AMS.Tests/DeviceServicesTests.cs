using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AMSApp;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMS.Tests
{
    /// <summary>
    /// What the device does for the app (the host's stand-ins for the phone's services), used as the seed's coach does
    /// against the server stand-in: offline video, a video picked and uploaded, notifications.
    /// </summary>
    [Collection("App")]
    public sealed class DeviceServicesTests
    {
        readonly AppTestContext _app;
        static IAMSStrings Strings => Resolver.Resolve<IAMSStrings>();

        public DeviceServicesTests(AppTestContext app) => _app = app;

        // The site parameters (boolean, region-wide) set on, as a sync loads them.
        static void Grant(DbAccessLayerContainer c, params int[] paramIds)
        {
            using (var dal = c.OpenDAL())
            {
                foreach (int id in paramIds)
                    SiteParamsOrm.AddNew(new SiteParams { ParamId = id, RegionId = 1, RoleId = -1, BooleanValue = true }, dal.Orm);
                SiteParamManagerDal.LoadSiteParamsFromDal(dal.Orm, SiteParamsOrm.FindAll(dal.Orm), SiteHelper.SiteParamManager);
            }
        }

        static void Back(int pages) => Enumerable.Range(0, pages).ToList().ForEach(_ => AppHelper.FPCurrent.GetCurrentPage().Navigation.PopAsync());

        // Settings, Remote video: the seed's match, its quality picker showing the quality the server offers, its halves' videos
        // downloaded by the device's store, then listed under Local video; the match, and its row in Remote video once both are
        // here, then read as downloaded.
        [Fact]
        public void RemoteVideoDownloadedIsListedUnderLocalVideo()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            var settings = _app.Current<SettingsViewModel>();
            _app.Tap(settings.ManageRemoteVideoCommand);
            var remote = _app.Current<RemoteVideoViewModel>();
            var row = remote.RawItems.Single();
            _app.WaitFor(() => row.Description == Strings.AvailableForDownload);
            _app.Tap(remote.SelectItemCommand, row);
            var match = _app.Current<DownloadTacticalVideoViewModel>();
            _app.WaitFor(() => !match.IsBusy && _app.Screen.Render(_app.Host.App).Contains("picker  = Standard"));
            foreach (var half in match.PeriodItems)
            {
                _app.Run(() => match.SelectedPeriodItem = half);
                _app.WaitFor(() => !match.IsBusy && match.Status == Strings.AvailableForDownload);
                _app.Tap(match.DownloadCommand);
                _app.WaitFor(() => match.Status == Strings.Downloaded);
            }
            _app.WaitFor(() => row.Description == Strings.Downloaded + " (2 " + Strings.Files + ")");

            _app.Run(() => Back(2));
            _app.Current<SettingsViewModel>();
            _app.Tap(settings.ManageLocalVideoCommand);
            var local = _app.Current<LocalAssetBrowser>();
            _app.WaitFor(() => !local.IsBusy && local.Items.Any(x => x.FileName == "match1_h1.mp4") && local.Items.Any(x => x.FileName == "match1_h2.mp4"));
            Assert.True(File.Exists(Path.Combine(_app.DataFolder, "videos", "match1_h2.mp4")));
            _app.Run(() => Back(1));
        }

        // A playlist's videos offered for download: rows of the id that skips the match lookup (here both halves' files)
        // each list their own file's sources, not the sources of the row before.
        [Fact]
        public void PlaylistRowsOutsideAMatchEachOfferTheirOwnFile()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            var rows = new[] { "match1_h1.mp4", "match1_h2.mp4" }.Select(f => (IPlaylistRow)AppPlaylistRow.Create(
                new DalneTor.Playlist.PlaylistRow(new DalneTor.Playlist.PlaylistRowStoreArray()), true)).ToList();
            rows[0].Filename = "match1_h1.mp4";
            rows[1].Filename = "match1_h2.mp4";
            rows.ForEach(x => x.MatchId = DalneTor.Core.FP.UnknownId);
            var helper = new DownloadVideoForPlaylistHelper(c, Strings, Resolver.Resolve<IVideoStore>(), DalneTor.GameAnalysis.ProductParams.InitProductParams(DalneTor.GameAnalysis.ProductNumber.Football),
                Resolver.Resolve<IPlatformApp>(), c.UserContext.GetStore(), _app.Current<SettingsViewModel>().NavigationManager, Resolver.Resolve<IReachability>(), new List<string>());
            _app.Run(() => helper.DownloadAllVideos(rows));
            var videos = _app.Current<SelectableItemViewModel>().Items.SelectMany(x => x).OfType<AMSApp.Helpers.Checkable.VideoCheckableItem>().ToList();
            Assert.Equal(2, videos.Count);
            Assert.All(videos, x => Assert.All(x.Sources, s => Assert.Equal(x.Filename, s.FileName)));
            _app.Run(() => Back(1));
        }

        // Video library, New: the video picked from the device's media folder is stored with the exercise and synced; its
        // upload (which the file handler starts once the server has given the record its id) reports its progress, is listed
        // as completed under the pending uploads and leaves the file's bytes on the server, where the exercise points at it.
        [Fact]
        public void VideoPickedForTheLibraryIsUploadedAndListed()
        {
            string name = "lunge-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".mp4";
            var bytes = new byte[200000];
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(_app.DataFolder, "media", name), bytes);
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            Grant(c, 589, 1183);
            _app.OpenMenu(c, MenuItem.Videos);
            TabbedViewModel tabs = null;
            _app.WaitFor(() => (tabs = _app.Front?.Parent?.BindingContext as TabbedViewModel) != null);
            var library = tabs.Tabs.Select(x => x.Item1).OfType<SelectExerciseViewModel>().Single(x => x.Title == Strings.VideoLibrary);
            _app.Tap(library.NewExerciseCommand);
            var exercise = _app.Current<ExerciseViewModel>();
            _app.Run(() => exercise.ExerciseTitleText = "Lunge");
            _app.Tap(exercise.PickVideosCommand);
            _app.Answer(name);
            _app.WaitFor(() => exercise.VideosSelectedText == "1");
            var progress = new List<long>();
            c.GetFileHandler().UploadFileProgress += (s, e) => progress.Add(e.ProcessedSize);
            _app.Tap(exercise.AddCommand);
            // The upload starts once the sync has given the record the server's id; its end marks the record for the next sync.
            var uploads = new FileUploadProgressViewModel(c);
            _app.WaitFor(() => { uploads.Load().Wait(); return uploads.Items.Any(g => g.Key == Strings.Completed && g.Any(x => x.StoredFile.FileName == name)); }, 60);
            StoredFile file = Find(c, name);
            Assert.False(DbAccessLayer.IsIdAPendingUploadId(file.StoredFileId));
            Assert.Equal(bytes.Length, progress.Last());
            using (var client = new HttpClient())
                Assert.Equal(bytes, client.GetByteArrayAsync(_app.ServerUrl + "/api/StoredFile/Stream?fileId=" + file.StoredFileId).Result);
            using (var dal = c.OpenDAL())
                Assert.Equal(file.StoredFileId, SCExerciseOrm.FindAll(dal.Orm).Single(x => x.Title == "Lunge").GetVideoIdByIndex(0));
        }

        static StoredFile Find(DbAccessLayerContainer c, string name)
        {
            using (var dal = c.OpenDAL())
                return StoredFileOrm.FindAll(dal.Orm).SingleOrDefault(x => x.FileName == name);
        }

        // The Notifications entry of the main menu: where the site allows it, this device (which shows local notifications) has it.
        [Fact]
        public void NotificationsMenuEntryWhereTheSiteAllowsIt()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            Grant(c, 914);
            var menu = _app.Run(() => Task.FromResult(EnterPasswordViewModel.GetMainModel(c, Resolver.Resolve<IPlatformApp>(), false, null)));
            Assert.Contains(MenuItem.Notifications, menu.MenuItems.Select(x => (MenuItem)(int)x.Value));
        }
    }
}
