/*
 * Checks the rules of the app's helpers, converters and behaviours against a fresh LocalStore
 * container for each test, inside the App collection whose shared AppTestContext owns the started
 * app. Code that needs the app's services, Application or Xamarin.Forms views goes through
 * _app.Run, which posts it to the pumped main thread and waits for it. Other helpers are called
 * directly. The converter theories share one Convert helper that dispatches on the converter's
 * interface, so each data row is a converter, an input, a parameter and the expected output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AMSApp.Behaviours;
using AMSApp.Converters;
using AMSApp.Helpers;
using AMSApp.Settings;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Scheduler;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.Forms;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;
using ScrolledEventArgs = AMSApp.Helpers.ScrolledEventArgs;

namespace AMS.Tests
{
    /// <summary>Rules of the app's non-visual helpers and of its converters and behaviours.</summary>
    [Collection("App")]
    public sealed class AppRulesTests : IDisposable
    {
        /// <summary>
        /// This is the shared fixture; its Run waits at most 60 seconds for the main thread and
        /// fails the test after that.
        /// </summary>
        readonly AppTestContext _app;
        readonly LocalStore _store = new LocalStore();
        readonly DbAccessLayerContainer _c;
        /// <summary>
        /// This is resolved on each read from what the started app registered, and the expected
        /// texts below are built from it.
        /// </summary>
        static IAMSStrings S => Resolver.Resolve<IAMSStrings>();

        public AppRulesTests(AppTestContext app)
        {
            _app = app;
            // Each test opens the store empty; LocalStore's user 7/3/70/1 is the key the tests
            // repeat.
            _c = _store.Open(false);
        }

        public void Dispose() => _store.Dispose();

        /// <summary>
        /// The values can be set, and the change event takes and drops handlers, so no change is
        /// ever raised.
        /// </summary>
        sealed class Net : IReachability
        {
            public event EventHandler<NetworkStatus> NetworkStatusChanged { add { } remove { } }
            public bool IsNetworkAvailable { get; set; }
            public NetworkStatus InternetConnectionStatus { get; set; }
        }

        /// <summary>
        /// An in-memory preference map, in which a key that was never set reads as null.
        /// </summary>
        sealed class Prefs : Dictionary<string, string>, IUserPreferences
        {
            public string GetString(string key) => TryGetValue(key, out var v) ? v : null;
            public void SetString(string key, string value) => this[key] = value;
        }

        /// <summary>
        /// In the last two rows mobile data is permitted, yet an unreachable status or an
        /// unavailable network still gives NetworkUnavailable.
        /// </summary>
        [Theory]
        [InlineData(true, NetworkStatus.ReachableViaWiFiNetwork, false, AllowSyncResult.Allow)]
        [InlineData(true, NetworkStatus.ReachableViaCarrierDataNetwork, false, AllowSyncResult.NotAllowedOverMobileData)]
        [InlineData(true, NetworkStatus.ReachableViaCarrierDataNetwork, true, AllowSyncResult.Allow)]
        [InlineData(true, NetworkStatus.NotReachable, true, AllowSyncResult.NetworkUnavailable)]
        [InlineData(false, NetworkStatus.ReachableViaWiFiNetwork, true, AllowSyncResult.NetworkUnavailable)]
        public void SyncIsAllowedOnWifiOrOnMobileDataWhenTheUserPermitsIt(bool available, NetworkStatus status, bool mobileData, AllowSyncResult expected)
        {
            using (var dal = _c.OpenDAL())
            {
                var prefs = new PersonPreferenceHelper(dal, _c.UserContext);
                // The permission is written into the container's store, and GetAllowSync reads it
                // back through the same helper.
                prefs.SetBoolean(PreferenceBooleanIds.AppEnableSyncOverMobileData, mobileData);
                Assert.Equal(expected, SyncHelper.GetAllowSync(new Net { IsNetworkAvailable = available, InternetConnectionStatus = status }, prefs));
            }
        }

        // A queued sync waits for the one running, then runs; rows the server refuses come back as text per table.
        [Fact]
        public void QueuedSyncWaitsForRunningSyncAndReportsRefusedRows()
        {
            SyncParams nothing, sp;
            using (var dal = _c.OpenDAL())
            {
                // These parameters are taken before anything is queued, so the direct Refresh
                // below has no rows to upload.
                nothing = SyncParams.GetSyncAllSyncParams(dal);
                var helper = new PersonPreferenceHelper(dal, _c.UserContext);
                helper.SetString(PreferenceStringIds.RankingColumnVisibility, "Y");
                SyncParams.WritePendingUpload(dal, PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, 7, 3, 70, 1, PreferenceStringIds.RankingColumnVisibility).RecordData);
                sp = SyncParams.GetSyncAllSyncParams(dal);
            }
            // From here the store's SaveAsync answers every uploaded row with "Locked" instead of
            // the empty text that saves it.
            _store.RowError = "Locked";
            _c.IsSyncInProgress = true;
            var queued = Task.Run(() => SyncQueue.EnqueueMessage(sp, false, _c));
            // While a sync is marked running, the queued message must still be waiting after 200
            // ms.
            Assert.False(queued.Wait(200));
            _c.IsSyncInProgress = false;
            // The flag is cleared and a sync with nothing to send is run; the queued message is
            // then expected to finish within 10 seconds.
            _c.Refresh(nothing, false);
            Assert.True(queued.Wait(10000));
            Assert.Equal(SyncResultStatus.RowsFailedToSync, queued.Result.Status);
            // The one refused preference row gives its count, the table's display text, the error
            // word, a newline and the server's message.
            Assert.Equal(new[] { "1 " + S.Preferences + " " + S.Error + "\nLocked" }, SyncHelper.GetFailedRowText(queued.Result.Results, S));
        }

        // Sign-in stores the site and the user; the next start finds the user's context from them.
        [Fact]
        public void SignedInUserIsFoundAgainFromStoredPreferences()
        {
            // Everything SaveUserPreferences stores is kept only in this in-memory map.
            var prefs = new PreferencesHelper(new Prefs(), null, null);
            var user = new UserContext { User = 7, Role = 3, RoleMembership = 70, Region = 1, UserName = "Ann" };
            _app.Run(() => SignInHelper.SaveUserPreferences(9041, "Club", "club", user, prefs, "h1", "h0", new ExternalAuthParams(), "tok"));
            Assert.Equal(9041, prefs.GetStoredSiteId());
            prefs.SetLastSyncDate(71, DateTime.UtcNow);
            // The last sync date is kept per role membership: a date set for 71 leaves membership
            // 70 at UnknownDate.
            Assert.Equal(DalneTor.Core.FP.UnknownDate, prefs.GetLastSyncDate(70));
            PartialUserContext found = _app.Run(() => Task.FromResult(SignInHelper.GetUserContext(prefs, IFPFileStorageFactory.Get())));
            // The context is rebuilt from the stored preferences alone, with membership, user,
            // both password hashes and the refresh token coming back as saved.
            Assert.Equal((70, 7, "h1", "h0", "tok"), (found.RoleMembership, found.User, found.PasswordHash, found.PasswordHashOld, found.RefreshToken));
        }

        // The settings page shows each preference's current value; saving writes the user's own rows and queues them.
        [Fact]
        public void SettingsPageSavesEditedPreferencesAsTheUsersOwn()
        {
            // One boolean and one Int32 preference; the view model's single group is expected to
            // hold their settings in this order.
            var ids = new List<int> { (int)PreferenceBooleanIds.AppEnableSyncOverMobileData, (int)PreferenceInt32Ids.AppMenuSortOrderSettings };
            var items = _app.Run(() => Task.FromResult(PreferenceHelper.GetDataSettingsViewModel(_c, "App", "Settings", ids)))
                .Items.Single().Cast<PreferenceSetting>().Select(x => x.Item).ToList();
            // The flipped value makes the save write a change whatever the stored default was.
            bool mobileData = !items[0].BooleanValue;
            items[0].BooleanValue = mobileData;
            items[1].Int32Value = 4;
            items[1].BooleanValue = false;
            PreferenceHelper.Save(_c, items);
            // The widths asserted are -1 for the boolean id and 100 for the Int32 id.
            Assert.Equal(new[] { -1d, 100d }, ids.Select(PreferenceHelper.GetControlWidth));
            using (var dal = _c.OpenDAL())
            {
                var helper = new PersonPreferenceHelper(dal, _c.UserContext);
                Assert.Equal(mobileData, helper.GetBoolean(PreferenceBooleanIds.AppEnableSyncOverMobileData));
                Assert.Equal(4, helper.GetInt32(PreferenceInt32Ids.AppMenuSortOrderSettings));
                // Both edited preferences are queued, so the sync parameters carry exactly two
                // person preferences.
                Assert.Equal(2, SyncParams.GetSyncAllSyncParams(dal).PersonPreferences.Count());
            }
        }

        /// <summary>
        /// Builds one site parameter for region 1 with RoleId -1, switched on unless told
        /// otherwise; text fills StringValue.
        /// </summary>
        static SiteParams Site(int id, bool on = true, string text = null) => new SiteParams { ParamId = id, RegionId = 1, RoleId = -1, BooleanValue = on, StringValue = text };

        // The menu holds what the site grants (Settings always), Home entries only when named, in the user's order.
        [Fact]
        public void MenuGrantsSiteEntriesInTheUsersOrder()
        {
            var manager = new SiteParamManager();
            // Parameter 124 carries the text "Docs", which appears below as a menu entry's text.
            manager.LoadSiteParamsFromMetaData(new[] { Site(604), Site(965), Site(543), Site(571), Site(124, text: "Docs") }, new Dictionary<int, int[]> { { 1, new[] { 1 } } });
            SiteParametersContext store = manager.GetStore(1, 3);
            using (var dal = _c.OpenDAL())
            {
                var helper = new PersonPreferenceHelper(dal, _c.UserContext);
                // Naming Home screen 2 "Squad" is what makes its entry appear.
                helper.SetString(PreferenceStringIds.AppHomePageScreen2Name, "Squad");
                helper.SetInt32(PreferenceInt32Ids.AppMenuSortOrderAssessments, 9);
                helper.SetInt32(PreferenceInt32Ids.AppMenuSortOrderHome2, 5);
                helper.SetInt32(PreferenceInt32Ids.AppMenuSortOrderResources, 5);
                var items = AppMenuHelper.GetMenuItems(dal, 7, 3, 70, 1, store, S, Resolver.Resolve<IPlatformApp>(), new ProductParams(ProductNumber.Cricket));
                // Each pair is an entry's Text and Value; Assessments, given sort order 9, ends
                // after Squad, which has order 5.
                Assert.Equal(new[] { S.Settings + ":3", "Docs:2", "Squad:8", S.Assessments + ":1" }, items.Select(x => x.Text + ":" + x.Value));
                helper.SetInt32(PreferenceInt32Ids.AMSDataApp_FavouriteMenuItem, (int)MenuItem.Medical);
                // Neither Medical nor Videos is among the entries shown, and the default comes
                // back as Settings and as Assessments respectively.
                Assert.Equal(MenuItem.Settings, MenuHelper.GetDefaultMenuItem(dal, 7, 3, 70, 1, store, Resolver.Resolve<IPlatformApp>(), null));
                helper.SetInt32(PreferenceInt32Ids.AMSDataApp_FavouriteMenuItem, (int)MenuItem.Videos);
                Assert.Equal(MenuItem.Assessments, MenuHelper.GetDefaultMenuItem(dal, 7, 3, 70, 1, store, Resolver.Resolve<IPlatformApp>(), null));
            }
        }

        /// <summary>
        /// -13408615 is 0xFF336699 as 32 bits, so the alpha byte is dropped to give #336699, and -1
        /// (0xFFFFFFFF) gives #FFFFFF. The lower-case row shows function names match without regard
        /// to case.
        /// </summary>
        [Theory]
        [InlineData("ColorArgbToHtml(-13408615)", "#336699")]
        [InlineData("colorargbtohtml(-1)", "#FFFFFF")]
        [InlineData("GuessTextWidth(\"abcd\", \"Arial\", \"b\", 9)", "24")]
        [InlineData("GuessTextWidth(\"abcd\", \"Arial\", \"\", 200)", null)]
        [InlineData("GuessTextHeight(\"abcd\", \"Arial\", \"I\", 7.5, 10)", "24")]
        [InlineData("GuessTextHeight(\"abcd\", \"Arial\", \"I\", 7.5, 0)", null)]
        public void AppExpressionFunctionsMeasureTextAndFormatColours(string formula, string expected)
        {
            // The formula is evaluated with a null context and its result read as text; null is
            // expected where a row gives null.
            Assert.Equal(expected, Expression.Parse(formula, ExpressionExtraFunctions.Instance).Evaluate(null).AsString());
        }

        /// <summary>
        /// Records each font and underline flag it is asked about, and answers every measurement
        /// with 1 by 1.
        /// </summary>
        sealed class Fonts : IMeasureFonts
        {
            public List<(Font, bool)> Asked = new List<(Font, bool)>();
            public Size GetSize(Font font, string text, bool underline, int maxWidth) { Asked.Add((font, underline)); return new Size(1, 1); }
        }

        // Style letters combine: "BIU" measures bold italic underlined text.
        [Fact]
        public void CombinedStyleLettersAllReachTheMeasurer()
        {
            var fonts = new Fonts();
            // The non-public constructor takes the measurer, so the recorder replaces the one
            // behind Instance.
            var functions = (ExpressionExtraFunctions)Activator.CreateInstance(typeof(ExpressionExtraFunctions), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { fonts }, null);
            Expression.Parse("GuessTextWidth(\"ab\", \"Arial\", \"BIU\", 9) + GuessTextHeight(\"ab\", \"Arial\", \"bu\", 9)", functions).Evaluate(null);
            // "BIU" reaches the measurer as bold italic with underline, and the lower-case "bu" as
            // bold with underline. The width call comes first, matching the formula's
            // left-to-right order.
            Assert.Equal(new[] { (FontAttributes.Bold | FontAttributes.Italic, true), (FontAttributes.Bold, true) }, fonts.Asked.Select(x => (x.Item1.FontAttributes, x.Item2)));
        }

        /// <summary>
        /// Multi-value converters get the input cast to object[], and other converters get it as it
        /// is; both get target type object and the invariant culture.
        /// </summary>
        static object Convert(object converter, object input, object parameter) => converter is IMultiValueConverter m
            ? m.Convert((object[])input, typeof(object), parameter, CultureInfo.InvariantCulture)
            : ((IValueConverter)converter).Convert(input, typeof(object), parameter, CultureInfo.InvariantCulture);

        /// <summary>
        /// IsEqualConverter returns the third value when the first two are equal and the fourth
        /// otherwise. -16776961 is 0xFF0000FF, which FalseObjectConverter turns into Blue. With
        /// only three values and no match the result is null. An enum compares equal to its name
        /// given as text, and a null list contains nothing.
        /// </summary>
        public static TheoryData<object, object, object, object> Comparisons => new TheoryData<object, object, object, object>
        {
            { new IsEqualConverter(), new object[] { 2, 2, "on", "off" }, null, "on" },
            { new IsEqualConverter { FalseObjectConverter = new IntToColorConverter() }, new object[] { 1, 2, Color.Red, -16776961 }, null, Color.Blue },
            { new IsEqualConverter(), new object[] { 1, 2, "on" }, null, null },
            { new EqualityToBooleanConverter(), NetworkStatus.NotReachable, "NotReachable", true },
            { new EqualityToInvertedBooleanConverter(), 0, "0", false },
            { new IEnumerableContainsConverter(), new[] { "Reps", "Sets" }, "Sets", true },
            { new IEnumerableContainsConverter(), null, "Sets", false },
        };

        [Theory, MemberData(nameof(Comparisons))]
        public void ComparisonConvertersPickByEquality(object converter, object input, object parameter, object expected)
        {
            Assert.Equal(expected, Convert(converter, input, parameter));
        }

        /// <summary>
        /// Null and empty parts are skipped, the separator defaults to ", " and a number joins as
        /// its text. The grid length is taken from the parameter, but an input of 0, which is not a
        /// non-empty list, gives GridLength(0).
        /// </summary>
        public static TheoryData<object, object, object, object> Choices => new TheoryData<object, object, object, object>
        {
            { new StringJoinConverter(), new object[] { "Court 1", null, "", 10 }, null, "Court 1, 10" },
            { new StringJoinConverter(), new object[] { "a", "b" }, " - ", "a - b" },
            { new BoolToGridLengthConverter(), true, "2*", new GridLength(2, GridUnitType.Star) },
            { new IsListNotNullOrEmptyToGridLengthConverter(), 0, "65", new GridLength(0) },
            { new IsListNotNullOrEmptyToGridLengthConverter(), new[] { 1 }, "65", new GridLength(65) },
        };

        [Theory, MemberData(nameof(Choices))]
        public void ChoiceConvertersJoinOrPickTheirValues(object converter, object input, object parameter, object expected)
        {
            Assert.Equal(expected, Convert(converter, input, parameter));
        }

        /// <summary>
        /// A width of 400 gives 3 columns, and with a minimum of 200 a width of 100 still gives 1.
        /// The tile is a third of the width. A width equal to the minimum, 600, is not visible, and
        /// true with "44" gives a height of 44.
        /// </summary>
        public static TheoryData<object, object, object, object> Widths => new TheoryData<object, object, object, object>
        {
            { new DeviceWidthToColumnCountConverter(), 400d, null, 3 },
            { new DeviceWidthToColumnCountConverter(), 100d, "200", 1 },
            { new TileSizeConverter(), 400d, null, 400d / 3 },
            { new LayoutDashboardTileSizeConverter(), 460d, null, new Size(146, 146) },
            { new MinDeviceWidthToVisibilityConverter(), 600d, "600", false },
            { new VisibilityToHeightConverter(), true, "44", 44d },
        };

        [Theory, MemberData(nameof(Widths))]
        public void SizeConvertersFitTheScreenWidth(object converter, object input, object parameter, object expected)
        {
            Assert.Equal(expected, Convert(converter, input, parameter));
        }

        // A tap on an empty slot becomes the slot to add a session in; a tap on a session passes on. XAML parameters are
        // invariant text whatever the device's language.
        [Fact]
        public void CalendarTapsAndXamlParametersConvert()
        {
            // An empty 9-to-10 slot becomes a timeslot with the same hours that is not all day.
            var slot = (CalendarViewModel.Timeslot)new SchedulerGestureEventArgsToTimeSlotConverter().Convert(
                new SchedulerGestureEventArgs(new IntervalInfo(new DateTime(2024, 5, 1, 9, 0, 0), new DateTime(2024, 5, 1, 10, 0, 0), false), null), null, null, null);
            Assert.Equal((9, 10, false), (slot.Start.Hour, slot.End.Hour, slot.AllDay));
            var onSession = new SchedulerGestureEventArgs(new IntervalInfo(DateTime.Today, DateTime.Today, true), new AppointmentInfo(null, default));
            // When the tap lands on an appointment, the converter hands back the very same event
            // args.
            Assert.Same(onSession, new SchedulerGestureEventArgsToTimeSlotConverter().Convert(onSession, null, null, null));
            var culture = CultureInfo.CurrentCulture;
            // The converter is given de-DE, yet ".5" still parses as 0.5; the finally block
            // restores the culture so that later tests don't run under de-DE.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { Assert.Equal(0.5, ((Color)AlphaConverter.Instance.Convert(Color.Black, typeof(Color), ".5", CultureInfo.CurrentCulture)).A); }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        // The calendar's list runs its command with what the converter makes of the event; a command that can't run is left alone.
        [Fact]
        public void EventToCommandPassesTheConvertedEventToTheCommand()
        {
            var got = new List<ScrolledEventArgs>();
            var canRun = true;
            _app.Run(() =>
            {
                var list = new CollectionView();
                var behaviour = new EventToCommandBehavior { EventName = "Scrolled", Converter = new ScrolledEventArgsConverter(), Command = new Command<ScrolledEventArgs>(got.Add, _ => canRun) };
                list.Behaviors.Add(behaviour);
                // The converter copies all three indexes from the event, so the command gets (3,
                // 5, 7).
                list.SendScrolled(new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = 3, CenterItemIndex = 5, LastVisibleItemIndex = 7 });
                canRun = false;
                // This event is dropped because CanExecute is false at the moment it arrives.
                list.SendScrolled(new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = 4 });
                canRun = true;
                list.Behaviors.Remove(behaviour);
                // This event is dropped because the behaviour has been removed, so the one
                // asserted call is the first event.
                list.SendScrolled(new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = 6 });
            });
            Assert.Equal((3, 5, 7), got.Select(x => (x.FirstVisibleItemIndex, x.CenterItemIndex, x.LastVisibleItemIndex)).Single());
        }

        // Tapping an item's view selects that item and runs the command with it.
        [Fact]
        public void TappedItemBecomesSelectedAndRunsTheCommand()
        {
            object ran = null;
            _app.Run(() =>
            {
                var view = new ContentView();
                var behaviour = new SelectableItemsClickBehaviour { CommandParameter = "row 2", SelectedItem = "row 1", Command = new Command<object>(x => ran = x) };
                view.Behaviors.Add(behaviour);
                ((TapGestureRecognizer)view.GestureRecognizers.Single()).SendTapped(view);
                Assert.Equal("row 2", behaviour.SelectedItem);
            });
            // This reads ran after Run has returned, because Run waits for the main thread.
            Assert.Equal("row 2", ran);
        }

        // A refreshed list ends in the new list's order, kept rows included, and a row whose key stays but whose content
        // changed shows the new content.
        [Fact]
        public void UpdatedListTakesTheNewOrderAndContent()
        {
            var shown = new List<string> { "x1", "a1" };
            // Rows are keyed by their first letter. x1 has no key in the new list and goes, a1 is
            // kept, and n1 is added after it.
            new List<string> { "a1", "n1" }.UpdateItems(shown, x => x[0]);
            Assert.Equal(new[] { "a1", "n1" }, shown);
            // a2 has a1's key 'a', so the row stays in place and shows the new content.
            new List<string> { "a2", "n1" }.UpdateItems(shown, x => x[0]);
            Assert.Equal(new[] { "a2", "n1" }, shown);
        }

        // A row's own video file, kept on the device with its extension, counts as local video for its angle.
        [Fact]
        public void RowsOwnFileKeptOnTheDeviceIsLocalVideo()
        {
            // Both angle arguments are "A", and the file list holds exactly the row's file name,
            // extension included.
            Assert.True(PlaylistRowHelper.HasLocalVideo("A", new List<string> { "m7p1.mp4" }, "A", "m7p1.mp4"));
        }
    }
}
