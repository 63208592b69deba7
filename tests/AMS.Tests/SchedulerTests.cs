/*
 * Tests of the DevExpress scheduler as the app uses it: source items bound to appointments by
 * property name, taps on a week view resolved to an appointment or a time slot, half-open date and
 * time ranges, a day view with its days cleared, reminders of an hourly series, recurrence info
 * written to XML and read back, and a timeline item's bounds. Bind makes a fresh storage and
 * source list for each test that calls it, so no test sees another's changes. The fixed Monday
 * keeps the week boundaries the same whatever day the tests run.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XamarinForms.Scheduler;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
using Xunit;

namespace AMS.Tests
{
    public class SchedulerTests
    {
        /// <summary>
        /// The mapping strings in Bind name these properties, so a rename here must be made there
        /// too.
        /// </summary>
        public class CalendarItem
        {
            public int Key { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public string Title { get; set; }
            public string Detail { get; set; }
            public bool IsAllDay { get; set; }
        }

        /// <summary>
        /// Paints every appointment red; the tap test puts it on the view's appointment style, and
        /// no assertion reads the colour.
        /// </summary>
        class RedCustomizer : IAppointmentCustomizer
        {
            public void Customize(AppointmentViewModel appointment) => appointment.BackgroundColor = Color.Red;
        }

        /// <summary>
        /// A seven-day range from here is one Monday-first week: Gym is Monday at nine, Camp all of
        /// Wednesday, and Next week the following Tuesday, outside it.
        /// </summary>
        static readonly DateTime Monday = new DateTime(2024, 3, 4);

        /// <summary>
        /// The items list is returned with the storage so a test can change the source and compare
        /// SourceObject by identity.
        /// </summary>
        static (SchedulerDataStorage, ObservableCollection<CalendarItem>) Bind()
        {
            var items = new ObservableCollection<CalendarItem>
            {
                new CalendarItem { Key = 1, StartDate = Monday.AddHours(9), EndDate = Monday.AddHours(10), Title = "Gym", Detail = "Legs" },
                new CalendarItem { Key = 2, StartDate = Monday.AddDays(2), EndDate = Monday.AddDays(3), Title = "Camp", IsAllDay = true },
                new CalendarItem { Key = 3, StartDate = Monday.AddDays(8).AddHours(9), EndDate = Monday.AddDays(8).AddHours(11), Title = "Next week" },
            };
            var dataSource = new DataSource
            {
                AppointmentMappings = new AppointmentMappings { Id = "Key", Start = "StartDate", End = "EndDate", Subject = "Title", Description = "Detail", AllDay = "IsAllDay" },
                AppointmentsSource = items
            };
            return (new SchedulerDataStorage { DataSource = dataSource }, items);
        }

        [Fact]
        public void BoundItemsBecomeTheAppointmentsOfTheirWeek()
        {
            var (storage, items) = Bind();
            var week = new DateTimeRange(Monday, TimeSpan.FromDays(7));

            // Next week starts eight days in, past the range's end, so only Gym and Camp come
            // back, in source order.
            var appointments = storage.GetAppointments(week).ToList();
            Assert.Equal(new[] { "Gym", "Camp" }, appointments.Select(x => x.Subject));
            Assert.Equal("Legs", appointments[0].Description);
            Assert.True(appointments[1].AllDay);
            Assert.Same(items[0], storage.GetAppointmentItemById(1).SourceObject);

            // Source changes follow: an added item appears, and an edited one moves out of the week.
            items.Add(new CalendarItem { Key = 4, StartDate = Monday.AddDays(6), EndDate = Monday.AddDays(6).AddHours(1), Title = "Sunday" });
            // CalendarItem raises no change events from its setters; RefreshData is called after
            // the add and the edit, before the week is read again.
            items[0].StartDate = Monday.AddDays(-7);
            items[0].EndDate = Monday.AddDays(-7).AddHours(1);
            storage.RefreshData();
            Assert.Equal(new[] { "Camp", "Sunday" }, storage.GetAppointments(week).Select(x => x.Subject));
        }

        [Fact]
        public void WeekViewTapReportsTheAppointmentOrTheSlotUnderIt()
        {
            var (storage, items) = Bind();
            // Start falls on Thursday, but with Monday as the first day the shown week still
            // begins on Monday, so Monday's slots can be tapped.
            var view = new WeekView { FirstDayOfWeek = DayOfWeek.Monday, Start = Monday.AddDays(3), DataStorage = storage };
            view.AppointmentStyle = new AppointmentStyle { Customizer = new RedCustomizer() };
            SchedulerGestureEventArgs tapped = null;
            view.Tap += (s, e) => tapped = e;

            // 9:30 on Monday is inside Gym (9 to 10); the reported interval starts at the tapped
            // time itself.
            SchedulerGestures.Tap(view, Monday.AddHours(9.5));
            Assert.Same(items[0], tapped.AppointmentInfo.Appointment.SourceObject);
            Assert.Equal(Monday.AddHours(9.5), tapped.IntervalInfo.Start);

            // 14:45 on Tuesday hits no appointment, so the interval is the half-hour slot holding
            // it, 14:30 to 15:00.
            var empty = SchedulerGestures.Tap(view, Monday.AddDays(1).AddHours(14.75));
            Assert.Null(empty.AppointmentInfo);
            Assert.Equal(Monday.AddDays(1).AddHours(14.5), empty.IntervalInfo.Start);
            Assert.Equal(Monday.AddDays(1).AddHours(15), empty.IntervalInfo.End);
            // Next Tuesday is outside the shown week, so Tap gives null instead of an empty
            // result.
            Assert.Null(SchedulerGestures.Tap(view, Monday.AddDays(8).AddHours(9)));

            // allDay: true taps the all-day area on Wednesday, where Camp lies.
            var allDay = SchedulerGestures.Tap(view, Monday.AddDays(2), allDay: true);
            Assert.Same(items[1], allDay.AppointmentInfo.Appointment.SourceObject);
            Assert.True(allDay.IntervalInfo.AllDay);
        }

        [Fact]
        public void RangesFollowHalfOpenRules()
        {
            var nine = new DateTimeRange(Monday.AddHours(9), Monday.AddHours(10));
            var ten = new DateTimeRange(Monday.AddHours(10), Monday.AddHours(11));
            // A range holds its start but not its end: 9:00 is in nine-to-ten, 10:00 is not.
            Assert.True(nine.Contains(Monday.AddHours(9)));
            Assert.False(nine.Contains(Monday.AddHours(10)));
            // Ranges that only touch at 10:00 intersect, but not when bounds are excluded; the Ex
            // form still counts an empty range sitting at the start.
            Assert.True(nine.IntersectsWith(ten));
            Assert.False(nine.IntersectsWithExcludingBounds(ten));
            Assert.True(nine.IntersectsWithExcludingBoundsEx(new DateTimeRange(Monday.AddHours(9), Monday.AddHours(9))));
            Assert.Equal(DateTimeRange.Empty, DateTimeRange.Intersect(nine, new DateTimeRange(Monday.AddHours(12), Monday.AddHours(13))));
            // An end before the start is swapped, so (10, 9.5) becomes 9:30 to 10:00, which lies
            // wholly inside nine-to-ten and is their intersection.
            Assert.Equal(new DateTimeRange(Monday.AddHours(9.5), Monday.AddHours(10)), DateTimeRange.Intersect(nine, new DateTimeRange(Monday.AddHours(10), Monday.AddHours(9.5))));

            // Given 18 then 9 the ends are swapped: the range starts at 9:00, holds it, and leaves
            // out 18:00, its end.
            var work = new TimeSpanRange(TimeSpan.FromHours(18), TimeSpan.FromHours(9));
            Assert.Equal(TimeSpan.FromHours(9), work.Start);
            Assert.True(work.Contains(TimeSpan.FromHours(9)) && !work.Contains(TimeSpan.FromHours(18)));
            Assert.False(TimeSpanRange.Empty.IsValid);
            // The invariant culture keeps the parse independent of the machine's time format;
            // 17:30 becomes 17.5 hours.
            Assert.True(TimeSpanRange.TryParse("09:00 - 17:30", System.Globalization.CultureInfo.InvariantCulture, out var parsed));
            Assert.Equal(TimeSpan.FromHours(17.5), parsed.End);
        }

        [Fact]
        public void DayViewFallsBackToOneDayWhenItsDaysAreCleared()
        {
            // Days is cast to ObservableCollection to clear it; with none left, DayCount drops to
            // 1 and the only visible interval is the day from Start.
            var view = new DayView { Start = Monday, DayCount = 3 };
            ((ObservableCollection<DateTime>)view.Days).Clear();

            Assert.Equal(1, view.DayCount);
            Assert.Equal(new[] { new DateTimeRange(Monday, TimeSpan.FromDays(1)) }, view.VisibleIntervals);
        }

        [Fact]
        public void SeriesRemindsOfEachOccurrenceWhenTheLeadTimeExceedsTheGap()
        {
            // Half-hour meetings every hour, each reminded an hour before it starts.
            var storage = new SchedulerDataStorage();
            // Two days ahead, so the first occurrence and its reminder an hour earlier are both
            // still to come when the test runs.
            var start = DateTime.Today.AddDays(2).AddHours(9);
            var pattern = storage.CreateAppointmentItem();
            pattern.Start = start;
            pattern.End = start.AddMinutes(30);
            pattern.Type = AppointmentType.Pattern;
            pattern.RecurrenceInfo.Type = RecurrenceType.Hourly;
            pattern.Reminders.Add(TimeSpan.FromHours(1));
            storage.AppointmentItems.Add(pattern);

            // The hour's lead is longer than the half-hour gap between one meeting's end and the
            // next start, yet each of the next three reminders belongs to its own occurrence: 9,
            // 10 and 11.
            Assert.Equal(new[] { start, start.AddHours(1), start.AddHours(2) }, storage.GetNextReminders(3).Select(x => x.Appointment.Start));
        }

        [Fact]
        public void RecurrenceInfoXmlRoundTrip()
        {
            var info = new RecurrenceInfo
            {
                Type = RecurrenceType.Daily, Periodicity = 2, Range = RecurrenceRange.OccurrenceCount, OccurrenceCount = 3,
                Start = Monday.AddHours(8), End = Monday.AddDays(10)
            };
            // The writer is given DateTimeSavingMode.Storage; reading back takes only the XML.
            string xml = new RecurrenceInfoXmlPersistenceHelper(info, DateTimeSavingMode.Storage).ToXml();

            var back = RecurrenceInfoXmlPersistenceHelper.ObjectFromXml(xml);
            Assert.Equal(RecurrenceType.Daily, back.Type);
            Assert.Equal(2, back.Periodicity);
            Assert.Equal(RecurrenceRange.OccurrenceCount, back.Range);
            Assert.Equal(3, back.OccurrenceCount);
            Assert.Equal(info.Start, back.Start);
            // Id survives the round trip, so what is read is the same recurrence; an empty string
            // reads as null rather than throwing.
            Assert.Equal(info.Id, back.Id);
            Assert.Null(RecurrenceInfoXmlPersistenceHelper.ObjectFromXml(""));
        }

        // An item of the conversation timeline that spans the whole range fills the row.
        [Fact]
        public void TimelineItemSpanningTheWholeRangeFillsTheRow()
        {
            // Item and range are the same day, so the bounds are the whole unit rectangle,
            // position and size given as fractions of the row.
            Assert.Equal(new Rectangle(0, 0, 1, 1), AMSApp.Renderers.SchedulerElementView.GetBounds(Monday, Monday.AddDays(1), Monday, Monday.AddDays(1)));
        }
    }
}
