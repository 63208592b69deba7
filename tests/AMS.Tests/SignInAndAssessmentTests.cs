using System.Linq;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.Interfaces;
using AMSApp.ViewModels;
using AMSApp.WebServices;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using Xunit;

namespace AMS.Tests
{
    [Collection("App")]
    public sealed class SignInAndAssessmentTests
    {
        readonly AppTestContext _app;
        readonly IAMSStrings _s = Resolver.Resolve<IAMSStrings>();

        public SignInAndAssessmentTests(AppTestContext app) => _app = app;

        // The sign-in page as the app shows it with nobody signed in, against the server stand-in; a user name typed and Next tapped
        // (for a user of several sites, the site of that description picked from the site list).
        EnterPasswordViewModel Password(string username, string site = null)
        {
            _app.EnterUsername(username);
            if (site != null)
            {
                var sites = _app.Current<SelectSiteViewModel>();
                Assert.IsType<AMSApp.Views.SelectSitePage>(_app.Front);
                Assert.Equal(new[] { "Stand-in Athletics Club", "Stand-in Athletics Academy" }, sites.SiteToMembersCollection.Select(x => x.Description));
                // As the page's list does: the item selected, then its SelectionChangedCommand.
                _app.Run(() => sites.SelectedSite = sites.SiteToMembersCollection.Single(x => x.Description == site));
                _app.Tap(sites.SelectCommand);
            }
            return string.IsNullOrWhiteSpace(username) ? null : _app.Current<EnterPasswordViewModel>();
        }

        // The password typed (one role membership: signed in at once; no click-through agreement due): the main menu on the user's container.
        DbAccessLayerContainer SignIn(string username, string password)
        {
            var model = Password(username);
            model.Password = password;
            _app.Tap(model.SignInCommand);
            _app.WaitFor(() => AppHelper.FPCurrent.IsLoaded && model.DALContainer != null && AppHelper.FPCurrent.DALContainer == model.DALContainer);
            return model.DALContainer;
        }

        [Fact]
        public void SignInDownloadsUsersDataAndRefusesEmptyNameAndWrongPassword()
        {
            var model = Password(" ");
            Assert.Equal(_s.PleaseEnterAValidUsername, _app.Answer().Message);

            model = Password("coach");
            model.Password = "athlete123";
            _app.Tap(model.SignInCommand);
            Assert.Equal(_s.YourPasswordWasEnteredIncorrectly, _app.Answer().Message);

            DbAccessLayerContainer c = SignIn("coach", "coach123");
            Assert.Equal(1, c.UserContext.User);
            using (var dal = c.OpenDAL())
                Assert.Equal(4, PersonOrm.FindAll(dal.Orm).Length);
        }

        // The user's details (the server's hashes of the password) are asked for with the password hash kept out of the URL,
        // which servers and proxies log.
        [Fact]
        public void UserDetailsAreAskedForWithoutThePasswordHashInTheUrl()
        {
            UserContext u = SignIn("coach", "coach123").UserContext;
            var service = new WebApiAssessmentEntryService(AppHelper.FPCurrent.Preferences.GetStoredSiteUrl(), new PartialUserContext
                { User = u.User, RoleMembership = u.RoleMembership, UserName = u.UserName, PasswordHash = u.PasswordHash, RefreshToken = u.RefreshToken }, null);
            AssessmentEntryEventArgs done = null;
            service.GetUserDetailsCompleted += (sender, e) => done = e;
            _app.Run(() => service.GetUserDetailsAsync(null));
            Assert.Null(done.Error);
            Assert.Contains("/api/AppService/GetPersonHistory", _app.Requests);
        }

        [Fact]
        public void ResetPasswordAsksSiteForKnownEmailOnly()
        {
            _app.Tap(Password("coach").ForgotYourPasswordCommand);
            var reset = _app.Current<ResetPasswordViewModel>();
            reset.Email = "ava@example.com";
            _app.Tap(reset.ResetCommand);
            Assert.Equal(_s.ACommunicationErrorHasOccurred, _app.Answer().Message);
            reset.Email = "coach@example.com";
            _app.Tap(reset.ResetCommand);
            Assert.Equal(_s.ResetInProgress, _app.Answer().Message);
            _app.Current<EnterPasswordViewModel>();
        }

        // Sync answering "password expired" opens the new-password sheet; the site takes the new password and the store is re-keyed.
        [Fact]
        public void ExpiredPasswordIsRenewedOnSiteAndStore()
        {
            DbAccessLayerContainer c = SignIn("ava", "athlete123");
            string oldHash = c.UserContext.PasswordHash;
            _app.Main.Post(() => _ = SyncHelper.HandleAuthenticationFailed(AppAuthenticationStatusCode.PasswordExpired, _s, null,
                Resolver.Resolve<INavigationHelper>(), c, Resolver.Resolve<IPlatformApp>()));
            var renew = _app.Current<NewPasswordViewModel>();
            renew.OldPassword = "athlete124";
            _app.Tap(renew.OKCommand);
            Assert.Equal(_s.OldPasswordIsIncorrect, _app.Answer().Message);
            renew.OldPassword = "athlete123";
            renew.NewPassword = renew.ConfirmPassword = "Renewed-456";
            _app.Tap(renew.OKCommand);
            Assert.Equal(_s.PasswordUpdated, _app.Answer().Message);
            _app.WaitFor(() => c.UserContext.PasswordHash != oldHash);
            Assert.Equal(c.UserContext.PasswordHash, c.Preferences.GetHash());
            Assert.NotNull(_app.Run(() => AuthenticationServiceClient.GetOpenIDToken(_app.ServerUrl,
                new AuthenticationServiceClient.GetOpenIDTokenRequest { username = "ava", password = "Renewed-456", grant_type = "password" })).access_token);
            // The seed's password again, for the other tests on this server.
            _app.Run(() => AppServiceClient.UpdatePasswordAsync(_app.ServerUrl, new AppServiceClient.UpdatePasswordRequest
                { Username = "ava", NewClearPassword = "athlete123", NewPasswordHash = oldHash, PasswordHash = c.UserContext.PasswordHash }));
        }

        // Two sites and two role memberships: the user name leads to the site list, the password to the role list; the site and role
        // picked are signed in, on the main menu.
        [Fact]
        public void UserWithTwoSitesAndRolesPicksFromSiteAndRoleLists()
        {
            var model = Password("cal", "Stand-in Athletics Academy");
            model.Password = "cal123";
            _app.Tap(model.SignInCommand);
            var roles = _app.Current<SelectRoleMemberViewModel>();
            Assert.IsType<AMSApp.Views.SelectRoleMemberPage>(_app.Front);
            Assert.Equal(new[] { "Athlete", "Coach" }, roles.SiteToMembers.UserContexts.Select(m => m.RoleName));
            _app.Tap(roles.SelectCommand, roles.SiteToMembers.UserContexts[1]);
            _app.WaitFor(() => AppHelper.FPCurrent.IsLoaded && roles.DALContainer != null && AppHelper.FPCurrent.DALContainer == roles.DALContainer);
            Assert.Equal((4, 1, 5, 2), (roles.DALContainer.UserContext.User, roles.DALContainer.UserContext.Role, roles.DALContainer.UserContext.RoleMembership,
                roles.DALContainer.Preferences.GetStoredSiteId()));
            _app.WaitFor(() => _app.Host.App.MainPage is Xamarin.Forms.FlyoutPage { BindingContext: MenuViewModel m } && m.DALContainer == roles.DALContainer);
        }

        // Assessments → Select assessment, as the seed's athlete, on the server stand-in: the tab and its page both report the
        // appearing, and each visit fills the list once, each of her assessments once.
        [Fact]
        public void SelectAssessmentIsFilledOnceOnEveryVisit()
        {
            _app.OpenMenu(SignIn("ava", "athlete123"), MenuItem.Assessments);
            var tabs = (Xamarin.Forms.TabbedPage)_app.Front.Parent;
            var list = (SelectAssessmentViewModel)tabs.Children[1].BindingContext;
            int fills = 0;
            list.FilteredAssessmentItems.CollectionChanged += (s, e) => System.Threading.Interlocked.Increment(ref fills);
            for (int visit = 1; visit <= 3; visit++)
            {
                _app.Run(() => tabs.CurrentPage = tabs.Children[1]);
                _app.WaitFor(() => fills >= visit && !list.IsBusy);
                // A second load would follow the first.
                System.Threading.Thread.Sleep(1000);
                var ids = _app.Run(() => System.Threading.Tasks.Task.FromResult(list.FilteredAssessmentItems.SelectMany(x => x).Select(x => x.Assessment.TestId).ToList()));
                Assert.Equal((visit, ids.Count), (fills, ids.Distinct().Count()));
                _app.Run(() => tabs.CurrentPage = tabs.Children[0]);
            }
        }

        const string WeightRequired = "No value supplied for required field txtWeight";

        // A local store signed in as user 7, holding an assessment layout with one required number, which the user may add,
        // view, edit and delete about themselves.
        DbAccessLayerContainer Store(LocalStore store)
        {
            DbAccessLayerContainer c = _app.SignIn(store);
            using (var dal = c.OpenDAL())
            {
                PersonOrm.AddNew(new Person { PersonId = 7, FirstName = "Ann", LastName = "Lee", IsActive = true }, dal.Orm);
                LayoutOrm.AddNew(new Layout { LayoutId = 1, Name = "Body", LayoutType = (int)LayoutType.Assessment, IsActive = true, RegionId = 1, LayoutWidth = 300, LayoutHeight = 100 }, dal.Orm);
                LayoutFieldOrm.AddNew(new LayoutField { LayoutId = 1, FieldId = 2, Name = "txtWeight", ControlType = FPControlType.TextBox, ValueType = FPValueType.Double, Required = true, Width = 100, Height = 30 }, dal.Orm);
                LayoutPermissionOrm.AddNew(new LayoutPermission { LayoutId = 1, RoleId = 3, RegionId = 1, Existence = true, CanAdd = true, CanViewIfAboutMe = true, CanEditIfAboutMe = true,
                    CanViewIfCreatedByMe = true, CanEditIfCreatedByMe = true, CanAccessViaApp = true }, dal.Orm);
            }
            return c;
        }

        // The layout's wizard, new (as the layout dashboard opens it) or on a stored assessment (as SelectAssessmentViewModel opens it).
        WizardModel Wizard(DbAccessLayerContainer c, int assessmentId = (int)AssessmentDefaultShowMode.Unknown)
        {
            var wizard = _app.Run(() => SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(c, 1, assessmentId, new[] { 7 }, false)));
            _app.Run(() => Resolver.Resolve<INavigationHelper>().PushAsync(wizard));
            return _app.Current<WizardModel>();
        }

        // The page in front's entry for the number, as typed into.
        void Type(string text)
        {
            Xamarin.Forms.Entry entry = null;
            _app.WaitFor(() => (entry = Descendants(_app.Front).OfType<Xamarin.Forms.Entry>().SingleOrDefault()) != null);
            _app.Run(() => entry.Text = text);
        }

        static System.Collections.Generic.IEnumerable<Xamarin.Forms.Element> Descendants(Xamarin.Forms.Element e) =>
            new[] { e }.Concat(((Xamarin.Forms.IElementController)e).LogicalChildren.SelectMany(Descendants));

        // Save tapped: the message it gives, once the wizard has closed.
        string Save(WizardModel wizard)
        {
            _app.Tap(wizard.SaveCommand);
            string message = _app.Answer().Message;
            _app.WaitFor(() => _app.Front?.BindingContext != wizard);
            return message;
        }

        int Stored(DbAccessLayerContainer c, double weight)
        {
            using (var dal = c.OpenDAL())
            {
                Assessment a = AssessmentOrm.FindAll(dal.Orm).Single();
                Assert.Equal(weight, dal.FindAssessmentFieldsByAssessmentId(a.TestId).Single().FloatValue);
                return a.TestId;
            }
        }

        [Fact]
        public void AssessmentMadeEditedAndDeletedIsStoredAndSynced()
        {
            using var store = new LocalStore();
            DbAccessLayerContainer c = Store(store);
            WizardModel wizard = Wizard(c);
            _app.Tap(wizard.SaveCommand);
            Assert.Equal(WeightRequired, _app.Answer().Message);
            Type("81.5");
            Assert.Equal(_s.AssessmentAdded, Save(wizard));
            int id = Stored(c, 81.5);

            wizard = Wizard(c, id);
            _app.Tap(wizard.EditCommand);
            Type("80");
            Assert.Equal(_s.AssessmentUpdated, Save(wizard));
            Assert.Equal(id, Stored(c, 80));

            _app.Tap(Wizard(c, id).OptionsCommand);
            _app.Tap(_app.Current<AssessmentOptionsViewModel>().DeleteAssessmentCommand);
            _app.Answer(_s.Yes);
            _app.WaitFor(() => _app.Front?.BindingContext is not AssessmentOptionsViewModel and not WizardModel);
            using (var dal = c.OpenDAL())
                Assert.Empty(AssessmentOrm.FindAll(dal.Orm));
            Assert.Equal(2, store.Uploaded.Count(x => x.Table == "tblTest"));
            Assert.Equal("tblDeleteQueue", store.Uploaded.Last().Table);
        }

        // A stored assessment in its layout page (as GetEditAssessmentViewModel opens it where the default layout is used), the number cleared.
        [Fact]
        public void RequiredFieldClearedInLayoutPageGivesLayoutsMessage()
        {
            using var store = new LocalStore();
            DbAccessLayerContainer c = Store(store);
            WizardModel wizard = Wizard(c);
            Type("81.5");
            Save(wizard);
            int id = Stored(c, 81.5), site = c.Preferences.GetStoredSiteId();
            LayoutViewModel layout = _app.Run(() =>
            {
                var values = SelectAssessmentViewModel.GetAssessmentValueStore(c, id, 7, site, Resolver.Resolve<IFPFileStorage>(), Resolver.Resolve<IReachability>(), false, PageAction.Edit);
                using (var dal = c.OpenDAL())
                using (var ga = c.OpenGADataAccess())
                    return System.Threading.Tasks.Task.FromResult(new LayoutViewModel(c, LayoutViewModel.CreateLayoutModel(dal, ga, c.UserContext, 1, 7, 7, site, values, c.Preferences)));
            });
            _app.Run(() => Resolver.Resolve<INavigationHelper>().PushAsync(layout));
            _app.Current<LayoutViewModel>();
            _app.LayOut();
            Type("");
            _app.Tap(layout.SaveCommand);
            Assert.Equal(WeightRequired, _app.Answer().Message);
            Stored(c, 81.5);
        }
    }
}
