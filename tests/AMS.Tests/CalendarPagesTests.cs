using System;
using System.Collections.Generic;
using System.Linq;
using AMSApp;
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMS.Tests
{
    /// <summary>
    /// The calendar, schedule items and S&amp;C sessions used through their pages: the calendar page's days and
    /// rows, its long presses, the session page's exercise rows and the editor (the user, rights and store of
    /// ScheduleAndMedicalTests).
    /// </summary>
    public sealed partial class ScheduleAndMedicalTests
    {
        static readonly DateTime Nine = DateTime.Today.AddHours(9);

        // A session of the user (its id) today at nine for an hour, weekly, with an exercise (id + 100) of 5 reps.
        void AddWeeklySession(int id)
        {
            Add(new SCPersonSession { PersonSessionId = id, PersonId = 7, EntityType = 1, DateSession = Nine, DateSessionEnd = Nine.AddHours(1), TimeMinutes = 60,
                    ProgramType = 1, Name = "Gym", BatchId = 28, IsWeekly = true, CreatedById = 7, UpdatedById = 7 },
                new SCEntitySessionExercise { EntitySessionExerciseId = id + 100, PersonSessionId = id, Name = "Squat" },
                new SCEntitySessionExerciseField { EntitySessionExerciseId = id + 100, EntitySessionId = id, ExerciseFieldId = SCExerciseFieldType.Reps1, IntegerValue = 5 });
        }

        CalendarViewModel OpenCalendar()
        {
            var calendar = Open<CalendarViewModel>(MenuItem.Calendar);
            _app.WaitFor(() => calendar.SelectedCalendar != null);
            return calendar;
        }

        // The calendar page's list (read on the main thread).
        GenericCalendarView CalendarView => ((Page)_app.Front).FindByName<GenericCalendarView>("Calendar");

        // The day's group of the calendar list (read on the main thread).
        IGrouping<DateHeader, ICalendarItem> Day(DateTime date) =>
            ((IEnumerable<IGrouping<DateHeader, ICalendarItem>>)CalendarView.ItemsSource).Single(x => x.Key.Date == date.Date);

        T Read<T>(Func<T> read) => _app.Run(() => System.Threading.Tasks.Task.FromResult(read()));

        // A row made from a template of the page, as the list makes it: its texts, and a tap on its tappable view.
        (string Text, Action Tap) Row(DataTemplate template, object item) => _app.Run(() =>
        {
            var content = template.CreateContent();
            var view = content as View ?? ((ViewCell)content).View;
            view.BindingContext = item;
            var all = new List<Element> { view };
            for (int i = 0; i < all.Count; i++)
                all.AddRange(((IElementController)all[i]).LogicalChildren);
            var text = string.Join(" | ", all.OfType<Label>().Select(x => x.Text));
            var tappable = all.OfType<View>().FirstOrDefault(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            Action tap = () => _app.Main.Post(() => tappable.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(tappable));
            return System.Threading.Tasks.Task.FromResult((text, tap));
        });

        // The calendar page shows the day with its date and the item with its time and title; two like sessions
        // of one slot are one grouped item, counted among the week's sessions; a tap on the row opens both together.
        [Fact]
        public void CalendarPageShowsTheDaysItemsAndOpensOne()
        {
            AddWeeklySession(500);
            AddWeeklySession(501);
            var calendar = OpenCalendar();
            Assert.Equal(new[] { 500, 501 }, calendar.SelectedCalendar.CurrentWeekItems.Select(x => x.PersonSessionId).OrderBy(x => x));

            var day = Read(() => Day(Nine));
            Assert.Contains(Nine.ToString("dd MMM yyyy"), Row(Read(() => CalendarView.GroupHeaderTemplate), day).Text);
            var item = Assert.IsType<GroupedCalendarItem>(day.Single());
            var row = Row(Read(() => CalendarView.ItemTemplate), item);
            Assert.Equal(Nine.ToString("t") + " | Gym", row.Text);
            row.Tap();
            _app.WaitFor(() => _app.Front is AMSApp.Views.SCPersonSessionDetailPage);
            Assert.Equal(2, _app.Current<SCPersonSessionDetailViewModel>().SessionPerPerson.Count);
        }

        // A held session offers Copy; a held day then offers Paste, and the copy is stored on that day with its
        // exercise, both queued for upload; the held copy offers Delete.
        [Fact]
        public void HeldItemIsCopiedPastedOnAHeldDayAndDeleted()
        {
            AddWeeklySession(500);
            var calendar = OpenCalendar();
            _app.Run(() => CalendarView.RaiseLongPress(Day(Nine).Single()));
            _app.Answer(Strings.Copy);
            _app.WaitFor(() => calendar.CanPaste);
            var target = DateTime.Today.AddDays(2);
            _app.Run(() => CalendarView.RaiseLongPress(Day(target)));
            _app.Answer(Strings.Paste);
            SCPersonSession copy = null;
            _app.WaitFor(() => (copy = All(d => SCPersonSessionOrm.FindAll(d.Orm)).SingleOrDefault(x => x.PersonSessionId != 500)) != null);
            Assert.Equal(target.AddHours(9), copy.DateSession);
            var exercise = All(d => d.GetSCEntitySessionExercisesByPersonSessionId(copy.PersonSessionId)).Single();
            _app.WaitFor(() => Queued(SCEntitySessionExerciseMetadata.TableName, exercise.EntitySessionExerciseId));

            _app.WaitFor(() => Day(target).Any());
            _app.Run(() => CalendarView.RaiseLongPress(Day(target).Single()));
            _app.Answer(Strings.Delete);
            _app.Answer(Strings.Yes);
            _app.WaitFor(() => All(d => SCPersonSessionOrm.FindAll(d.Orm)).Length == 1);
        }

        // A held session offers Delete only where the session page's CanDelete allows it: here the user may edit the items
        // about himself but not delete them.
        [Fact]
        public void HeldSessionOffersDeleteOnTheSessionPagesRule()
        {
            using (var dal = _c.OpenDAL())
                SiteParamManagerDal.LoadSiteParamsFromDal(dal.Orm, SiteParamsOrm.FindAll(dal.Orm).Where(x => x.ParamId != 1026).ToArray(), SiteHelper.SiteParamManager);
            AddWeeklySession(500);
            OpenCalendar();
            _app.Run(() => CalendarView.RaiseLongPress(Day(Nine).Single()));
            Assert.Equal(new[] { Strings.Copy, Strings.Cancel }, _app.Answer(Strings.Cancel).Buttons);
        }

        // A schedule item opened from the calendar and saved unchanged keeps its times; a duration longer than its
        // range is refused with the rules' message. Its header shows a start date picked at once, a time changed
        // once saved.
        [Fact]
        public void ScheduleItemSavedFromItsPageKeepsItsTimes()
        {
            var start = DateTime.Today.AddDays(1).AddHours(16);
            Add(new PersonScheduleItem { PersonScheduleItemId = 300, PersonId = 7, EntityType = 1, Type = 1, Name = "Track", DateStart = start, DateEnd = start.AddMinutes(90),
                TimeMinutes = 90, CreatedById = 7 });
            var calendar = OpenCalendar();
            Row(Read(() => CalendarView.ItemTemplate), Read(() => Day(start).Single())).Tap();
            var item = _app.Current<PersonScheduleItemViewModel>();
            _app.Tap(item.SaveCommand);
            Assert.Equal(Strings.Success, _app.Answer().Title);
            var saved = All(d => PersonScheduleItemOrm.FindAll(d.Orm)).Single();
            Assert.Equal((start, start.AddMinutes(90), 90), (saved.DateStart, saved.DateEnd, saved.TimeMinutes));

            var moved = start.AddDays(2);
            _app.Command("pick " + _app.Number("date " + start.ToString("d")) + " " + moved.ToString("yyyy-MM-dd"));
            Assert.Contains(DateTimeFormatter.FormatDateRange(moved, moved.AddMinutes(90), 90), _app.Show());
            _app.Run(() => item.TimeStart = new TimeSpan(17, 0, 0));
            _app.Tap(item.SaveCommand);
            _app.Answer();
            Assert.Contains(DateTimeFormatter.FormatDateRange(moved.AddHours(1), moved.AddMinutes(150), 90), _app.Show());

            _app.Run(() => item.Duration = "200");
            _app.Tap(item.SaveCommand);
            Assert.Contains("Duration cannot be greater than date range", _app.Answer().Message);

            // The host's back goes through the page's GoBack: with the end moved, it asks first, and No keeps the page.
            _app.Run(() => item.DateEnd = start.AddDays(1));
            _app.Command("back");
            Assert.Equal(Strings.Confirm, _app.Answer(Strings.No).Title);
            Assert.Same(item, _app.Current<PersonScheduleItemViewModel>());
        }

        // Another person's schedule item, opened by a user who may not edit it: Save and the dates show disabled, and the
        // host refuses their tap and pick with a line saying so; nothing changes.
        [Fact]
        public void OthersScheduleItemRefusesSaveAndDatePick()
        {
            var start = DateTime.Today.AddDays(1).AddHours(9);
            var other = new PersonScheduleItem { PersonScheduleItemId = 301, PersonId = 8, EntityType = 1, Type = 1, Name = "Physio", DateStart = start, DateEnd = start.AddMinutes(30),
                TimeMinutes = 30, CreatedById = 8 };
            Add(new Person { PersonId = 8, FirstName = "Ben", LastName = "Oak" }, other);
            var calendar = OpenCalendar();
            _app.Run(() => calendar.NavigationManager.GetNavigation().PushAsync(new PersonScheduleItemViewModel(_c, other)));
            _app.Current<PersonScheduleItemViewModel>();
            int save = _app.Number("Save (disabled)"), date = _app.Number("date " + start.ToString("d"));
            _app.Run(() =>
            {
                Assert.Equal("[" + save + "] Save is disabled", Assert.Throws<ArgumentException>(() => _app.Screen.Targets[save - 1].Tap()).Message);
                Assert.Throws<ArgumentException>(() => _app.Screen.Targets[date - 1].Pick(start.AddDays(3).ToString("d")));
            });
            Assert.Equal(start, All(d => PersonScheduleItemOrm.FindAll(d.Orm)).Single().DateStart);
        }

        // Calendar: Today, tapped where the host shows it after a scroll, brings today's day to the top of the list.
        [Fact]
        public void TodayMovesTheCalendarToToday()
        {
            OpenCalendar();
            _app.Command("scroll " + _app.Number("list: rows"));
            _app.Command("tap " + _app.Number("(Today)"));
            Assert.Contains(DateTime.Today.ToString("dd MMM yyyy"), System.Text.RegularExpressions.Regex.Match(_app.Show(), "-- (.+?) --").Value);
        }

        // On a new session's page, a moved start moves the end and keeps the duration; an exercise added is listed
        // and opens from its row; the description edited and cancelled in the editor stays as it was.
        [Fact]
        public void SessionPageKeepsTheDurationListsItsExercisesAndCancelsTheEditor()
        {
            var calendar = OpenCalendar();
            _app.Tap(calendar.NewCommand, DateTime.Today.AddDays(1));
            var session = _app.Current<SCPersonSessionDetailViewModel>();
            var minutes = session.Item.TimeMinutes;
            _app.Run(() => session.DateTimeModel.TimeSessionStart = new TimeSpan(15, 0, 0));
            Assert.Equal((new TimeSpan(15, minutes, 0), minutes), (session.DateTimeModel.TimeSessionEnd, session.Item.TimeMinutes));

            _app.Tap(session.AddExercisesCommand);
            var exercise = _app.Current<SCEntitySessionExerciseViewModel>();
            _app.Run(() => exercise.Reps1Text = "8");
            _app.Tap(exercise.DoneCommand);
            _app.Current<SCPersonSessionDetailViewModel>();
            var rows = _app.Run(() => System.Threading.Tasks.Task.FromResult(((Page)_app.Front).FindByName<StackLayout>("exercises").Children.ToList()));
            var row = Row(new DataTemplate(() => rows.Single()), session.Single());
            Assert.Contains("8 Reps", row.Text);
            row.Tap();
            _app.WaitFor(() => _app.Front is AMSApp.Views.SCEntitySessionExerciseViewPage);
            _app.Run(() => ((Page)_app.Front).Navigation.PopAsync());

            _app.Tap(session.EditDescriptionCommand);
            var editor = _app.Current<HtmlEditorViewModel>();
            _app.Run(() => editor.Content = "Heavy day");
            _app.Tap(editor.CancelCommand);
            _app.WaitFor(() => _app.Front is AMSApp.Views.SCPersonSessionDetailPage);
            Assert.True(string.IsNullOrEmpty(session.Description));
        }
    }
}
