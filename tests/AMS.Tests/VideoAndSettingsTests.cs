using System;
using System.Collections.Generic;
using System.Linq;
using AMSApp;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.Checkable;
using AMSApp.ViewModels;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMS.Tests
{
    /// <summary>
    /// Game analysis video and settings, sign-out and reports, used as a signed-in user does:
    /// from the app's menu, through the pages' view models, on a local store the test makes.
    /// </summary>
    [Collection("App")]
    public sealed class VideoAndSettingsTests : IDisposable
    {
        const string EventRef = "<eventref callType=\"FB\" version=\"1\"><statLevel id=\"99\" text=\"Stat types\"/></eventref>";
        readonly AppTestContext _app;
        readonly LocalStore _store = new LocalStore();
        readonly IAMSStrings _s = Resolver.Resolve<IAMSStrings>();
        DbAccessLayerContainer _c;

        public VideoAndSettingsTests(AppTestContext app) => _app = app;

        public void Dispose() => _store.Dispose();

        // The coach of the server stand-in, signed in as EnterPasswordViewModel does (token cached, refresh token kept), on a
        // local store holding a football region with the server's match 1 and a group that reaches every series.
        void SignIn(params int[] matchIds)
        {
            string url = _app.ServerUrl;
            var token = _app.Run(() => AuthenticationServiceClient.GetOpenIDToken(url, new AuthenticationServiceClient.GetOpenIDTokenRequest
                { username = "coach", password = "coach123", grant_type = "password", scope = "offline_access" }));
            BearerAuthTokenManager.CacheOpenIDToken(url, token);
            var u = _store.User;
            (u.User, u.Role, u.RoleMembership, u.UserName, u.RefreshToken) = (1, 1, 1, "coach", token.refresh_token);
            _c = _app.SignIn(_store);
            _c.Preferences.SetStoredSiteInfo(1, "SAC", url, 1);
            using (var dal = _c.OpenDAL())
            using (var ga = _c.OpenGADataAccess())
            {
                var region = RegionOrm.FindAll(dal.Orm).Single();
                (region.ProductNumber, region.GameAnalysisCallType, region.GameAnalysisCodingLevel) = (15, "FB", -1);
                RegionOrm.Update(region, dal.Orm);
                GroupOrm.AddNew(new Group { GroupId = 1, RegionId = 1, Name = "Seniors", IsActive = true, IsVisibleToAthletes = true, ExternalId2 = "-1",
                    DateStartCentral = new DateTime(2020, 1, 1), DateEndCentral = new DateTime(2099, 1, 1) }, dal.Orm);
                GroupMemberOrm.AddNew(new GroupMember { GroupMembershipId = 1, GroupId = 1, RoleMembershipId = 1,
                    DateStartCentral = new DateTime(2020, 1, 1), DateEndCentral = new DateTime(2099, 1, 1) }, dal.Orm);
                foreach (int id in new[] { 1, 2 })
                    new Club { ClubId = id, Name = "Club " + id, ActiveFlag = true }.AddNew(ga.Orm);
                foreach (int id in matchIds)
                {
                    var match = new Match { MatchId = id, SeasonId = 1, RoundId = 1, MatchNumber = id, Started = true };
                    match.SetTeamId(0, 1);
                    match.SetTeamId(1, 2);
                    match.SetMatchDate(false, DateTime.Today.AddDays(-1));
                    match.AddNew(ga.Orm);
                    foreach (int player in new[] { 1, 2, 3 })
                        new MatchPlayer { MatchId = id, ClubId = player < 3 ? 1 : 2, PlayerId = player, Jumper = player }.AddNew(ga.Orm);
                }
                foreach (int player in new[] { 1, 2, 3 })
                    new Player { PlayerId = player, Surname = "Player " + player, ClubId = player < 3 ? 1 : 2 }.AddNew(ga.Orm);
                RegionManager.LoadCacheFromDb(dal.Orm);
            }
            Grant(952, EventRef);
        }

        // The main menu as the app shows it after sign-in, with the item tapped; the page it opens.
        T Open<T>(MenuItem item) where T : class
        {
            _app.OpenMenu(_c, item);
            T model = null;
            _app.WaitFor(() => (model = Top<T>()) != null);
            return model;
        }

        // The model of the page on top, or of the tabbed page holding it.
        static T Top<T>() where T : class
        {
            Element page = AppHelper.FPCurrent.GetCurrentPage();
            return page?.BindingContext as T ?? page?.Parent?.BindingContext as T;
        }

        // Select events, signed in with the server's match 1, the match ticked and the players and events page shown.
        PlayersEventsViewModel OpenMatch1Events()
        {
            SignIn(1);
            var tabs = Open<TabbedViewModel>(MenuItem.SelectEvents);
            var matches = (SelectMatchViewModel)tabs.Tabs[0].Item1;
            var events = (PlayersEventsViewModel)tabs.Tabs[1].Item1;
            _app.Run(() => matches.SelectItemCommand.Execute(matches.Items.Single()));
            _app.Run(events.OnAppearing);
            return events;
        }

        // Select events: the match ticked, all players and events; Apply asks the server for the playlist of its events and
        // the viewer shows one row per event (the server's match 1 has four goals and two shots).
        [Fact]
        public void EventsPickedOpenAsPlaylistInViewer()
        {
            var events = OpenMatch1Events();
            Assert.Equal((2, 3), (events.Clubs.Count, events.Players.Count));
            _app.Tap(events.ApplyCommand);
            var viewer = _app.Current<GameAnalysisVideoViewerViewModel>();
            Assert.Equal(6, viewer.Playlist.PlaylistRows.Count);
        }

        // Picking narrows the playlist: a match the server holds no events for gives the app's message; one player ticked in
        // match 1 gives only that player's two goals.
        [Fact]
        public void PickedMatchAndPlayerNarrowPlaylist()
        {
            SignIn(1, 2);
            var tabs = Open<TabbedViewModel>(MenuItem.SelectEvents);
            var matches = (SelectMatchViewModel)tabs.Tabs[0].Item1;
            var events = (PlayersEventsViewModel)tabs.Tabs[1].Item1;
            void Tick(int matchId) => _app.Run(() => matches.SelectItemCommand.Execute(matches.Items.Single(x => x.Match.MatchId == matchId)));
            Tick(2);
            _app.Tap(events.ApplyCommand);
            Assert.Equal(_s.NoPlaylistRowsFound, _app.Answer().Message);
            Tick(2);
            Tick(1);
            _app.Run(events.OnAppearing);
            _app.Run(() => events.Players.Cast<PlayerCheckableItem>().Single(x => x.Player.PlayerId == 1).Checked = true);
            _app.Tap(events.ApplyCommand);
            Assert.Equal(2, _app.Current<GameAnalysisVideoViewerViewModel>().Playlist.PlaylistRows.Count);
        }

        // One team ticked, then all teams switched on, lists every team's players again; with the source level
        // unticked, Apply still opens the playlist of all the match's events.
        [Fact]
        public void AllTeamsListsEveryPlayerAndApplyNeedsNoSourceLevel()
        {
            var events = OpenMatch1Events();
            _app.Run(() => events.Clubs[0].Checked = true);
            _app.WaitFor(() => events.Players.Count < 3);
            _app.Tap(events.ChangeStateAllClubsCommand);
            _app.WaitFor(() => events.AllClubs && events.Players.Count == 3);
            _app.Run(() => events.SelectedSourceLevel.Checked = false);
            _app.Tap(events.ApplyCommand);
            Assert.Equal(6, _app.Current<GameAnalysisVideoViewerViewModel>().Playlist.PlaylistRows.Count);
        }

        // The match view of a match with no events: the site's template is there, and the page says there is nothing to play.
        [Fact]
        public void MatchWithNoEventsShowsNoPlaylistRows()
        {
            SignIn(1);
            Grant(950, "<matchView version=\"1\" secureMode=\"0\" productNumber=\"15\" callType=\"FB\" text=\"Match\"/>");
            var model = new MatchViewViewModel(_c, 1);
            _app.Run(() => new NavigationHelper((IFPNavigation)null, NavigationHelperMappings.Instance).SetMainNavigationPage(model));
            _app.WaitFor(() => model.ErrorMessage != string.Empty);
            Assert.Equal(_s.NoPlaylistRowsFound, model.ErrorMessage);
        }

        // Settings > Data: a preference switched and OK tapped is the user's own row (queued for upload), shown again on reopening.
        [Fact]
        public void PreferenceChangedInSettingsIsStoredAndReadBack()
        {
            SignIn();
            var settings = Open<SettingsViewModel>(MenuItem.Settings);
            PreferenceSetting Item(DataSettingsViewModel m) => m.Items.Single().Cast<PreferenceSetting>().Single(x => x.Value == (int)PreferenceBooleanIds.AppEnableSyncOnSave);
            _app.Tap(settings.DataSelectedCommand);
            var data = _app.Current<DataSettingsViewModel>();
            bool was = Item(data).BooleanValue;
            Item(data).BooleanValue = !was;
            _app.Tap(data.OKCommand);
            _app.Current<SettingsViewModel>();
            _app.Tap(settings.DataSelectedCommand);
            _app.WaitFor(() => _app.Front?.BindingContext is DataSettingsViewModel again && again != data);
            Assert.Equal(!was, Item(_app.Current<DataSettingsViewModel>()).BooleanValue);
            using (var dal = _c.OpenDAL())
                Assert.Equal(!was, SyncParams.GetSyncAllSyncParams(dal).PersonPreferences.Single(x => x.PreferenceId == (int)PreferenceBooleanIds.AppEnableSyncOnSave).Value == "1");
        }

        // Sign out from settings, confirmed: the stored site and refresh token are cleared, the container dropped, sign-in shown.
        [Fact]
        public void SignOutClearsSiteAndTokenAndShowsSignIn()
        {
            SignIn();
            var settings = Open<SettingsViewModel>(MenuItem.Settings);
            _app.Tap(settings.SignOutCommand);
            Assert.Equal(_s.AreYouSureYouWantToSignOut, _app.Answer(_s.Yes).Message);
            _app.Current<SignInViewModel>();
            _app.WaitFor(() => AppHelper.FPCurrent.DALContainer == null);
            var prefs = AppHelper.FPCurrent.Preferences;
            Assert.Equal((string.Empty, string.Empty), (prefs.GetStoredSiteUrl(), prefs.GetRefreshToken()));
        }

        // Home 1 holds one report block (the athlete list for two persons): the report shows their names from the local store.
        [Fact]
        public void HomeReportShowsValuesResolvedFromLocalStore()
        {
            var report = OpenHomeReport(AthleteList);
            Assert.Equal(new[] { "Lindqvist", "Okafor" }, Texts(report.Params.Panel).Where(t => t != string.Empty));
        }

        // A grid whose header groups two columns under "Name" and one under "Contact": those headers fill the row below their group's, one layout column each.
        [Fact]
        public void GroupedGridHeadersSitBelowTheirGroup()
        {
            OpenHomeReport(WithHeader("dataGrid", "<reportGrid><reportGridColumn><name type=\"string\" value=\"Name\" />" + GridColumn("First") + GridColumn("Last")
                + "</reportGridColumn>" + GridColumn("Email") + "<reportGridColumn><name type=\"string\" value=\"Contact\" />" + GridColumn("Phone") + "</reportGridColumn></reportGrid>"));
            DevExpress.XamarinForms.DataGrid.DataGridView grid = null;
            _app.WaitFor(() => (grid = Descendants(_app.Front).OfType<DevExpress.XamarinForms.DataGrid.DataGridView>().SingleOrDefault()) != null);
            var rows = grid.Columns.ToDictionary(c => c.FieldName, c => (c.Row, c.RowSpan));
            Assert.Equal(((0, 1), (1, 1), (1, 1), (0, 2), (1, 1)), (rows["Name"], rows["First"], rows["Last"], rows["Email"], rows["Phone"]));
            Assert.Equal((2, 4), (grid.AdvancedColumnLayout.RowDefinitions.Count, grid.AdvancedColumnLayout.ColumnDefinitions.Count));
        }

        // A grid whose record has a property with no name and no entry for its "Note" column: the image column finds no id, the note shows empty.
        [Fact]
        public void GridCellsOfARecordWithoutTheirEntryShowEmpty()
        {
            OpenHomeReport(WithHeader("dataGrid", "<reportGrid><reportGridDataSourceRecord><reportGridDataSourceRecordProperty><value type=\"string\" value=\"x\" /></reportGridDataSourceRecordProperty></reportGridDataSourceRecord>"
                + GridColumn("Note") + "<reportGridColumn><name type=\"string\" value=\"Photo\" /><type type=\"double\" value=\"6\" /></reportGridColumn></reportGrid>"));
            DevExpress.XamarinForms.DataGrid.DataGridView grid = null;
            _app.WaitFor(() => (grid = Descendants(_app.Front).OfType<DevExpress.XamarinForms.DataGrid.DataGridView>().SingleOrDefault()) != null);
            Assert.Equal(("", null), (grid.GetCellValue(0, "Note"), grid.GetCellValue(0, "Photo")));
        }

        // A chart whose secondary value axis, which an XY chart does not draw, has angled labels and an overlay strip: both are left out, the report shows.
        [Fact]
        public void ChartAxisTheChartLacksIsLeftOutAndTheReportShows()
        {
            OpenHomeReport(WithHeader("chart", "<chartDefinition><axis target=\"y2\" type=\"value\"><label arrangement=\"angle30\" /></axis><series type=\"bar2D\" argumentScaleType=\"numerical\"><argument type=\"double\" value=\"1\" />"
                + "<value type=\"double\" value=\"1\" /></series><overlayStrip target=\"y2\"><valueMin type=\"double\" value=\"1\" /><valueMax type=\"double\" value=\"2\" /></overlayStrip></chartDefinition>"));
            _app.WaitFor(() => Descendants(_app.Front).OfType<Label>().Any(x => x.Text == "Lindqvist"));
        }

        // A chart whose first series is date-scaled and whose last, which sets the argument axis, is numerical, with a date overlay line on that axis: the
        // date is not cast to a number, the report shows.
        [Fact]
        public void ChartDateLineOnNumericArgumentAxisLeavesTheReportShowing()
        {
            OpenHomeReport(WithHeader("chart", "<chartDefinition><series type=\"line2D\" argumentScaleType=\"dateTime\"><argument type=\"dateTime\" value=\"2020-01-01\" /><value type=\"double\" value=\"1\" /></series>"
                + "<series type=\"line2D\" argumentScaleType=\"numerical\"><argument type=\"double\" value=\"1\" /><value type=\"double\" value=\"1\" /></series><overlayLine target=\"x\"><value type=\"dateTime\" value=\"2020-01-01\" /></overlayLine></chartDefinition>"));
            _app.WaitFor(() => Descendants(_app.Front).OfType<Label>().Any(x => x.Text == "Lindqvist"));
        }

        // A rendered report's chart with no title and no series, and a strip on its argument axis, built as the report view builds it: it binds.
        [Fact]
        public void ChartWithNoTitleOrSeriesBinds()
        {
            var definition = FenlaNor.AMS.ReportEngine.ReportChartExternal.ToReportChart(new FenlaNor.AMS.ReportEngine.Rendering.Chart().Definition);
            definition.OverlayStrips = new[] { FenlaNor.AMS.Reporting.ReportChartOverlayStrip.CreateDefault(0, FenlaNor.AMS.Reporting.ReportChartAxisTarget.X) };
            var chart = new AMSApp.Helpers.Reporting.DevExpressChart(new DevExpress.XamarinForms.Charts.ChartView { ChartStyle = new DevExpress.XamarinForms.Charts.ChartStyle() });
            AMSApp.Helpers.Reporting.ChartBuilder.ConfigureChart(chart, definition, definition.Series);
            AMSApp.Helpers.Reporting.ChartBuilder.BindChart(chart, definition);
        }

        // The report data source loading assessments with no layout list: the assessment comes back with no layout and no values.
        [Fact]
        public void AssessmentsLoadWithNoLayoutList()
        {
            SignIn();
            using (var dal = _c.OpenDAL())
            {
                new Assessment { TestId = 40, AssessmentLayoutId = 21, TestDate = DateTime.Today }.AddNew(dal.Orm);
                var source = new AppReportResolverDataSource(_c, dal, dal, false, null);
                source.LoadAssessments(null, null, LayoutType.Assessment, null, null, null, null, null, null, null,
                    out var assessments, out var persons, out var layoutIndexes, out var values, out _);
                Assert.Equal((40, -1, null), (assessments.Single().TestId, layoutIndexes.Single(), values.Single()));
                source.LoadAssessmentChildValues(null, null, LayoutType.Assessment, null, null, null, null, null, null, null, assessments, persons, out layoutIndexes, out values);
                Assert.Equal((-1, null), (layoutIndexes.Single(), values.Single()));
            }
        }

        // Home 1 holding one report block of that definition, for persons 2 and 3 of the store's three, opened from the menu.
        ReportViewModel OpenHomeReport(string definition)
        {
            SignIn();
            using (var dal = _c.OpenDAL())
            {
                foreach (var (id, last) in new[] { (2, "Lindqvist"), (3, "Okafor"), (4, "Reyes") })
                    new Person { PersonId = id, LastName = last, FirstName = "F" + id }.AddNew(dal.Orm);
                new ReportLayout { ReportLayoutId = 1, Name = "Athlete list", IsActive = true, HasDefinition = true, IsMobileAppReport = true, Definition = definition }.AddNew(dal.Orm);
                new ConfigurableHomePageBlockSettings { UserId = 1, RoleId = 1, RoleMembershipId = 1, RegionId = 1, PreferenceId = PreferenceStringIds.AppHomePage1Preferences,
                    BlockSettings = new ReportBlockSettings { BlockType = ConfigurableHomePageBlockType.MobileAppReport, ReportLayoutId = 1, PersonIds = new[] { 2, 3 }, GroupIds = new int[0],
                        BooleanPreferences = new Dictionary<PreferenceBooleanIds, bool>() } }.Add(dal);
            }
            var report = Open<ReportViewModel>(MenuItem.Home1);
            _app.WaitFor(() => report.Params != null || report.ShowErrorMessage);
            Assert.Equal(string.Empty, report.ErrorMessageText);
            return report;
        }

        // The athlete list with a report header holding one control of that type and definition.
        static string WithHeader(string type, string definition) => AthleteList.Replace("</reportDefinition>", "<canvas type=\"reportHeader\" name=\"Header\" sizeY=\"24\" sizeX=\"600\">"
            + "<control name=\"ctl\" type=\"" + type + "\" locationX=\"0\" locationY=\"0\" sizeX=\"600\" sizeY=\"24\"><expression type=\"string\" value=\"\" />" + definition + "</control></canvas></reportDefinition>");

        static string GridColumn(string name) => "<reportGridColumn><name type=\"string\" value=\"" + name + "\" /></reportGridColumn>";

        static IEnumerable<Element> Descendants(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Descendants));

        const string AthleteList = "<reportDefinition version=\"1\" id=\"1\" displayName=\"Athlete list\" widthRender=\"600\"><dataSource><breakdown type=\"person\" mustExistForParent=\"1\" /></dataSource><parameters />"
            + "<canvas type=\"detail\" name=\"Detail\" sizeY=\"24\" sizeX=\"600\"><control name=\"lblLastName\" type=\"label\" locationX=\"0\" locationY=\"0\" sizeX=\"200\" sizeY=\"24\"><expression type=\"binding\" value=\"Person.LastName|Person.LastName\" /></control></canvas></reportDefinition>";

        static IEnumerable<string> Texts(FenlaNor.AMS.ReportEngine.Rendering.Control control) => control is FenlaNor.AMS.ReportEngine.Rendering.Panel panel
            ? panel.Controls.SelectMany(Texts) : control is FenlaNor.AMS.ReportEngine.Rendering.Label label ? new[] { label.Text } : new string[0];

        // A site parameter for the region, loaded as a sync loads them.
        void Grant(int paramId, string value)
        {
            using (var dal = _c.OpenDAL())
            {
                SiteParamsOrm.AddNew(new SiteParams { ParamId = paramId, RegionId = 1, RoleId = -1, StringValue = value }, dal.Orm);
                SiteParamManagerDal.LoadSiteParamsFromDal(dal.Orm, SiteParamsOrm.FindAll(dal.Orm), SiteHelper.SiteParamManager);
            }
        }
    }
}
