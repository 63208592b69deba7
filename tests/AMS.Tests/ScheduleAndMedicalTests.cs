using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AMSApp;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMS.Tests
{
    /// <summary>
    /// The calendar, S&amp;C sessions and exercises and the medical dashboard, used as a signed-in
    /// user does: from the app's menu, through the pages' view models, on a local store the test makes.
    /// </summary>
    [Collection("App")]
    public sealed partial class ScheduleAndMedicalTests : IDisposable
    {
        readonly AppTestContext _app;
        readonly LocalStore _store = new LocalStore();
        readonly DbAccessLayerContainer _c;
        static IAMSStrings Strings => Resolver.Resolve<IAMSStrings>();

        public ScheduleAndMedicalTests(AppTestContext app)
        {
            _app = app;
            _c = app.SignIn(_store);
            // The user (7) and the site's rights: edit and delete the S&C calendar items about oneself.
            Add(new Person { PersonId = 7, FirstName = "Ann", LastName = "Lee" }, new SCType { TypeId = 1, Name = "Gym" });
            Grant(582, 1026);
        }

        public void Dispose()
        {
            Grant();
            RoleManager.InvalidateCache();
            AssetAccessManager.InvalidateCache();
            _store.Dispose();
        }

        void Add(params object[] rows)
        {
            using (var dal = _c.OpenDAL())
                foreach (dynamic row in rows)
                    dal.Orm.Insert(row.RecordData, null);
        }

        // The site parameters (boolean, region-wide) set on, as a sync loads them; none: the defaults again.
        void Grant(params int[] paramIds)
        {
            using (var dal = _c.OpenDAL())
            {
                foreach (int id in paramIds)
                    SiteParamsOrm.AddNew(new SiteParams { ParamId = id, RegionId = 1, RoleId = -1, BooleanValue = true }, dal.Orm);
                SiteParamManagerDal.LoadSiteParamsFromDal(dal.Orm, paramIds.Length == 0 ? new SiteParams[0] : SiteParamsOrm.FindAll(dal.Orm), SiteHelper.SiteParamManager);
            }
        }

        // The main menu's item tapped; the page it opens.
        T Open<T>(MenuItem item) where T : class
        {
            _app.OpenMenu(_c, item);
            return _app.Current<T>();
        }

        // The page in front once its model is a T other than the one before.
        T Next<T>(object before) where T : class
        {
            T model = null;
            _app.WaitFor(() => (model = _app.Front?.BindingContext as T) != null && model != before);
            return model;
        }

        // Stored in the local store and queued for sync: waiting in the upload queue, or sent to the server since Step.
        bool Queued(string table, int id)
        {
            using (var dal = _c.OpenDAL())
                if (PendingUploadOrm.FindAll(dal.Orm).Any(p => p.Table == table && p.GetPKFieldList().Any(k => k.Value == id)))
                    return true;
            lock (_store.Uploaded)
                return _store.Uploaded.Any(u => u.Table == table && u.Row.GetInt32(0) == id);
        }

        // A deletion of a row of the table recorded and queued for sync.
        bool DeletionQueued(string table)
        {
            using (var dal = _c.OpenDAL())
                if (DeleteQueueOrm.FindAll(dal.Orm).Any(d => d.Table == table && Queued(DeleteQueueMetadata.TableName, d.DeleteQueueId)))
                    return true;
            lock (_store.Uploaded)
                return _store.Uploaded.Any(u => u.Table == DeleteQueueMetadata.TableName && DeleteQueue.Create(u.Row).Table == table);
        }

        // The next step's uploads are told apart from those before.
        void Step()
        {
            lock (_store.Uploaded)
                _store.Uploaded.Clear();
        }

        T[] All<T>(Func<IAppDataAccess, IEnumerable<T>> find)
        {
            using (var dal = _c.OpenDAL())
                return find(dal).ToArray();
        }

        // A session made on a day of the calendar, opened again from it and renamed, then deleted from it.
        [Fact]
        public void SessionMadeChangedAndDeletedInTheCalendarIsStoredAndQueued()
        {
            var calendar = Open<CalendarViewModel>(MenuItem.Calendar);
            _app.Tap(calendar.NewCommand, DateTime.Today.AddDays(1));
            var made = _app.Current<SCPersonSessionDetailViewModel>();
            // An exercise added before the new session is first saved goes with it.
            _app.Tap(made.AddExercisesCommand);
            var exercise = _app.Current<SCEntitySessionExerciseViewModel>();
            _app.Run(() => exercise.Reps1Text = "8");
            _app.Tap(exercise.DoneCommand);
            _app.Current<SCPersonSessionDetailViewModel>();
            _app.Tap(made.SaveCommand);
            SCPersonSession saved = null;
            _app.WaitFor(() => (saved = All(d => SCPersonSessionOrm.FindAll(d.Orm)).SingleOrDefault()) != null && Queued(SCPersonSessionMetadata.TableName, saved.PersonSessionId));
            Assert.Equal((7, DateTime.Today.AddDays(1).AddHours(9)), (saved.PersonId, saved.DateSession));
            var stored = All(d => d.GetSCEntitySessionExercisesByPersonSessionId(saved.PersonSessionId)).Single();
            Assert.True(Queued(SCEntitySessionExerciseMetadata.TableName, stored.EntitySessionExerciseId));
            Assert.Equal((7, stored.DateUpdated), (stored.CreatedById, stored.DateCreated));
            Assert.Equal(8, All(d => d.GetSCEntitySessionExerciseFieldsByPersonSessionId(saved.PersonSessionId)).Single().IntegerValue);

            Step();
            _app.Tap(calendar.ReloadCommand);
            _app.Tap(calendar.SelectCommand, calendar.SelectedCalendar.Items.Single());
            var opened = Next<SCPersonSessionDetailViewModel>(made);
            _app.Run(() => opened.ItemName = "Legs");
            _app.Tap(opened.SaveCommand);
            _app.WaitFor(() => All(d => SCPersonSessionOrm.FindAll(d.Orm)).Single().Name == "Legs" && Queued(SCPersonSessionMetadata.TableName, saved.PersonSessionId));

            _app.Tap(calendar.DeleteCommand, calendar.SelectedCalendar.Items.Single());
            _app.Answer(Strings.Yes);
            _app.WaitFor(() => All(d => SCPersonSessionOrm.FindAll(d.Orm)).Length == 0 && DeletionQueued(SCPersonSessionMetadata.TableName));
        }

        // A weekly session made on a Wednesday to recur on Mondays and end after two is two sessions, the
        // first week's Monday (before the start) left out.
        [Fact]
        public void WeeklySessionOnADayBeforeItsStartMakesTheSessionsAskedFor()
        {
            var wednesday = DateTime.Today.AddDays(1 + ((int)DayOfWeek.Wednesday - (int)DateTime.Today.AddDays(1).DayOfWeek + 7) % 7);
            _app.Tap(Open<CalendarViewModel>(MenuItem.Calendar).NewCommand, wednesday);
            var made = _app.Current<SCPersonSessionDetailViewModel>();
            _app.Run(() =>
            {
                made.RepeatEvery = true;
                made.SelectedEndType = made.EndTypes.Single(x => x.Value == (int)RecurrenceEndType.Count);
                made.RecurrenceEndAfter = 2;
                foreach (var day in made.RecurrenceDays)
                    day.Checked = day.Value == (int)DayOfWeek.Monday;
            });
            _app.Tap(made.SaveCommand);
            _app.WaitFor(() => All(d => SCPersonSessionBatchOrm.FindAll(d.Orm)).Length == 1);
            Assert.Equal(new[] { wednesday.AddDays(5).AddHours(9), wednesday.AddDays(12).AddHours(9) },
                All(d => SCPersonSessionOrm.FindAll(d.Orm)).Select(x => x.DateSession).OrderBy(x => x));
        }

        // A stored session's exercise, its reps changed, then removed; each time the session is saved.
        [Fact]
        public void ExerciseChangedAndRemovedInASessionIsStoredAndQueued()
        {
            AddSession();
            var calendar = Open<CalendarViewModel>(MenuItem.Calendar);
            _app.Tap(calendar.SelectCommand, calendar.SelectedCalendar.Items.Single());
            var session = _app.Current<SCPersonSessionDetailViewModel>();
            Func<SCEntitySessionExerciseField[]> fields = () => All(d => d.GetSCEntitySessionExerciseFieldsByPersonSessionId(500));

            _app.Run(() => session.GoToSCEntitySessionExerciseViewPageAsync(session.Single()));
            var shown = _app.Current<SCEntitySessionExerciseViewModel>();
            _app.Tap(shown.EditCommand);
            _app.WaitFor(() => _app.Front is AMSApp.Views.SCEntitySessionExercisePage);
            _app.Run(() => shown.Reps1Text = "12");
            _app.Tap(shown.DoneCommand);
            // Done on the edit page leaves the view page, whose Done goes back to the session.
            _app.WaitFor(() => _app.Front is AMSApp.Views.SCEntitySessionExerciseViewPage);
            _app.Tap(shown.DoneCommand);
            _app.Current<SCPersonSessionDetailViewModel>();
            _app.Tap(session.SaveCommand);
            _app.WaitFor(() => fields().Single().IntegerValue == 12 && Queued(SCEntitySessionExerciseMetadata.TableName, 600));

            _app.Run(() => session.GoToSCEntitySessionExerciseViewPageAsync(session.Single()));
            _app.Tap(Next<SCEntitySessionExerciseViewModel>(shown).DeleteCommand);
            _app.Answer(Strings.Yes);
            _app.Current<SCPersonSessionDetailViewModel>();
            _app.Tap(session.SaveCommand);
            _app.WaitFor(() => All(d => d.GetSCEntitySessionExercisesByPersonSessionId(500)).Length == 0 && fields().Length == 0
                && DeletionQueued(SCEntitySessionExerciseMetadata.TableName));
        }

        // A tempo given to a stored exercise on its edit page shows on its view page as soon as Done closes the edit page.
        [Fact]
        public void ExerciseTempoEditedShowsOnItsViewPageAfterDone()
        {
            EditTempo(ViewExercise(), "4-0-1");
            Assert.Contains("4-0-1", _app.Show());
        }

        // An exercise edited twice from its view page reaches the session page with the second edit on the view page's Done.
        [Fact]
        public void ExerciseEditedTwiceReachesTheSessionOnTheViewPagesDone()
        {
            var shown = ViewExercise();
            EditTempo(shown, "2-0-2");
            EditTempo(shown, "4-0-1");
            _app.Tap(shown.DoneCommand);
            _app.Current<SCPersonSessionDetailViewModel>();
            Assert.Contains("4-0-1 Tempo", _app.Show());
        }

        // An exercise deleted on the edit page that its view page's Edit opened leaves the session page in front, without it.
        [Fact]
        public void ExerciseDeletedOnItsEditPageShowsTheSessionWithoutIt()
        {
            var shown = ViewExercise();
            _app.Tap(shown.EditCommand);
            _app.WaitFor(() => _app.Front is AMSApp.Views.SCEntitySessionExercisePage);
            _app.Tap(shown.DeleteCommand);
            _app.Answer(Strings.Yes);
            _app.Current<SCPersonSessionDetailViewModel>();
            Assert.DoesNotContain("Squat", _app.Show());
        }

        // The stored session (AddSession) opened from the calendar, then its exercise's view page.
        SCEntitySessionExerciseViewModel ViewExercise()
        {
            AddSession();
            var calendar = Open<CalendarViewModel>(MenuItem.Calendar);
            _app.Tap(calendar.SelectCommand, calendar.SelectedCalendar.Items.Single());
            var session = _app.Current<SCPersonSessionDetailViewModel>();
            _app.Run(() => session.GoToSCEntitySessionExerciseViewPageAsync(session.Single()));
            return _app.Current<SCEntitySessionExerciseViewModel>();
        }

        // The view page's Edit, a tempo given on the edit page and its Done, back on the view page.
        void EditTempo(SCEntitySessionExerciseViewModel shown, string tempo)
        {
            _app.Tap(shown.EditCommand);
            _app.WaitFor(() => _app.Front is AMSApp.Views.SCEntitySessionExercisePage);
            _app.Run(() => shown.Item.Tempo = tempo);
            _app.Tap(shown.DoneCommand);
            _app.WaitFor(() => _app.Front is AMSApp.Views.SCEntitySessionExerciseViewPage);
        }

        // A stored session (500) tomorrow at nine with an exercise (600) of 5 reps.
        void AddSession()
        {
            var day = DateTime.Today.AddDays(1).AddHours(9);
            Add(new SCPersonSession { PersonSessionId = 500, PersonId = 7, EntityType = 1, DateSession = day, DateSessionEnd = day.AddHours(1), TimeMinutes = 60,
                    ProgramType = 1, Name = "Gym", BatchId = 28, CreatedById = 7, UpdatedById = 7 },
                new SCEntitySessionExercise { EntitySessionExerciseId = 600, PersonSessionId = 500, Name = "Squat" },
                new SCEntitySessionExerciseField { EntitySessionExerciseId = 600, EntitySessionId = 500, ExerciseFieldId = SCExerciseFieldType.Reps1, IntegerValue = 5 });
        }

        // A session with an exercise copied and pasted onto another day and time of the calendar.
        [Fact]
        public void SessionPastedOnAnotherDayIsACopyWithItsExercises()
        {
            AddSession();
            var calendar = Open<CalendarViewModel>(MenuItem.Calendar);
            _app.Tap(calendar.CopyCommand, calendar.SelectedCalendar.Items.Single());
            _app.Tap(calendar.PasteCommand, DateTime.Today.AddDays(3).AddHours(14));
            SCPersonSession copy = null;
            _app.WaitFor(() => (copy = All(d => SCPersonSessionOrm.FindAll(d.Orm)).SingleOrDefault(x => x.PersonSessionId != 500)) != null && Queued(SCPersonSessionMetadata.TableName, copy.PersonSessionId));
            Assert.Equal((DateTime.Today.AddDays(3).AddHours(14), DateTime.Today.AddDays(3).AddHours(15), "Gym"), (copy.DateSession, copy.DateSessionEnd, copy.Name));
            var exercise = All(d => d.GetSCEntitySessionExercisesByPersonSessionId(copy.PersonSessionId)).Single();
            Assert.Equal(("Squat", 5), (exercise.Name, All(d => d.GetSCEntitySessionExerciseFieldsByPersonSessionId(copy.PersonSessionId)).Single().IntegerValue));
        }

        // The rules: without the right to edit one's calendar no session is made; a session with no type is refused
        // with the S&C rules' message and nothing is stored.
        [Fact]
        public void SessionNeedsTheRightToEditAndATypeBeforeItIsStored()
        {
            Grant();
            var calendar = Open<CalendarViewModel>(MenuItem.Calendar);
            _app.Tap(calendar.NewCommand, DateTime.Today);
            Assert.Equal(Strings.InsufficientPermission, _app.Answer().Message);

            Grant(582);
            using (var dal = _c.OpenDAL())
                SCTypeOrm.Delete(SCTypeOrm.FindAll(dal.Orm).Single(), dal.Orm, false);
            _app.Tap(Open<CalendarViewModel>(MenuItem.Calendar).NewCommand, DateTime.Today);
            _app.Tap(_app.Current<SCPersonSessionDetailViewModel>().SaveCommand);
            Assert.Contains("Type must be selected", _app.Answer().Message);
            Assert.Empty(All(d => SCPersonSessionOrm.FindAll(d.Orm)));
        }

        // A new exercise of the exercise library (Videos menu): without a name the app's own message, with one
        // it is stored and queued.
        [Fact]
        public void ExerciseAddedToTheLibraryNeedsANameAndIsStoredAndQueued()
        {
            Grant(600, 1209, 590);
            var library = Open<SelectExerciseViewModel>(MenuItem.Videos);
            _app.Tap(library.NewExerciseCommand);
            var exercise = _app.Current<ExerciseViewModel>();
            _app.Tap(exercise.AddCommand);
            Assert.Equal(Strings.Title + " " + Strings.IsARequiredField, _app.Answer().Message);
            Assert.Empty(All(d => SCExerciseOrm.FindAll(d.Orm)));

            _app.Run(() => exercise.ExerciseTitleText = "Squat");
            _app.Tap(exercise.AddCommand);
            SCExercise saved = null;
            _app.WaitFor(() => (saved = All(d => SCExerciseOrm.FindAll(d.Orm)).SingleOrDefault()) != null && Queued(SCExerciseMetadata.TableName, saved.ExerciseId));
            Assert.Equal(("Squat", 7), (saved.Title, saved.Creator));
        }

        // From the Medical menu a person is picked; their dashboard shows their consultations and each medical
        // layout featured on the profile, with its records.
        [Fact]
        public void MedicalMenuShowsThePickedPersonsConsultationsAndFeaturedLayouts()
        {
            AddPatient();
            Add(new Layout { LayoutId = 21, Name = "Allergies", LayoutType = (int)LayoutType.MedicalInformation, IsActive = true, IsFeaturedOnMedicalProfile = true },
                // Neither a consultation of a security level the role lacks, nor a layout not featured, is shown.
                new Consultation { ConsultationId = 31, PersonId = 8, LayoutId = 20, Consultant = 7, DateConsulted = DateTime.Today, SecurityLevel = (int)SiteParameters.Params.AssetId_ConsultationLevel2, MedicalEventId = 28 },
                new Layout { LayoutId = 22, Name = "Notes", LayoutType = (int)LayoutType.MedicalInformation, IsActive = true },
                new Assessment { TestId = 40, AssessmentLayoutId = 21, AthleteId = 8, TestDate = DateTime.Today, CreatorId = 7 },
                new AssessmentFieldPerson { AssessmentId = 40, PersonId = 8 });
            var consultations = OpenMedical(8);
            var dashboard = (TabbedViewModel)_app.Front.Parent.BindingContext;
            Assert.Same(consultations, dashboard.Tabs[0].Item1);
            Assert.Equal(30, consultations.FlatItems.Single().Consultation.ConsultationId);
            var layout = (MedicalLayoutPageViewModel)dashboard.Tabs[1].Item1;
            Assert.Equal(("Allergies", 1, 2), (layout.Title, layout.Items.Count, dashboard.Tabs.Count));
        }

        // A consultation opened from the person's list, changed in its layout and saved.
        [Fact]
        public void ConsultationChangedInItsLayoutIsStoredAndQueued()
        {
            AddPatient();
            var consultations = OpenMedical(8);
            _app.Tap(consultations.SelectItemCommand, consultations.FlatItems.Single());
            var layout = _app.Current<ConsultationDefaultViewModel>().SelectedConsultationDetailsModel;
            _app.Tap(layout.EditCommand);
            _app.Run(() => ((IValueStore)layout.Model.ValueStore).SetValue(200, "Knee pain"));
            _app.Tap(layout.SaveCommand);
            _app.Answer();
            Consultation saved = null;
            _app.WaitFor(() => (saved = All(d => ConsultationOrm.FindAll(d.Orm)).Single()).History == "Knee pain" && Queued(ConsultationMetadata.TableName, 30));
            Assert.Equal(7, saved.UpdatedBy);
        }

        // A consultation added from the person's list through its layout's wizard, with the injury its fields fill.
        [Fact]
        public void ConsultationAddedFromTheListIsStoredAndQueued()
        {
            AddPatient();
            Add(new Layout { LayoutId = 23, Name = "Doctor wizard", LayoutType = (int)LayoutType.AssessmentWizard, ParentLayoutId = 20, IsActive = true },
                new LayoutField { LayoutId = 20, FieldId = 201, Name = "Monitor", ControlType = FPControlType.CheckBox, ValueType = FPValueType.Integer, MedicalFieldType = (int)FenlaNor.AMS.Core.MedicalField.MonitorInjuryStatusCheckbox });
            var consultations = OpenMedical(8);
            _app.Tap(consultations.AddCommand);
            var wizard = _app.Current<WizardModel>();
            _app.Run(() => wizard.SetValues(wizard.ParentLayoutFields.Select(f => new LayoutFieldValue { LayoutField = f, Value = f.FieldId == 200
                ? new TypedValue { Type = FieldValueType.String, StringValue = "Knee pain" } : new TypedValue { Type = FieldValueType.Bool, BoolValue = true } }).ToList()));
            _app.Tap(wizard.SaveCommand);
            _app.Answer();
            Consultation made = null;
            _app.WaitFor(() => (made = All(d => ConsultationOrm.FindAll(d.Orm)).SingleOrDefault(x => x.ConsultationId != 30)) != null
                && Queued(ConsultationMetadata.TableName, made.ConsultationId) && consultations.FlatItems.Any(x => x.Consultation.ConsultationId == made.ConsultationId));
            var injury = All(d => MedicalEventOrm.FindAll(d.Orm)).Single();
            Assert.Equal(("Knee pain", 8, 20, injury.MedicalEventId), (made.History, made.PersonId, made.LayoutId, made.MedicalEventId));
            Assert.True(injury.MonitorInjuryStatus && Queued(MedicalEventMetadata.TableName, injury.MedicalEventId));
        }

        // The Medical menu's person list holds the user (7, membership 70) too, and no person whose id is the user's membership id.
        [Fact]
        public void MedicalPersonListHoldsTheUserThemself()
        {
            AddPatient();
            Add(new Person { PersonId = 70, FirstName = "Cy", LastName = "Orr" },
                new RoleMember { RoleMembershipId = 90, PersonId = 70, RoleId = 3, RegionId = 1, DateStartCentral = DateTime.Today.AddYears(-1), DateEndCentral = DateTime.Today.AddYears(1) });
            var people = Open<SelectPersonViewModel>(MenuItem.Medical);
            Assert.Equal(new[] { 7, 8 }, people.AllPersonItems.Select(x => x.Value).OrderBy(x => x));
        }

        // The Medical menu with the person picked: their consultations, the dashboard's first tab.
        ConsultationListPageViewModel OpenMedical(int personId)
        {
            var people = Open<SelectPersonViewModel>(MenuItem.Medical);
            _app.Tap(people.ItemTappedCommand, people.AllPersonItems.Single(x => x.Value == personId));
            return _app.Current<ConsultationListPageViewModel>();
        }

        const int Level1 = (int)SiteParameters.Params.AssetId_ConsultationLevel1;

        // An athlete (8) of the region, whom the user's role (3) may see, with a consultation (30) of a doctor's layout (20,
        // its History field 200) of the first security level, which the role may edit; the caches loaded as a sync loads them.
        void AddPatient()
        {
            Grant(Level1, 553, 548);
            Add(new Person { PersonId = 8, FirstName = "Bo", LastName = "Kim" },
                new Role { RoleId = 3, Name = "Doctor", IsActive = true, CanLogOn = true, RoleType = KnownRoleType.StaffOrAdmin },
                new Role { RoleId = 4, Name = "Athlete", IsActive = true, CanLogOn = true, RoleType = KnownRoleType.Athlete },
                new RoleMember { RoleMembershipId = 70, PersonId = 7, RoleId = 3, RegionId = 1, DateStartCentral = DateTime.Today.AddYears(-1), DateEndCentral = DateTime.Today.AddYears(1) },
                new RoleMember { RoleMembershipId = 80, PersonId = 8, RoleId = 4, RegionId = 1, DateStartCentral = DateTime.Today.AddYears(-1), DateEndCentral = DateTime.Today.AddYears(1) },
                new AssetAccess { AssetAccessId = 1, Asset = (int)FenlaNor.AMS.Core.AssetId.UserRoles_CanSee, AssetRole = 4, AccessorRole = 3 },
                new Layout { LayoutId = 20, Name = "Doctor", LayoutType = (int)LayoutType.DoctorConsultationInitial, IsActive = true },
                new LayoutField { LayoutId = 20, FieldId = 200, Name = "History", ControlType = FPControlType.TextBox, ValueType = FPValueType.String, MedicalFieldType = (int)FenlaNor.AMS.Core.MedicalField.HistoryTextbox },
                new LayoutPermission { LayoutId = 20, RoleId = 3, Existence = true, CanAdd = true, CanAddGroupsMyRegion = true, CanViewGroupsMyRegion = true, CanEditGroupsMyRegion = true, CanAccessViaApp = true, RegionId = 1 },
                new Consultation { ConsultationId = 30, PersonId = 8, LayoutId = 20, Consultant = 7, CreatedBy = 7, DateConsulted = DateTime.Today, SecurityLevel = Level1, MedicalEventId = 28 });
            using (var dal = _c.OpenDAL())
            {
                RoleManager.LoadCacheFromDb(dal.Orm);
                AssetAccessManager.LoadCacheFromDb(dal.Orm);
                LayoutPermissionManager.LoadFromDb(dal.Orm);
            }
        }
    }
}
