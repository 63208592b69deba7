using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMS.Tests
{
    /// <summary>
    /// Settings as a signed-in user uses it: the role picker, the visible groups, the rows waiting to upload and the sync
    /// that the user starts; and Folders' group members. Through the app's pages and view models, on the server stand-in
    /// or a local store the test makes.
    /// </summary>
    [Collection("App")]
    public sealed class SettingsTests : IDisposable
    {
        readonly AppTestContext _app;
        readonly LocalStore _store = new LocalStore();
        readonly IAMSStrings _s = Resolver.Resolve<IAMSStrings>();

        public SettingsTests(AppTestContext app) => _app = app;

        public void Dispose() => _store.Dispose();

        // The local store signed in with the app's sync handlers attached (as the sign-in's main page does), holding the
        // user, one standard group of theirs and a member of it.
        DbAccessLayerContainer SignIn()
        {
            var c = _app.SignIn(_store);
            using (var dal = c.OpenDAL())
            {
                foreach (var (person, membership, role) in new[] { (7, 70, 3), (8, 80, 2) })
                {
                    PersonOrm.AddNew(new Person { PersonId = person, FirstName = "P", LastName = person.ToString(), IsActive = true }, dal.Orm);
                    RoleMemberOrm.AddNew(new RoleMember { RoleMembershipId = membership, PersonId = person, RoleId = role, RegionId = 1,
                        DateStartCentral = new DateTime(2020, 1, 1), DateEndCentral = new DateTime(2099, 1, 1) }, dal.Orm);
                    GroupMemberOrm.AddNew(new GroupMember { GroupMembershipId = membership, GroupId = 1, RoleMembershipId = membership,
                        DateStartCentral = new DateTime(2020, 1, 1), DateEndCentral = new DateTime(2099, 1, 1) }, dal.Orm);
                }
                GroupOrm.AddNew(new Group { GroupId = 1, RegionId = 1, Name = "Seniors", IsActive = true, IsVisibleToAthletes = true, GroupType = (int)CodeId_GroupType.Standard,
                    DateStartCentral = new DateTime(2020, 1, 1), DateEndCentral = new DateTime(2099, 1, 1) }, dal.Orm);
            }
            _app.OpenMenu(c, MenuItem.Settings);
            _app.Run(() => typeof(AppHelper).GetMethod("InitMainPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(AppHelper.FPCurrent, new object[] { c }));
            return c;
        }

        int Pending(DbAccessLayerContainer c)
        {
            using (var dal = c.OpenDAL())
                return SyncParams.GetSyncAllSyncParams(dal).GetNeedSaveToServiceCount();
        }

        static FPPickerView RolePicker(Page page) => ((TableView)((AbsoluteLayout)((ContentPage)page).Content).Children[0]).Root
            .SelectMany(x => x).OfType<FenlaNor.AMS.Xamarin.Forms.AccessoryViewCell>().Select(x => x.AccessoryView).OfType<FPPickerView>().Single();

        // A user with two roles: the picker names them; picking the other role (never opened here) signs in to it, picking the
        // first again (opened before) switches back; each lands once on that role's menu and stays.
        [Fact]
        public void RolePickedInSettingsSwitchesOnceEachWay()
        {
            _app.EnterUsername("cal");
            var sites = _app.Current<SelectSiteViewModel>();
            _app.Run(() => sites.SelectedSite = sites.SiteToMembersCollection.First());
            _app.Tap(sites.SelectCommand);
            var password = _app.Current<EnterPasswordViewModel>();
            password.Password = "cal123";
            _app.Tap(password.SignInCommand);
            var roles = _app.Current<SelectRoleMemberViewModel>();
            _app.Tap(roles.SelectCommand, roles.SiteToMembers.UserContexts.Single(x => x.RoleName == "Coach"));
            _app.WaitFor(() => AppHelper.FPCurrent.IsLoaded && roles.DALContainer != null && AppHelper.FPCurrent.DALContainer == roles.DALContainer);
            foreach (var (name, membership) in new[] { ("Athlete", 4), ("Coach", 5) })
            {
                _app.OpenMenu(AppHelper.FPCurrent.DALContainer, MenuItem.Settings);
                _app.Current<SettingsViewModel>();
                var picker = _app.Run(() => System.Threading.Tasks.Task.FromResult(RolePicker(_app.Front)));
                Assert.Equal(new[] { "Athlete", "Coach" }, _app.Run(() => System.Threading.Tasks.Task.FromResult(picker.Items.ToArray())));
                _app.Run(() => picker.SelectedIndex = picker.Items.IndexOf(name));
                _app.WaitFor(() => AppHelper.FPCurrent.DALContainer.UserContext.RoleMembership == membership
                    && _app.Host.App.MainPage is FlyoutPage { BindingContext: MenuViewModel m } && m.DALContainer.UserContext.RoleMembership == membership);
                Thread.Sleep(500);
                Assert.Equal(membership, _app.Run(() => System.Threading.Tasks.Task.FromResult(AppHelper.FPCurrent.DALContainer.UserContext.RoleMembership)));
            }
        }

        // The local-video switch on: showing Settings again (its switch bound afresh) queues nothing; switching it queues it.
        [Fact]
        public void SettingsShownAgainQueueNothingUnchanged()
        {
            var c = SignIn();
            using (var dal = c.OpenDAL())
                new PersonPreferenceHelper(dal, c.UserContext).SetBoolean(PreferenceBooleanIds.AppUseLocalStorageAsMediaSource, true);
            _app.OpenMenu(c, MenuItem.Settings);
            var settings = _app.Current<SettingsViewModel>();
            Assert.Equal(0, Pending(c));
            _app.Run(() => settings.AppUseLocalStorageAsMediaSource = false);
            Assert.Equal(1, Pending(c));
        }

        // Visible groups: Cancel leaves the page and keeps nothing; a group ticked and saved is queued for upload (so a sync
        // keeps it), and Folders > Group members lists that group's folder; an empty folder says so.
        [Fact]
        public void VisibleGroupsAreQueuedAndNameTheGroupMembersFolders()
        {
            var c = SignIn();
            var settings = _app.Current<SettingsViewModel>();
            _app.Tap(settings.GroupsSelectedCommand);
            var groups = _app.Current<GroupSettingsViewModel>();
            _app.Run(() => groups.Items.Single().Checked = true);
            _app.Tap(groups.CancelCommand);
            _app.Current<SettingsViewModel>();
            Assert.Equal(0, Pending(c));
            _app.Tap(settings.GroupsSelectedCommand);
            _app.WaitFor(() => _app.Front?.BindingContext is GroupSettingsViewModel again && again != groups);
            groups = _app.Current<GroupSettingsViewModel>();
            _app.Run(() => groups.Items.Single().Checked = true);
            _app.Tap(groups.SaveCommand);
            _app.Current<SettingsViewModel>();
            using (var dal = c.OpenDAL())
                Assert.Equal("1", SyncParams.GetSyncAllSyncParams(dal).PersonPreferences.Single(x => x.PreferenceId == (int)PreferenceStringIds.IOSAssessmentEntrySyncSpecificGroupIds).Value);

            var root = Open(c, FPFolderType.GroupMember, null);
            var group = Open(c, FPFolderType.GroupMember, root);
            Assert.Equal("Seniors", group.Title);
            _app.WaitFor(() => group.Items != null && group.Items.Count == 0);
            var page = _app.Front;
            _app.WaitFor(() => Views(page).OfType<Label>().Any(x => x.IsVisible && x.Text == _s.NoFilesOrFoldersFound));
        }

        // Folders, or the folder opened from the given one by a tap on its first row of that type.
        FileExplorerViewModel Open(DbAccessLayerContainer c, FPFolderType type, FileExplorerViewModel from)
        {
            if (from == null)
                _app.OpenMenu(c, MenuItem.Resources);
            from = from ?? _app.Current<FileExplorerViewModel>();
            _app.WaitFor(() => from.Items != null && from.Items.OfType<PersonFolderListItem>().Any(x => x.PersonFolder.FolderType == type));
            _app.Tap(from.ClickItemCommand, from.Items.OfType<PersonFolderListItem>().First(x => x.PersonFolder.FolderType == type));
            _app.WaitFor(() => _app.Front?.BindingContext is FileExplorerViewModel next && next != from);
            return _app.Current<FileExplorerViewModel>();
        }

        static IEnumerable<Element> Views(Element root)
        {
            var all = new List<Element> { root };
            for (int i = 0; i < all.Count; i++)
                all.AddRange(((IElementController)all[i]).LogicalChildren);
            return all;
        }

        // Rows waiting: a preference, a schedule item, an audit and a deleted assessment. The pending page lists each row that
        // Settings counts, names the deletion, and offers its Sync.
        [Fact]
        public void PendingUploadsListEveryCountedRowAndSync()
        {
            var c = SignIn();
            var settings = _app.Current<SettingsViewModel>();
            _app.Run(() => settings.AppUseLocalStorageAsMediaSource = true);
            using (var dal = c.OpenDAL())
            {
                var item = new PersonScheduleItem { PersonScheduleItemId = 1, PersonId = 7, Name = "Physio", DateStart = new DateTime(2025, 3, 4), DateEnd = new DateTime(2025, 3, 4) };
                PersonScheduleItemOrm.AddNew(item, dal.Orm);
                SyncParams.WritePendingUpload(dal, item.RecordData);
                var audit = new Audit { PersonId = 7, DateTime = DateTime.UtcNow, Text = "Accepted" };
                DbAccessLayer.AddNewAudit(dal, audit);
                SyncParams.WritePendingUpload(dal, audit.RecordData);
                var delete = new DeleteQueue { DeleteQueueId = 1, DateCreatedUTC = DateTime.UtcNow, RoleMembershipId = 70, Table = "tblTest" };
                delete.SetPKFieldList(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>(AssessmentFieldIndex.fldTest.ToString(), 3) });
                DeleteQueueOrm.AddNew(delete, dal.Orm);
                SyncParams.WritePendingUpload(dal, delete.RecordData);
            }
            int count = Pending(c);
            Assert.Equal(4, count);
            _app.Tap(settings.PendingUploadsCommand);
            var pending = _app.Current<PendingSyncViewModel>();
            Assert.Equal(count, pending.Items.Sum(x => x.Count));
            Assert.Contains(pending.Items, x => x.Key == _s.Delete && x.Single() is DeleteQueueListItem);
            Assert.Same(pending.Sync, _app.Run(() => System.Threading.Tasks.Task.FromResult(_app.Front.ToolbarItems.Single().Command)));
        }

        // A sync the user starts that the server refuses says so (the server stand-in here answers every row with an error).
        [Fact]
        public void SyncStartedByUserReportsItsFailure()
        {
            var c = SignIn();
            var settings = _app.Current<SettingsViewModel>();
            _app.Run(() => settings.AppUseLocalStorageAsMediaSource = true);
            _store.RowError = "Service unavailable";
            _app.Tap(settings.Sync);
            var alert = _app.Answer(_s.Continue);
            Assert.Equal(_s.Sync + " " + _s.Error, alert.Title);
            Assert.Contains("Service unavailable", alert.Message);
        }
    }
}
