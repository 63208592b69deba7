/*
 * Adapts a session item's start and end DateTimes into separate date, time-of-day, all-day and
 * duration properties for binding. Each setter writes into the wrapped Item and raises change
 * events for every property its edit affects. The stored TimeMinutes follows the length from
 * PersonScheduleItemViewModel.GetDuration only while the two agree; once someone enters a
 * different value, later date and time edits leave it alone. Duration shows that override, and
 * DurationPlaceholder shows the computed length as a hint. Item, and for AllDay changes Store,
 * must be set before the dependent properties are used.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using AMSApp.ViewModels;
using DalneTor;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;

namespace AMSApp.Helpers
{
    public class PersonSessionDateTimeModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Wrapped session; every other property reads or writes through it.
        /// </summary>
        private SCPersonSession _item;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public SCPersonSession Item
        {
            get { return _item; }
            set
            {
                // Replacing the item changes every derived value, so all dependent properties are
                // announced, not just Item.
                _item = value;
                OnPropertyChanged(nameof(Item));
                OnPropertyChanged(nameof(DateSessionStart));
                OnPropertyChanged(nameof(DateSessionEnd));
                OnPropertyChanged(nameof(TimeSessionStart));
                OnPropertyChanged(nameof(TimeSessionEnd));
                OnPropertyChanged(nameof(AllDay));
                OnPropertyChanged(nameof(Duration));
                OnPropertyChanged(nameof(DurationPlaceholder));
            }
        }

        public DateTime DateSessionStart
        {
            get
            {
                // With no item, the getter returns FP.UnknownDate instead of throwing.
                var dt = FP.UnknownDate;
                if (Item != null)
                    dt = Item.DateSession.Date;
                return dt;
            }
            set
            {
                if (Item != null)
                {
                    var existingDt = Item.DateSession;
                    // Only the date part changes; the time of day is kept.
                    Item.DateSession = value.Date.Add(Item.DateSession.TimeOfDay);
                    OnPropertyChanged(nameof(DateSessionStart));
                    // Because the time of day is unchanged, the delta is whole days. Moving the
                    // start from the 3rd to the 5th gives two days, so the end date also moves two
                    // days and the session length is kept.
                    var delta = Item.DateSession.Subtract(existingDt);
                    DateSessionEnd = DateSessionEnd.Add(delta);
                    OnPropertyChanged(nameof(DurationPlaceholder));
                }
            }
        }

        public DateTime DateSessionEnd
        {
            get
            {
                var dt = FP.UnknownDate;
                if (Item != null)
                    dt = Item.DateSessionEnd.Date;
                return dt;
            }
            set
            {
                if (Item != null)
                {
                    // Compares TimeMinutes with the length computed before this edit. If they
                    // differ, the user has entered a custom duration, so it is kept. If they
                    // match, it is recomputed after the end moves.
                    if (Item.TimeMinutes != PersonScheduleItemViewModel.GetDuration(Item.DateSession, Item.DateSessionEnd, AllDay))
                    {
                        Item.DateSessionEnd = value.Date.Add(Item.DateSessionEnd.TimeOfDay);
                    }
                    else
                    {
                        Item.DateSessionEnd = value.Date.Add(Item.DateSessionEnd.TimeOfDay);
                        Item.TimeMinutes = PersonScheduleItemViewModel.GetDuration(Item.DateSession, Item.DateSessionEnd, AllDay);
                    }
                    OnPropertyChanged(nameof(DateSessionEnd));
                    OnPropertyChanged(nameof(DurationPlaceholder));
                }
            }
        }

        public TimeSpan TimeSessionStart
        {
            get
            {
                var ts = default(TimeSpan);
                if (Item != null)
                {
                    // Time of day of the start, found by subtracting midnight of the same date.
                    ts = Item.DateSession - Item.DateSession.Date;
                }
                return ts;
            }
            set
            {
                if (TimeSessionStart != value && Item != null)
                {
                    // For a same-day session, the end time moves by the same delta, so the length
                    // and TimeMinutes stay as they were. Whole days are dropped, so an end of 23:30
                    // plus one hour becomes 00:30.
                    if (DateSessionStart == DateSessionEnd)
                    {
                        var delta = value - TimeSessionStart;
                        var time = TimeSessionEnd + delta;
                        Item.DateSessionEnd = Item.DateSessionEnd.Date.Add(new TimeSpan(time.Hours, time.Minutes, 0));
                        OnPropertyChanged(nameof(TimeSessionEnd));
                    }
                    Item.DateSession = Item.DateSession.Date.Add(value);
                    OnPropertyChanged(nameof(TimeSessionStart));
                    OnPropertyChanged(nameof(Duration));
                    OnPropertyChanged(nameof(DurationPlaceholder));
                }
            }
        }

        public SiteParametersContext Store { get; set; }
        /// <summary>
        /// Reads Item without a null check, so it needs Item to be set.
        /// </summary>
        public bool AllDay
        {
            get
            {
                return Item.AllDay;
            }
            set
            {
                if (Item.AllDay != value)
                {
                    // Records, before any times change, whether TimeMinutes still follows the
                    // computed length. This decides at the end whether it is recomputed.
                    var matchesDuration = Item.TimeMinutes == PersonScheduleItemViewModel.GetDuration(Item.DateSession, Item.DateSessionEnd, AllDay);
                    if (value)
                    {
                        TimeSessionStart = new TimeSpan(0, 0, 0);
                        TimeSessionEnd = new TimeSpan(0, 0, 0);
                    }
                    else
                    {
                        // Turning all-day off starts the session on the current hour, using the
                        // default length. At 14:20 with the default of 30 this gives 14:00 to
                        // 14:30. TimeSpan folds minutes of 60 or more into hours.
                        var time = DateTime.Now;
                        TimeSessionStart = new TimeSpan(time.Hour, 0, 0);
                        TimeSessionEnd = new TimeSpan(time.Hour, PersonSessionDefaultDurationMinutes, 0);
                    }
                    // When the site hides the end-date picker for timed sessions, the end date is
                    // moved onto the start date.
                    if (Store.HideCalendarEndDatePickerIfAllDayNotSelected && !value)
                    {
                        DateSessionEnd = DateSessionStart;
                    }
                    if (matchesDuration)
                    {
                        Item.TimeMinutes = PersonScheduleItemViewModel.GetDuration(Item.DateSession, Item.DateSessionEnd, AllDay);
                    }
                    OnPropertyChanged(nameof(AllDay));
                    OnPropertyChanged(nameof(DurationPlaceholder));
                    // Tells the accessibility layer that the visible controls changed, if the
                    // resolver provides a helper.
                    Resolver.Resolve<IAccessibilityHelper>()?.LayoutChanged();
                }
            }
        }

        public TimeSpan TimeSessionEnd
        {
            get
            {
                var ts = default(TimeSpan);
                if (Item != null)
                {
                    ts = Item.DateSessionEnd - Item.DateSessionEnd.Date;
                }
                return ts;
            }
            set
            {
                if (TimeSessionEnd != value && Item != null)
                {
                    // Works like the DateSessionEnd setter: a custom TimeMinutes survives, while
                    // one that matched the old computed length is recomputed.
                    if (Item.TimeMinutes != PersonScheduleItemViewModel.GetDuration(Item.DateSession, Item.DateSessionEnd, AllDay))
                    {
                        Item.DateSessionEnd = Item.DateSessionEnd.Date.Add(value);
                    }
                    else
                    {
                        Item.DateSessionEnd = Item.DateSessionEnd.Date.Add(value);
                        Item.TimeMinutes = PersonScheduleItemViewModel.GetDuration(Item.DateSession, Item.DateSessionEnd, AllDay);
                    }
                    OnPropertyChanged(nameof(TimeSessionEnd));
                    OnPropertyChanged(nameof(Duration));
                    OnPropertyChanged(nameof(DurationPlaceholder));
                }
            }
        }
        /// <summary>
        /// Length in minutes that AllDay uses for the end time when it switches all-day off.
        /// </summary>
        public int PersonSessionDefaultDurationMinutes { get; set; } = 30;

        public string Duration
        {
            get
            {
                var val = string.Empty;
                // Empty when TimeMinutes is zero or negative, or equals the computed length. Only
                // an override shows, and the placeholder covers the rest.
                if (Item.TimeMinutes > 0 && Item.TimeMinutes != PersonScheduleItemViewModel.GetDuration(Item.DateSession, Item.DateSessionEnd, AllDay))
                    val = Item.TimeMinutes.ToString(CultureInfo.CurrentUICulture);
                return val;
            }
            set
            {
                // Input that is not a number is ignored, so TimeMinutes and the shown text stay
                // unchanged.
                var r = int.TryParse(value, out var val);
                if (r)
                {
                    Item.TimeMinutes = val;
                    OnPropertyChanged(nameof(Duration));
                }
            }
        }

        public string DurationPlaceholder
        {
            get
            {
                // Computed length for the current start, end and all-day flag, shown when Duration
                // is empty.
                var val = PersonScheduleItemViewModel.GetDuration(Item.DateSession, Item.DateSessionEnd, AllDay);
                return val.ToString(CultureInfo.CurrentUICulture);
            }
        }

    }
}
