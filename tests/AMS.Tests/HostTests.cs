using System.Linq;
using AMSApp.Helpers;
using AMSApp.Host;
using AMSApp.Settings;
using AMSApp.ViewModels;
using AMSApp.Views;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMS.Tests
{
    /// <summary>The host's start and the app against the server stand-in and its seed.</summary>
    [Collection("App")]
    public sealed class HostTests
    {
        readonly AppTestContext _app;

        public HostTests(AppTestContext app) => _app = app;

        // The activity created again as the host creates it (AppStart.OnCreate, then the application's start): with nobody
        // kept signed in, the new app's first page is sign-in.
        [Fact]
        public void StartShowsSignInFirst()
        {
            Application before = Application.Current;
            _app.Run(() => { AppStart.OnCreate(_app.Host); _app.Host.App.SendStart(); });
            Assert.NotSame(before, Application.Current);
            _app.Current<SignInViewModel>();
            Assert.IsType<SignInPage>(_app.Front);
        }

        // The seed's coach signs in: the seeded data is in the local store and the menu holds what the seed's site grants a
        // coach. A setting changed on the settings page is uploaded by Sync and comes back on a fresh sign-in (no local store).
        [Fact]
        public void CoachsChangeIsUploadedAndComesBackOnFreshSignIn()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            using (var dal = c.OpenDAL())
                Assert.Equal(new[] { "Junior squad", "Senior squad" }, GroupOrm.FindAll(dal.Orm).Select(g => g.Name).OrderBy(n => n));
            var menu = _app.Run(() => System.Threading.Tasks.Task.FromResult((MenuViewModel)Application.Current.MainPage.BindingContext));
            Assert.Equal(new[] { MenuItem.Assessments, MenuItem.Medical, MenuItem.Calendar, MenuItem.Resources, MenuItem.Videos, MenuItem.SelectEvents, MenuItem.Notifications, MenuItem.Home1, MenuItem.Users, MenuItem.Settings },
                menu.MenuItems.Select(x => (MenuItem)(int)x.Value));

            var settings = _app.Current<SettingsViewModel>();
            _app.Tap(settings.DataSelectedCommand);
            var data = _app.Current<DataSettingsViewModel>();
            PreferenceItem item = data.Items.Single().Cast<PreferenceSetting>().Select(x => x.Item).Single(x => x.Value == (int)PreferenceBooleanIds.AppDownloadConsultationData);
            bool changed = item.BooleanValue = !item.BooleanValue;
            _app.Tap(data.OKCommand);
            _app.Current<SettingsViewModel>();
            _app.Tap(settings.Sync);
            _app.WaitFor(() => !c.IsSyncInProgress && Pending(c) == 0);

            // Signed out, and the local store gone as on a new phone.
            var type = DbAccessProviderType.DataAccessLayer;
            string file = new DbCacheIO(c.FileStorage, SignInHelper.GetFileName(type, c.Preferences.GetStoredSiteId(), c.UserContext.RoleMembership), SignInViewModel.GetFilenameResolver(type)).CacheFileName;
            _app.Tap(settings.SignOutCommand);
            _app.Answer(Resolver.Resolve<IAMSStrings>().Yes);
            _app.Current<SignInViewModel>();
            c.FileStorage.DeleteFile(file);

            c = _app.SignInAs("coach", "coach123");
            using (var dal = c.OpenDAL())
                Assert.Equal(changed, new PersonPreferenceHelper(dal, c.UserContext).GetBoolean(PreferenceBooleanIds.AppDownloadConsultationData));
        }

        static int Pending(DbAccessLayerContainer c)
        {
            using (var dal = c.OpenDAL())
                return PendingUploadOrm.FindAll(dal.Orm).Length;
        }
    }
}
