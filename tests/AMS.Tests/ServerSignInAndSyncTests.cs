using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using AMSApp.Helpers.Interfaces;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using Microsoft.Data.Sqlite;
using Xunit;

namespace AMS.Tests
{
    /// <summary>The app against the server stand-in: what the server gives back at sign-in and sync.</summary>
    [Collection("App")]
    public sealed class ServerSignInAndSyncTests
    {
        readonly AppTestContext _app;
        readonly IAMSStrings _s = Resolver.Resolve<IAMSStrings>();

        public ServerSignInAndSyncTests(AppTestContext app) => _app = app;

        // The server's rows of a table, as field values by the key's value.
        Dictionary<long, object> OnServer(string sql)
        {
            using var db = new SqliteConnection("Data Source=" + Path.Combine(_app.DataFolder, "central.db") + ";Pooling=False");
            db.Open();
            using var command = db.CreateCommand();
            command.CommandText = sql;
            using var reader = command.ExecuteReader();
            var rows = new Dictionary<long, object>();
            while (reader.Read())
                rows[reader.GetInt64(0)] = reader.GetValue(1);
            return rows;
        }

        // A new Wellness assessment (the seed's layout 1) about Ava, through its wizard: the sleep hours typed, saved (the app uploads it).
        void NewAssessment(DbAccessLayerContainer c, string sleep)
        {
            var wizard = _app.Run(() => SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(c, 1, (int)AssessmentDefaultShowMode.Unknown, new[] { 2 }, false)));
            _app.Run(() => Resolver.Resolve<INavigationHelper>().PushAsync(wizard));
            _app.Current<WizardModel>();
            Xamarin.Forms.Entry entry = null;
            _app.WaitFor(() => (entry = Descendants(_app.Front).OfType<Xamarin.Forms.Entry>().FirstOrDefault()) != null);
            _app.Run(() => entry.Text = sleep);
            _app.Tap(wizard.SaveCommand);
            Assert.Equal(_s.AssessmentAdded, _app.Answer().Message);
            _app.WaitFor(() => _app.Front?.BindingContext != wizard);
        }

        // Medical with Ava picked: her dashboard's tabs (her consultations first, then each featured layout).
        TabbedViewModel OpenAvasMedical(DbAccessLayerContainer c)
        {
            _app.OpenMenu(c, MenuItem.Medical);
            var people = _app.Current<SelectPersonViewModel>();
            _app.Tap(people.ItemTappedCommand, people.AllPersonItems.Single(x => x.Value == 2));
            _app.Current<ConsultationListPageViewModel>();
            return (TabbedViewModel)_app.Front.Parent.BindingContext;
        }

        // The calendar from the menu, on the calendars of these people (as the People sheet keeps them for its next opening).
        CalendarViewModel OpenCalendar(DbAccessLayerContainer c, params int[] personIds)
        {
            using (var dal = c.OpenDAL())
                CalendarViewModel.SetValue(new PersonPreferenceHelper(dal, c.UserContext), PreferenceStringIds.CalendarData, new CalendarSelection { PersonIds = personIds.ToList() });
            _app.OpenMenu(c, MenuItem.Calendar);
            var calendar = _app.Current<CalendarViewModel>();
            _app.WaitFor(() => calendar.SelectedCalendar != null);
            return calendar;
        }

        static IEnumerable<Xamarin.Forms.Element> Descendants(Xamarin.Forms.Element e) =>
            new[] { e }.Concat(((Xamarin.Forms.IElementController)e).LogicalChildren.SelectMany(Descendants));

        // Each new assessment gets an id of the server's, on the server and on the device, though the device's offline counter
        // starts again after each sync; its fields follow it, and an edit of the first reaches only the first.
        [Fact]
        public void NewRowsTakeServersIdsAndKeepThemApart()
        {
            DbAccessLayerContainer c = _app.SignInAs("ava", "athlete123");
            const string sleep = "SELECT fldTest, fldFloatValue FROM tblTestField WHERE fldId = 2";
            int before = OnServer(sleep).Count;
            NewAssessment(c, "6.5");
            _app.WaitFor(() => OnServer(sleep).Count == before + 1);
            NewAssessment(c, "9");
            _app.WaitFor(() => OnServer(sleep).Count == before + 2);

            Dictionary<long, object> stored = OnServer(sleep);
            long first = stored.Single(x => (double)x.Value == 6.5).Key, second = stored.Single(x => (double)x.Value == 9).Key;
            Assert.True(second > first && second < 2000000);
            _app.WaitFor(() => !c.IsSyncInProgress);
            SyncParams edit;
            using (var dal = c.OpenDAL())
            {
                Assert.Empty(PendingUploadOrm.FindAll(dal.Orm));
                Assert.Equal(9.0, dal.FindAssessmentFieldsByAssessmentId((int)second).Single(f => f.Id == 2).FloatValue);
                AssessmentField edited = dal.FindAssessmentFieldsByAssessmentId((int)first).Single(f => f.Id == 2);
                edited.FloatValue = 7;
                AssessmentFieldOrm.Update(edited, dal.Orm);
                // As LayoutHelper.UpdateAssessment queues it: the assessment, which uploads with its fields.
                SyncParams.WritePendingUpload(dal, dal.GetAssessments(new[] { (int)first }).Single().RecordData);
                edit = SyncParams.GetSyncAllSyncParams(dal);
            }
            Assert.Equal(SyncResultStatus.Succeeded, _app.Run(() => SyncQueue.EnqueueMessage(edit, false, c)).Status);
            stored = OnServer(sleep);
            Assert.Equal((7.0, 9.0), ((double)stored[first], (double)stored[second]));
        }

        // An assessment deleted from its Options leaves no row of its own on the server (its fields and person links go with
        // it), and the next new one gets an id of its own, not the deleted one's.
        [Fact]
        public void DeletedAssessmentLeavesNoRowsAndItsIdIsNotGivenAgain()
        {
            DbAccessLayerContainer c = _app.SignInAs("ava", "athlete123");
            const string sleep = "SELECT fldTest, fldFloatValue FROM tblTestField WHERE fldId = 2";
            NewAssessment(c, "4.5");
            _app.WaitFor(() => OnServer(sleep).ContainsValue(4.5));
            long deleted = OnServer(sleep).Single(x => (double)x.Value == 4.5).Key;
            _app.WaitFor(() => !c.IsSyncInProgress);
            var wizard = _app.Run(() => SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(c, 1, (int)deleted, new[] { 2 }, false)));
            _app.Run(() => Resolver.Resolve<INavigationHelper>().PushAsync(wizard));
            _app.Tap(_app.Current<WizardModel>().OptionsCommand);
            _app.Tap(_app.Current<AssessmentOptionsViewModel>().DeleteAssessmentCommand);
            _app.Answer(_s.Yes);
            string left = "SELECT 0, (SELECT COUNT(*) FROM tblTest WHERE fldTest = " + deleted + ") + (SELECT COUNT(*) FROM tblTestField WHERE fldTest = "
                + deleted + ") + (SELECT COUNT(*) FROM tblAssessmentFieldPerson WHERE fldAssessment = " + deleted + ")";
            _app.WaitFor(() => (long)OnServer(left)[0] == 0);
            _app.WaitFor(() => !c.IsSyncInProgress);
            NewAssessment(c, "5");
            _app.WaitFor(() => OnServer(sleep).ContainsValue(5.0));
            Assert.True(OnServer(sleep).Single(x => (double)x.Value == 5).Key > deleted);
        }

        // Ben's seeded password has expired: sign-in opens the new-password sheet; the new password is taken, the sign-in goes on
        // through the click-through agreement,
        // and the new password signs in from then on.
        [Fact]
        public void ExpiredPasswordAtSignInIsRenewedAndSignsIn()
        {
            _app.EnterUsername("ben");
            var model = _app.Current<EnterPasswordViewModel>();
            model.Password = "ben123";
            _app.Tap(model.SignInCommand);
            var renew = _app.Current<NewPasswordViewModel>();
            renew.OldPassword = "ben123";
            renew.NewPassword = renew.ConfirmPassword = "Renewed-789";
            _app.Tap(renew.OKCommand);
            Assert.Equal(_s.PasswordUpdated, _app.Answer().Message);
            // Ben has not yet accepted the click-through agreement: it follows, and accepting it ends the sign-in.
            var agreement = _app.Current<ProcessLegalAgreementViewModel>();
            agreement.IHaveReadTheStatementAboveChecked = true;
            _app.Tap(agreement.AcceptCommand);
            _app.WaitFor(() => AppHelper.FPCurrent.IsLoaded && model.DALContainer != null && AppHelper.FPCurrent.DALContainer == model.DALContainer);

            Assert.Equal(3, _app.SignInAs("ben", "Renewed-789").UserContext.User);
        }

        // Users → Ava → Profile shows her person row's mobile phone; edited and saved, it reaches the server's row, and
        // the upload of her row leaves her password as it was: she still signs in with it.
        [Fact]
        public void ProfileEditReachesServerAndKeepsThePassword()
        {
            _app.OpenMenu(_app.SignInAs("coach", "coach123"), MenuItem.Users);
            // The host's screen, read on the main thread (as WaitFor reads).
            Func<string, bool> shown = text => _app.Screen.Render(_app.Host.App).Contains(text);
            foreach (string target in new[] { "Ava Lindqvist", "Profile", "Edit" })
            {
                _app.WaitFor(() => shown("] " + target));
                _app.Command("tap " + _app.Number(target));
            }
            const string phone = "entry  = \"0412 345 678\"";
            _app.WaitFor(() => shown(phone));
            _app.Command("type " + _app.Number(phone) + " 0499 111 222");
            _app.Command("tap " + _app.Number("Save"));
            Assert.Equal("Saved", _app.Answer().Message);
            _app.WaitFor(() => "0499 111 222".Equals(OnServer("SELECT fldPerson, fldTelephoneMobile FROM tblPerson WHERE fldPerson = 2")[2]));
            Assert.Equal(2, _app.SignInAs("ava", "athlete123").UserContext.User);
        }

        // The server away makes the app drop its tokens (RoleMembershipTokenManager clears them where it can't reach the
        // server); each sync after that takes a new access token with the refresh token kept from sign-in, the second time too.
        [Fact]
        public void SyncAfterTokensDroppedTwiceRefreshesWithSignInsToken()
        {
            DbAccessLayerContainer c = _app.SignInAs("ava", "athlete123");
            for (int i = 0; i < 2; i++)
            {
                _app.WaitFor(() => !c.IsSyncInProgress);
                _app.Run(() => { RoleMembershipTokenManager.ClearToken(); return BearerAuthTokenManager.ClearToken(); });
                SyncParams sync;
                using (var dal = c.OpenDAL())
                    sync = SyncParams.GetSyncAllSyncParams(dal);
                // As Settings' Sync asks: the user's data downloaded too.
                Assert.Equal(SyncResultStatus.Succeeded, _app.Run(() => SyncQueue.EnqueueMessage(sync, true, c)).Status);
            }
        }

        // The people chosen on the calendar's People sheet go up with the changed preferences, so the calendar opens on
        // them after a sync, whose download replaces the device's preferences with the server's.
        [Fact]
        public void CalendarsPeopleChosenStayAfterASync()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            CalendarViewModel calendar = OpenCalendar(c, 1);
            _app.Tap(calendar.SelectUserCalendarCommand);
            var people = _app.Current<SelectableItemViewModel>();
            foreach (var person in people.AllItems.SelectMany(x => x).OfType<PersonCheckableItem>().Where(x => x.Value <= 3))
                _app.Tap(people.Check, person);
            _app.Tap(people.DoneCommand);
            _app.WaitFor(() => calendar.Title == "Ava Lindqvist, Ben Okafor" && !c.IsSyncInProgress);
            Assert.Equal(SyncResultStatus.Succeeded, _app.Run(() => c.Sync()).Status);
            _app.OpenMenu(c, MenuItem.Calendar);
            var reopened = _app.Current<CalendarViewModel>();
            _app.WaitFor(() => reopened.SelectedCalendar != null);
            Assert.Equal("Ava Lindqvist, Ben Okafor", reopened.Title);
        }

        // Medical, Ava: her Allergies record, listed with its entry (the layout's summary field), repeated by the coach through its
        // wizard is saved on the server.
        [Fact]
        public void CoachRepeatsAvasAllergiesRecord()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            const string allergies = "SELECT fldTest, fldAthlete FROM tblTest WHERE fldTestTemplate = 13";
            int before = OnServer(allergies).Count;
            var tab = (MedicalLayoutPageViewModel)OpenAvasMedical(c).Tabs[1].Item1;
            Assert.Equal("Penicillin", ((ListControlValue)tab.Items.First()).Description);
            _app.Tap(tab.RepeatCommand, tab.Items.First());
            var wizard = _app.Current<WizardModel>();
            _app.Tap(wizard.SaveCommand);
            Assert.Equal(_s.AssessmentAdded, _app.Answer().Message);
            _app.WaitFor(() => OnServer(allergies).Count == before + 1);
        }

        // The seed's body regions are the app's body areas: a new consultation's injury page, the thigh picked on its chart,
        // lists the seed's category and code of thigh injuries.
        [Fact]
        public void InjuryPageListsSeedsCodesOfBodyArea()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            _app.Tap(((ConsultationListPageViewModel)OpenAvasMedical(c).Tabs[0].Item1).AddCommand);
            _app.Current<WizardModel>();
            _app.LayOut();
            InjuryCodePicker picker = null;
            _app.WaitFor(() => (picker = Descendants(_app.Front).OfType<InjuryCodePicker>().FirstOrDefault()) != null);
            _app.Run(() => picker.Button.SendClicked());
            var injury = _app.Current<InjuryCodeViewModel>();
            _app.Run(() => injury.SelectedValue = new BodyAreaWithLaterality { BodyArea = BodyArea.Thigh, Laterality = CodeId_InjuryLaterality.Left });
            string[] listed = injury.CategoryItems.Concat(injury.InjuryCodeItems).Select(x => x.Text).ToArray();
            _app.Tap(injury.CancelCommand);
            _app.WaitFor(() => _app.Front?.BindingContext is WizardModel);
            Assert.Equal(new[] { "Muscle strain", "Hamstring strain" }, listed);
        }

        // On an opened consultation's Edit page, a table on a phone, the Injury button opens the body chart, and the
        // code chosen there is saved on the server.
        [Fact]
        public void OpenedConsultationsInjuryButtonOpensTheChartAndItsCodeIsSaved()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            var consultations = (ConsultationListPageViewModel)OpenAvasMedical(c).Tabs[0].Item1;
            _app.Tap(consultations.SelectItemCommand, consultations.FlatItems.Single(x => x.Consultation.ConsultationId == 2));
            LayoutViewModel consultation = _app.Current<ConsultationDefaultViewModel>().SelectedConsultationDetailsModel;
            _app.Tap(consultation.EditCommand);
            InjuryCodePicker picker = null;
            _app.WaitFor(() => (picker = Descendants(_app.Front).OfType<Xamarin.Forms.TableView>().SelectMany(t => t.Root).SelectMany(x => x)
                .OfType<Xamarin.Forms.ViewCell>().Where(x => x.View != null).SelectMany(x => Descendants(x.View)).OfType<InjuryCodePicker>().FirstOrDefault()) != null);
            _app.Run(() => picker.Button.SendClicked());
            _app.WaitFor(() => _app.Front is AMSApp.Views.InjuryCodePage);
            foreach (string tap in new[] { "Ankle (101~2)", "Ligament sprain", "Ankle sprain", "(OK)" })
                _app.Command("tap " + _app.Number(tap));
            _app.Tap(consultation.SaveCommand);
            _app.Answer();
            _app.WaitFor(() => Convert.ToInt64(OnServer("SELECT fldConsultation, fldInjuryCode FROM tblConsultation WHERE fldConsultation = 2")[2]) == 2);
        }

        // A new session for three calendars, saved with Save All, is stored once for each on the server, and its page goes
        // back to the calendar, which lists it, so nothing is left to save it again.
        [Fact]
        public void NewSessionsSaveAllStoresEachOnceAndGoesBackToTheCalendar()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            CalendarViewModel calendar = OpenCalendar(c, 1, 2, 4);
            _app.Tap(calendar.NewCommand, DateTime.Today.AddDays(4));
            var page = _app.Current<SCPersonSessionDetailViewModel>();
            _app.Run(() => page.ItemTitleText = "Saved once");
            _app.Tap(page.SaveAllCommand);
            _app.WaitFor(() => _app.Front?.BindingContext == calendar);
            Assert.Equal(new long[] { 1, 2, 4 }, OnServer("SELECT fldPersonSessionId, fldPersonId FROM tblSCPersonSession WHERE fldName = 'Saved once'").Values.Select(Convert.ToInt64).OrderBy(x => x));
            _app.WaitFor(() => calendar.SelectedCalendar.Items.OfType<GroupedCalendarItem>().Any(x => x.Items.Count == 3 && x.Title == "Saved once"));
        }

        // A session opened from the calendar and deleted from its page is gone from the server, and its page goes back
        // to the calendar.
        [Fact]
        public void SessionDeletedFromItsPageGoesBackToTheCalendar()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            CalendarViewModel calendar = OpenCalendar(c, 3);
            _app.Tap(calendar.NewCommand, DateTime.Today.AddDays(5));
            var page = _app.Current<SCPersonSessionDetailViewModel>();
            _app.Run(() => page.ItemTitleText = "Deleted");
            _app.Tap(page.SaveCommand);
            _app.WaitFor(() => _app.Front?.BindingContext == calendar);
            SCPersonSessionCalendarItem saved = null;
            _app.WaitFor(() => (saved = calendar.SelectedCalendar.Items.OfType<SCPersonSessionCalendarItem>().FirstOrDefault(x => x.PersonSession.Name == "Deleted")) != null);
            _app.Tap(calendar.SelectCommand, saved);
            _app.Tap(_app.Current<SCPersonSessionDetailViewModel>().DeleteCommand);
            _app.Answer(_s.Yes);
            _app.WaitFor(() => _app.Front?.BindingContext == calendar);
            Assert.Empty(OnServer("SELECT fldPersonSessionId, fldName FROM tblSCPersonSession WHERE fldName = 'Deleted'"));
        }

        // A seeded session opened from the calendar reads its predicted RPE among the seed's RPE codes.
        [Fact]
        public void SeededSessionShowsItsPredictedRpe()
        {
            CalendarViewModel calendar = OpenCalendar(_app.SignInAs("coach", "coach123"), 2);
            _app.Tap(calendar.SelectCommand, calendar.SelectedCalendar.Items.OfType<SCPersonSessionCalendarItem>().First(x => x.PersonSession.PersonSessionId == 1));
            var page = _app.Current<SCPersonSessionDetailViewModel>();
            _app.WaitFor(() => page.Item?.PersonSessionId == 1);
            Assert.Equal("7", page.PredictedRPE);
        }

        // The session page's Options, Add/Remove Calendar Items, the person ticked or unticked and OK: back on the page, reloaded
        // with this many sessions.
        void AddOrRemove(SCPersonSessionDetailViewModel page, int personId, int sessions)
        {
            _app.Tap(page.OptionsCommand);
            _app.Answer(page.AddRemoveText);
            var people = _app.Current<SelectableItemViewModel>();
            _app.Tap(people.Check, people.AllItems.SelectMany(x => x).OfType<PersonCheckableItem>().Single(x => x.Value == personId));
            _app.Tap(people.DoneCommand);
            _app.WaitFor(() => _app.Front?.BindingContext == page && page.SessionPerPerson.Count == sessions && !page.IsBusy);
        }

        // A seeded session's Add/Remove Calendar Items: Ben ticked and OK puts his copy on the server, then unticked takes it
        // off; each time the sheet goes back to the page, reloaded with its pickers still on the session's type, RPE and
        // location (one put on the server, as the seed has none), and Save All shown only while both are on it.
        [Fact]
        public void AddRemoveCalendarItemsReachesTheServerAndKeepsThePagesPickers()
        {
            _ = _app.ServerUrl;
            OnServer("INSERT INTO tblCode (fldCodeType, fldCode, fldText, fldSortOrder) VALUES (194, 1, 'Gym', 1)");
            OnServer("UPDATE tblSCPersonSession SET fldLocationId = 1 WHERE fldPersonSessionId = 1");
            CalendarViewModel calendar = OpenCalendar(_app.SignInAs("coach", "coach123"), 2, 3);
            _app.Tap(calendar.SelectCommand, calendar.SelectedCalendar.Items.OfType<SCPersonSessionCalendarItem>().First(x => x.PersonSession.PersonSessionId == 1));
            var page = _app.Current<SCPersonSessionDetailViewModel>();
            const string bens = "SELECT fldPersonSessionId, fldPersonId FROM tblSCPersonSession WHERE fldPersonId = 3 AND fldName = 'Lower body strength'";
            foreach (int count in new[] { 1, 0 })
            {
                AddOrRemove(page, 3, count + 1);
                _app.WaitFor(() => OnServer(bens).Count == count);
                string shown = _app.Show();
                Assert.Contains("picker  = Strength ", shown);
                Assert.Contains("picker  = 7 ", shown);
                // The location picker, hidden (the seed's types have no location), shows the session's.
                string location = _app.Run(() => System.Threading.Tasks.Task.FromResult(Descendants(_app.Front).OfType<Xamarin.Forms.TableView>().Single().Root
                    .SelectMany(x => x).OfType<Xamarin.Forms.ViewCell>().SelectMany(x => Descendants(x.View)).OfType<Xamarin.Forms.Picker>()
                    .Where(x => x.Items.Contains("Gym")).Select(x => x.Items.ElementAtOrDefault(x.SelectedIndex)).Single()));
                Assert.Equal("Gym", location);
                Assert.Equal(count == 1, shown.Contains(page.SaveAllText));
            }
        }

        // Add/Remove that takes off the person whose session is shown: the page goes on to the other's copy and shows its RPE,
        // not the one picked on the session taken off; Save stores the copy as shown.
        [Fact]
        public void RemovingTheShownPersonShowsTheOthersCopy()
        {
            CalendarViewModel calendar = OpenCalendar(_app.SignInAs("coach", "coach123"), 2, 3);
            _app.Tap(calendar.SelectCommand, calendar.SelectedCalendar.Items.OfType<SCPersonSessionCalendarItem>().First(x => x.PersonSession.PersonSessionId == 2));
            var page = _app.Current<SCPersonSessionDetailViewModel>();
            AddOrRemove(page, 2, 2);
            _app.Command("pick " + _app.Number("picker  = 6 ") + " 5");
            AddOrRemove(page, 3, 1);
            Assert.Contains("picker  = 6 ", _app.Show());
            _app.Tap(page.SaveCommand);
            _app.WaitFor(() => OnServer("SELECT fldPersonId, fldPredictedRPE FROM tblSCPersonSession WHERE fldName = 'Upper body power'").SequenceEqual(new Dictionary<long, object> { [2] = 6L }));
        }

        // A pasted copy (so in a batch) renamed and saved, then given Ben through Add/Remove, keeps its new title on the
        // page, and Save All writes it on Ava's and Ben's rows.
        [Fact]
        public void BatchedSessionKeepsItsSavedTitleAfterAddRemove()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            CalendarViewModel calendar = OpenCalendar(c, 2);
            var held = calendar.SelectedCalendar.Items.OfType<SCPersonSessionCalendarItem>().First(x => x.PersonSession.PersonSessionId == 1);
            _app.Tap(calendar.CopyCommand, held);
            _app.WaitFor(() => calendar.Copy == held);
            const string strength = "SELECT fldPersonSessionId, fldName FROM tblSCPersonSession WHERE fldName = 'Lower body strength'";
            int before = OnServer(strength).Count;
            _app.Tap(calendar.PasteCommand, held.PersonSession.DateSession.AddDays(6));
            _app.WaitFor(() => OnServer(strength).Count == before + 1 && !c.IsSyncInProgress);
            _app.Tap(calendar.ReloadCommand);
            SCPersonSessionCalendarItem copy = null;
            _app.WaitFor(() => (copy = calendar.SelectedCalendar.Items.OfType<SCPersonSessionCalendarItem>()
                .FirstOrDefault(x => x.PersonSession.PersonSessionId == OnServer(strength).Keys.Max())) != null);
            _app.Tap(calendar.SelectCommand, copy);
            var page = _app.Current<SCPersonSessionDetailViewModel>();
            _app.Run(() => page.ItemTitleText = "Lower body strength B");
            _app.Tap(page.SaveCommand);
            const string renamed = "SELECT fldPersonId, fldName FROM tblSCPersonSession WHERE fldName = 'Lower body strength B'";
            _app.WaitFor(() => OnServer(renamed).ContainsKey(2));
            AddOrRemove(page, 3, 2);
            Assert.Equal("Lower body strength B", page.ItemTitleText);
            _app.Tap(page.SaveAllCommand);
            _app.WaitFor(() => OnServer(renamed).Count == 2);
        }

        // A paste of a session in no batch makes a batch, which the server gives its own id: two sessions' pastes, each
        // uploaded before the next, make two batches; the held session pasted again after its upload joins its batch. A
        // session opens only with those of its batch on its start, so its Save All leaves the copies on other days as they were.
        [Fact]
        public void EachPasteMakesABatchWithTheServersId()
        {
            DbAccessLayerContainer c = _app.SignInAs("coach", "coach123");
            CalendarViewModel calendar = OpenCalendar(c, 2);
            const string sessions = "SELECT fldPersonSessionId, fldBatchId FROM tblSCPersonSession WHERE fldPersonId = 2 AND fldName = ";
            foreach (var (id, name) in new[] { (1, "'Lower body strength'"), (3, "'Weekly mobility'") })
            {
                var held = calendar.SelectedCalendar.Items.OfType<SCPersonSessionCalendarItem>().First(x => x.PersonSession.PersonSessionId == id);
                _app.Tap(calendar.CopyCommand, held);
                _app.WaitFor(() => calendar.Copy == held);
                for (int days = 1; days <= 2; days++)
                {
                    int before = OnServer(sessions + name).Count;
                    _app.Tap(calendar.PasteCommand, DateTime.Today.AddDays(id + days).Add(held.PersonSession.DateSession.TimeOfDay));
                    _app.WaitFor(() => OnServer(sessions + name).Count == before + 1);
                    _app.WaitFor(() => !c.IsSyncInProgress);
                }
            }
            Dictionary<long, object> batches = OnServer("SELECT fldBatchId, fldBatchId FROM tblSCPersonSessionBatch");
            Dictionary<long, object> strength = OnServer(sessions + "'Lower body strength'"), mobility = OnServer(sessions + "'Weekly mobility'");
            Assert.Single(strength.Values.Distinct());
            Assert.Single(mobility.Values.Distinct());
            Assert.NotEqual(strength[1], mobility[3]);
            Assert.Contains(Convert.ToInt64(strength[1]), batches.Keys);
            Assert.Contains(Convert.ToInt64(mobility[3]), batches.Keys);

            _app.Tap(calendar.SelectCommand, calendar.SelectedCalendar.Items.OfType<SCPersonSessionCalendarItem>().First(x => x.PersonSession.PersonSessionId == 3));
            var page = _app.Current<SCPersonSessionDetailViewModel>();
            Assert.Equal(new[] { 3 }, page.SessionPerPerson.Select(x => x.PersonSessionId));
            _app.Run(() => page.ItemTitleText = "Mobility");
            _app.Tap(page.SaveAllCommand);
            _app.WaitFor(() => OnServer(sessions + "'Mobility'").ContainsKey(3));
            Assert.Equal(mobility.Keys.Where(x => x != 3), OnServer(sessions + "'Weekly mobility'").Keys);
        }
    }
}
