/*
 * Cell view models for the scheduler's day, all-day and month areas. Each one holds the time range
 * it covers plus appearance settings that a renderer reads. The public color and thickness
 * properties are thin fronts over an internal CellDrawOptions object, and month cells also use a
 * TextDrawOptions object. Every setter passes a local copy of the current value to SetProperty and
 * keeps the new value only by replacing the whole options object with the result of its Set
 * method. Subclasses compute read-only flags such as work time, interval boundary or first day of
 * month once, in their constructors, from the interval they receive.
 */
using DevExpress.XamarinForms.Scheduler.Internal;
using System;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    public abstract class CellViewModel : ItemViewModel {
        /// <summary>
        /// Holds every border and background setting. It starts as a default CellDrawOptions and is
        /// only ever swapped whole here, never changed in place.
        /// </summary>
        CellDrawOptions drawOptions = new CellDrawOptions();
        protected CellViewModel(DateTimeRange interval) {
            Interval = interval;
            // Asks today's range whether it contains the cell interval. MonthViewCellViewModel
            // overwrites this flag after the base constructor runs, using a different test.
            IsToday = DateTimeRange.Today.Contains(interval);
        }
        public DateTimeRange Interval { get; private set; }
        public bool IsToday { get; internal set; }
        public Color BackgroundColor {
            get { return DrawOptions.BackgroundColor; }
            set {
                Color prev = BackgroundColor;
                // prev is a local, so SetProperty cannot write a field through it. The color is
                // kept only because the callback replaces DrawOptions with the result of
                // SetBackgroundColor. The other appearance setters in this file follow the same
                // pattern.
                SetProperty(ref prev, value, nameof(BackgroundColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetBackgroundColor(value));
            }
        }
        public Color LeftBorderColor {
            get { return DrawOptions.LeftBorderColor; }
            set {
                Color prev = LeftBorderColor;
                SetProperty(ref prev, value, nameof(LeftBorderColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetLeftBorderColor(value));
            }
        }
        public Color BottomBorderColor {
            get { return DrawOptions.BottomBorderColor; }
            set {
                Color prev = BottomBorderColor;
                SetProperty(ref prev, value, nameof(BottomBorderColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetBottomBorderColor(value));
            }
        }
        public double LeftBorderThickness {
            // Only the left and bottom edges of BorderThickness are exposed; the top and right
            // edges keep whatever the options object holds.
            get { return DrawOptions.BorderThickness.Left; }
            set {
                double prev = LeftBorderThickness;
                SetProperty(ref prev, value, nameof(LeftBorderThickness), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetLeftBorderThickness(value));
            }
        }
        public double BottomBorderThickness {
            get { return DrawOptions.BorderThickness.Bottom; }
            set {
                double prev = BottomBorderThickness;
                SetProperty(ref prev, value, nameof(BottomBorderThickness), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetBottomBorderThickness(value));
            }
        }
        /// <summary>
        /// Assigning here directly raises no change notification of its own. The public wrappers,
        /// which go through SetProperty, are the notifying path.
        /// </summary>
        internal CellDrawOptions DrawOptions {
            get { return drawOptions; }
            set {
                drawOptions = value;
            }
        }
    }
    public class DayViewCellViewModel : CellViewModel {
        public DayViewCellViewModel(DateTimeRange timeSlotRange, DateTimeRange timeInterval, bool isWorkTime)
            : base(timeSlotRange) {
            // Marks the slot in which the visible time interval ends: End must fall after the slot
            // start and at or before the slot end. For example, take slots 17:00–17:30 and
            // 17:30–18:00 and an interval ending at 17:30. Only the first slot is the boundary,
            // because 17:30 is not after the second slot's start.
            IsIntervalBoundary = timeInterval.End > timeSlotRange.Start && timeInterval.End <= timeSlotRange.End;
            IsWorkTime = isWorkTime;
            // Time of day of the slot start, e.g. 9:30 for a slot that starts at 9:30 on any date.
            Time = Interval.Start.TimeOfDay;
        }
        public bool IsWorkTime { get; private set; }
        public bool IsIntervalBoundary { get; private set; }
        public TimeSpan Time { get; private set; }
    }
    public class AllDayAreaCellViewModel : CellViewModel {
        public AllDayAreaCellViewModel(DateTimeRange interval)
            : base(interval) {
        }
    }
    public class MonthViewCellViewModel : CellViewModel {
        bool showDownMoreButton;
        string dateString;
        /// <summary>
        /// Separate options for the day-number text, kept apart from the cell's border and
        /// background DrawOptions.
        /// </summary>
        TextDrawOptions textDrawOptions = new TextDrawOptions();
        public MonthViewCellViewModel(DateTimeRange interval)
            : base(interval) {
            Date = Interval.Start;
            IsFirstDayOfMonth = Date.Day == 1;
            // Any cell with this flag set also has IsFirstDayOfMonth set, since both require day
            // 1.
            IsFirstDayOfYear = Date.Day == 1 && Date.Month == 1;
            // Replaces the base flag. Here a cell is today when its own interval contains the
            // current moment, DateTime.Now, rather than when today's range contains the interval.
            IsToday = interval.Contains(DateTime.Now);
        }
        public DateTime Date { get; private set; }
        public bool IsFirstDayOfMonth { get; private set; }
        public bool IsFirstDayOfYear { get; private set; }
        public bool ShowDownMoreButton {
            get { return showDownMoreButton; }
            set {
                SetProperty(ref showDownMoreButton, value);
            }
        }
        public double DayNumberHeight { get; internal set; }
        public string DateString {
            get { return dateString; }
            set {
                SetProperty(ref dateString, value);
            }
        }
        public Color AlternateBackgroundColor {
            get { return DrawOptions.AlternateBackgroundColor; }
            set {
                Color prev = AlternateBackgroundColor;
                // AlternateBackgroundColor lives in the shared CellDrawOptions, so it is stored
                // next to BackgroundColor even though only month cells expose it.
                SetProperty(ref prev, value, nameof(AlternateBackgroundColor), null, (oldVal, newVal) => DrawOptions = DrawOptions.SetAlternateBackgroundColor(value));
            }
        }
        public Color DayNumberTextColor {
            get { return TextDrawOptions.Color; }
            set {
                Color prev = DayNumberTextColor;
                // Day-number text setters rebuild TextDrawOptions, not DrawOptions, so they never
                // touch the cell's border or background values.
                SetProperty(ref prev, value, nameof(DayNumberTextColor), null, (oldVal, newVal) => TextDrawOptions = TextDrawOptions.SetColor(value));
            }
        }
        public FontAttributes DayNumberTextFontAttributes {
            get { return TextDrawOptions.FontAttributes; }
            set {
                FontAttributes prev = DayNumberTextFontAttributes;
                SetProperty(ref prev, value, nameof(DayNumberTextFontAttributes), null, (oldVal, newVal) => TextDrawOptions = TextDrawOptions.SetFontAttributes(value));
            }
        }
        public string DayNumberTextFontFamily {
            get { return TextDrawOptions.FontFamily; }
            set {
                string prev = DayNumberTextFontFamily;
                SetProperty(ref prev, value, nameof(DayNumberTextFontFamily), null, (oldVal, newVal) => TextDrawOptions = TextDrawOptions.SetFontFamily(value));
            }
        }
        public double DayNumberTextFontSize {
            get { return TextDrawOptions.FontSize; }
            set {
                double prev = DayNumberTextFontSize;
                SetProperty(ref prev, value, nameof(DayNumberTextFontSize), null, (oldVal, newVal) => TextDrawOptions = TextDrawOptions.SetFontSize(value));
            }
        }
        internal TextDrawOptions TextDrawOptions {
            get { return textDrawOptions; }
            set {
                textDrawOptions = value;
            }
        }
    }
}
